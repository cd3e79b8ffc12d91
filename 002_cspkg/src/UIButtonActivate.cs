using UnityEngine;

/// <summary>
/// Script used to activate an object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// Sets the target to the fixed state on each click; it does not toggle.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
