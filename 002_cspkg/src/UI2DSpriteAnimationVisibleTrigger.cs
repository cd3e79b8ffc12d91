/*
 * Turns the child sprite animations on only while the MeshRenderer is visible, driven by Unity's
 * OnBecameVisible and OnBecameInvisible callbacks. While enableCheckAnimatorsDelayFrames is still
 * 0 and AnimationDelayFramesMax is above 0, becoming visible postpones the start by a random
 * number of frames. During that delay enableCheckAnimators blocks all checks.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 当精灵对象不可见时，禁用其Animator节约消耗
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class UI2DSpriteAnimationVisibleTrigger : MonoBehaviour
{
    private UI2DSpriteAnimation[] animators;
    private MeshRenderer spriteRender;
	public int AnimationDelayFramesMax;
	protected int enableCheckAnimatorsDelayFrames;
	protected bool enableCheckAnimators = true;
	
	private void Awake()
    {
        animators = gameObject.GetComponentsInChildren<UI2DSpriteAnimation>();
        spriteRender = gameObject.GetComponent<MeshRenderer>();
        // Every animation starts off; Start then turns them on if the renderer is already visible.
        SetAnimatoresEnable(false);
    }
	
	void Start()
	{
		CheckAnimatorsEnable();
	}

	private void OnDisable()
	{
		// Deactivation stops any pending delay coroutine, so visibility checks resume here.
		enableCheckAnimators = true;
	}

    private void OnBecameVisible()
    {
        if (enableCheckAnimatorsDelayFrames == 0 && AnimationDelayFramesMax > 0) {
            if (gameObject.activeInHierarchy) {
                enableCheckAnimators = false;
	            SetAnimatoresEnable(false);
	            // Integer Random.Range excludes the maximum, so the draw is 0 to
	            // AnimationDelayFramesMax-1. A draw of 0 leaves this path open for the next
	            // visibility event.
	            enableCheckAnimatorsDelayFrames = Random.Range(0, AnimationDelayFramesMax);
	            StartCoroutine(EnableCheckAnimators(enableCheckAnimatorsDelayFrames));
            }
            else {
                CheckAnimatorsEnable();
            }
        } else {
            CheckAnimatorsEnable();
        }
    }

    private void OnBecameInvisible()
    {
        CheckAnimatorsEnable();
    }
	
    System.Collections.IEnumerator EnableCheckAnimators(int delayFrames)
    {
        // Converts frames to seconds using the current frame time; for example, 10 frames at 0.02
        // s wait 0.2 s.
        yield return new WaitForSeconds(delayFrames * Time.deltaTime);
        enableCheckAnimators = true;
        CheckAnimatorsEnable();
    }

    private void CheckAnimatorsEnable()
    {
        if (spriteRender == null || !enableCheckAnimators)
        {
            return;
        }
        bool visible = spriteRender.isVisible;
        SetAnimatoresEnable(visible);
    }

    private void SetAnimatoresEnable(bool enable)
    {
        int i = animators == null ? 0 : animators.Length;
        for (int j = 0; j < i; ++j)
        {
            UI2DSpriteAnimation animator = animators[j];
            if (animator != null)
            {
                if (animator.enabled != enable) {
                    animator.enabled = enable;
                }
            }
        }
    }
}
