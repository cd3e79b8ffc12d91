/*
 * One row of a mail list. SetMailItemInfo writes the index, title and description to whichever
 * labels are assigned, and shows the receive time as a pass-time string.
 */
using UnityEngine;

public class MailItem : MonoBehaviour 
{
	public UILabel 		MailTitle;
	public UILabel 		MailDesc;
	public UILabel 		RecvTime;
	public UILabel 		Index;
	public UISprite 	Icon;
	
	public void SetMailItemInfo(int index, string title,string desc,uint time,string iconName)
	{
		if(Index != null)
			Index.text = index.ToString();
		
		if(MailTitle != null)
			MailTitle.text = title;
		
		if(MailDesc != null)
			MailDesc.text = desc;
		
		if(Icon != null)
			Icon.KeepAspectRatioBasedOnWidth();
		
		if(RecvTime != null)
		{
			string dateTimeStr = L10NUtil.GetTimeString(time);
			// Keeps only the text before the first space, so a time string "A B" becomes "A". With
			// no space, or a space at the very start, the whole string is passed on.
			int index2 = dateTimeStr.IndexOf(" ");
			if(index2 > 0)
			{
				dateTimeStr = dateTimeStr.Substring(0,index2);
			}
			RecvTime.text = L10NUtil.GetPassTimeString(dateTimeStr);
			
		}
	}
}
