/*
 * Shows a text tooltip by making one UILabel the only main item of the PopupTooltip layout and
 * displaying it at a screen position. The label's pivot and fixed width are applied before its
 * printed size is measured, and that size becomes the item size.
 */
using UnityEngine;

public class PopupTextTooltip : PopupTooltip
{
	public UILabel textLabel = null;
	protected string currentText = null;
	public int LabelWidth = 200;
	public UIWidget.Pivot LabelPivot = UIWidget.Pivot.Center;

	protected Vector3 mSize = Vector3.zero;
	
	public void Display(string tooltipText, Vector3 clickPosition)
	{
		if(textLabel == null)
			return;
		currentText = tooltipText;
		textLabel.pivot = LabelPivot;
		textLabel.width = LabelWidth;
		textLabel.text = tooltipText;
		
		Transform trans = textLabel.transform;
		Vector3 scale = trans.localScale;
		
		// printedSize is in label units, so it is multiplied by the label's scale: 180x40 at scale
		// 0.5 becomes an item of 90x20.
		mSize = textLabel.printedSize;
		mSize.x *= scale.x;
		mSize.y *= scale.y;
		
		// The list is cleared without destroying anything, because the label is a permanent child
		// that is reused on every call.
		subObjectsMain.Clear();
		base.gameObject.SetActive(true);
		AddItem(textLabel.gameObject, Mathf.RoundToInt(mSize.x), Mathf.RoundToInt(mSize.y));
		Reposition();
		
		Display(clickPosition);
	}
	
	public void SetUpdateText(string updateText)
	{
		textLabel.text = updateText;
	}
	
	public bool IsDisplaying()
	{
		return this.isDisplaying;
	}
}
