/*
 * Static NGUI helpers. They find a named child's button, label or sprite, toggle grayscale on
 * sprites, rerun label-driven position adjusters, and scroll a grid's scroll view so a child cell
 * comes into view. Each helper returns null or does nothing when its required input is null.
 */
using UnityEngine;

public static class NGUIUtils
{
	public static UIButton FindChildUIButton(GameObject parent, string childName) 
	{
		if(parent == null) return null;
		
		// The child is looked up under the parent's transform; a missing child, or one without the
		// component, yields null.
		Transform child = parent.transform.FindChild(childName);
		if(child != null && child.gameObject != null) 
		{
			return child.gameObject.GetComponent<UIButton>();
		}
		
		return null;
	}
	
	public static UILabel FindChildUILabel(GameObject parent, string childName)
	{
		if(parent == null) return null;
		
		Transform child = parent.transform.FindChild(childName);
		if(child != null && child.gameObject != null) 
		{
			return child.gameObject.GetComponent<UILabel>();
		}
		
		return null;
	}
	
	public static UISprite FindChildUISprite(GameObject parent, string childName)
	{
		if(parent == null) return null;
		
		Transform child = parent.transform.FindChild(childName);
		if(child != null && child.gameObject != null) 
		{
			return child.gameObject.GetComponent<UISprite>();
		}
		
		return null;
	}
	
	public static void SetGrayScale(GameObject go, bool grayScale, bool applyToChilds = true)
	{
		if (go == null)
			return;

		if (applyToChilds)
		{
			// Passing true includes inactive children, so hidden sprites change too.
			UISprite[] allSprites = go.GetComponentsInChildren<UISprite>(true);
			for (int i = 0; allSprites != null && i < allSprites.Length; i++)
			{
				allSprites[i].SetGrayScale(grayScale);
			}
		}
		else
		{
			UISprite currentSprite = go.GetComponent<UISprite>();
			if (currentSprite != null)
			{
				currentSprite.SetGrayScale(grayScale);
			}
		}
	}
	
	public static void AutoAdjustSpritePositionToLabel(UILabel label)
	{
		if(label != null && label.parent != null)
		{
			// The search covers the label parent's whole subtree, so adjusters on sibling widgets
			// are rerun as well as the label's own.
			AutoAdjustPositionToLabel[] autoAdjusts = label.parent.GetComponentsInChildren<AutoAdjustPositionToLabel>();
			if(autoAdjusts != null && autoAdjusts.Length > 0)
			{
				for(int i = 0; i < autoAdjusts.Length; ++i)
				{
					autoAdjusts[i].AdjustPosition();
				}
			}
		}
	}
	
	/// <summary>
	/// This extension method only shifts the view left when the target cell's right edge passes the
	/// clip width; it never scrolls back.
	/// </summary>
	public static void RestrictWithinView(this UIScrollView scrollView, Transform target)
	{
		UIPanel panel = scrollView != null ? scrollView.GetComponent<UIPanel>() : null;
		UIGrid grid = scrollView != null ? scrollView.GetComponentInChildren<UIGrid>() : null;
		if(scrollView == null || panel == null || grid == null || target == null)
		{
			return;
		}
		
		// The target must be a direct child of the grid; otherwise the index stays -1 and nothing
		// moves.
		int index = -1;
		for(int i = 0; i < grid.transform.childCount; ++i)
		{
			Transform child = grid.transform.GetChild(i);
			if(child == target)
			{
				index = i;
				break;
			}
		}
		
		if(index >= 0)
		{
			// Each cell is taken as cellWidth wide from x zero. For example, cellWidth 100, index
			// 4 and clip width 350 give targetX 500 and a move of -150.
			float maxX = panel.baseClipRegion.z;
			float targetX = (index + 1) * grid.cellWidth;
			if(targetX > maxX)
			{
				float relativeDeltaX = -1.0f * (targetX - maxX);
				scrollView.MoveRelative(new Vector3(relativeDeltaX, 0.0f, 0.0f));
			}
		}
	}
	   
}
