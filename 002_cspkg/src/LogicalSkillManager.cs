/*
 * Runs gunboat skills for a battle. Initialize places the gunboat, the artillery launcher and the
 * launch points from island data, falling back to built-in positions. CastSkill validates a
 * request by frame spacing, target tile, gunboat readiness and point cost, then fires an airstrike
 * or a projectile and starts the battle. Points earned through AddSkillPoint raise an event and
 * are restored later by a TimerAddSkillPoint on the world timer. PreSkillRoutine raises the
 * pre-skill warning and activates a unit's own skill when its timer fires.
 */
using System;
using UnityEngine;

/// <summary>
/// 定时恢复技能值
/// </summary>
public class TimerAddSkillPoint : WorldTimerRoutine
{
    private int AddSkillPointNum;

    public TimerAddSkillPoint(int inAddSkillPointNum)
    {
        AddSkillPointNum = inAddSkillPointNum;
    }

    /// <summary>
    /// Adds points to whichever gunboat TheGunBoat resolves to at firing time; returning true only
    /// matters for looping timers, and DelayAddSkillPoint registers a non-looping one.
    /// </summary>
    public override bool OnTime()
    {
        LogicalSkillManager.Instance.TheGunBoat.AddSkillPoint(AddSkillPointNum);
        return true;
    }
}

/// <summary>
/// 释放技能前的预警，到时后激活技能
/// </summary>
public class PreSkillRoutine : WorldTimerRoutine
{
    private LogicalUnit owner;

    public PreSkillRoutine(LogicalUnit inOwner)
    {
        owner = inOwner;
    }

    /// <summary>
    /// Called by the world timer when the routine is registered; only owners whose team number is 1
    /// raise the warning.
    /// </summary>
    public override void OnBegin()
    {
        if (owner.GetTeamNum() == 1)
        {
            LogicalSkillManager.Instance.OnPreSkillTrigger(true, owner);
        }
    }

    /// <summary>
    /// Turns the warning off, under the same team check, before trying to activate the owner's
    /// skill, which runs only if the owner is a valid target with an enabled skill whose Active
    /// call succeeds.
    /// </summary>
    public override bool OnTime()
    {
        if (owner.GetTeamNum() == 1)
        {
            LogicalSkillManager.Instance.OnPreSkillTrigger(false, null);
        }
        // The skill's EndActive is called even when activation is skipped, provided
        // owner.Skill is non-null at this point.
        if (owner.IsValidTarget() && owner.Skill != null && owner.Skill.IsEnable(true) && owner.Skill.Active(owner))
        {
            owner.OnActiveSkill();
        }
        if (owner.Skill != null)
        {
            owner.Skill.EndActive();
        }
        return true;
    }
}

/// <summary>
/// 技能管理器
/// </summary>
public class LogicalSkillManager
{
    /// <summary>
    /// 增加技能值的事件
    /// </summary>
    /// <param name="inPosOfRelatedObject">具体的增加技能的位置</param>
    public delegate void AddSkillPointHandler (HundredfoldIntPosition inPosOfRelatedObject);
    /// <summary>
    /// Raised by AddSkillPoint with the related actor's location, except in Replay mode.
    /// </summary>
    public event AddSkillPointHandler OnAddSkillPoint;

    /// <summary>
    /// 释放技能前的预警提示
    /// </summary>
    public delegate void PreSkillHandler (bool bTrigger, LogicalUnit inOwner);
    /// <summary>
    /// Raised with true and the unit when a pre-skill routine starts, and with false and null when
    /// it fires.
    /// </summary>
    public event PreSkillHandler EventPreSkill;

    #region singleton structure
    /// <summary>
    /// Created eagerly and shared; the private constructor prevents other instances, so its fields
    /// keep their values between calls until Initialize or Reset overwrite them.
    /// </summary>
    public static readonly LogicalSkillManager Instance = new LogicalSkillManager();
    private LogicalSkillManager ()
    {

    }
    #endregion
    #region member properties
    private LogicalGunBoat logicalGunBoat;
    public LogicalGunBoat TheGunBoat
    {
        get
        {
            // In a Defence replay with a loaded gunboat, that one is returned instead of the
            // field; otherwise the field, which stays null in Operate mode unless SetPlayerGunBoat
            // sets it.
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay && LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
            {
                if (LogicalWorld.Instance.Game.SyncManager != null && LogicalWorld.Instance.Game.SyncManager.LoadedGunBoat != null)
                {
                    return LogicalWorld.Instance.Game.SyncManager.LoadedGunBoat;
                }   
            }
            return logicalGunBoat;        
        }
    }
    /// <summary>
    /// Where the gunboat actor is created; also the base for the default launcher position.
    /// </summary>
    private HundredfoldIntPosition spawnPos;
    /// <summary>
    /// 所有技能的释放点
    /// </summary>
    private HundredfoldIntPosition skillLaunchPos;
    /// <summary>
    /// Set to the island's gunboat coordinates when island data loads, even if they are all zero;
    /// otherwise it keeps the default set in Initialize.
    /// </summary>
    public HundredfoldIntPosition SkillLaunchPos
    {
        get
        {
            return skillLaunchPos;
        }
    }

    /// <summary>
    /// Launch point for artillery only; it is not assigned when island data cannot be read.
    /// </summary>
    private HundredfoldIntPosition artillerySkillLaunchPos;
    public HundredfoldIntPosition ArtillerySkillLaunchPos
    {
        get
        {
            return artillerySkillLaunchPos;
        }
    }

    /// <summary>
    /// Created in Initialize except in scout games, so it can be null; CastSkill checks before
    /// animating it.
    /// </summary>
    private LogicalArtilleryLauncher artilleryLauncher;
    public LogicalArtilleryLauncher ArtilleryLauncher
    {
        get
        {
            return artilleryLauncher;
        }
    }

	/// <summary>
	/// Minimum frames between casts; 0 until Initialize sets it to 1.
	/// </summary>
	private int _SkillInterval;
	/// <summary>
	/// Frame of the last successful cast; Reset returns it to 0.
	/// </summary>
	private int _lastSkillFrame;
	private uint LeftSkillPoint;
    #endregion
    #region member functions

    public void OnPreSkillTrigger(bool bTrigger, LogicalUnit inOwner)
    {
        if (EventPreSkill != null)
        {
            EventPreSkill(bTrigger, inOwner);
        }
    }
    public int flareSpeed = 25;
    public int flareLifeTime = 6;
    public int artilleryDamage = 700;
    public float artilleryDamageRadius = 0.49f;

	/// <summary>
	/// Must run before any cast, since it sets the cast spacing, the positions and the gunboat. In
	/// Operate mode only the spacing is set.
	/// </summary>
	public void Initialize()
	{
		_SkillInterval = 1;
        if (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Operate)
        {
            HundredfoldIntPosition launcherPos = new HundredfoldIntPosition();

            // 默认值，之后从岛屿数据文件中读取
            spawnPos.S = 5100;
            spawnPos.T = 0;
            spawnPos.R = 4700;


            skillLaunchPos.S = 5100;
            skillLaunchPos.T = 0;
            skillLaunchPos.R = 4700;

            // Island values override the defaults only when at least one coordinate of that point
            // is non-zero; an all-zero point is treated as unset.
            String fileName = LogicalWorld.Instance.GetIslandFileName(LogicalWorld.Instance.CurrentMapID);
            int iRotateY = 0;
            if (LogicalIslandDataReader.Reader.ReadIslandData(fileName, false))
            {
                LogicalIslandData ild = LogicalIslandDataReader.Reader.GetIsLandData(fileName, false);
                if (ild != null && ild.BaseInfo != null)
                {
                    if (ild.BaseInfo.commander_x != 0 ||
                        ild.BaseInfo.commander_y != 0 ||
                        ild.BaseInfo.commander_z != 0)
                    {
                        // The int cast binds before the multiplication, so if a coordinate has a
                        // fraction it is dropped before scaling to hundredfold units: 51.7 gives
                        // 5100.
                        spawnPos.S = (int)ild.BaseInfo.commander_x * 100;
                        spawnPos.T = (int)ild.BaseInfo.commander_y * 100;
                        spawnPos.R = (int)ild.BaseInfo.commander_z * 100;
                    }

                    // The default launcher position is derived from the final spawn position, so
                    // the commander override must come first.
                    launcherPos = GetDefaultArtilleryLauncherPos(spawnPos);
                    if (ild.BaseInfo.artilleryLauncher_x != 0 ||
                        ild.BaseInfo.artilleryLauncher_y != 0 ||
                        ild.BaseInfo.artilleryLauncher_z != 0)
                    {
                        launcherPos.S = (int)ild.BaseInfo.artilleryLauncher_x * 100; ;
                        launcherPos.T = (int)ild.BaseInfo.artilleryLauncher_y * 100; ;
                        launcherPos.R = (int)ild.BaseInfo.artilleryLauncher_z * 100; ;
                    }
                    // Likewise derived from the final launcher position, so the launcher override
                    // must come before it.
                    artillerySkillLaunchPos = GetDefaultArtilleryLauncherSkillLaunchPos(launcherPos);
                    if (ild.BaseInfo.artillerySkillLaunchPos_x != 0 ||
                        ild.BaseInfo.artillerySkillLaunchPos_y != 0 ||
                        ild.BaseInfo.artillerySkillLaunchPos_z != 0)
                    {
                        artillerySkillLaunchPos.S = (int)ild.BaseInfo.artillerySkillLaunchPos_x * 100; ;
                        artillerySkillLaunchPos.T = (int)ild.BaseInfo.artillerySkillLaunchPos_y * 100; ;
                        artillerySkillLaunchPos.R = (int)ild.BaseInfo.artillerySkillLaunchPos_z * 100; ;
                    }

                    // Unlike the other points, the gunboat coordinates are applied without a
                    // non-zero check.
                    skillLaunchPos.S = (int)ild.BaseInfo.gunboat_x * 100;
                    skillLaunchPos.T = (int)ild.BaseInfo.gunboat_y * 100;
                    skillLaunchPos.R = (int)ild.BaseInfo.gunboat_z * 100;


                }
            }

            // A Defence replay with recorded gunboat data builds the sync manager's gunboat
            // instead of the field; a Defence replay without that data gets the normal local
            // gunboat.
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay && LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
            {
                if (LogicalWorld.Instance.Game.SyncManager != null && LogicalWorld.Instance.Game.SyncManager.LoadedGunBoatData != null)
                {
                    LogicalWorld.Instance.Game.SyncManager.LoadedGunBoat =
                    LogicalWorld.Instance.CreateActor(typeof(LogicalGunBoat),
                    spawnPos) as LogicalGunBoat;
                    ProcessGunBoat(LogicalWorld.Instance.Game.SyncManager.LoadedGunBoat);
                    // iRotateY is always 0 here, so every gunboat starts with rotation 0.
                    LogicalWorld.Instance.Game.SyncManager.LoadedGunBoat.rotationY = iRotateY;

                    LogicalMapLoader.Instance.InitializeGunBoat(LogicalWorld.Instance.Game.SyncManager.LoadedGunBoat);
                }
                else
                {
                    logicalGunBoat = LogicalWorld.Instance.CreateActor(typeof(LogicalGunBoat),
                    spawnPos) as LogicalGunBoat;

                    ProcessGunBoat(logicalGunBoat);
                    logicalGunBoat.rotationY = iRotateY;

                    LogicalMapLoader.Instance.InitializeGunBoat(logicalGunBoat);
                }
            }
            else
            {
                logicalGunBoat = LogicalWorld.Instance.CreateActor(typeof(LogicalGunBoat),
                spawnPos) as LogicalGunBoat;

                ProcessGunBoat(logicalGunBoat);
                // 设置炮艇的出生方向
                logicalGunBoat.rotationY = iRotateY;

                LogicalMapLoader.Instance.InitializeGunBoat(logicalGunBoat);
            }

            // Scout games get no artillery launcher, leaving ArtilleryLauncher null.
            if (!LogicalWorld.Instance.Game.IsScout())
            {
                artilleryLauncher = LogicalMapLoader.Instance.CrateArtilleryLauncher(launcherPos);
            }
        }
	}

    /// <summary>
    /// Offsets the launcher from the gunboat by the attack angle relative to 45. Example: spawn
    /// (5100, 0, 4700) with angle 30 gives S 4700, angle 60 gives R 5100, and exactly 45 gives
    /// (4800, 0, 5000).
    /// </summary>
    private HundredfoldIntPosition GetDefaultArtilleryLauncherPos(HundredfoldIntPosition gunBoatPos)
    {
        HundredfoldIntPosition result = gunBoatPos;

        int attackAngle = LogicalWorld.Instance.Game.GetAttackAngle() - 45;
        if (attackAngle < 0)
        {
            result.S = result.S - 400;
        }
        else if (attackAngle > 0)
        {
            result.R = result.R + 400;
        }
        else
        {
            result.S = result.S - 300;
            result.R = result.R + 300;
        }

        return result;
    }

    /// <summary>
    /// Always raises T by 100 and pulls back along R, S or both depending on the attack angle.
    /// Continuing the angle 30 example, launcher (4700, 0, 4700) gives (4700, 100, 4400).
    /// </summary>
    private HundredfoldIntPosition GetDefaultArtilleryLauncherSkillLaunchPos(HundredfoldIntPosition launcherPos)
    {
        HundredfoldIntPosition result = launcherPos;

        int attackAngle = LogicalWorld.Instance.Game.GetAttackAngle() - 45;
        if (attackAngle < 0)
        {
            result.R = result.R - 300;
            result.T = result.T + 100;
        }
        else if (attackAngle > 0)
        {
            result.S = result.S - 300;
            result.T = result.T + 100;
        }
        else
        {
            result.R = result.R - 200;
            result.S = result.S - 200;
            result.T = result.T + 100;
        }

        return result;
    }

	/// <summary>
	/// Clears only the last cast frame, so any frame from _SkillInterval onward may cast again.
	/// </summary>
	public void Reset()
	{
		_lastSkillFrame = 0;
	}
    
    private void ProcessGunBoat(LogicalGunBoat lgb)
    {
        // Uses the same replay condition as Initialize, so a gunboat created from recorded data
        // gets the recorded level and any other gets the player's current level from DataManager.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay && LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence && LogicalWorld.Instance.Game.SyncManager != null && LogicalWorld.Instance.Game.SyncManager.LoadedGunBoatData != null)
        {
            lgb.lvl = LogicalWorld.Instance.Game.SyncManager.LoadedGunBoatData.lvl;
        }
        else
        {
            lgb.lvl = DataManager.Instance.GetApacheLevel();
        }
    }

    /// <summary>
    /// Replaces the local gunboat; in a Defence replay with a loaded gunboat, TheGunBoat still
    /// returns the loaded one.
    /// </summary>
    public void SetPlayerGunBoat(LogicalGunBoat lgb) 
    {
        logicalGunBoat = lgb;
    }



    /// <summary>
    /// 判断是否可以释放指定技能
    /// </summary>
    /// <param name="skillType">技能类型</param>
    /// <returns>true可以释放 false不可以</returns>
    private bool CanCastSkill(ESkillType skillType)
    {
        return false;
    }

	/// <summary>
	/// Projectile speed per skill type for CastSkillInfo.speed; types not listed, such as None, get
	/// 0.
	/// </summary>
	protected int GetSkillSpeed(ESkillType skillType)
	{
		int speed = 0;
		switch (skillType) 
		{
		case ESkillType.Flare:
			speed = 55;
			break;
		case ESkillType.Artillery:
			speed = 28;
			break;
		case ESkillType.Smoke:
			speed = 45;
			break;
		case ESkillType.Airstrike:
			speed = 42;
			break;
		case ESkillType.Stun:
			speed = 45;
			break;
		case ESkillType.Medkit:
			speed = 45;
			break;
        case ESkillType.CrystalArrow:
            speed = 28;
            break;
		}
		return speed;
	}

    /// <summary>
    /// 判断是否可以释放技能
    /// </summary>
    /// <param name="targetSkillType">要释放的技能的类型</param>
    /// <param name="pos">释放技能的位置</param>
    /// <returns>true表示可以释放 false表示不可以</returns>
    public bool CanCastSkill(ESkillType targetSkillType, HundredfoldIntPosition pos)
    {
        // Enforces spacing: with _SkillInterval 1 and a cast at frame 100, frame 100 is refused
        // and frame 101 is allowed.
        if (LogicalWorld.Instance.FrameCount < _lastSkillFrame + _SkillInterval)
        {
            return false;
        }

        LogicalCore.DoubledGridPosition doubledGridPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(pos);
        // On a blocked tile only a flare is checked further: it needs a satellite-team unit or an
        // obstacle there, else a message is shown. Other skill types pass this step.
        if (LogicalNaviGrid.Instance.IsBlockedAt(doubledGridPos) )
        {
            if (targetSkillType == ESkillType.Flare)
            {
                if (LogicalWorld.Instance.Game.GetUnitAtPos(pos, LogicalTypes.ETeamID.TeamID_Satellite) == null &&
                    LogicalWorld.Instance.Game.GetObstacleAtPos(pos) == null)
                {
                    LogicalWorld.Instance.DisplayMessage("TID_CAN_NOT_USE_ABILITY_ON_TILE");
                    return false;
                }
            }
        }

        // Checked last and without spending points; the cost is paid only in CheckSkillValid.
        if (TheGunBoat == null || !TheGunBoat.CanCastSkill(targetSkillType))
        {
            return false;
        }
        return true;
    }

    protected bool CheckSkillValid(ESkillType targetSkillType, HundredfoldIntPosition pos)
    {
        // Short-circuit order matters: points are consumed only after every other check passes,
        // and CanCastSkill has already ensured TheGunBoat is non-null.
        if (!CanCastSkill(targetSkillType, pos) || !TheGunBoat.ConsumeSkillPoint(targetSkillType))
        {
            return false;
        }
        return true;
    }

    // 加载技能数据
    public void LoadCastSkillData(ESkillType skillType, int nLevel, out CastSkillInfo info)
    {
        // Always returns a fresh CastSkillInfo; a negative level leaves every field at its
        // default.
        info = new CastSkillInfo();

        if (nLevel >= 0)
        {
            EUnitTypeID typeID = LogicalTypes.SkillTypeToTypeID(skillType);
            LogicalSkillData skillData = LogicalData.GetSkillData((int)typeID);

            info.damage = skillData.GetDamage(nLevel);
            info.damageRadius = skillData.GetRadius(nLevel);
            info.damageRadiusAgainstTroops = skillData.GetRadiusAgainstTroops(nLevel);
            info.randomRadius = skillData.GetRandomRadius(nLevel);
            info.timeBetweenHitsMS = skillData.GetTimeBetweenHitsMS(nLevel);
            // LastFrame is computed from millisecond values: 200 ms between hits, 5 hits and a
            // 1000 ms boost give 2000.
            info.numberOfHits = skillData.GetNumberOfHits(nLevel);
            info.speed = GetSkillSpeed(skillType);
            //计算技能效果的最长持续时间
            info.LastFrame = info.timeBetweenHitsMS * info.numberOfHits + skillData.GetBoostTimeMS(nLevel);
        }
    }

    /// <summary>
    /// 释放技能
    /// </summary>
    /// <param name="targetSkillType">要释放的技能的类型</param>
    /// <param name="pos">技能释放的坐标</param>
    public void CastSkill(ESkillType targetSkillType, HundredfoldIntPosition pos)
    {
        bool isBoost = true;//是否临时增加技能值
        if (CheckSkillValid(targetSkillType, pos) == false)
        {
            return ;
        }
		
        // Recorded once validation passes and points are paid, which starts the spacing window
        // checked by CanCastSkill.
        _lastSkillFrame = LogicalWorld.Instance.FrameCount;
        if (TheGunBoat != null)
        {
            if (targetSkillType == ESkillType.Airstrike)
            {
                CastSkillInfo params1;
                // Airstrike loads its hit data at the gunboat's current level for that skill;
                // other skills fire a projectile instead.
                LoadCastSkillData(targetSkillType, TheGunBoat.GetSkillLevel (targetSkillType), out params1);
                TheGunBoat.StartAirstrike(pos, params1);
            }
            else
            {
                // Every projectile skill launches from skillLaunchPos except Artillery, which uses
                // its own launch point and plays the launcher's fire animation when a launcher
                // exists.
                HundredfoldIntPosition launchPos = skillLaunchPos;
                if (targetSkillType == ESkillType.Artillery)
                {
                    launchPos = ArtillerySkillLaunchPos;
                    if (this.ArtilleryLauncher != null)
                    {
                        this.ArtilleryLauncher.OnPlayAnimation("fire", 0, string.Empty);
                    }
                }

                TheGunBoat.FireSkillProjectile(targetSkillType, launchPos, pos, 0, isBoost, 1000);                
            }
            TheGunBoat.DisplayAnimation("fire");

            // Every successful cast also tells the game the battle has begun.
            LogicalWorld.Instance.Game.BeginBattle();//开始战斗
        }
    }

    /// <summary>
    /// 将技能值保存一下，等待时间到了再回复
    /// </summary>
    protected void DelayAddSkillPoint(int inAddSkillPointNum, int inDelayTimeInMS)
    {
        TimerAddSkillPoint timerRoutine = new TimerAddSkillPoint (inAddSkillPointNum);
        LogicalWorld.Instance.WorldTimer.AddTimer(timerRoutine, 1000, false, inDelayTimeInMS);
    }

    public void AddSkillPoint(LogicalActor inRelatedObject, int inAddSkillPointNum)
    {
        // The event is skipped in Replay mode or when nobody has subscribed, and a log line is
        // written instead; the points are scheduled either way.
        if (OnAddSkillPoint != null && LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Replay)
        {
            OnAddSkillPoint(inRelatedObject.Location);
        }
        else
        {
            WICore.GeneralLog("OnAddSkillPoint is NullError");
        }

		// Points are not added now but through a one-shot TimerAddSkillPoint on the world timer.
		DelayAddSkillPoint(inAddSkillPointNum, 3000); 
    }

    public ESkillType GetSkillType(int skillData)
    {
        ESkillType skillType = ESkillType.None;
        // Maps only values the enum defines; anything else yields None and a warning.
        if (Enum.IsDefined(typeof(ESkillType), skillData))
        {
            skillType = (ESkillType)skillData;
        }
        else
        {
            WICore.GeneralWarning(string.Format("no skill value {0} matched!", skillData));
        }
        return skillType;
    }

    #endregion
}
