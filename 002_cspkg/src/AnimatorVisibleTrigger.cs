/*
 * Turns the Animators on this object and its children on only while the SpriteRenderer on the same
 * object is visible to a camera. Awake caches them and switches them off, and Start and the
 * visibility callbacks then copy the renderer's isVisible into each animator's enabled flag
 * through CheckAnimatorsEnable. When AnimationDelayFramesMax is positive, the first visibility
 * event blocks those checks for a random number of frames, so that copies of the object start
 * animating out of step. OnEnable restarts that wait if deactivating the object stopped it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AnimatorVisibleTrigger : MonoBehaviour
{
	protected bool enableCheckAnimators = true;
	protected int enableCheckAnimatorsDelayFrames = 0;
	public int AnimationDelayFramesMax = 0;
	Animator[] animators = null;
	SpriteRenderer spriteRender = null;

	void Awake()
	{
		animators = gameObject.GetComponentsInChildren<Animator>();
		spriteRender = gameObject.GetComponent<SpriteRenderer>();
		SetAnimatoresEnable(false);
	}

	void Start()
	{
		CheckAnimatorsEnable();
	}

	void OnEnable()
	{
		// A pending start delay is stopped when the object is deactivated, so resume it here.
		if (!enableCheckAnimators)
		{
			StartCoroutine(EnableCheckAnimators(enableCheckAnimatorsDelayFrames));
		}
	}

	void OnBecameVisible()
	{
		if (enableCheckAnimatorsDelayFrames == 0
			&& AnimationDelayFramesMax > 0)
		{
			if (gameObject.activeInHierarchy)
			{
				enableCheckAnimators = false;
				SetAnimatoresEnable(false);

				// Integer Random.Range excludes its maximum, so the delay is 0 to
				// AnimationDelayFramesMax - 1; a draw of 0 leaves the field at 0, so the next
				// visibility event draws again.
				enableCheckAnimatorsDelayFrames = UnityEngine.Random.Range(0, AnimationDelayFramesMax);
				StartCoroutine(EnableCheckAnimators(enableCheckAnimatorsDelayFrames));
			}
			else
			{
				CheckAnimatorsEnable();
			}
		}
		else
		{
			CheckAnimatorsEnable();
		}
	}

	void OnBecameInvisible()
	{
		CheckAnimatorsEnable();
	}

	IEnumerator EnableCheckAnimators(int delayFrames)
	{
		// Converts frames to seconds using the current frame time: for example, 10 frames at 0.02
		// s per frame waits 0.2 s.
		yield return new WaitForSeconds(delayFrames * Time.deltaTime);
		enableCheckAnimators = true;
		CheckAnimatorsEnable();
	}

	void CheckAnimatorsEnable()
	{
		if (spriteRender == null ||
			enableCheckAnimators == false)
		{
			return;
		}
		bool enable = spriteRender.isVisible;
		SetAnimatoresEnable(enable);
	}

	void SetAnimatoresEnable(bool enable)
	{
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
