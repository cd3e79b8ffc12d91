/*
 * Plays the game's FMOD audio in response to match and game-mode events and to direct calls from
 * other code. While the component is enabled it listens to LogicalGame's match-status and
 * game-mode events and registers itself as GameClient.Instance.ClientMusicManager, and it undoes
 * both on disable. Three long-lived event instances (pre-battle, retreat and farmer) are created
 * once from inspector-assigned assets and released in OnDestroy, while the enemy-base instance is
 * taken from FMOD_StudioSystem.backgroundMusic. Match changes stop and start these instances and
 * set their "Parameter 1", and the Play methods fire one-shot sounds, skipping any asset left
 * unassigned.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// Handlers stay attached only while the component is enabled. The eventInstancesInitialized
    /// guard keeps a re-enable from creating a second set of instances.
    /// </summary>
    private void OnEnable()
    {
		LogicalGame.EventMatchStatusChanged += EventMatchStatusChanged;
		LogicalGame.EventGameModeChanged += EventGameModeChanged;

        if(!eventInstancesInitialized)
        {
            GetEventInstances();
            eventInstancesInitialized = true;
        }

        // Other code reaches this component through GameClient; OnDisable clears the reference
        // again.
        GameClient.Instance.ClientMusicManager = this;
    }

	private void OnDisable()
	{
		LogicalGame.EventMatchStatusChanged -= EventMatchStatusChanged;
		LogicalGame.EventGameModeChanged -= EventGameModeChanged;

		GameClient.Instance.ClientMusicManager = null;
	}

    /// <summary>
    /// Unity calls OnEnable before Start, so the guard normally makes this a no-op; it repeats the
    /// initialisation only if the instances were not yet created.
    /// </summary>
    private void Start()
    {
        if(!eventInstancesInitialized)
        {
            GetEventInstances();
            eventInstancesInitialized = true;
        }
    }

    /// <summary>
    /// Resetting the flag after release pairs with the creation guard in OnEnable and Start.
    /// </summary>
    private void OnDestroy()
    {
        ReleaseEventInstances();
        eventInstancesInitialized = false;
    }

    /// <summary>
    /// Each field stays null when its asset is unassigned, and every later use checks for null
    /// before touching it.
    /// </summary>
    private void GetEventInstances()
    {
        preBattleEventInstance = GetEventInstance(preAttackClipAsset);
        battleRetreatEventInstance = GetEventInstance(retreatClipAsset);
        farmerSoundEventInstance = GetEventInstance(farmerSoundAsset);
    }

    private void ReleaseEventInstances()
    {
        ReleaseEventInstance(preBattleEventInstance);
        ReleaseEventInstance(battleRetreatEventInstance);
        ReleaseEventInstance(farmerSoundEventInstance);
    }

    /// <summary>
    /// Returns null for an unassigned asset, which callers treat as having no sound to play.
    /// </summary>
    private FMOD.Studio.EventInstance GetEventInstance(FMODAsset asset)
    {
        if(asset != null)
            return FMOD_StudioSystem.instance.GetEvent(asset.id); 
        return null;
    }

    /// <summary>
    /// The instance is stopped immediately before it is released, and the work is skipped entirely
    /// when FMOD_StudioSystem.IsValid() reports false.
    /// </summary>
    private void ReleaseEventInstance(FMOD.Studio.EventInstance eventInstance)
    {
        if(eventInstance != null && FMOD_StudioSystem.IsValid())
        {
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.release());
            eventInstance = null;
        }
    }

    /// <summary>
    /// Stops without releasing, so the same instance can be started again later.
    /// </summary>
    private void StopOneSound(FMOD.Studio.EventInstance eventInstance)
    {
        if(eventInstance != null)
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));
    }

    /// <summary>
    /// Only BattleEnded, BeforeBattle, InBattle and Retreating are handled; any other status leaves
    /// the audio as it is.
    /// </summary>
    private void EventMatchStatusChanged(EMatchStatus status)
    {
        if(status == EMatchStatus.BattleEnded)
        {
            // Only a victory or a defeat changes the audio; any other match result leaves the
            // instances running.
            EMatchResult m = LogicalWorld.Instance.Game.MatchResult;

            if(m == EMatchResult.MR_Victory)
            {
                // A victory stops only the pre-battle loop, while a defeat also stops the retreat
                // sound that Retreating may have started.
                StopOneSound(preBattleEventInstance);

                //播放战斗胜利音效
                if (battleWinAsset != null)
                    FMOD_StudioSystem.instance.PlayOneShot(battleWinAsset.id , transform.position);
            }
            else if(m == EMatchResult.MR_Defeat)
            {
                StopOneSound(preBattleEventInstance);
                StopOneSound(battleRetreatEventInstance);
                //播放战斗失败音效
                if(battleLostAsset != null)
                    FMOD_StudioSystem.instance.PlayOneShot(battleLostAsset.id, transform.position);
            }
        }
        else if(status == EMatchStatus.BeforeBattle)
        {
            // The current background music is kept in enemyBaseEventInstance because the
            // Retreating branch stops that field without reading backgroundMusic again.
            enemyBaseEventInstance = FMOD_StudioSystem.backgroundMusic;
            StopOneSound(enemyBaseEventInstance);
            // Clearing the flag lets EventGameModeChanged create and start new background music
            // the next time the mode becomes Operate.
            FMOD_StudioSystem.isPlayingSound = false;

            if(preBattleEventInstance != null)
            {
                FMOD.Studio.UnityUtil.ERRCHECK(preBattleEventInstance.setVolume(FMOD_StudioSystem.BackgroundMusicVolume));
                FMOD.Studio.UnityUtil.ERRCHECK(preBattleEventInstance.start());
                // The pre-battle event carries both battle phases: this branch sets "Parameter 1"
                // to preAttackAssetParam, and InBattle later sets inAttackAssetParam on the same
                // instance.
                FMOD.Studio.UnityUtil.ERRCHECK(preBattleEventInstance.setParameterValue("Parameter 1", preAttackAssetParam));
            }
        }
        else if(status == EMatchStatus.InBattle)
        {
            enemyBaseEventInstance = FMOD_StudioSystem.backgroundMusic;
            StopOneSound(enemyBaseEventInstance);
            FMOD_StudioSystem.isPlayingSound = false;

            if(preBattleEventInstance != null)
            {
                // The STOPPING value is overwritten by getPlaybackState. The event is restarted
                // only when it is not already playing, so music started in BeforeBattle continues
                // without a restart.
                FMOD.Studio.PLAYBACK_STATE preBattlePlaybackState = FMOD.Studio.PLAYBACK_STATE.STOPPING;
                FMOD.Studio.UnityUtil.ERRCHECK(preBattleEventInstance.getPlaybackState(out preBattlePlaybackState));
                if(preBattlePlaybackState != FMOD.Studio.PLAYBACK_STATE.PLAYING)
                {
                    FMOD.Studio.UnityUtil.ERRCHECK(preBattleEventInstance.setVolume(FMOD_StudioSystem.BackgroundMusicVolume));
                    FMOD.Studio.UnityUtil.ERRCHECK(preBattleEventInstance.start());
                }

                FMOD.Studio.UnityUtil.ERRCHECK(preBattleEventInstance.setParameterValue("Parameter 1", inAttackAssetParam));
            }

        }
        else if(status == EMatchStatus.Retreating)
        {
            // This relies on enemyBaseEventInstance having been set by an earlier BeforeBattle,
            // InBattle or Scout change.
            StopOneSound(enemyBaseEventInstance);
            FMOD_StudioSystem.isPlayingSound = false;
            StopOneSound(preBattleEventInstance);

            if(battleRetreatEventInstance != null)
            {
                // The retreat sound uses the sound-effects volume, not the background-music volume
                // used by the battle loop.
                FMOD.Studio.UnityUtil.ERRCHECK(battleRetreatEventInstance.setVolume(FMOD_StudioSystem.SoundEffectsVolume));
                FMOD.Studio.UnityUtil.ERRCHECK(battleRetreatEventInstance.start());
            }
        }
    }

    private void EventGameModeChanged(EGameMode mode)
    {

        // Scout mode only changes "Parameter 1" to 0.25 on the current background music; it does
        // not start it.
        if(mode == EGameMode.Scout)
        {
            enemyBaseEventInstance = FMOD_StudioSystem.backgroundMusic;

            if(enemyBaseEventInstance != null)
                FMOD.Studio.UnityUtil.ERRCHECK(enemyBaseEventInstance.setParameterValue("Parameter 1", 0.25f));
        }
        else if(mode == EGameMode.Operate)
        {   
            // A new background instance is created only when an asset is configured and no music
            // is flagged as playing. Example: after a battle clears isPlayingSound, entering
            // Operate starts a fresh instance and sets the flag, so later Operate changes reuse
            // that instance.
            if(FMOD_StudioSystem.backgroundMusicAsset != null && !FMOD_StudioSystem.isPlayingSound)
            {
                FMOD.Studio.PLAYBACK_STATE backgroundMusicPlaybackState = FMOD.Studio.PLAYBACK_STATE.STOPPING;

                FMOD_StudioSystem.backgroundMusic = FMOD_StudioSystem.instance.GetEvent(FMOD_StudioSystem.backgroundMusicAsset.id); 

                //! 检查获取的背景音乐是否有效
                if( FMOD_StudioSystem.backgroundMusic != null )
                {
                    FMOD.Studio.UnityUtil.ERRCHECK(FMOD_StudioSystem.backgroundMusic.getPlaybackState(out backgroundMusicPlaybackState));
                    if(backgroundMusicPlaybackState != FMOD.Studio.PLAYBACK_STATE.PLAYING)
                    {
                        FMOD.Studio.UnityUtil.ERRCHECK(FMOD_StudioSystem.backgroundMusic.setVolume(FMOD_StudioSystem.BackgroundMusicVolume));
                        FMOD.Studio.UnityUtil.ERRCHECK(FMOD_StudioSystem.backgroundMusic.start());
                        FMOD_StudioSystem.isPlayingSound = true;
                    }
                }
            }

            // "Parameter 1" becomes 0.15 whether the music was just started or was already
            // playing.
            if(FMOD_StudioSystem.backgroundMusic != null)
                FMOD.Studio.UnityUtil.ERRCHECK(FMOD_StudioSystem.backgroundMusic.setParameterValue("Parameter 1", 0.15f));

            // The farmer loop starts in Operate mode only while the world map is not shown.
            if(farmerSoundEventInstance != null && !WorldMapSceneGUILoader.isInWorldMap)
            {
                FMOD.Studio.UnityUtil.ERRCHECK(farmerSoundEventInstance.setVolume(FMOD_StudioSystem.SoundEffectsVolume));
                FMOD.Studio.UnityUtil.ERRCHECK(farmerSoundEventInstance.start());
            }
        }
    }

    /// <summary>
    /// 升级或完成时音效播放
    /// </summary>
    public void PlayUpgradeFinishedClip()
    {
        // One-shot sounds play at this object's position and need no stored instance or release.
        // Every Play method below follows the same pattern and does nothing when its asset is
        // unassigned.
        if (UpgradeFinishedClipAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(UpgradeFinishedClipAsset.id, transform.position);
    }

    /// <summary>
    /// 所有部队都准备好后 播放音效
    /// </summary>
    public void PlayAllTroopReadyClip()
    {
        if (AllTroopReadyClipAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(AllTroopReadyClipAsset.id, transform.position);
    }

    /// <summary>
    /// 能量不足时音效 播放音效
    /// </summary>
    public void PlayNotEnoughtEnergyClip()
    {
        if (NotEnoughEnergyClipAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(NotEnoughEnergyClipAsset.id, transform.position);
    }

    /// <summary>
    /// 获取资源提示音效
    /// </summary>
    public FMODAsset GetResourceSound(int resType)
    {
        // Maps resType 0 to 4 to gold, wood, metal, iron and diamond. Any other value returns
        // null.
        FMODAsset resourceSound = null;
        switch (resType)
        {
            case 0:
                resourceSound = resourceGoldAsset;
                break;
            case 1:
                resourceSound = resourceWoodAsset;
                break;
            case 2:
                resourceSound = resourceMetalAsset;
                break;
            case 3: //铁矿
                resourceSound = resourceIronAsset;
                break;
            case 4: //钻石
                resourceSound = resourceDiamondAsset;
                break;
        }

        return resourceSound;
    }

    /// <summary>
    /// 获取资源增加提示音效
    /// </summary>
    public FMODAsset GetResourceAddSound(int resType)
    {
        // Uses the same mapping as GetResourceSound plus 5 for experience. Type 5 therefore
        // returns an asset here but null from GetResourceSound.
        FMODAsset resAddSound = null;
        switch (resType)
        {
            case 0:
                resAddSound = resourceGoldAddAsset;
                break;
            case 1:
                resAddSound = resourceWoodAddAsset;
                break;
            case 2:
                resAddSound = resourceMetalAddAsset;
                break;
            case 3: //铁矿
                resAddSound = resourceIronAddAsset;
                break;
            case 4: //钻石
                resAddSound = resourceDiamondAddAsset;
                break;
            case 5: //仙气
                resAddSound = experienceAddAsset;
                break;
        }

        return resAddSound;
    }

    public void PlayStartBuildingClip()
    {
        if (startBuildingAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(startBuildingAsset.id, transform.position);
    }

    public void PlayDeploySoldierClip()
    {
        if (deploySoldierAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(deploySoldierAsset.id, transform.position);
    }

    public void PlayFarmerSound()
    {
        // Plays or stops the farmer loop depending on whether the world map is shown, so calling
        // it again after a scene change brings the loop into line with that state.
        if(farmerSoundEventInstance != null)
        {
            if(!WorldMapSceneGUILoader.isInWorldMap)
            {
                FMOD.Studio.UnityUtil.ERRCHECK(farmerSoundEventInstance.setVolume(FMOD_StudioSystem.SoundEffectsVolume));
                FMOD.Studio.UnityUtil.ERRCHECK(farmerSoundEventInstance.start());
            }
            else
            {
                FMOD.Studio.UnityUtil.ERRCHECK(farmerSoundEventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));
            }
        }
    }

    public void SetFarmerSoundVolume(float volume)
    {
        if(farmerSoundEventInstance != null)
            FMOD.Studio.UnityUtil.ERRCHECK(farmerSoundEventInstance.setVolume(FMOD_StudioSystem.SoundEffectsVolume));
    }

    public void PlayTalkSoundClip()
    {
        if (talkSoundAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(talkSoundAsset.id, transform.position);
    }

    public void PlayTreasureChestOpenSound()
    {
        if (treasureChestOpenAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(treasureChestOpenAsset.id , transform.position);
    }

    public void PlayPostwarLotteryStartSound()
    {
        if(postwarLotteryStartAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(postwarLotteryStartAsset.id , transform.position);
    }

    public void PlayPostwarLotteryProcessSound()
    {
        if(postwarLotteryProcessAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(postwarLotteryProcessAsset.id, transform.position);
    }

    public void PlayPostwarLotteryResultSound()
    {
        if(postwarLotteryResultAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(postwarLotteryResultAsset.id, transform.position);
    }

    public void PlayVictoryResourceRewardSound()
    {
        if(victoryResourceRewardAsset)
            FMOD_StudioSystem.instance.PlayOneShot(victoryResourceRewardAsset.id , transform.position);
    }

    public void PlayHeroSkillSound()
    {
        if (heroSkillAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(heroSkillAsset.id, transform.position);
    }

    public void PlayUpgradeHeroLevelSound()
    {
        if (upgradeHeroLevelAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(upgradeHeroLevelAsset.id, transform.position);
    }

    public void PlayUpgradeHeroStarSound()
    {
        if (upgradeHeroStarAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(upgradeHeroStarAsset.id, transform.position);
    }

    public void PlayStarFlyingSound()
    {
        if (starFlyingAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(starFlyingAsset.id, transform.position);
    }

    /// <summary>
    /// 招募英雄按钮音效
    /// </summary>
    public void PlayHeroRecruitedButtonSound()
    {
        if (recruitHeroAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(recruitHeroAsset.id, transform.position);
    }

    /// <summary>
    /// 播放招募英雄音效
    /// </summary>
    public void PlayHeroRecruitedSound(EUnitTypeID heroTypeID)
    {
        // Some heroes are mapped to null on purpose, and any type not listed also stays null. In
        // both cases no sound plays.
        FMODAsset heroRecruitedSoundAsset = null;

        switch (heroTypeID)
        {
            case EUnitTypeID.GuanYu: //关羽
                heroRecruitedSoundAsset = heroGuanYuRecruitedAsset;
                break;
            case EUnitTypeID.ZhangFei: //张飞
                heroRecruitedSoundAsset = heroZhangFeiRecruitedAsset;
                break;
            case EUnitTypeID.LiuBei: //刘备
                heroRecruitedSoundAsset = heroLiuBeiRecruitedAsset;
                break;
            case EUnitTypeID.ZhangJiao: //张角
                heroRecruitedSoundAsset = heroZhangJiaoRecruitedAsset;
                break;
            case EUnitTypeID.HuangGai: //黄盖
                heroRecruitedSoundAsset = heroHuangGaiRecruitedAsset;
                break;
            case EUnitTypeID.MengHuo: //孟获
                heroRecruitedSoundAsset = heroMengHuoRecruitedAsset;
                break;
            case EUnitTypeID.ZhuGeLiang: //诸葛亮
                heroRecruitedSoundAsset = null;
                break;
            case EUnitTypeID.ZhouYu://周瑜
                heroRecruitedSoundAsset = null;
                break;
            case EUnitTypeID.LuSu://鲁肃
                heroRecruitedSoundAsset = null;
                break;
            case EUnitTypeID.ChenGong://陈宫
                heroRecruitedSoundAsset = null;
                break;
            case EUnitTypeID.SunSX: //孙尚香
                heroRecruitedSoundAsset = null;
                break;
            case EUnitTypeID.SunCe: //孙策
                heroRecruitedSoundAsset = heroSunCeRecruitedAsset;
                break;
        }

        if(heroRecruitedSoundAsset != null)
            FMOD_StudioSystem.instance.PlayOneShot(heroRecruitedSoundAsset.id, transform.position);
    }

    /// <summary>
    /// 根据英雄类型获取语音片段
    /// </summary>
    public void PlayHeroTutorialSound(EUnitTypeID heroTypeID)
    {
        // XiaoQiao plays the heroDaQiaoTutorialAsset voice, following the 大小乔 note. Types not
        // listed play nothing.
        FMODAsset voiceSound = null;
        switch (heroTypeID)
        {
            case EUnitTypeID.XiaoQiao: //大小乔
                voiceSound = heroDaQiaoTutorialAsset;
                break;
            case EUnitTypeID.GuanYu: //关羽
                voiceSound = heroGuanYuTutorialAsset;
                break;
            case EUnitTypeID.ZhangJiao: //张角
                voiceSound = heroZhangJiaoTutorialAsset;
                break;
            case EUnitTypeID.ZhuGeLiang: //诸葛亮
                voiceSound = heroZhuGeliangTutorialAsset;
                break;
            case EUnitTypeID.LiuBei: //刘备
                voiceSound = heroLiuBeiTutorialAsset;
                break;
        }

        if(voiceSound != null)
            FMOD_StudioSystem.instance.PlayOneShot(voiceSound.id, transform.position);
    }

    /// <summary>
    /// The assets are assigned in the inspector. Any asset left null makes its matching Play method
    /// or lookup do nothing.
    /// </summary>
    public FMODAsset battleLostAsset;
	public FMODAsset battleWinAsset;

	public FMODAsset scoutClipAsset;
    public FMODAsset preAttackClipAsset;
    /// <summary>
    /// These values are written to "Parameter 1" of the pre-battle event, one for BeforeBattle and
    /// one for InBattle.
    /// </summary>
    public float preAttackAssetParam;
    public float inAttackAssetParam;
    public FMODAsset[] attackClipsAssets;
    public FMODAsset retreatClipAsset;
    public FMODAsset victoryResourceRewardAsset;

    /// <summary>
    /// 建筑升级音效
    /// </summary>
    public FMODAsset UpgradeFinishedClipAsset;

    /// <summary>
    /// 所有部队准备好后音效
    /// </summary>
    public FMODAsset AllTroopReadyClipAsset;

    /// <summary>
    /// 能量不足时音效
    /// </summary>
    public FMODAsset NotEnoughEnergyClipAsset;

    /// 资源提示音效
    public FMODAsset resourceGoldAsset;
    public FMODAsset resourceWoodAsset;
    public FMODAsset resourceMetalAsset;
    public FMODAsset resourceIronAsset; //铁矿
    public FMODAsset resourceDiamondAsset; //钻石

    /// 资源增加提示音效
    public FMODAsset resourceGoldAddAsset;
    public FMODAsset resourceWoodAddAsset;
    public FMODAsset resourceMetalAddAsset;
    public FMODAsset resourceIronAddAsset; //铁矿
    public FMODAsset resourceDiamondAddAsset; //钻石
    public FMODAsset experienceAddAsset;
    
    //点击建筑物音效
    public FMODAsset unitSelectedAsset;
    public FMODAsset treeSelectedAsset;
    public FMODAsset stoneSelectedAsset;

    /// 建造音效
    public FMODAsset unitPlacementAsset;

    /// 创建或升级音效
    public FMODAsset unitCreatedAsset;
    public FMODAsset unitUpgradedAsset;

    //按钮点击音效
    public FMODAsset commonButtonClickClipAsset;
    public FMODAsset specialButtonClickClipAsset;
    public FMODAsset closeButtonClickSoundAsset; // 关闭按钮
    public FMODAsset switchButtonClickSoundAsset; // 切换按钮

    /// 开始建造和升级
    public FMODAsset startBuildingAsset;

    /// 部署城防音效
    public FMODAsset deploySoldierAsset;
    
    public FMODAsset farmerSoundAsset;
    public FMODAsset talkSoundAsset;
    public FMODAsset treasureChestOpenAsset;
    
    public FMODAsset postwarLotteryStartAsset;
    public FMODAsset postwarLotteryProcessAsset;
    public FMODAsset postwarLotteryResultAsset;

    //英雄技能音效
    public FMODAsset heroSkillAsset;
    public FMODAsset upgradeHeroLevelAsset;
    public FMODAsset upgradeHeroStarAsset;
    public FMODAsset starFlyingAsset;

    public FMODAsset recruitHeroAsset;
    public FMODAsset heroGuanYuRecruitedAsset;
    public FMODAsset heroZhangFeiRecruitedAsset;
    public FMODAsset heroLiuBeiRecruitedAsset;
    public FMODAsset heroHuangGaiRecruitedAsset;
    public FMODAsset heroZhangJiaoRecruitedAsset;
    public FMODAsset heroMengHuoRecruitedAsset;
    public FMODAsset heroZhaoYunRecruitedAsset;
    public FMODAsset heroLvBuRecruitedAsset;
    public FMODAsset heroSunCeRecruitedAsset;

    public FMODAsset heroDaQiaoTutorialAsset;
    public FMODAsset heroGuanYuTutorialAsset;
    public FMODAsset heroZhangJiaoTutorialAsset;
    public FMODAsset heroZhuGeliangTutorialAsset;
    public FMODAsset heroLiuBeiTutorialAsset;

    /// <summary>
    /// The enemy-base instance is taken from FMOD_StudioSystem.backgroundMusic and is not released
    /// here. The other three are created by this component and released in OnDestroy.
    /// </summary>
    private FMOD.Studio.EventInstance enemyBaseEventInstance;
    private FMOD.Studio.EventInstance preBattleEventInstance;
    private FMOD.Studio.EventInstance battleRetreatEventInstance;
    private FMOD.Studio.EventInstance farmerSoundEventInstance;

    /// <summary>
    /// Set once the three owned instances exist and cleared in OnDestroy, so enable and Start
    /// create them only once.
    /// </summary>
    private bool eventInstancesInitialized = false;
}
