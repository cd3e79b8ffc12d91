/*
 * Fills one row of a friends' league ranking list from a FriendsLeagueRankingData record. The list
 * view passes each record to SetListBetterData, which hands it to SetItemData. SetItemData stores
 * it in the single shared field and, when it is not null, runs every setter in turn. The ordinal
 * area shows exactly one of four states (up, down, equal or no ranking), chosen by comparing the
 * last and current ordinals, and each state method switches the other three markers off. Every
 * setter skips a view reference that is unassigned, so a prefab may leave any widget out.
 */
using System;
using UnityEngine;

public class FriendsLeagueRankingInfoItem : MonoBehaviour, IListBetterView
{
    public UISprite backgroundSprite;

    public UILabel ordinalLabel;

    public GameObject trendUpGameObject;

    public UILabel trendUpNumLabel;

    public GameObject trendDownGameObject;

    public UILabel trendDownNumLabel;

    public GameObject trendEqualGameObject;

    public GameObject noRankingMarkGameObject;

    public UINetworkTexture avatarTexture;

    public UISprite QQFriendTagSprite;

    public UISprite WXFriendTagSprite;

    public UILabel levelLabel;

    public UILabel nicknameLabel;

    public UILabel attackWinsLabel;

    public UILabel defenceWinsLabel;

    public UILabel leagueRankingLabel;

    public UILabel victoryPointLabel;

    private FriendsLeagueRankingData friendLeagueRankingData;

    /// <summary>
    /// Sprite given to the background when the row belongs to the logged-in user; other rows get
    /// spriteNameDefault. Both are public fields, so a prefab can set different sprite names.
    /// </summary>
    public string spriteNameSelf = "bg_a_background_113";

    public string spriteNameDefault = "bg_a_background_112";

    /// <summary>
    /// Needs both a background sprite and a stored record; if either is missing, the row keeps
    /// whatever sprite it had before.
    /// </summary>
    private void SetBackgroundSprite()
    {
        if (this.backgroundSprite != null && this.friendLeagueRankingData != null)
        {
            if (this.friendLeagueRankingData.IsCurrentLoginedUser())
            {
                this.backgroundSprite.spriteName = this.spriteNameSelf;
            }
            else
            {
                this.backgroundSprite.spriteName = this.spriteNameDefault;
            }
        }
    }

    private void SetOrdinalLabel(int ordinal)
    {
        if (this.ordinalLabel != null)
        {
            this.ordinalLabel.text = ordinal.ToString();
        }
    }

    private void SetTrendUpNumLabel(int num)
    {
        if (this.trendUpNumLabel != null)
        {
            this.trendUpNumLabel.text = num.ToString();
        }
    }

    private void SetTrendDownNumLabel(int num)
    {
        if (this.trendDownNumLabel != null)
        {
            this.trendDownNumLabel.text = num.ToString();
        }
    }

    /// <summary>
    /// Shows the rise marker with the number of places gained and writes the current ordinal. The
    /// count and ordinal are only written when trendUpGameObject is assigned, while the other
    /// markers are hidden in any case.
    /// </summary>
    private void ShowTrendUpInfo(int trendNumDiff)
    {
        if (this.trendUpGameObject != null)
        {
            if (this.friendLeagueRankingData != null)
            {
                this.SetTrendUpNumLabel(trendNumDiff);
                if (this.ordinalLabel != null)
                {
                    // The label has to be switched back on because ShowNoRankingInfo deactivates
                    // it, and a row that showed an unranked record earlier still has it off.
                    this.ordinalLabel.gameObject.SetActive(true);
                    this.SetOrdinalLabel(this.friendLeagueRankingData.currentOrdinal);
                }
            }
            this.trendUpGameObject.SetActive(true);
        }
        if (this.trendDownGameObject != null)
        {
            this.trendDownGameObject.SetActive(false);
        }
        if (this.trendEqualGameObject != null)
        {
            this.trendEqualGameObject.SetActive(false);
        }
        if (this.noRankingMarkGameObject != null)
        {
            this.noRankingMarkGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Drop counterpart of ShowTrendUpInfo; trendNumDiff arrives already made positive by
    /// SetOrdinalInfo, so the label never shows a minus sign.
    /// </summary>
    private void ShowTrendDownInfo(int trendNumDiff)
    {
        if (this.trendDownGameObject != null)
        {
            if (this.friendLeagueRankingData != null)
            {
                this.SetTrendDownNumLabel(trendNumDiff);
                if (this.ordinalLabel != null)
                {
                    this.ordinalLabel.gameObject.SetActive(true);
                    this.SetOrdinalLabel(this.friendLeagueRankingData.currentOrdinal);
                }
            }
            this.trendDownGameObject.SetActive(true);
        }
        if (this.trendUpGameObject != null)
        {
            this.trendUpGameObject.SetActive(false);
        }
        if (this.trendEqualGameObject != null)
        {
            this.trendEqualGameObject.SetActive(false);
        }
        if (this.noRankingMarkGameObject != null)
        {
            this.noRankingMarkGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// No number is shown for an unchanged place. Unlike the rise and drop cases, the ordinal is
    /// written whether or not trendEqualGameObject is assigned.
    /// </summary>
    private void ShowTrendEqualInfo()
    {
        if (this.trendEqualGameObject != null)
        {
            this.trendEqualGameObject.SetActive(true);
        }
        if (this.ordinalLabel != null && this.friendLeagueRankingData != null)
        {
            this.ordinalLabel.gameObject.SetActive(true);
            this.SetOrdinalLabel(this.friendLeagueRankingData.currentOrdinal);
        }
        if (this.trendUpGameObject != null)
        {
            this.trendUpGameObject.SetActive(false);
        }
        if (this.trendDownGameObject != null)
        {
            this.trendDownGameObject.SetActive(false);
        }
        if (this.noRankingMarkGameObject != null)
        {
            this.noRankingMarkGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// An unranked record has no position, so the ordinal label is hidden entirely rather than left
    /// with its old text.
    /// </summary>
    private void ShowNoRankingInfo()
    {
        if (this.noRankingMarkGameObject != null)
        {
            this.noRankingMarkGameObject.SetActive(true);
        }
        if (this.ordinalLabel != null)
        {
            this.ordinalLabel.gameObject.SetActive(false);
        }
        if (this.trendUpGameObject != null)
        {
            this.trendUpGameObject.SetActive(false);
        }
        if (this.trendDownGameObject != null)
        {
            this.trendDownGameObject.SetActive(false);
        }
        if (this.trendEqualGameObject != null)
        {
            this.trendEqualGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Chooses one trend state only when the record says its league ranking is valid; an invalid
    /// ranking always shows the no-ranking mark, whatever the ordinals are.
    /// </summary>
    private void SetOrdinalInfo()
    {
        if (this.friendLeagueRankingData != null)
        {
            if (this.friendLeagueRankingData.isLeagueRankingValid)
            {
                // A current ordinal smaller than the last one counts as a rise. Example: last 5
                // and current 2 give 3, shown as up by 3; last 2 and current 5 give -3, negated
                // and shown as down by 3; equal ordinals give 0 and the equal marker.
                int num = this.friendLeagueRankingData.lastOrdinal - this.friendLeagueRankingData.currentOrdinal;
                if (num > 0)
                {
                    this.ShowTrendUpInfo(num);
                }
                else if (num < 0)
                {
                    this.ShowTrendDownInfo(-num);
                }
                else
                {
                    this.ShowTrendEqualInfo();
                }
            }
            else
            {
                this.ShowNoRankingInfo();
            }
        }
    }

    private void SetAvatarTexture(string avatarUrl)
    {
        if (this.avatarTexture != null)
        {
            this.avatarTexture.SetTextureUrl(avatarUrl);
        }
    }

    /// <summary>
    /// Acts only when both tag sprites are assigned. For FriendType.QQWX the tag follows the
    /// logged-in player's SessionID, not the friend record: "openid" shows QQFriendTagSprite,
    /// "wechatid" shows WXFriendTagSprite, and any other value leaves both tags as they were. Every
    /// other friend type hides both.
    /// </summary>
    private void SetQQOrWXFriendTagSprite(FriendType friendType)
    {
        if (this.QQFriendTagSprite != null && this.WXFriendTagSprite != null)
        {
            if (friendType == FriendType.QQWX)
            {
                if (string.Equals(DataManager.Instance.playerProfile.SessionID, "openid"))
                {
                    this.QQFriendTagSprite.gameObject.SetActive(true);
                    this.WXFriendTagSprite.gameObject.SetActive(false);
                }
                else if (string.Equals(DataManager.Instance.playerProfile.SessionID, "wechatid"))
                {
                    this.QQFriendTagSprite.gameObject.SetActive(false);
                    this.WXFriendTagSprite.gameObject.SetActive(true);
                }
            }
            else
            {
                this.QQFriendTagSprite.gameObject.SetActive(false);
                this.WXFriendTagSprite.gameObject.SetActive(false);
            }
        }
    }

    private void SetLevelLabel(int level)
    {
        if (this.levelLabel != null)
        {
            this.levelLabel.text = level.ToString();
        }
    }

    private void SetNicknameLabel(string nickname)
    {
        if (this.nicknameLabel != null)
        {
            this.nicknameLabel.text = nickname;
        }
    }

    private void SetAttackWinTimesLabel(int winTimes)
    {
        if (this.attackWinsLabel != null)
        {
            this.attackWinsLabel.text = winTimes.ToString();
        }
    }

    private void SetDefenceWinTimesLabel(int winTimes)
    {
        if (this.defenceWinsLabel != null)
        {
            this.defenceWinsLabel.text = winTimes.ToString();
        }
    }

    /// <summary>
    /// The label text is looked up by a key built from the ranking number; for example, ranking 3
    /// looks up TID_LEAGUE_GROUP_3.
    /// </summary>
    private void SetLeagueRankingLabel(int ranking)
    {
        if (this.leagueRankingLabel != null)
        {
            this.leagueRankingLabel.text = L10NUtil.GetText(string.Format("TID_LEAGUE_GROUP_{0}", ranking));
        }
    }

    private void SetVictoryPointLabel(int victoryPoint)
    {
        if (this.victoryPointLabel != null)
        {
            this.victoryPointLabel.text = victoryPoint.ToString();
        }
    }

    /// <summary>
    /// Reads the stored record's fields directly, so callers must make sure it is not null;
    /// SetItemData does this check.
    /// </summary>
    private void UpdateFriendLeagueRankingItemData()
    {
        this.SetBackgroundSprite();
        this.SetOrdinalInfo();
        this.SetAvatarTexture(this.friendLeagueRankingData.avatarURL);
        this.SetQQOrWXFriendTagSprite(this.friendLeagueRankingData.friendType);
        this.SetLevelLabel(this.friendLeagueRankingData.level);
        this.SetNicknameLabel(this.friendLeagueRankingData.nickname);
        this.SetAttackWinTimesLabel(this.friendLeagueRankingData.attackWinTimes);
        this.SetDefenceWinTimesLabel(this.friendLeagueRankingData.defenceWinTimes);
        this.SetLeagueRankingLabel(this.friendLeagueRankingData.leagueRanking);
        this.SetVictoryPointLabel(this.friendLeagueRankingData.currentVictoryPoint);
    }

    /// <summary>
    /// Passing null clears the stored record but leaves every widget showing the previous record's
    /// values.
    /// </summary>
    public void SetItemData(FriendsLeagueRankingData data)
    {
        this.friendLeagueRankingData = data;
        if (this.friendLeagueRankingData != null)
        {
            this.UpdateFriendLeagueRankingItemData();
        }
    }

    /// <summary>
    /// The cast throws for any IListBetterData that is not a FriendsLeagueRankingData. A null is
    /// passed on and leaves the row unchanged, and the method always reports success to the list.
    /// </summary>
    public bool SetListBetterData(IListBetterData data, int index)
    {
        this.SetItemData((FriendsLeagueRankingData)data);
        return true;
    }

    /// <summary>
    /// Uses the background sprite's cached transform as the row's transform and returns null when
    /// no background sprite is assigned.
    /// </summary>
    public Transform GetCacheTransform()
    {
        if (this.backgroundSprite != null)
        {
            return this.backgroundSprite.cachedTransform;
        }
        return null;
    }
}
