/*
 * Lays out a bubble-shaped popup: a container sprite sized around one or two columns of items, an
 * up or down arrow, and a position clamped to the screen, with optional scale and alpha tweens for
 * showing and hiding. Callers add items with AddItem, call Reposition to set NeedReposition, and
 * call Display to record a screen position. The next Update sizes the container and places the
 * items, then positions the popup and its arrow. That pass ends in OnRepositionFinish, which
 * activates the children and starts the show tween. Hide plays the tweens in reverse and ends in
 * the overridable OnPopupButtonsHideFinish.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs an item object with the layout size given by the caller; the object's real size is not
/// read.
/// </summary>
public class PopupTooltipItem
{
    public GameObject itemObject;
    public int width;
    public int height;

    public PopupTooltipItem (GameObject itemObj, int width, int height)
    {
        this.itemObject = itemObj;
        this.width = width;
        this.height = height;
    }
}

public class PopupTooltip : MonoBehaviour
{
	public int paddingHorizontal = 15;			//左右间隔
	public int paddingVertial = 15;				//上下间隔
	public int paddingBetweenMainAndSub = 15;	//主从之间间隔
	public int arrowUpHeight = 23;			//上小箭头高度
	public int arrowDownHeight = 27;		//下小箭头高度
	public int subObjectPadding = 5;			//细条按钮之间间距
	public UISprite arrowUp = null;
	public UISprite arrowDown = null;
	public UISprite container = null;
	public UIWidget tooltipWidget = null;

	// 当前显示位置
	public Vector3 Location;
	/// <summary>
	/// Added to Location.y when the popup sits above the point, and subtracted when it is flipped
	/// below.
	/// </summary>
	public float PopUpSpace = 1;

	protected BoxCollider containerCollider = null;

	// Container大小
	private int containerWidth = 0;
	/// <summary>
	/// containerWidth and containerHeight are set by ResetItemPositionNew and read by
	/// ResetContentPosition and ResetTooltipPosition. They cover the container only, not the
	/// arrows.
	/// </summary>
	private int containerHeight = 0;

	/// <summary>
	/// The main list is laid out as the right column and the left list as the left column, each
	/// from top to bottom in insertion order.
	/// </summary>
	protected LinkedList<PopupTooltipItem> subObjectsMain = new LinkedList<PopupTooltipItem>();				// 主部分Button
	protected LinkedList<PopupTooltipItem> subObjectsLeft = new LinkedList<PopupTooltipItem>();				// 可选部分Button

	protected UISprite currentArrowObject = null;															// 当前显示的箭头

	// Animation
	public bool NeedReposition = true;
	protected bool isShown = false;
	private TweenScale tweenScale = null;
	private Vector3 tweenScaleFrom;
	private Vector3 tweenScaleTo;

	private TweenAlpha tweenAlpha = null;
	private float tweenAlphaFrom;
	private float tweenAlphaTo;

	/// <summary>
	/// True from Display until Hide; Hide does nothing while it is false.
	/// </summary>
	protected bool isDisplaying = false;
	protected bool isAnimationEnable = true;

	/// <summary>
	/// Stores the tweens' configured from and to values as the show direction; Hide swaps them.
	/// container, arrowUp and arrowDown must be assigned. NeedReposition is cleared so no layout
	/// runs until Reposition is called.
	/// </summary>
	protected virtual void Awake()
	{
		tooltipWidget = GetComponent<UIWidget>();
		containerCollider = container.GetComponent<BoxCollider>();

		
		SetChildsActive(false);
		SetArrowsActive(false);
		
		tweenScale = gameObject.GetComponent<TweenScale>();
		if(tweenScale != null)
		{
			tweenScaleFrom = tweenScale.from;
			tweenScaleTo = tweenScale.to;
		}
		
		tweenAlpha = gameObject.GetComponent<TweenAlpha>();
		if(tweenAlpha != null)
		{
			tweenAlphaFrom = tweenAlpha.from;
			tweenAlphaTo = tweenAlpha.to;
		}
		
		NeedReposition = false;
	}
	
	// Use this for initialization
	protected virtual void Start ()
	{

	}
	
	// Update is called once per frame
	protected virtual void Update () {
		if(NeedReposition)
		{
			// The flag is cleared before the layout pass so ResetTooltipPosition can set it again
			// and retry next frame.
			NeedReposition = false;
			ResetItemPositionNew();
			ResetTooltipPosition();
		}
	}
	
	public void AddItem(GameObject gameObject, int width, int height, bool addToMainSide = true)
	{
		if(gameObject == null)
			return;
		// Items stay inactive until the layout finishes and OnRepositionFinish activates them.
		gameObject.SetActive(false);
		PopupTooltipItem item = new PopupTooltipItem(gameObject, width, height);
		if(addToMainSide)
		{
			subObjectsMain.AddLast(item);
		}else
		{
			subObjectsLeft.AddLast(item);
		}
	}

	/// <summary>
	/// Returns the first main item whose PopupButton text equals inText. The left list is not
	/// searched, and the result is null when nothing matches.
	/// </summary>
	public Transform GetPopupButton(string inText)
	{
		foreach(PopupTooltipItem item in subObjectsMain)
		{
			
			if(item.itemObject != null)
			{
				PopupButton bt = item.itemObject.GetComponent<PopupButton>();
				if(bt != null && bt.property != null && bt.property.text == inText)
				{
					return bt.transform;
				}
			}
		}
		return null;
	}
	
	public void Reposition()
	{
		NeedReposition = true;
	}
	
	public void RemoveItems()
	{
		foreach(PopupTooltipItem item in subObjectsMain)
		{
			GameObject obj = item.itemObject;
			// The reference is cleared before Destroy, which Unity carries out at the end of the
			// frame.
			item.itemObject = null;
			Destroy(obj);
		}
		subObjectsMain.Clear();
		foreach(PopupTooltipItem item in subObjectsLeft)
		{
			GameObject obj = item.itemObject;
			item.itemObject = null;
			Destroy(obj);
		}
		subObjectsLeft.Clear();
	}

	private void ResetItemPositionNew()
	{
		// 重计设定Container大小For Item新位置效果
		
		// 2014/03/18 总高度包含主Item和可选Item高度
		
		int childsLeft = subObjectsLeft.Count;
		
		// Worked example with the defaults and two main items of 100x40: heightMain = 40+5+40 =
		// 85, containerHeight = 30+85 = 115, containerWidth = 30+100 = 130. Padding is added only
		// between items, never after the last.
		containerHeight = paddingVertial * 2;
		
		// Holds the widest main item width.
		int maxWidthMainIndex = 0;
		int heightMain = 0;
		int itemIndex = 0;
		foreach(PopupTooltipItem item in subObjectsMain)
		{
			heightMain += item.height;
			if(itemIndex != subObjectsMain.Count - 1)
			{
				heightMain += subObjectPadding;
			}
			
			if(item.width > maxWidthMainIndex)
			{
				maxWidthMainIndex = item.width;
			}
			itemIndex ++;
		}
		
		int maxWidthLeftIndex = 0;
		int heightLeft = 0;
		itemIndex = 0;
		foreach(PopupTooltipItem item in subObjectsLeft)
		{
			heightLeft += item.height;
			if(itemIndex != subObjectsLeft.Count - 1)
			{
				heightLeft += subObjectPadding;
			}
			
			if(item.width > maxWidthLeftIndex)
			{
				maxWidthLeftIndex = item.width;
			}
			itemIndex ++;
		}
		
		containerHeight += Mathf.Max(heightLeft, heightMain);
		
		// The gap between columns is added only when a left column exists and both columns have a
		// positive width.
		containerWidth = paddingHorizontal * 2 
				+ (childsLeft > 0 && maxWidthLeftIndex > 0 && maxWidthMainIndex > 0 ? paddingBetweenMainAndSub : 0) 
				+ maxWidthLeftIndex + maxWidthMainIndex;
		
		
		// 设置toolTipWidget大小
		
		float xOffset = 0;
		float yOffset = 0;

		if(tooltipWidget != null)
		{
			tooltipWidget.width = containerWidth;
			// The widget also reserves both arrow heights. The container sits arrowUpHeight above
			// the widget's bottom edge, which leaves arrowDownHeight free above it.
			tooltipWidget.height = containerHeight + arrowDownHeight + arrowUpHeight;

			Vector2 po = tooltipWidget.pivotOffset;
			// These offsets move from the widget's pivot to its bottom-left corner. With a Bottom
			// pivot (0.5, 0) and width 130, xOffset is -65 and yOffset is 0.
			xOffset = po.x * tooltipWidget.width * -1;
			yOffset = po.y * tooltipWidget.height * -1;
		}

		container.width = containerWidth;
		container.height = containerHeight;

		Transform tr = container.transform;
		Vector3 localPosition = tr.localPosition;
		// The container is placed by its own pivot from that corner. With a centered pivot, x =
		// -65+65 = 0 and y = 0+57.5+23 = 80.5.
		localPosition.x = xOffset + container.pivotOffset.x * container.width;
		localPosition.y = yOffset + container.pivotOffset.y * container.height + arrowUpHeight;

		tr.localPosition = localPosition;
		
		if(containerCollider != null)
		{
			Vector3 size = containerCollider.size;
			size.x = containerWidth;
			size.y = containerHeight;
			
			containerCollider.size = size;
		}

		float offsetBorder = xOffset;
		
		// 重计细条Item位置
		ResetContentPosition(offsetBorder, localPosition, subObjectsLeft);

		// The main column starts maxWidthMainIndex plus twice the padding left of the right edge,
		// and ResetContentPosition adds one padding back. In the example this gives -65+130-100-30
		// = -65, so the item's left edge is at -50.
		offsetBorder = xOffset + containerWidth - maxWidthMainIndex - paddingHorizontal * 2;

		ResetContentPosition(offsetBorder, localPosition, subObjectsMain);
	}

	/// <summary>
	/// Resets the content position.
	/// </summary>
	/// <param name="offsetBorder">Offset border.</param>
	/// <param name="containerPosition">Container position.相当于本物体</param>
	/// <param name="contentItems">Content items.</param>
	private void ResetContentPosition(float offsetBorder, Vector3 containerPosition, LinkedList<PopupTooltipItem> contentItems)
	{
		const int offsetDepth = 1;

		int countLeft = contentItems.Count;
		// containerHeight / 2 is integer division. For the example, 80.5+57-15 = 122.5, the top
		// inner edge.
		float offsetY = containerPosition.y + containerHeight / 2 - paddingVertial;
		int itemIndex = 0;
		Transform trans = transform;
		foreach(PopupTooltipItem item in contentItems)
		{
			GameObject obj = item.itemObject;
			UIWidget w = obj.GetComponent<UIWidget>();
			float itemPivotOffsetX = 0;
			if(w != null)
			{
				itemPivotOffsetX = w.pivotOffset.x * item.width;
			}

			// Each item's center lands half its height below the running offset: a first item 40
			// high ends at 102.5 and the next at 57.5. Odd heights truncate when halved.
			offsetY -= item.height / 2;
			
			Transform t = obj.transform;
			if(obj.layer != this.gameObject.layer)
			{
				GameObjectUtil.SetLayerRecursively(t, this.gameObject.layer);
			}
			// Reparents under the tooltip and resets scale and rotation, so the positions computed
			// here are in the tooltip's local space.
			t.parent = trans;
			t.localScale = Vector3.one;
			t.localRotation = Quaternion.identity;
			
			Vector3 p = t.position;

			p.x = 0 + offsetBorder + itemPivotOffsetX + (float)paddingHorizontal;
			p.y = offsetY;
			t.localPosition = p;
			
			if(itemIndex < countLeft - 1)
			{
				offsetY -= item.height / 2 + subObjectPadding;
			}

			// 调整depth，使其在弹出框上
			NGUITools.AdjustDepth(obj, offsetDepth);
			
			itemIndex ++;
		}
	}

	/// <summary>
	/// Converts Location, given in screen pixels, to a viewport point. The point is clamped so the
	/// bubble stays on screen, and the bubble flips below the point when there is no room above.
	/// The arrow is moved toward the point when horizontal clamping moved the bubble off it.
	/// </summary>
	private void ResetTooltipPosition()
	{
		Camera cam = UICamera.mainCamera;
		Transform tr = transform;
		
		bool bottom = true;
		
		// this is the object over which the tooltip is being displayed
		// compute the offset required by the widget's pivot point which is 
		// used to display the tooltip, 逻辑计算 位置用
		UIWidget.Pivot pivot = UIWidget.Pivot.Bottom;

		// The world position of the requested point, used later to aim the arrow.
		Vector3 v = UICamera.mainCamera.ScreenToWorldPoint(this.Location);

		
		// 如果是在Base里面 不是发生在新层打开的UI 那么会造成该UI不显示 从而导致空引用异常
		if(tr.parent == null)
		{
			// Update retries every frame until the tooltip has a parent.
			NeedReposition = true;
			return;
		}
		
		// The tooltip now needs to be positioned and pivoted correctly
		int tooltipHeight = 0;
		if(tooltipWidget != null)
		{
			pivot = tooltipWidget.pivot;
			tooltipHeight = containerHeight + arrowDownHeight + arrowUpHeight;
			tooltipWidget.height = tooltipHeight;
			tooltipWidget.width = containerWidth;
		}
		
		// Determine the screen size of the object
		float denominator = cam.orthographicSize / tr.parent.lossyScale.y;		
		float screenHalfHeight = Screen.height * 0.5f / denominator;
		Vector2 halfSize = new Vector2(screenHalfHeight * containerWidth * 0.5f / Screen.width, screenHalfHeight * (tooltipHeight - arrowUpHeight) / Screen.height);
		
		Vector3 localPosition = Vector3.zero;
		localPosition.x = this.Location.x;
		localPosition.y = this.Location.y + PopUpSpace;
		
		localPosition.x = Mathf.Clamp01(localPosition.x / Screen.width);
		localPosition.y = Mathf.Clamp01(localPosition.y / Screen.height);
		
		// The highest viewport y at which the bubble still fits above the point.
		float upper = 1.0f - halfSize.y;

		localPosition.x = Mathf.Clamp(localPosition.x, halfSize.x, 1.0f - halfSize.x);
		localPosition.y = Mathf.Clamp(localPosition.y, 0, upper);
		
		UIWidget.Pivot np = pivot;
		// If the object should be above the target
		if(localPosition.y == upper)
		{
			np = UIWidget.Pivot.Top;
			
			localPosition.y = this.Location.y - PopUpSpace;
			localPosition.y = Mathf.Clamp01(localPosition.y / Screen.height);


			bottom = false;
		}
		else 
		{
			np = UIWidget.Pivot.Bottom;
			bottom = true;
		}
		
		// If necessary, update the pivot
		if(np != pivot)
		{
			tooltipWidget.pivot = np;
			tr.hasChanged = true;

			// 更改Pivot后，ItemPosition将出问题，需要更改Item中相对于Pivot的定位计算方式
			ResetItemPositionNew();
		}

		// Final position	
		Vector3 clp = localPosition;

		tr.position = cam.ViewportToWorldPoint(localPosition);
		tr.hasChanged = true;
		
		// Ensure that the final position is rounded to whole numbers
		localPosition = tr.localPosition;
		localPosition.x = Mathf.Round(localPosition.x);
		localPosition.y = Mathf.Round(localPosition.y);
		tr.localPosition = localPosition;
		
		
		// Arrow
		
		UISprite arrowSprite = bottom ? arrowDown : arrowUp;

		GameObject showArrow = bottom ? arrowDown.gameObject : arrowUp.gameObject;
		GameObject hideArrow = bottom ? arrowUp.gameObject : arrowDown.gameObject;
		
		Transform arTra = showArrow.transform;
		// The same exact-bound test tells whether the bubble was pushed sideways. If so, the arrow
		// moves to the target's x, kept within twice the padding of each container edge; for a
		// width of 130 and padding 15 that range is -35 to 35. Otherwise the arrow is centered.
		if(clp.x == halfSize.x || clp.x == (1 - halfSize.x))
		{
			Vector3 pos = arTra.position;
			Vector3 newPos = pos;
			newPos.x = v.x;
			arTra.position = newPos;
			
			arTra.hasChanged = true;
			
			arTra = showArrow.transform;
			
			Vector3 currentPos = arTra.localPosition;
			Vector3 newLocalPos = currentPos;
			newLocalPos.x = Mathf.Clamp(newLocalPos.x, paddingHorizontal * 2 - containerWidth / 2, containerWidth / 2 - paddingHorizontal * 2);
			arTra.localPosition = newLocalPos;
			
		}
		else 
		{
			Vector3 a = arTra.localPosition;
			a.x = 0;
			arTra.localPosition = a;
		}

		showArrow.SetActive(true);
		hideArrow.SetActive(false);
		
		// 2014/03/12 此处修改使本来异常的部分显示正确
		Transform arTra2 = hideArrow.transform;
		// The hidden arrow is re-centered so a later flip starts it from the middle.
		Vector3 a2 = arTra2.localPosition;
		a2.x = 0;
		arTra2.localPosition = a2;

		currentArrowObject = arrowSprite;

		
		OnRepositionFinish();
	}

	protected void SetArrowsActive(bool active)
	{
		// Each arrow is toggled only when its state differs.
		if(arrowDown.gameObject.activeSelf != active)
			arrowDown.gameObject.SetActive(active);
		if(arrowUp.gameObject.activeSelf != active)
			arrowUp.gameObject.SetActive(active);
	}
	
	public void SetChildsActive(bool active)
	{
		// Only the arrow chosen by the last layout is touched; the other keeps the state
		// ResetTooltipPosition gave it.
		if(currentArrowObject != null && currentArrowObject.gameObject.activeSelf != active)
			currentArrowObject.gameObject.SetActive(active);
		
		if(container.gameObject.activeSelf != active)
			container.gameObject.SetActive(active);
		
		foreach (PopupTooltipItem item in subObjectsMain)
		{
			if(item != null && item.itemObject != null && item.itemObject.activeSelf != active)
				item.itemObject.SetActive(active);
		}
		
		foreach (PopupTooltipItem item in subObjectsLeft)
		{
			if(item != null && item.itemObject != null && item.itemObject.activeSelf != active)
				item.itemObject.SetActive(active);
		}

		isShown = active;
	}
	
	/// <summary>
	/// Records the point and activates the object but sets no reposition flag. Callers call
	/// Reposition as well, or no layout and no show animation follow.
	/// </summary>
	public void Display(Vector3 clickPosition)
	{
		this.Location = clickPosition;
		
		gameObject.transform.localScale = Vector3.one;
		gameObject.SetActive(true);
		isDisplaying = true;
		
	}
	
	/// <summary>
	/// The scale tween restarts from its configured values. The display-finish handler is added as
	/// a one-shot. The alpha tween runs only when a scale tween exists too.
	/// </summary>
	protected void OnRepositionFinish()
	{
		SetChildsActive(true);
		if(this.isDisplaying && this.isAnimationEnable)
		{
			if(tweenScale != null)
			{
				tweenScale.enabled = false;
				
				gameObject.transform.localScale = Vector3.one;
				
				tweenScale.from = tweenScaleFrom;
				tweenScale.to = tweenScaleTo;
				tweenScale.ResetToBeginning();
				tweenScale.enabled = true;
				
				EventDelegate.Add(this.tweenScale.onFinished, OnPopupButtonsDisplayFinish, true);
				
				if(tweenAlpha != null)
				{
					tweenAlpha.from = tweenAlphaFrom;
					tweenAlpha.to = tweenAlphaTo;
					tweenAlpha.ResetToBeginning();
					tweenAlpha.enabled = true;
				}
			}
		}
	}
	
	public void Hide(bool displayAnimation = true)
	{
		if(!this.isDisplaying)
			return;
		
		isDisplaying = false;
		
		// Plays the show tweens backwards. Without animation, with animation disabled, or with no
		// scale tween, the hide completes at once.
		if(displayAnimation && this.isAnimationEnable && tweenScale != null)
		{
			tweenScale.from = tweenScaleTo;
			tweenScale.to = tweenScaleFrom;
			tweenScale.ResetToBeginning();
			tweenScale.enabled = true;
			
			EventDelegate.Add(this.tweenScale.onFinished, OnPopupButtonsHideFinish, true);
			
			if(tweenAlpha != null)
			{
				tweenAlpha.from = tweenAlphaTo;
				tweenAlpha.to = tweenAlphaFrom;
				tweenAlpha.ResetToBeginning();
				tweenAlpha.enabled = true;
			}
		}else
		{
			OnPopupButtonsHideFinish();
		}
	}
	
	/// <summary>
	/// After the show tween, a further tween runs from the configured end scale to exactly 1.
	/// </summary>
	protected virtual void OnPopupButtonsDisplayFinish()
	{
		if(this.isAnimationEnable)
		{
			tweenScale.from = tweenScaleTo;
			tweenScale.to = Vector3.one;
			tweenScale.ResetToBeginning();
			tweenScale.enabled = true;
		}
		else
		{
			gameObject.transform.localScale = Vector3.one;
		}

	}
	
	protected virtual void OnPopupButtonsHideFinish()
	{
		// Deactivates the children unless Display was called again before the hide finished.
		SetChildsActive(isDisplaying);
	}
}
