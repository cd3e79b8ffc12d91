/*
 * Fills one ingredient row for book composition with the owned and needed counts, and routes the
 * row's info button to the prop gain-approach window for that prop.
 */
using UnityEngine;

public class HeroBookCombineSourceItem : GUIPropItem
{
	public UILabel ownNumLabel;

	public UILabel needNumLabel;

	public UIButton infoBtn;

	private int propID;

	public void ShowCombineSourceInfo(int inPropID, int currentNum, int neededNum)
	{
		this.Show(inPropID);
		this.propID = inPropID;
		base.gameObject.SetActive(true);
		if (this.ownNumLabel != null)
		{
			this.ownNumLabel.text = currentNum.ToString();
		}
		if (this.needNumLabel != null)
		{
			this.needNumLabel.text = "/" + neededNum.ToString();
		}
		EventDelegate.Add(this.infoBtn.onClick, new EventDelegate.Callback(this.OnGainApproachBtnClick));
	}

	public void OnGainApproachBtnClick()
	{
		if (GUIManager.Instance.GUIPlayerBaseController.PropApproachWnd != null)
		{
			// Passes the two label texts joined, so an owned count of 3 and a need of 5 read
			// "3/5".
			GUIManager.Instance.GUIPlayerBaseController.PropApproachWnd.ShowPropGainApproachPanel(this.propID, this.ownNumLabel.text + this.needNumLabel.text);
		}
	}
}
