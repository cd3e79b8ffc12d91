/*
 * Fills a profile header from DataManager: nickname, level with progress, victory points, portrait
 * and league rank icons. While enabled it listens to EventPlayerProfileChanged and refreshes on
 * each event. Start draws the rank once and the profile once with isInitialize true. When a
 * refresh finds the level above the previously recorded one, a survey load request is scheduled
 * one second later.
 */
using UnityEngine;

public class ProfileLevelIcon : MonoBehaviour
{
	public PlayerInfoItem PlayerInfo;
	public PlayerInfoItem PlayerMedal;

	public UISprite spriteLeagueGroupIcon;
	public UISprite spriteLeagueGroupSubIcon;

	public UILabel labelNickName;
	public UINetworkTexture textureUserHead;

	private int recordedPlayerLevel = 0;
		
	void Start()
	{
		UpdateLeagueGroupRank();
		OnPlayerProfileUpdated(true);
	}

	void OnEnable()
	{
		DataManager.Instance.EventPlayerProfileChanged += new DataManager.DataValueChangedDelegate(OnPlayerProfileUpdated);
	}

	void OnDisable()
	{
		// Removal works with a new delegate instance because delegates compare equal by target and
		// method. CancelInvoke also drops a pending survey request.
		DataManager.Instance.EventPlayerProfileChanged -= new DataManager.DataValueChangedDelegate(OnPlayerProfileUpdated);
		CancelInvoke();
	}

	public void UpdateLeagueGroupRank()
	{
		int rank = DataManager.Instance.LeagueUserGroupInfo.Rank;
		if (spriteLeagueGroupIcon != null)
		{
			spriteLeagueGroupIcon.width = 35;
			spriteLeagueGroupIcon.height = 50;
			spriteLeagueGroupIcon.spriteNameWidth = GUISpriteUtil.GetLeagueGroupIconName(rank);
			// The sub-icon width cycles every three ranks: rank 1 gives 12, rank 2 gives 9, rank 3
			// gives 6 and rank 4 gives 12 again.
			spriteLeagueGroupSubIcon.width = 3 * (3 - ((rank - 1) % 3)) + 3;
			spriteLeagueGroupSubIcon.spriteName = GUISpriteUtil.GetLeagueSubGroupIconName(rank);
		}
	}

	private void OnPlayerProfileUpdated(bool isInitialize = false)
	{
		PlayerProfile profile = DataManager.Instance.playerProfile;
		if (labelNickName != null)
		{
			labelNickName.text = profile.Nickname;
		}

		if (PlayerInfo != null)
		{
			PlayerInfo.SetValue(profile.Level, profile.GetLevelUpgradePercentage(), isInitialize);
		}

		if (PlayerMedal != null)
		{
			PlayerMedal.SetValue(profile.VictoryPoint, 0, isInitialize);
		}

		if (textureUserHead != null && !string.IsNullOrEmpty(profile.PortraitURL))
		{
			textureUserHead.SetTextureUrl(profile.PortraitURL);
		}

		// A recorded level of 0 means no earlier refresh, so the first update never requests.
		// Cancelling before Invoke means several level-ups within one second produce a single
		// request.
		if (recordedPlayerLevel != 0 && profile.Level > recordedPlayerLevel)
		{
			CancelInvoke("DelayCheckSurveyLoad");
			Invoke("DelayCheckSurveyLoad", 1);
		}
		recordedPlayerLevel = profile.Level;
	}

	private void DelayCheckSurveyLoad()
	{
		OnlineClient.Instance.OnlineRequest_Home_SurveyLoad();
	}
}
