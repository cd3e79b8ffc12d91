/*
 * Builds and refreshes the in-battle HUD pieces: a skill button grid, a skill point label, a
 * full-screen skill effect, an island info panel, a match clock, a victory reward list and a star
 * quest list. The components keep little state of their own and read most values when they run,
 * from shared singletons such as LogicalSkillManager, LogicalWorld, BattleData and DataManager.
 * Each one is set up when a caller invokes its Draw, Show or Init method; later refreshes are
 * pushed in from outside, such as UpdateSkillInfo, while the island panel and match clock also
 * poll in Update. SkillGridController must draw its buttons before any refresh, because refreshes
 * only touch the buttons cached while drawing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills a UIGrid with one SelectButton per equipped gunboat skill and keeps each button's cost
/// label and enabled state in step with the current skill points.
/// </summary>
public class SkillGridController : MonoBehaviour
{
    public UIGrid grid;

    /// <summary>
    /// Set from the gunboat's equipped skill list on each DrawSkillButtons call; FindEquipedSkill
    /// searches this list.
    /// </summary>
    List<EquipedSkill> skillInfos;
    /// <summary>
    /// Buttons found under the grid at the end of DrawSkillButtons; both refresh passes loop over
    /// this array, so it is null until the first draw.
    /// </summary>
    SelectButton[] cachedButtons;

    void Start()
    {
        grid.RepositionInReverse( 2 );
    }

    public void DrawSkillButtons( )
    {
        grid.gameObject.SetActive( true );

        // The list is read again on every draw, so a redraw picks up skills equipped since the
        // last one.
        skillInfos = LogicalSkillManager.Instance.TheGunBoat.EquipedSkillList;
        if( grid != null && skillInfos != null )
        {
            // Old buttons are only deactivated, not removed. AddSkillButton always instantiates
            // fresh ones, so the grid keeps the stale children in an inactive state.
            NGUITools.SetActiveChildren( grid.gameObject, false );

            for ( int i = 0; i < skillInfos.Count; i++ )
            {
                EquipedSkill skillInfo = skillInfos[ i ];
                // The label shows the cost of the skill's next level as stored on the equipped
                // skill.
                int nextLvlCost = skillInfo.CurConsumePoint;
                AddSkillButton( skillInfo.Type, nextLvlCost );
            }

            // The skill point panel belongs to the battle controller registered with GUIManager,
            // not to this grid; outside attack mode the cast gives null and the panel stays where
            // it is.
            GUIBattleAttackController attackerCtr = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
            if ( attackerCtr != null )
            {
                GameObject skillPointDisplayPanel = attackerCtr.skillPointController.SkillPointDisplayPanel;
                Vector3 newPos = skillPointDisplayPanel.gameObject.transform.position;
                // The skill grid is created with 4 buttons per row, so more than 4 skills means a
                // second row; the point panel is raised to y 250 to clear it, otherwise it sits at
                // y 150.
                if ( skillInfos.Count > 4 )
                {
                    newPos.y = 250;
                }
                else
                {
                    newPos.y = 150;
                }
                skillPointDisplayPanel.gameObject.transform.position = newPos;
            }
            // GetComponentsInChildren without includeInactive skips the deactivated old buttons,
            // so only the buttons just added are cached.
            cachedButtons = grid.GetComponentsInChildren<SelectButton>();

            // Called again after the new children are added so that their layout is recomputed;
            // Start makes the same call for the grid's first frame.
            grid.RepositionInReverse( 2 );
        }
    }

    /// <summary>
    /// Instantiates the skill icon prefab under the grid and gives it a skill property built from
    /// the skill's sprite names and its cost text; Init is called last so the button is built from
    /// that property.
    /// </summary>
    void AddSkillButton( ESkillType skillType, int nextCost )
    {
        //load resource
        GameObject skIconPrefab = AssetStore.Instance.FindAsset( 110005103 );

        //add skill button to grid
        GameObject skIcon = NGUITools.AddChild( grid.gameObject, skIconPrefab );

        // Assumes the prefab carries a SelectButton; without one the next line would throw.
        SelectButton skIconScript = skIcon.GetComponent<SelectButton>( );


        skIconScript.selectButtonProperty = new SelectButtonPropertySkill(   "bg_d_skills_normal",
                                                                             "bg_d_skills_normal",
                                                                             GUISpriteUtil.GetSkillIconSpriteName( skillType ),
                                                                             GUISpriteUtil.GetSkillIconSpriteNameDisable( skillType ),
                                                                             string.Empty,
                                                                             "ButtonBGMask",
                                                                             "bg_d_common_selected",
                                                                             string.Format( "{0}",nextCost ),
                                                                             skillType );
        // Must come after selectButtonProperty is assigned, as Init reads the property just set.
        skIconScript.Init( );
    }

    /// <summary>
    /// The refresh pushed from the battle controller when skill points change: costs are rewritten
    /// first, then enabled states are worked out from them.
    /// </summary>
    public void UpdateSkillInfo( )
    {
        UpdateSkillButtonConsumePoint( );

        UpdateSkillButtonStatus( );
    }

    /// <summary>
    /// Looks up each cached button's skill again by type and rewrites its cost text; a skill no
    /// longer equipped gets a cost of 0.
    /// </summary>
    void UpdateSkillButtonConsumePoint( )
    {
        for ( int i = 0; i < cachedButtons.Length; i++ )
        {
            SelectButton button = cachedButtons[ i ];
            SelectButtonPropertySkill btnProperty = button.selectButtonProperty as SelectButtonPropertySkill;
            EquipedSkill skillInfo = FindEquipedSkill( btnProperty.skillType );

            // A missing skill counts as costing 0, so in the status pass below it always counts as
            // affordable.
            int nextNeedCost = skillInfo == null ? 0 : skillInfo.CurConsumePoint;

            btnProperty.textValueSkillNum = string.Format( "{0}", nextNeedCost );
        }
    }


    /// <summary>
    /// Enables a button only when its next level cost fits within the gunboat's current skill
    /// points, e.g. cost 3 with 2 points disables it and cost 3 with 3 points enables it.
    /// </summary>
    void UpdateSkillButtonStatus( )
    {
        for ( int i = 0; i < cachedButtons.Length; i++ )
        {
            SelectButton button = cachedButtons[ i ];
            SelectButtonPropertySkill btnProperty = button.selectButtonProperty as SelectButtonPropertySkill;
            EquipedSkill skillInfo = FindEquipedSkill( btnProperty.skillType );

            // The cost is recomputed here rather than read back from the label, so this pass does
            // not depend on the pass above.
            int nextNeedCost = skillInfo == null ? 0 : skillInfo.CurConsumePoint;
            GUIBattleAttackController battleController = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;

            if (battleController != null)
            {
                int curSkillPoint = LogicalSkillManager.Instance.TheGunBoat.CurSkillPoint;

                // Equality counts as affordable: the check uses <=.
                bool bCanUpgrade = nextNeedCost <= curSkillPoint;

                // Both the visual state and the isButtonEnable flag get the same value, so the
                // look and the click handling stay consistent.
                button.UpdateBtnStatus(bCanUpgrade);
                button.isButtonEnable = bCanUpgrade;
            }
        }
    }

    /// <summary>
    /// Linear search by skill type; returns the first match, or null when the type is not equipped.
    /// </summary>
    EquipedSkill FindEquipedSkill( ESkillType skillType )
    {
        for ( int i = 0; i < skillInfos.Count; i++ )
        {
            EquipedSkill skillInfo = skillInfos[ i ];
            if ( skillInfo.Type == skillType )
            {
                return skillInfo;
            }
        }

        return null;
    }
}

/// <summary>
/// Shows the gunboat's current skill point count in a label and mirrors it in skillPointCurrent.
/// </summary>
public class SkillPointController : MonoBehaviour
{
    public GameObject SkillPointDisplayPanel;
    public UISprite SkillPointSprite;
    public UILabel skillPointLabel;
    public int skillPointCurrent = 0;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Activates the panel before filling the label, so the first value is already shown on the
    /// panel's first visible frame.
    /// </summary>
    public void ShowSkillPointInfo()
    {
        gameObject.SetActive( true );
        UpdateSkillPoint( );
    }

    public void UpdateSkillPoint()
    {
        // UnityEngine.Object converts to false for null or destroyed objects, so a panel without a
        // live label does nothing.
        if ( ( bool )skillPointLabel )
        {
            if ( LogicalSkillManager.Instance == null ||
                 LogicalSkillManager.Instance.TheGunBoat == null )
            {
                // When the skill manager or gunboat is missing, a warning is logged and the
                // previous label text is kept.
                WICore.GeneralWarning( "the gunboat no found at GUILoader Update" );
                return;
            }

            skillPointCurrent = LogicalSkillManager.Instance.TheGunBoat.CurSkillPoint;
            skillPointLabel.text = skillPointCurrent.ToString();
        }
    }
}

/// <summary>
/// Full-screen overlay shown while a hero skill plays; it pairs a pooled screen effect with two
/// sprites that show the casting unit's big picture.
/// </summary>
public class SkillScreenEffect : MonoBehaviour
{
    public UISprite heroSprite;
    public UISprite heroSprite1;

    GameObject screenEffect;
    
    void Awake()
    {
        // The effect is spawned once in Awake and kept as a child, so each Trigger only toggles
        // this object's active state.
        GameObject screenEffectPrefab = AssetStore.Instance.FindAsset(100000120);
        if( screenEffectPrefab != null)
        {
            // Placed under this object with local position (0, 0.5, 0) and its x scale stretched
            // to 1.5.
            screenEffect = ClientObjectPool.Instance.Spawn(screenEffectPrefab, Vector3.zero, Quaternion.identity, 1.0f, false);
            screenEffect.transform.parent = gameObject.transform;
            screenEffect.transform.localScale = new Vector3(1.5f, 1.0f, 1.0f);
            screenEffect.transform.localPosition = new Vector3(0.0f, 0.5f, 0.0f);
            screenEffect.SetActive(true);
        }
    }

    /// <summary>
    /// With bTrigger true, swaps both hero sprites to the caster's big picture and shows the
    /// overlay; with false it only hides the overlay.
    /// </summary>
    public void Trigger(bool bTrigger, LogicalUnit caster)
    {
        if (bTrigger)
        {
            // The caster's UnitTypeID picks the soldier data whose big picture name is used as the
            // sprite name.
            string iconName = LogicalData.GetSoldierData((int)caster.UnitTypeID).GetBigPicture();
            // Skips the atlas work when both sprites exist and heroSprite already shows this name;
            // heroSprite1 is assumed to match heroSprite.
            if( heroSprite != null && heroSprite1 != null && heroSprite.spriteNameWidth != iconName)
            {
                // The current atlas is tried first so that no atlas swap is needed when it already
                // contains the picture.
                if ( heroSprite.atlas != null && heroSprite.atlas.GetSprite( iconName ) != null )
                {
                    heroSprite.spriteNameWidth = iconName;
                    heroSprite1.spriteNameWidth = iconName;
                }
                else
                {
                    // Otherwise every atlas in the AssetStore is scanned and the first one that
                    // contains the picture is assigned to both sprites; if no atlas has it, the
                    // sprites keep their old picture.
                    List<UIAtlas> atlases = AssetStore.Instance.AtlasList;
                    for ( int i = 0;atlases != null &&  i < atlases.Count; i++ )
                    {
                        // The current atlas was already checked above, so it is skipped here.
                        if ( atlases[ i ] == heroSprite.atlas  )
                        {
                            continue;
                        }

                        if ( atlases[ i ].GetSprite( iconName ) != null )
                        {
                            heroSprite.atlas = atlases[i];
                            heroSprite.spriteNameWidth = iconName;

                            heroSprite1.atlas = atlases[i];
                            heroSprite1.spriteNameWidth = iconName;
                            break;
                        }
                    }
                }
            }

            // The overlay is shown even when no atlas held the picture.
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }

    }
}

/// <summary>
/// Shows the attacked island's name, level and victory points, choosing between a layout with a
/// victory point line and one without.
/// </summary>
public class IslandInfoController : MonoBehaviour
{
    public UILabel islandNameWithVictoryPointLabel = null;
    public UILabel islandNameWithoutVictoryPointLabel = null;
    public UILabel islandLevelLabel = null;
    public GameObject victoryPointGameObject = null;
    public UILabel islandOwnerVictoryPoint = null;

    /// <summary>
    /// Guards a one-time check in Update; it is set before the check runs, so the tip is considered
    /// at most once per instance, even when the mode is not Scout.
    /// </summary>
    private bool showMessage = false;

    /// <summary>
    /// On the first frame in Scout mode, shows a 3-second tip when the friend being scouted is a
    /// default friend.
    /// </summary>
    void Update()
    {
        if (!showMessage)
        {
            showMessage = true;
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout)
            {
                FriendBattleInfo fbi = BattleData.GetFriendBattleFriendFbi();
                if (fbi != null && LogicalData.IsDefaultFriend(fbi.OpenIdWithPrefix))
                {
                    GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_DEFAULT_FRIEND_PK_TIP"), false, 3.0f);
                }
            }
        }
    }

    /// <summary>
    /// Fills the victory point layout from outside values; the victory points shown are always the
    /// local player's profile value.
    /// </summary>
    public void UpdateIslandInfo( string name, int island_Lvl )
    {
        //switch to show victory point layout.
        SwitchToShowVictoryPointStatus();

        if (islandNameWithVictoryPointLabel != null)
        {
            islandNameWithVictoryPointLabel.text = name;
        }

        if ( islandLevelLabel != null )
        {
            islandLevelLabel.text = island_Lvl.ToString();
        }

        if (islandOwnerVictoryPoint != null)
        {
            islandOwnerVictoryPoint.text = DataManager.Instance.playerProfile.VictoryPoint.ToString();
        }
    }

    

    /// <summary>
    /// Reads the current map and battle info and picks a layout: an opponent with an open id shows
    /// the opponent's points, your own outpost or a scout shows your points, and any other island
    /// hides the victory point line.
    /// </summary>
    public void ShowIslandInfo( bool isScout = false )
    {
        int mapID = LogicalWorld.Instance.CurrentMapID;
        // A negative map id means no island is loaded; the panel keeps its current active state.
        if ( mapID < 0 )
        {
            return;
        }

        gameObject.SetActive( true );

        WorldMapObject mapObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject( mapID );
        LogicalBattleInfo curBattleInfo = BattleData.GetCurrentBattleInfo();
        // Nothing is filled when the map object, the battle info or its opponent is missing, even
        // though the panel was already activated above.
        if ( mapObject != null && curBattleInfo != null && curBattleInfo.OpponentInfo != null )
        {
            if ( islandLevelLabel != null )
            {
                islandLevelLabel.text = mapObject.level.ToString();
            }

            // A real player opponent is identified by a non-empty open id; in a friend battle the
            // opponent's nickname replaces the island name.
            if (curBattleInfo.OpponentInfo != null && !string.IsNullOrEmpty(curBattleInfo.OpponentInfo.PlayerOpenId))
            {
                //switch to show victory point layout.
                SwitchToShowVictoryPointStatus();

                //setup the text and label.
                if (islandNameWithVictoryPointLabel != null)
                {
                    if (GUIManager.Instance.IsFriendBattle())
                    {
                        islandNameWithVictoryPointLabel.text = curBattleInfo.OpponentInfo.Nickname;
                    }
                    else
                    {
                        islandNameWithVictoryPointLabel.text = mapObject.GetFormatName();
                    }
                }

                if (victoryPointGameObject != null)
                {
                    victoryPointGameObject.SetActive(true);
                }

                if (islandOwnerVictoryPoint != null)
                {
                    islandOwnerVictoryPoint.text = string.Format("{0}", curBattleInfo.OpponentInfo.VictoryPoint);
                }
            }
            else
            {
                // Your own outpost or a scouting view still uses the victory point layout, but
                // shows the local player's victory points.
                if (mapObject.IsMyOutPost() || isScout)
                {
                    //switch to show victory point layout.
                    SwitchToShowVictoryPointStatus();

                    //setup the text and label.
                    if (islandNameWithVictoryPointLabel != null)
                    {
                        islandNameWithVictoryPointLabel.text = mapObject.GetFormatName();
                    }

                    if (victoryPointGameObject != null)
                    {
                        victoryPointGameObject.SetActive(true);
                    }

                    if (islandOwnerVictoryPoint != null)
                    {
                        islandOwnerVictoryPoint.text = DataManager.Instance.playerProfile.VictoryPoint.ToString();
                    }
                }
                else
                {
                    //switch to the not show victory point layout.
                    SwitchToHideVictoryPointStatus();

                    //setup the text and label.
                    if (islandNameWithoutVictoryPointLabel != null)
                    {
                        islandNameWithoutVictoryPointLabel.text = mapObject.GetFormatName();
                    }

                    if (victoryPointGameObject != null)
                    {
                        victoryPointGameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Swaps between the two name labels; nothing changes unless both labels are set, so the two
    /// are never both visible through these calls.
    /// </summary>
    protected void SwitchToShowVictoryPointStatus()
    {
        if (islandNameWithVictoryPointLabel != null && islandNameWithoutVictoryPointLabel != null)
        {
            islandNameWithVictoryPointLabel.gameObject.SetActive(true);
            islandNameWithoutVictoryPointLabel.gameObject.SetActive(false);
        }
    }

    protected void SwitchToHideVictoryPointStatus()
    {
        if (islandNameWithVictoryPointLabel != null && islandNameWithoutVictoryPointLabel != null)
        {
            islandNameWithVictoryPointLabel.gameObject.SetActive(false);
            islandNameWithoutVictoryPointLabel.gameObject.SetActive(true);
        }
    }
}

/// <summary>
/// Drives the top match clock each frame: remaining pre-battle or in-battle time, the replay time
/// in replay mode, a red blink near the end of an attack, and a one-time countdown before the
/// battle begins.
/// </summary>
public class MatchTimeController : MonoBehaviour
{
    public NumberCountDown numberCountDown;

    public UILabel gameTimeLeftLabel;
    public UILabel gameTimeTitleLabel;

    /// <summary>
    /// False until Init is called; until then the clock shows "0 s" outside replay mode.
    /// </summary>
    private bool isMatchStarted = false;

    /// <summary>
    /// Seconds left before the battle at which the countdown widget starts, also passed as its
    /// starting number.
    /// </summary>
    int _timeWarningSeconds = 3;

    /// <summary>
    /// Set once the pre-battle countdown has started, so the widget is not started again on later
    /// frames.
    /// </summary>
    private bool isCounting = false;

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Called when the attack view is shown; it re-arms the countdown for the new match.
    /// </summary>
    public void Init()
    {
        isMatchStarted = true;
        isCounting = false;
        gameObject.SetActive( true );
    }

    /// <summary>
    /// Does nothing until the world and its game exist, so the clock can sit in the scene before a
    /// match is loaded.
    /// </summary>
    void Update()
    {
        if (LogicalWorld.Instance == null || LogicalWorld.Instance.Game == null)
        {
            return;
        }

        DisplayGameTime();

        
    }


    void EventMatchStatusChanged( EMatchStatus status )
    {
    }

    private void DisplayGameTime()
    {
        // Scouting has no match clock, so the labels are left untouched.
        if (LogicalWorld.Instance.Game.IsScout())
        {
            return;
        }

        string gameTimeString = null;
        int minute = 0;
        int second = 0;

        // Replay mode uses its own remaining-time source and title.
        if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
        {
            DisplayReplayTime();
        }
        else
        {

            if (isMatchStarted)
            {
                LogicalGame game = LogicalWorld.Instance.Game;
                // Left at 1 ms if game were null, which reads as 0 m 0 s.
                int remainTimeMS = 1;

                if (game != null)
                {
                    // InBattle and Retreating count down the battle time; every other status
                    // counts down the time before the battle.
                    remainTimeMS = LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating ?
                        game.GetRemainingInBattleTimeInMillisecond() : game.GetRemainingBeforeBattleTimeInMillisecond();
                }

                // Integer math, e.g. 75500 ms gives 75 s, then 1 minute and 15 seconds. Division
                // truncates toward zero, so -1500 ms gives -1 s, which is 0 minutes and -1
                // seconds.
                int remainSecond = remainTimeMS / 1000;
                minute = remainSecond / 60;
                second = remainSecond - minute * 60;

                // The clamps turn the negative results of overrun time into 0, so the label never
                // shows negative numbers.
                if (minute < 0)
                {
                    minute = 0;
                }

                if (second < 0)
                {
                    second = 0;
                }

                gameTimeString = string.Format("{0} m {1} s", minute, second);
            }
            else
            {
                gameTimeString = "0 s";
            }

            if (gameTimeLeftLabel != null)
            {
                gameTimeLeftLabel.text = gameTimeString;

                Color newC = Color.white;

                // The label is white by default and turns red only on odd seconds from 29 down to
                // 1 in an attack battle, e.g. 29 s red and 28 s white, which makes it blink once
                // per second.
                if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating)
                {
                    if (minute < 1 && second < 30 && second > 0 && second%2 != 0 && LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
                    {
                        newC = Color.red;
                    }
                }

                // The color is only written when it changes, which avoids assigning the label
                // color every frame.
                if (gameTimeLeftLabel.color != newC)
                {
                    gameTimeLeftLabel.color = newC;
                }
            }

            if (gameTimeTitleLabel != null)
            {
                // Only attack mode gets a title: one text while the battle runs or retreats,
                // another while waiting for it to start.
                if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
                {
                    gameTimeTitleLabel.text = LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating ?
                        L10NUtil.GetText("TID_BATTLE_TIME_TITLE") : L10NUtil.GetText("TID_BATTLE_START_TIME");
                }
                else
                {
                    gameTimeTitleLabel.text = string.Empty;
                }
            }


            // isCounting is kept across frames and reset in Init, so the countdown starts only once
            // per match.
            // The countdown only runs before the battle starts, when the remaining time is
            // _timeWarningSeconds (3) seconds in the last minute.
            if (!isCounting && (LogicalWorld.Instance.Game.MatchStatus != EMatchStatus.InBattle && LogicalWorld.Instance.Game.MatchStatus != EMatchStatus.Retreating) &&
                minute == 0 && second == _timeWarningSeconds && numberCountDown != null )
            {
                isCounting = true;
                numberCountDown.DisplayCountDown( _timeWarningSeconds,1);
            }
        }
        
    }

    /// <summary>
    /// Same format, clamps and blink rule as the live clock, but the time comes from the replay and
    /// the title is the replay title; the blink needs Attack mode, so it only shows if the game
    /// reports Attack while replaying.
    /// </summary>
    private void DisplayReplayTime()
    {
        string gameTimeString = null;
        int minute = 0;
        int second = 0;

        LogicalGame game = LogicalWorld.Instance.Game;
        if (game != null)
        {
            // Example: 61000 ms gives 61 s, shown as "1 m 1 s".
            int remainTimeMS = game.GetRemainingReplayTimeInMillisecond();

            int remainSecond = remainTimeMS / 1000;
            minute = remainSecond / 60;
            second = remainSecond - minute * 60;

            if (minute < 0)
            {
                minute = 0;
            }

            if (second < 0)
            {
                second = 0;
            }

            gameTimeString = string.Format("{0} m {1} s", minute, second);
        }
        else
        {
            gameTimeString = "0 s";
        }

        if (gameTimeLeftLabel != null)
        {
            gameTimeLeftLabel.text = gameTimeString;

            Color newC = Color.white;

            if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.InBattle || LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating)
            {
                if (minute < 1 && second < 30 && second > 0 && second % 2 != 0 && LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
                {
                    newC = Color.red;
                }
            }

            if (gameTimeLeftLabel.color != newC)
            {
                gameTimeLeftLabel.color = newC;
            }
        }

        if (gameTimeTitleLabel != null)
        {
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Replay)
            {
                gameTimeTitleLabel.text = L10NUtil.GetText("TID_REPLAY_TIME");
            }
            else
            {
                gameTimeTitleLabel.text = string.Empty;
            }
        }
    }
}

/// <summary>
/// Lists the rewards for winning the current battle: resources with loot and event bonuses, victory
/// points and item drops, reusing grid children as item slots.
/// </summary>
public class RewardController : MonoBehaviour
{
    public UIGrid RewardItemGrid;

    public UIWidget ChanceToGetPanel;

    // Use this for initialization
    void Start()
    {        
    }

    // Update is called once per frame
    void Update()
    {       
    }

    /// <summary>
    /// Shows the panel only for an attackable battle that has some reward and is not on your own
    /// outpost; otherwise it hides the panel. Nothing changes when there is no battle info or no
    /// victory reward.
    /// </summary>
    public void ShowRewardPanel()
    {
        LogicalBattleInfo curBattleInfo = BattleData.GetCurrentBattleInfo();
        if (curBattleInfo != null && curBattleInfo.VictoryReward != null)
        {
            int mapID = LogicalWorld.Instance.CurrentMapID;
            WorldMapObject mapObject = LogicalWorld.Instance.TheWorldMap.GetWorldMapObject(mapID);

            bool needToShowRewardPanel = false;
            if (curBattleInfo != null && curBattleInfo.VictoryReward != null)
            {
                // Any reward is enough: the sum of the four resources, the victory points and the
                // chance-based victory points must be above 0, or the map must list at least one
                // drop item.
                needToShowRewardPanel = curBattleInfo.VictoryReward.gold + curBattleInfo.VictoryReward.wood + curBattleInfo.VictoryReward.iron
                    + curBattleInfo.VictoryReward.stone + curBattleInfo.RewardVictoryPoint + curBattleInfo.ChanceToGetVictoryPoint > 0
                    || (mapObject.dropItemsDataList != null && mapObject.dropItemsDataList.Count > 0);
            }

            if ( curBattleInfo != null
                && curBattleInfo.IsAttackable			//only when can win resource show it
                && needToShowRewardPanel
                && !mapObject.IsMyOutPost())
            {
                gameObject.SetActive(true);

                if ( curBattleInfo != null && RewardItemGrid != null)
                {
                    // All slots are hidden first; AddRewardItem turns back on only the slots it
                    // fills, so slots left from a longer earlier list stay hidden.
                    NGUITools.SetActiveChildren(RewardItemGrid.gameObject, false);

                    LogicalIslandReward reward = curBattleInfo.VictoryReward;

                    if (reward != null)
                    {
                        // The total loot boost is the sum of every hero's boost from DataManager's
                        // transporter hero list and is applied to each resource as a fraction.
                        double lootBoost = 0;
                        List<HeroInfo> heroInfos = DataManager.Instance.GetHeroInfoListByTransporter(false, true);

                        if (heroInfos != null)
                        {
                            for (int i = 0; i < heroInfos.Count; i++)
                            {
                                lootBoost += HeroNumericalUtils.GetLootBoost(heroInfos[i]);
                            }
                        }

                        int index = 0;
                        if (reward.gold > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Gold))
                        {
                            // Bonus is the boosted part plus any event multiplier. E.g. gold 1000
                            // with boost 0.2 gives bonus 200 and total 1200; a factor of 2 makes
                            // the total 2400, so the bonus becomes 1400. The slot shows 1000 and
                            // "+1400".
                            int goldSecond = (int)(reward.gold * lootBoost);
                            int Gold = reward.gold + goldSecond;
                            // A factor of 0 or below means no event buff and leaves the boosted
                            // total as it is.
                            if (curBattleInfo.ActivityRewardBuffFactor > 0)
                            {
                                Gold *= curBattleInfo.ActivityRewardBuffFactor;
                                goldSecond = Gold - reward.gold;
                            }

                            // index goes up only when a slot is filled, so shown items pack into
                            // consecutive slots in the order gold, wood, stone, iron, victory
                            // points, drops.
                            AddRewardItem(index, "icon_res_gold", reward.gold, goldSecond);
                            index++;
                        }

                        if (reward.wood > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Wood))
                        {
                            int woodSecond = (int)(reward.wood * lootBoost);
                            int Wood = reward.wood + woodSecond;
                            if (curBattleInfo.ActivityRewardBuffFactor > 0)
                            {
                                Wood *= curBattleInfo.ActivityRewardBuffFactor;
                                woodSecond = Wood - reward.wood;
                            }

                            AddRewardItem(index, "icon_res_wood", reward.wood, woodSecond);
                            index++;
                        }

                        if (reward.stone > 0 && DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Stone))
                        {
                            int stoneSecond = (int)(reward.stone * lootBoost);
                            int Stone = reward.stone + stoneSecond;
                            if (curBattleInfo.ActivityRewardBuffFactor > 0)
                            {
                                Stone *= curBattleInfo.ActivityRewardBuffFactor;
                                stoneSecond = Stone - reward.stone;
                            }

                            AddRewardItem(index, "icon_res_ore", reward.stone, stoneSecond);
                            index++;
                        }

                        // Unlike the other resources, the iron amounts are worked out before the
                        // unlock check, but the slot is still added only when Metal is unlocked.
                        if (reward.iron > 0)
                        {
                            int ironSecond = (int)(reward.iron * lootBoost);
                            int Iron = reward.iron + ironSecond;
                            if (curBattleInfo.ActivityRewardBuffFactor > 0)
                            {
                                Iron *= curBattleInfo.ActivityRewardBuffFactor;
                                ironSecond = Iron - reward.iron;
                            }

                            if (DataManager.Instance.resourceData.IsResourceUnlocked(EResourceType.Metal))
                            {
                                AddRewardItem(index, "icon_res_oil", reward.iron, ironSecond);
                                index++;
                            }
                        }

                        // Victory points get no bonus value, so their slot has no "+" label.
                        if (curBattleInfo.RewardVictoryPoint > 0)
                        {
                            AddRewardItem(index, "icon_res_medal", curBattleInfo.RewardVictoryPoint);
                            index++;
                        }

                        if (mapObject.dropItemsDataList != null && mapObject.dropItemsDataList.Count > 0)
                        {
                            foreach (DropItemsData dropItemsData in mapObject.dropItemsDataList)
                            {
                                if (dropItemsData.isItemShow)
                                {
                                    // The drop's name is turned into a prop id, which gives both
                                    // the icon and the item type used for the slot's styling.
                                    int dropProgramID = (int)LogicalTypes.PropNameToPropID(dropItemsData.dropName);
                                    LogicalPropBaseData propBaseInfo = LogicalData.GetPropBaseDataByID(dropProgramID);

                                    if ( curBattleInfo.ActivityPVEDropBuffFactor > 0 )
                                    {
                                        // Each drop counts as 1, and the event factor adds factor
                                        // minus 1 as a bonus, e.g. factor 3 shows 1 and "+2".
                                        int dropSecond = curBattleInfo.ActivityPVEDropBuffFactor * 1 - 1;
                                        AddRewardItem( index, propBaseInfo.PicStr, 1 ,dropSecond , true , dropProgramID );
                                    }else
                                    {
                                        AddRewardItem( index, propBaseInfo.PicStr, 1 ,0, true , dropProgramID );
                                    }

                                    index++;
                                }
                            }
                        }

                    }

                    // Repositions the grid once all slots are filled; AddRewardItem also
                    // repositions after each item.
                    RewardItemGrid.Reposition();

                    //get victory point
                    if (ChanceToGetPanel != null)
                    {
                        // The extra victory point hint follows the battle's flag whenever the grid
                        // is present.
                        ChanceToGetPanel.gameObject.SetActive(curBattleInfo.HasChanceToGetExtraVictoryPoint);
                    }
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Fills the slot at index, reusing an existing child or cloning child 0 when the grid has
    /// fewer children; the grid therefore needs at least one child to act as the template.
    /// </summary>
    void AddRewardItem(int index, string iconName, int num = 0, int secondNum = 0 , bool isNewCultivateDropItem = false, int dropItemID = 0 )
    {
        GameObject rewardItem = null;
        if (index < RewardItemGrid.transform.childCount)
        {
            Transform rewardItemChild = RewardItemGrid.transform.GetChild( index );
            rewardItem = rewardItemChild.gameObject;
        }
        else
        {
            // The clone gets the template's local scale copied explicitly.
            rewardItem = NGUITools.AddChild(RewardItemGrid.gameObject, RewardItemGrid.transform.GetChild( 0 ).gameObject );
            rewardItem.transform.localScale = RewardItemGrid.transform.GetChild( 0 ).localScale;
        }

        if (rewardItem != null)
        {
            rewardItem.SetActive(true);

            UISprite iconSprite = NGUIUtils.FindChildUISprite(rewardItem, "ResourceIcon");
            if (iconSprite != null)
            {
                iconSprite.spriteNameWidth = iconName;
            }

            UILabel secondNumLabel = NGUIUtils.FindChildUILabel(rewardItem, "NumLabel");

            if (secondNumLabel != null)
            {
                // The main label shows the base amount; the bonus goes in a separate label below.
                secondNumLabel.text = num.ToString();
            }

            UILabel SecondlyNumLabel = NGUIUtils.FindChildUILabel(rewardItem, "SecondNumLabel");
            UISprite ResourceBG = NGUIUtils.FindChildUISprite( rewardItem, "ResourceBG" );
            UISprite SoulBG = NGUIUtils.FindChildUISprite( rewardItem, "SoulBG" );

            UISprite CapterSprite = NGUIUtils.FindChildUISprite( rewardItem , "ChapterSprite" );

            // Drop items get the item background and a smaller icon; soul items shrink further and
            // show a soul frame, and book items show a chapter tag.
            if ( isNewCultivateDropItem )
            {
                if( ResourceBG != null)
                {
                    ResourceBG.gameObject.SetActive( true );
                }

                if ( iconSprite != null )
                {
                    // 0.85 is the drop item icon scale; a soul item replaces it with 0.75 just
                    // below.
                    iconSprite.transform.localScale = Vector3.one* 0.85f;
                }

                //Drop Items

                if ( LogicalTypes.GetPropTypeByID( dropItemID ) == EPropType.EP_Soul )
                {
                    // Because slots are reused, the soul frame is explicitly turned off in the
                    // other branches so it is not carried over from an earlier item.
                    if ( iconSprite != null )
                    {
                        iconSprite.transform.localScale = Vector3.one * 0.75f;
                    }

                    if ( SoulBG != null )
                    {
                        SoulBG.gameObject.SetActive( true );
                    }
                }
                else
                {
                    //Add chapter tag when item is book
                    if ( CapterSprite != null && LogicalTypes.GetPropTypeByID(dropItemID) == EPropType.EP_Book )
                    {
                        CapterSprite.gameObject.SetActive( true );
                        CapterSprite.spriteName = GUISpriteUtil.GetBookChapterSpriteName( dropItemID );
                    }

                    if ( SoulBG != null )
                    {
                        SoulBG.gameObject.SetActive( false );
                    }
                }
            }
            else
            {
                if (ResourceBG != null)
                {
                    ResourceBG.gameObject.SetActive(false);
                }

                if (SoulBG != null)
                {
                    SoulBG.gameObject.SetActive(false);
                }
            }

            // The bonus label appears only for a positive bonus, with a fixed tint; a 0 bonus
            // hides it.
            if( SecondlyNumLabel != null)
            {
                if ( secondNum > 0 )
                { 
                    SecondlyNumLabel.text = "+" + secondNum.ToString();
                    SecondlyNumLabel.color = new Color( 0.745f, 0.973f, 0.302f );
                    SecondlyNumLabel.gameObject.SetActive( true );
                }
                else
                {
                    SecondlyNumLabel.gameObject.SetActive( false );
                }
            }
        }

        RewardItemGrid.Reposition();
    }
}

/// <summary>
/// Lists the current battle's star rating conditions in a label and widens the background widget to
/// fit the text.
/// </summary>
public class StarQuestController : MonoBehaviour
{
    public UILabel testLab;
    public UIWidget selfWidget;
    public UIWidget starWidget;

    public void ShowStarQuestContent( )
    {
        gameObject.SetActive( true );

        List<msg.StarRatingDesc> starQuestList = BattleData.GetCurrentBattleInfo( ).StarQuestList;

        // The widget's width before resizing is kept so the shift below can be measured from it.
        int firstWidgetWidth = selfWidget.width;
        string text = string.Empty;
        for ( int i = 0; i < starQuestList.Count; i++ )
        {
            msg.StarRatingDesc mStarQuestDesc = starQuestList[ i ];
            LogicalStarConditionData starInfo = LogicalData.GetStarQuestInfo( mStarQuestDesc.star_rating_id );

            if ( starInfo != null  )
            {				
				// Entries are numbered from the loop index, so when a condition's data is missing
				// its number is skipped, e.g. "1 ." followed by "3 .".
				text += ( i + 1 ).ToString( ) + " .";                
                text += L10NUtil.GetStarQuestContent( starInfo.StarTID, mStarQuestDesc.compare_object_ids, mStarQuestDesc.compare_object_lvls, mStarQuestDesc.compare_values );
                text += "\n";
            }
        }

        testLab.text = text;

        // The background is made 20% wider than the text, e.g. a 250 wide label gives a 300 wide
        // widget.
        selfWidget.width = ( int )( testLab.width * 1.2f );

        // Label and star widget move by the old width minus the new width, e.g. 200 - 300 = -100,
        // so they shift left as the background grows.
        Vector3 offsetPos = new Vector3( firstWidgetWidth-selfWidget.width , 0 , 0 );
        testLab.transform.localPosition = testLab.transform.localPosition + offsetPos;
        starWidget.transform.localPosition = starWidget.transform.localPosition + offsetPos;
    }
}
