/*
 * A value struct that bundles a prefab, a stun target type and a shake direction, copied on
 * assignment.
 */
using UnityEngine;

public struct EffectbuffCreateParameter
{
	public GameObject effectPrefab;
	public StunBuffEffect.StunEffectType stunTargetType;
	public Vector3 shakeDir;
}
