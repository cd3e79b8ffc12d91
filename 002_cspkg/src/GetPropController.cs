using UnityEngine;

/// <summary>
/// Sets the icon and name of one received prop. Both fields must be assigned before use.
/// </summary>
public class GetPropController : MonoBehaviour
{
	//---------------------------------------------------------------------------------
	//Icon of Get Prop
	public UISprite getPropIcon;
	
	//---------------------------------------------------------------------------------
	//Name of Get Prop
	public UILabel getPropName;
	
	//---------------------------------------------------------------------------------
	//Set Get Prop Icon
	public void SetGetPropIcon(string iconString) {
		// The string is used as an NGUI sprite name in the atlas.
		getPropIcon.spriteName = iconString;
	}
	
	//Set Get Prop Name
	public void SetGetPropName(string name) {
		getPropName.text = name;
	}
}
