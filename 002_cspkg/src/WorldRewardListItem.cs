using UnityEngine;

public class WorldRewardListItem : MonoBehaviour
{
	/// <summary>
	/// world boss player reward information
	/// </summary>
	private RankingAwardInfo _rankAwardInfo;

	/// <summary>
	/// Name of the ranking range.
	/// </summary>
	public UILabel TitleLabel;

	/// <summary>
	/// The value label.
	/// </summary>
	public UILabel ValueLabel;

	/// <summary>
	/// The reward sprite.
	/// </summary>
	public UISprite RewardTypeSprite;

	public void SetReward(RankingAwardInfo info)
	{
		_rankAwardInfo = info;

		UpdateViews();
	}

	protected void UpdateViews()
	{
		if(null == _rankAwardInfo)
			return;

		// A single-rank bracket such as 1..1 uses the one-argument name; a range such as 4..10
		// uses the two-argument form.
		TitleLabel.text = 
			(_rankAwardInfo.beginRankOrder == _rankAwardInfo.endRankOrder) ? 
				L10NUtil.GetWorldRankingName(_rankAwardInfo.beginRankOrder) : 
				L10NUtil.GetWorldRankingName(_rankAwardInfo.beginRankOrder, _rankAwardInfo.endRankOrder);

		ValueLabel.text = _rankAwardInfo.awardNumber.ToString();
	}
}
