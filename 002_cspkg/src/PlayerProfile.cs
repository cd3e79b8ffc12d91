/*
 * Holds the signed-in player's profile: name, portrait, experience and derived level, scores,
 * speed-up timers, platform IDs, tokens and two TEA key buffers. Game code writes values through
 * the Set and Update methods and reads them through getters. Experience changes go through
 * UpdateExperience, which recomputes level and progress together. SetOpenId also saves the
 * prefixed ID through PersistanceDataManager. Key A is derived from an open ID byte array, while
 * key B is stored as given. Shutdown puts most of the fields back to their empty values.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class PlayerProfile : IDataStore
{
	private string nickname;

	private string portraitURL;

	private int experience;

	private int currentExpDelta;

	private int currentExpPoints;

	private int level;

	private int victoryPoint;

	private int vipLevel;

	private int matchMarkingScoreNPCBase;

	private int matchMarkingScoreResourceBase;

	private int attackRemainTime;

	private int todayOnlineTime;

	private int buildingFreeSpeedUpTimeMax;

	private int researchFreeSpeedUpTimeMax;

	private int troopFreeSpeedUpTimeMax;

	private int buildingFreeSpeedUpTimeLeft;

	private int researchFreeSpeedUpTimeLeft;

	private int troopFreeSpeedUpTimeLeft;

	private int curSurveyID;

	private bool isOpenIdValid;

	/// <summary>
	/// Set only by SetTeaEncryptionKeyA, always as a 16-byte buffer.
	/// </summary>
	private byte[] teaEncryptionKeyA;

	/// <summary>
	/// Holds whatever array SetTeaEncryptionKeyB receives, by reference and at its given length.
	/// </summary>
	private byte[] teaEncryptionKeyB;

	private string openId = string.Empty;

	private string openIdWithPrefix = string.Empty;

	private string accessToken = string.Empty;

	private string payToken = string.Empty;

	private string payPf = string.Empty;

	private string sessionID = string.Empty;

	private string sessionType = string.Empty;

	private string wxRefreshToken = string.Empty;

	public PlayerProfile()
	{
	}

	/// <summary>
	/// Appended after the open ID bytes when key A is derived.
	/// </summary>
	private static byte[] publicKey = Encoding.ASCII.GetBytes("PUBLIC_KEY_PLACEHOLDER");

	public string Nickname
	{
		get
		{
			return this.nickname;
		}
	}

	public string PortraitURL
	{
		get
		{
			return this.portraitURL;
		}
	}

	public int CurrentExpDelta
	{
		get
		{
			return this.currentExpDelta;
		}
	}

	public int CurrentExpPoints
	{
		get
		{
			return this.currentExpPoints;
		}
	}

	public int CurrentExp
	{
		get
		{
			return this.experience;
		}
	}

	public int Level
	{
		get
		{
			return this.level;
		}
	}

	public int VictoryPoint
	{
		get
		{
			return this.victoryPoint;
		}
	}

	public int VIPLevel
	{
		get
		{
			return this.vipLevel;
		}
	}

	public int MatchMarkingScoreNPCBase
	{
		get
		{
			return this.matchMarkingScoreNPCBase;
		}
	}

	public int MatchMarkingScoreResourceBase
	{
		get
		{
			return this.matchMarkingScoreResourceBase;
		}
	}

	public int AttackRemainTime
	{
		get
		{
			return this.attackRemainTime;
		}
	}

	public int TodayOnlineTime
	{
		get
		{
			return this.todayOnlineTime;
		}
	}

	public int BuildingFreeSpeedUpTimeMax
	{
		get
		{
			return this.buildingFreeSpeedUpTimeMax;
		}
	}

	public int ResearchFreeSpeedUpTimeMax
	{
		get
		{
			return this.researchFreeSpeedUpTimeMax;
		}
	}

	public int TroopFreeSpeedUpTimeMax
	{
		get
		{
			return this.troopFreeSpeedUpTimeMax;
		}
	}

	public int BuildingFreeSpeedUpTimeLeft
	{
		get
		{
			return this.buildingFreeSpeedUpTimeLeft;
		}
	}

	public int ResearchFreeSpeedUpTimeLeft
	{
		get
		{
			return this.researchFreeSpeedUpTimeLeft;
		}
	}

	public int TroopFreeSpeedUpTimeLeft
	{
		get
		{
			return this.troopFreeSpeedUpTimeLeft;
		}
	}

	public int CurSurveyID
	{
		get
		{
			return this.curSurveyID;
		}
	}

	public bool IsOpenIdValid
	{
		get
		{
			return this.isOpenIdValid;
		}
	}

	public string OpenId
	{
		get
		{
			return this.openId;
		}
	}

	public string OpenIdWithPrefix
	{
		get
		{
			return this.openIdWithPrefix;
		}
	}

	public string AccessToken
	{
		get
		{
			return this.accessToken;
		}
		set
		{
			this.accessToken = value;
		}
	}

	public string PayToken
	{
		get
		{
			return this.payToken;
		}
		set
		{
			this.payToken = value;
		}
	}

	public string PayPf
	{
		get
		{
			return this.payPf;
		}
		set
		{
			this.payPf = value;
		}
	}

	public string SessionID
	{
		get
		{
			return this.sessionID;
		}
		set
		{
			this.sessionID = value;
		}
	}

	public string SessionType
	{
		get
		{
			return this.sessionType;
		}
		set
		{
			this.sessionType = value;
		}
	}

	public string WxRefreshToken
	{
		get
		{
			return this.wxRefreshToken;
		}
		set
		{
			this.wxRefreshToken = value;
		}
	}

	public byte[] TeaEncryptionKeyA
	{
		get
		{
			return this.teaEncryptionKeyA;
		}
	}

	public byte[] TeaEncryptionKeyB
	{
		get
		{
			return this.teaEncryptionKeyB;
		}
	}

	public byte[] GetOpenIdInByteArray()
	{
		byte[] result = WIStringUtility.StringToUtf8Bytes(this.OpenId);
		return result;
	}

	public byte[] GetOpenIdWithPrefixInByteArray()
	{
		byte[] result = WIStringUtility.StringToUtf8Bytes(this.OpenIdWithPrefix);
		return result;
	}

	public void SetNickName(string name)
	{
		this.nickname = name;
	}

	public void SetPortraitURL(string url)
	{
		this.portraitURL = url;
	}

	/// <summary>
	/// The prefix is "0" for QQPLATID, "1" for WXPLATID, and empty for any other platform. WXPLATID
	/// with "abc" gives "1abc". Only the prefixed form is persisted.
	/// </summary>
	public void SetOpenId(WGPlatform.ePlat platform, string openId, bool isValid)
	{
		this.openId = openId;
		string str = string.Empty;
		if (platform == WGPlatform.ePlat.QQPLATID)
		{
			str = "0";
		}
		else
		{
			if (platform == WGPlatform.ePlat.WXPLATID)
			{
				str = "1";
			}
		}
		this.openIdWithPrefix = str + openId;
		this.isOpenIdValid = isValid;
		PersistanceDataManager.Instance.ProfileOpenIdSave(this.openIdWithPrefix);
	}

	/// <summary>
	/// An MD5 hash is taken over the given bytes followed by publicKey. It is written as 32
	/// lowercase hex characters, and the first 16 become the key as ASCII bytes. Those characters
	/// are the hex of the first 8 hash bytes. A null argument throws when its Length is read.
	/// </summary>
	public void SetTeaEncryptionKeyA(byte[] openIdInByteArray)
	{
		byte[] array = new byte[openIdInByteArray.Length + PlayerProfile.publicKey.Length];
		Buffer.BlockCopy(openIdInByteArray, 0, array, 0, openIdInByteArray.Length);
		Buffer.BlockCopy(PlayerProfile.publicKey, 0, array, openIdInByteArray.Length, PlayerProfile.publicKey.Length);
		MD5 mD5 = MD5.Create();
		byte[] array2 = mD5.ComputeHash(array);
		string text = string.Empty;
		for (int i = 0; i < array2.Length; i++)
		{
			text += string.Format("{0:x2}", array2[i]);
		}
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		// The existing buffer is reused once it exists, so a reference to it taken earlier sees
		// the new key.
		if (this.teaEncryptionKeyA == null)
		{
			this.teaEncryptionKeyA = new byte[16];
		}
		Buffer.BlockCopy(bytes, 0, this.teaEncryptionKeyA, 0, 16);
	}

	public void SetTeaEncryptionKeyB(byte[] newKeyFromServer)
	{
		this.teaEncryptionKeyB = newKeyFromServer;
	}

	public void IntializeExperience(int exp)
	{
		this.UpdateExperience(exp);
	}

	/// <summary>
	/// OperationUtil fills level, currentExpDelta and currentExpPoints through ref, so these three
	/// always follow the last experience total set. AddXPGain and IntializeExperience both come
	/// through here.
	/// </summary>
	private void UpdateExperience(int exp)
	{
		this.experience = exp;
		OperationUtil.GetPlayerLevelByExperience(this.experience, ref this.level, ref this.currentExpDelta, ref this.currentExpPoints);
	}

	public void AddXPGain(int xpGain)
	{
		this.UpdateExperience(this.experience + xpGain);
	}

	public void UpdateVictoryPoint(int point)
	{
		this.victoryPoint = point;
	}

	public void UpdateMatchMarkingScoreNPCBase(int score)
	{
		this.matchMarkingScoreNPCBase = score;
	}

	public void UpdateMatchMarkingScoreResourceBase(int score)
	{
		this.matchMarkingScoreResourceBase = score;
	}

	public void UpdateAttackRemainTime(int attackRemainTime)
	{
		this.attackRemainTime = attackRemainTime;
	}

	public void UpdateTodayOnlineTime(int todayOnlineTime)
	{
		this.todayOnlineTime = todayOnlineTime;
	}

	/// <summary>
	/// Gives progress toward the next level as a fraction: delta 30 of 120 points gives 0.25. When
	/// points is 0 or less, it reports 1 to avoid dividing by zero.
	/// </summary>
	public float GetLevelUpgradePercentage()
	{
		return (this.currentExpPoints <= 0) ? 1f : ((float)this.currentExpDelta / (float)this.currentExpPoints);
	}

	public void UpdateBuildingFreeSpeedUpTimeMax(int timeMax)
	{
		this.buildingFreeSpeedUpTimeMax = timeMax;
	}

	/// <summary>
	/// Only a raised maximum has an effect: from 300 to 600, the time left grows by 300 and the
	/// maximum becomes 600. An equal or lower value changes nothing. The research and troop
	/// versions below work the same way.
	/// </summary>
	public void UpdateBuildingFreeSpeedUpTimeMaxByLevelUp(int timeMax)
	{
		int num = timeMax - this.buildingFreeSpeedUpTimeMax;
		if (num > 0)
		{
			this.buildingFreeSpeedUpTimeLeft += num;
			this.buildingFreeSpeedUpTimeMax = timeMax;
		}
	}

	public void UpdateResearchFreeSpeedUpTimeMax(int timeMax)
	{
		this.researchFreeSpeedUpTimeMax = timeMax;
	}

	public void UpdateResearchFreeSpeedUpTimeMaxByLevelUp(int timeMax)
	{
		int num = timeMax - this.researchFreeSpeedUpTimeMax;
		if (num > 0)
		{
			this.researchFreeSpeedUpTimeLeft += num;
			this.researchFreeSpeedUpTimeMax = timeMax;
		}
	}

	public void UpdateTroopFreeSpeedUpTimeMax(int timeMax)
	{
		this.troopFreeSpeedUpTimeMax = timeMax;
	}

	public void UpdateTroopFreeSpeedUpTimeMaxByLevelUp(int timeMax)
	{
		int num = timeMax - this.troopFreeSpeedUpTimeMax;
		if (num > 0)
		{
			this.troopFreeSpeedUpTimeLeft += num;
			this.troopFreeSpeedUpTimeMax = timeMax;
		}
	}

	public void UpdateBuildingFreeSpeedUpTimeLeft(int timeLeft)
	{
		this.buildingFreeSpeedUpTimeLeft = timeLeft;
	}

	public void UpdateResearchFreeSpeedUpTimeLeft(int timeLeft)
	{
		this.researchFreeSpeedUpTimeLeft = timeLeft;
	}

	public void UpdateTroopFreeSpeedUpTimeLeft(int timeLeft)
	{
		this.troopFreeSpeedUpTimeLeft = timeLeft;
	}

	public void SetCurSurveyID(int surveyID)
	{
		this.curSurveyID = surveyID;
	}

	public void Init()
	{
	}

	public void Reset()
	{
	}

	/// <summary>
	/// Clears identity, experience, level, victory points and both keys, so the profile looks
	/// signed out.
	/// </summary>
	public void Shutdown()
	{
		this.nickname = null;
		this.portraitURL = null;
		this.experience = 0;
		this.currentExpDelta = 0;
		this.currentExpPoints = 0;
		this.level = 0;
		this.victoryPoint = 0;
		this.isOpenIdValid = false;
		this.openId = string.Empty;
		this.accessToken = string.Empty;
		this.teaEncryptionKeyA = null;
		this.teaEncryptionKeyB = null;
	}
}
