/*
 * Places a friend popup with a left-pointing arrow next to a screen point given in pixels, keeping
 * it inside the viewport. Update calls ResetTooltipPosition once for each time NeedReposition is
 * set. That method measures the widget, clamps the point to viewport fractions, picks a Top or
 * Bottom pivot, snaps the local position to whole units and moves the arrow. Subclasses can react
 * afterwards through OnRepositionFinish.
 */
using UnityEngine;

public class PopupFriendMenu : MonoBehaviour
{
	public UISprite ArrowLeft;
	/// <summary>
	/// Added to the widget's width when the popup's horizontal extent is measured, so the arrow
	/// counts toward the space kept clear of the screen edges.
	/// </summary>
	public int ArrowLeftWidth = 22;
	public UISprite Container;
	
	public UIButton ButtonVisit;
	public UIButton ButtonTrial;
	public UILabel FriendNickname;
	/// <summary>
	/// Pixel coordinates; ResetTooltipPosition divides them by Screen.width and Screen.height to
	/// get viewport fractions.
	/// </summary>
	[HideInInspector]
	public Vector3 Location = Vector3.zero;
	/// <summary>
	/// Starts true, so the first Update positions the popup; setting it again queues one more
	/// reposition.
	/// </summary>
	[HideInInspector]
	public bool NeedReposition = true;
	
	protected UIWidget tooltipWidget = null;
	protected BoxCollider containerCollider;
	
	protected FriendBattleInfo fbi;
	
	protected virtual void Awake()
	{
		tooltipWidget = GetComponent<UIWidget>();
		containerCollider = Container.GetComponent<BoxCollider>();
	}

	protected virtual void Start()
	{
		
	}
	
	protected virtual void Update()
	{
		if(NeedReposition)
		{
			NeedReposition = false;
			ResetTooltipPosition();
		}
	}
	
	/// <summary>
	/// Reset the tooltip's position based on new text.
	/// </summary>
	public void ResetTooltipPosition()
	{
		Camera uiCamera = UICamera.mainCamera;
		var t        = transform;
		UIWidget.Pivot pivot = UIWidget.Pivot.Bottom;

		Vector3 screenPos = UICamera.mainCamera.ScreenToWorldPoint(Location);

		if (t.parent == null)
		{
			// The parent object may have been destroyed or cleaned up, thus the new delay is necessary.
			NeedReposition = true;
			// Returning with the flag set makes the next Update try again once a parent exists.
			return;
		}
		
		// Figure out the dimensions of the tooltip
		int width = 0;
		int height = 0;

		if (tooltipWidget != null)
		{
			pivot = tooltipWidget.pivot;

			height = tooltipWidget.height;
			width = tooltipWidget.width + ArrowLeftWidth;
		}

		// Figure out the dimensions of the visible screen in actual pixels
		float ratio = uiCamera.orthographicSize / t.parent.lossyScale.y;
		// Size is half the width and the full height as screen fractions. Example: scale 1, width
		// 200, Screen.width 1280 gives size.x of about 0.078.
		float scale = Screen.height * 0.5f / ratio;
		Vector2 size = new Vector2(scale * width * 0.5f / Screen.width, scale * height / Screen.height); 

		Vector3 target = Vector3.zero;
		target.x = Location.x ;
		target.y = Location.y;

		target.x = Mathf.Clamp01(target.x / Screen.width);
		target.y = Mathf.Clamp01(target.y / Screen.height);

		float bottom = 1f - size.y;

		// Clamp within peak ranges (top of the screen)
		target.x = Mathf.Clamp(target.x, size.x, 1f - size.x);
		// A y clamped to the top bound shows the popup would run off the top edge.
		target.y = Mathf.Clamp(target.y, 0f, bottom);
		
		var pv = pivot;

		// The Top pivot hangs the popup below the point, so y goes back to the unclamped fraction.
		if (target.y == bottom)
		{
			// Above
			pv = UIWidget.Pivot.Top;
			target.y = Location.y ;
			target.y = Mathf.Clamp01(target.y / Screen.height);
		}
		else
		{
			// Below
			pv = UIWidget.Pivot.Bottom;
		}

		if (pv != pivot && tooltipWidget != null)
		{
			tooltipWidget.pivot = pv;
			t.hasChanged = true;
		}

		Vector3 final = target;

		t.position = uiCamera.ViewportToWorldPoint(target);
		t.hasChanged = true;
		target = t.localPosition;
		target.x = Mathf.Round(target.x);
		target.y = Mathf.Round(target.y);
		t.localPosition = target;

		GameObject arrow = ArrowLeft.gameObject;
		Transform arrowTransform = arrow.transform;
	
		// Adjust the arrow
		{
			// Final.x equals a bound only when the clamp moved the popup; then the arrow is moved
			// to the touch point's world x.
			float edge = final.x;

			if ((edge == size.x ) || (edge == 1 - size.x))
			{
				Vector3 pos = arrowTransform.position;
				Vector3 localPos = pos;
	
				localPos.x = screenPos.x;
				arrowTransform.position = localPos;
		        arrowTransform.hasChanged = true;
	
				arrowTransform = ArrowLeft.transform;
				Vector3 temp = arrowTransform.localPosition;
				Vector3 localTemp = temp; 
				
				arrowTransform.localPosition = localTemp;
			}
			else
			{
				Vector3 arrowLocalPos = arrowTransform.localPosition;
				arrowLocalPos.x = 0f;
	
				arrowTransform.localPosition = arrowLocalPos;
			}

		}

		arrow.SetActive(true);

		OnRepositionFinish();
	}

	protected virtual void OnRepositionFinish()
	{
	}
}
