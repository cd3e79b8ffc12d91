/*
 * Fills one friend row of the season ranking from a FriendBattleInfo. It sets the ordinal, the
 * level derived from experience, the nickname, the rank, the avatar URL, and the diamond and
 * currency reward looked up by ordinal. Each setter skips its label when that label is unassigned,
 * and SetItemData ignores a null info.
 */
using UnityEngine;

public class FriendsSeasonRankItem : MonoBehaviour
{
	public UILabel Ordinal;
	public UILabel Level;
	public UILabel Nickname;
	public UILabel Rank;
	public UILabel Diamond;
	public UILabel Currency;

    public UINetworkTexture AvatarTexture;

	public GameObject NormalBg;
	public GameObject UserBg;

	public void SetItemData(FriendBattleInfo fbi, bool isBackgroundEnabled)
	{
		if (fbi != null)
		{
			SetBackground(fbi, isBackgroundEnabled);
			SetOrdinal(fbi.Ordinal);
			SetLevel(fbi.Exp);
			SetNickname(fbi.Nickname);
			SetRand(fbi);
			SetAvatar(fbi.Avatar);
		}
	}

	public void SetBackground(FriendBattleInfo fbi, bool isBackgroundEnabled)
	{
		// Only the logged-in user's row changes background, and only when both background objects
		// are assigned; other rows are left as they are.
		if (fbi != null && fbi.IsCurrentLoginedUser() && NormalBg != null && UserBg != null)
		{
			NormalBg.SetActive(false);
			UserBg.SetActive(true);
		}
	}

	public void SetOrdinal(uint ordinal)
	{
		if (Ordinal != null)
		{
			Ordinal.text = ordinal.ToString();
		}

		if (Diamond != null && Currency != null)
		{
			// Ordinals without a reward entry show 0 for both amounts.
			if (LogicalData.FriendsRankRewardDatabase.ContainsKey((int)ordinal))
			{
				FriendsRankRewardData data = LogicalData.FriendsRankRewardDatabase[(int)ordinal];
				Diamond.text = StringUtil.FormatNumber(data.diamond);
				Currency.text = StringUtil.FormatNumber(data.currency);
			}
			else
			{
				Diamond.text = "0";
				Currency.text = "0";
			}
		}
	}

	public void SetLevel(int exp)
	{
		if (Level != null)
		{
			Level.text = OperationUtil.GetPlayerLevelByExperience(exp).ToString();
		}
	}

	public void SetNickname(string nickname)
	{
		if (Nickname != null)
		{
			Nickname.text = nickname;
		}
	}

	public void SetRand(FriendBattleInfo fbi)
	{
		if (fbi != null && Rank != null)
		{
			// For players flagged as logged in last season, the last season's rank is shown
			// instead of the current one.
			if (fbi.IsLoginLastSeason)
			{
				Rank.text = fbi.LastSeasonRank.ToString();
			}
			else
			{
				Rank.text = fbi.Rank.ToString();
			}
		}
	}

	public void SetAvatar(string url)
	{
		if (AvatarTexture != null)
		{
			AvatarTexture.SetTextureUrl(url);
			
		}
	}
}
