/*
 * Shows a sprite frame of the given size, parented to a target at an offset, and hides it after
 * duration seconds when duration is positive. A missing target or zero size leaves it unchanged.
 */
using UnityEngine;

public class FrameUI : MonoBehaviourBase
{
	public UISprite spriteFrame;
	
	public void Show(Transform anchorTarget, Vector2 size, Vector2 offset = default(Vector2), float duration = 0)
	{
		if(spriteFrame == null || anchorTarget == null || size == default(Vector2)) {
			return;
		}
		
		gameObject.SetActive(true);
		cachedTransform.parent = anchorTarget;
		cachedTransform.localPosition = offset;
		cachedTransform.localScale = Vector3.one;
		spriteFrame.width = (int)size.x;
		spriteFrame.height = (int)size.y;
		
		// Cancels a previous hide timer, so the latest Show call decides when the frame hides.
		CancelInvoke();
		if(duration > 0) {
			Invoke("AutoDeactivate", duration);
		}
	}
	
	private void AutoDeactivate()
	{
		Hide();
	}
	
	public void Hide()
	{
		CancelInvoke();
		if(gameObject != null) {
			gameObject.SetActive(false);
		}
	}
}
