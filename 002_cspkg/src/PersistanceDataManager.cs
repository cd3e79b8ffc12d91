/// <summary>
/// Wraps WIKeyValuePersistance with named getters and setters, one stored key per setting, so
/// callers reach saved settings through the single shared Instance. Battle rewards are stored as
/// objects under a per-island key. Every other value is an int, float or string with a fixed
/// default for when nothing is stored. Login permit time, login fail count and running state are
/// written and then flushed at once through SaveImmediate, while the other setters only write.
/// Clear and SaveImmediate pass straight through to the store.
/// </summary>
public class PersistanceDataManager
{
	/// <summary>
	/// {0} takes the island ID, so island 7 uses "island_rewards_7". The reward methods build the
	/// key from an equal literal, not from this constant, so both must change together.
	/// </summary>
	protected const string PersistanceKey_BattleReward = "island_rewards_{0}";

	protected const string PersistanceKey_ENDLESSLEVEL_ENDTIME = "island_endlesslevel_endtime";

	protected const string PersistanceKey_Profile_TownHallLevel = "profile_townhalllevel";

	protected const string PersistanceKey_Profile_OpenId = "profile_openid";

	protected const string PersistanceKey_Debug_SystemSettingLevel = "debug_systemsettinglevel";

	protected const string PersistanceKey_PromptedSystemSettingLevel = "promptedsystemsettinglevel";

	protected const string PersistanceKey_BackgroundMusicVolume = "BackgroundMusicVolume";

	protected const string PersistanceKey_SoundEffectVolume = "SoundEffectVolume";

	protected const string PersistanceKey_NextLoginPermitTime = "nextloginpermittime";

	protected const string PersistanceKey_ContinuousLoginFailTimes = "continuousloginfailtimes";

	protected const string PersistanceKey_GameRunningState = "gamerunningstate";

	private PersistanceDataManager()
	{
	}

	/// <summary>
	/// The constructor is private, so this field is the only instance.
	/// </summary>
	public static readonly PersistanceDataManager Instance = new PersistanceDataManager();

	public void Clear()
	{
		WIKeyValuePersistance.Clear();
	}

	public void SaveImmediate()
	{
		WIKeyValuePersistance.SaveImmediate();
	}

	/// <summary>
	/// Non-positive IDs and null rewards are ignored, so nothing is ever stored under
	/// "island_rewards_0" or a negative ID.
	/// </summary>
	public void BattleRewardSave(int islandId, LogicalIslandReward victoryReward)
	{
		if (islandId <= 0 || victoryReward == null)
		{
			return;
		}
		string key = string.Format("island_rewards_{0}", islandId);
		WIKeyValuePersistance.SetObject(key, victoryReward);
	}

	/// <summary>
	/// Returns null both for a non-positive ID and for an island with no saved reward.
	/// </summary>
	public LogicalIslandReward BattleRewardGet(int islandId)
	{
		if (islandId <= 0)
		{
			return null;
		}
		string key = string.Format("island_rewards_{0}", islandId);
		return WIKeyValuePersistance.GetObject<LogicalIslandReward>(key, null);
	}

	public void BattleRewardDelete(int islandId)
	{
		if (islandId <= 0)
		{
			return;
		}
		string key = string.Format("island_rewards_{0}", islandId);
		WIKeyValuePersistance.Delete(key);
	}

	public int EndlessLevelEndTimeGet()
	{
		return WIKeyValuePersistance.GetInt("island_endlesslevel_endtime", 0);
	}

	public void EndlessLevelEndTimeSave(int timestamp)
	{
		WIKeyValuePersistance.SetInt("island_endlesslevel_endtime", timestamp);
	}

	public int ProfileTownHallLevelGet()
	{
		return WIKeyValuePersistance.GetInt("profile_townhalllevel", 0);
	}

	public void ProfileTownHallLevelSave(int level)
	{
		WIKeyValuePersistance.SetInt("profile_townhalllevel", level);
	}

	public string ProfileOpenIdGet()
	{
		return WIKeyValuePersistance.GetString("profile_openid", string.Empty);
	}

	public void ProfileOpenIdSave(string openId)
	{
		WIKeyValuePersistance.SetString("profile_openid", openId);
	}

	public void DebugSystemSettingLevelSave(int level)
	{
		WIKeyValuePersistance.SetInt("debug_systemsettinglevel", level);
	}

	public int DebugSystemSettingLevelGet()
	{
		return WIKeyValuePersistance.GetInt("debug_systemsettinglevel", 0);
	}

	public void SetPromptedSystemSettingLevel(int level)
	{
		WIKeyValuePersistance.SetInt("promptedsystemsettinglevel", level);
	}

	public int GetPromptedSystemSettingLevel()
	{
		return WIKeyValuePersistance.GetInt("promptedsystemsettinglevel", 0);
	}

	public void SetBackgroundMusicSystemSettingVolume(float volume)
	{
		WIKeyValuePersistance.SetFloat("BackgroundMusicVolume", volume);
	}

	/// <summary>
	/// Both volume getters default to 1f, full volume, when no value has been saved yet; the int
	/// getters default to 0.
	/// </summary>
	public float GetBackgroundMusicSystemSettingVolume()
	{
		return WIKeyValuePersistance.GetFloat("BackgroundMusicVolume", 1f);
	}

	public void SetSoundEffectSystemSettingVolume(float volume)
	{
		WIKeyValuePersistance.SetFloat("SoundEffectVolume", volume);
	}

	public float GetSoundEffectSystemSettingVolume()
	{
		return WIKeyValuePersistance.GetFloat("SoundEffectVolume", 1f);
	}

	public void SaveNextLoginPermitTime(int permitTime)
	{
		WIKeyValuePersistance.SetInt("nextloginpermittime", permitTime);
		// Only these three setters flush immediately; the other setters only write the value to
		// the store.
		this.SaveImmediate();
	}

	public int GetNextLoginPermitTime()
	{
		return WIKeyValuePersistance.GetInt("nextloginpermittime", 0);
	}

	public void SaveContinuousLoginFailTimes(int failTimes)
	{
		WIKeyValuePersistance.SetInt("continuousloginfailtimes", failTimes);
		this.SaveImmediate();
	}

	public int GetContinuousLoginFailTimes()
	{
		return WIKeyValuePersistance.GetInt("continuousloginfailtimes", 0);
	}

	public void SaveGameRunningFlag(int runningState)
	{
		WIKeyValuePersistance.SetInt("gamerunningstate", runningState);
		this.SaveImmediate();
	}

	public int GetGameRunningState()
	{
		return WIKeyValuePersistance.GetInt("gamerunningstate", 0);
	}
}
