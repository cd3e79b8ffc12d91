/*
 * Switches every Animator on this object and its children on or off according to whether
 * WorldMapSceneGUILoader.isInWorldMap matches EnableOnWorldMap, checking again at Start and on
 * each visibility change.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AnimatorWorldMapTrigger : MonoBehaviour
{
	public bool EnableOnWorldMap = true;
	Animator[] animators = null;

	void Awake()
	{
		animators = gameObject.GetComponentsInChildren<Animator>();
	}

	void Start()
	{
		CheckAnimatorsEnable();
	}

	void OnBecameVisible()
	{
		CheckAnimatorsEnable();
	}

	void OnBecameInvisible()
	{
		CheckAnimatorsEnable();
	}

	void CheckAnimatorsEnable()
	{
		// With EnableOnWorldMap false, the animators run only while the world map is not shown.
		bool enable = EnableOnWorldMap ? 
			WorldMapSceneGUILoader.isInWorldMap : !WorldMapSceneGUILoader.isInWorldMap;
		int count = animators == null ? 0 : animators.Length;
		for (int i = 0; i < count; ++i)
		{
			Animator animator = animators[i];
			if (animator != null &&
				animator.enabled != enable)
			{
				animator.enabled = enable;
			}
		}
	}
}
