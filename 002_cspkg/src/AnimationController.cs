/*
 * Base driver for a child Animator's direction blend. Awake finds the Animator, lets subclasses
 * fill the direction table, and hashes the "dirX"/"dirY" parameters. ChangeDirection copies one
 * table entry into those two floats. UpdateAnimDirction also mirrors the sprite through the sign
 * of the x scale.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
	public Transform animTransform; // animator 的 transform, 用来统一控制朝向( 利用 scale )

	[HideInInspector]
    protected Animator anim;
	
	private int dirXID;
	private int dirYID;

    protected List<Vector2> dirctions = new List<Vector2>();

    protected virtual void Awake()
    {
        anim = GetComponentInChildren<Animator>();

        InitBlendDirections();
        InitAnimationID();
    }

    protected virtual void InitBlendDirections() { }

    protected virtual void InitAnimationID()
    {
        dirXID = Animator.StringToHash("dirX");
        dirYID = Animator.StringToHash("dirY");
    }

    protected virtual void DisableAllAnimTriggers() { }    

	public void ChangeAnimation(int animationID)
	{
        DisableAllAnimTriggers();

        anim.SetTrigger(animationID);
	}

    public void ChangeDirection(int dirIndex)
    {
        // dirIndex must fall within the entries InitBlendDirections added. The base version adds
        // none, so a subclass must override it or this indexing throws.
        anim.SetFloat(dirXID, dirctions[dirIndex].x);
        anim.SetFloat(dirYID, dirctions[dirIndex].y);
    }

    protected virtual void UpdateAnimDirction(int frame, bool flip)
    {
        if (animTransform != null)
        {
            Vector3 scale = animTransform.localScale;
            // Sets x to exactly plus or minus 1, dropping any other scale magnitude on that axis.
            scale.x = flip ? -1.0f : 1.0f;
            animTransform.localScale = scale;
        }

        ChangeDirection(frame);
    }
}
