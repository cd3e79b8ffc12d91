/*
 * Holds one leaderboard row's data, built from a rank record, and has a row component show it on
 * screen. The row copies the fields into its labels on the next Update after new data arrives, and
 * then only again after another set.
 */
using UnityEngine;

public class RankingListItemData
{
	public RankingListItemData()
	{
		
	}
	
	public RankingListItemData(LogicalRankPlayerInfoObjectData data)
	{
		playerOpenId = data.openID;
		// The rank index is zero-based here; the row adds one when showing it.
		playerRankIndex = data.rankIndex;
		playerCups = data.cups;
		// The level is always 1 here, not read from the rank record.
		playerLevel = 1;
		playerName = data.nickname;

	}
	
	public string playerOpenId;
    public int playerRankIndex;
    public int playerCups;
    public int playerLevel;
    public string playerName;
}

public class RankingListItem : MonoBehaviour
{
	public UILabel PlayerRankIndexLabel;
	public UILabel PlayerCupsLabel;
	public UILabel PlayerNameLabel;
	public UILabel PlayerLevelLabel;
	public UIButton AccessButton;

	/// <summary>
	/// Only stores the data and raises the flag; labels change on the next Update.
	/// </summary>
	public void SetRankingListItemData(RankingListItemData rankingListItemData)
	{
		isDataChanged = true;
		data = rankingListItemData;
	}

	void Update()
	{
		if (isDataChanged)
		{
			isDataChanged = false;
			if (data != null)
			{
				// Example: a playerRankIndex of 0 shows as "1.".
				PlayerRankIndexLabel.text = string.Format("{0}.", data.playerRankIndex + 1);
				PlayerCupsLabel.text = string.Format("{0}", data.playerCups);
				PlayerNameLabel.text = string.Format("{0}", data.playerName);
				PlayerLevelLabel.text = string.Format("{0}", data.playerLevel);
			}
		}
	}

	RankingListItemData data;
	/// <summary>
	/// Starts true, so the first Update clears it even when no data is set yet.
	/// </summary>
	bool isDataChanged = true;
}
