/*
 * Shows a dropped item's icon and description on optional NGUI widgets, skipping any widget left
 * unassigned. SetName does nothing.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
	#region mmo widgets
	public UISprite itemIcon_Sprite;
	public UILabel describeContent_Label;
	#endregion
	public void SetIcon(string iconString = "")
	{
		if (itemIcon_Sprite != null)
		{
			itemIcon_Sprite.spriteName = iconString;
		}
	}
	public void SetDescribeContent(string describeContent)
	{
		if (describeContent_Label != null)
		{
			describeContent_Label.text = describeContent;
		}
	}
	public void SetName(string name = "")
	{
	}
}
