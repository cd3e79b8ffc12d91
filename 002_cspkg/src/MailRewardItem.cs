/*
 * Reward cell for mail. Show takes sprite names for the icon, the background and two extra layers.
 * Each sprite whose name is null or empty is hidden; otherwise it is shown with that name. Widgets
 * that are not assigned are skipped. SetText changes only the label.
 */
using UnityEngine;

public class MailRewardItem : MonoBehaviour 
{
	public UISprite 	Icon;
	public UILabel 		Text;
	public UISprite 	IconBG;
	public UISprite 	IconExtend1;
	public UISprite 	IconExtend2;
	
	public void Show(string icon = "", string text = "", string iconBG = "", string iconExtend1 = "", string iconExtend2 = "")
	{
		if(Icon != null)
		{
			if( string.IsNullOrEmpty(icon) )
			{
				Icon.gameObject.SetActive(false);
			}
			else
			{
				Icon.gameObject.SetActive(true);
				Icon.spriteName = icon;
			}
		}
		
		// The label is always overwritten, so calling Show with no arguments clears it to an empty
		// string.
		if(Text != null)
			Text.text = text;
		
		if(IconBG != null)
		{
			if( string.IsNullOrEmpty(iconBG) )
			{
				IconBG.gameObject.SetActive(false);
			}
			else
			{
				IconBG.gameObject.SetActive(true);
				IconBG.spriteName = iconBG;
			}
		}
		
		if(IconExtend1 != null)
		{
			if( string.IsNullOrEmpty(iconExtend1) )
			{
				IconExtend1.gameObject.SetActive(false);
			}
			else
			{
				IconExtend1.gameObject.SetActive(true);
				IconExtend1.spriteName = iconExtend1;
			}
		}
		
		if(IconExtend2 != null)
		{
			if( string.IsNullOrEmpty(iconExtend2) )
			{
				IconExtend2.gameObject.SetActive(false);
			}
			else
			{
				IconExtend2.gameObject.SetActive(true);
				IconExtend2.spriteName = iconExtend2;
			}
		}
	}
	
	public void SetText(string text)
	{
		if(Text != null)
			Text.text = text;
	}
}
