/*
 * Builds and refreshes the row of soldier-selection buttons shown during an attack, and polls hero
 * skill cooldowns on those buttons. DrawSoldierButtons fills the grid from one of two sources and
 * caches the SelectButtons it made. With test data read from file it uses the game's soldier
 * groups; otherwise it uses the current battle's attack units. UpdateSoldierInfo and the
 * half-second UpdateSkillButtonStatus poll both walk that cache and find each button's group by
 * using its soldierGroupId as an index into soldierGroups. The poll restarts on Start, OnEnable
 * and each redraw, stops on OnDisable, and stops itself once no hero group has soldiers left.
 * DrawSoldierButtons must run first, because the other methods do nothing while soldierGroups or
 * the cache is null.
 */
using UnityEngine;
using System.Collections.Generic;


public class AttackSoldierGridController : MonoBehaviour
{

    public UIGrid grid;

    /// <summary>
    /// Taken from the game on each DrawSoldierButtons call; FindSoldierGroup reads it by position,
    /// so a button's group ID must match its index here.
    /// </summary>
    private List<SoldierGroup>	soldierGroups;
    /// <summary>
    /// SelectButtons under the grid after the last draw; the next draw deactivates and destroys
    /// them before adding new ones.
    /// </summary>
    private SelectButton[]		cachedButtons;
    
    private void Start()
    {
        // Lays out whatever children the grid already has, with the same call DrawSoldierButtons
        // makes after it adds buttons.
        grid.RepositionInReverseRow(2);
        RestartSkillPolling();
    }

    void OnEnable()
    {
        RestartSkillPolling();
    }

    /// <summary>
    /// Cancelling first keeps at most one poll scheduled; without it, each OnEnable or redraw would
    /// add another 0.5-second repeat.
    /// </summary>
    private void RestartSkillPolling()
    {
        CancelInvoke("UpdateSkillButtonStatus");
        InvokeRepeating("UpdateSkillButtonStatus", 0.5f, 0.5f);
    }

    void OnDisable()
    {
        // No polling runs while the component is disabled; OnEnable schedules it again.
        CancelInvoke("UpdateSkillButtonStatus");   
    }

    /// <summary>
    /// Does nothing when grid or the game's soldier group list is null. groupId counts only the
    /// buttons actually added, so on the battle-info path a skipped unit does not use up an ID.
    /// </summary>
    public void DrawSoldierButtons()
    {
        soldierGroups = LogicalWorld.Instance.Game.LogicalSoldierGroups;

        if (grid != null && soldierGroups != null)
        {
            grid.gameObject.SetActive(true);
            // remove currently existing buttons:
            SelectButton[] oldButtons = cachedButtons;
            if (oldButtons != null)
            {
                for (int i = 0; i < oldButtons.Length; i++)
                {
                    SelectButton old = oldButtons[i];
                    // Destroy only takes effect at the end of the frame, so the button is
                    // deactivated first. Otherwise it would stay visible this frame and
                    // GetComponentsInChildren below, which skips inactive objects, would still
                    // find it.
                    old.gameObject.SetActive(false);
                    Destroy(old.gameObject);
                }
                // Also hides any other children of the grid that were not in the cache.
                NGUITools.SetActiveChildren(grid.gameObject, false);
            }
            int groupId = 0;
            // In test mode there is one button per soldier group, in list order, so each button's
            // groupId equals its group's index.
            if (LogicalWorld.Instance.Game.IsTestReadDataFromFile)
            {
                for (int i = 0; i < soldierGroups.Count; i++)
                {
                    SoldierGroup group = soldierGroups[i];
                    int count = group.LogicalSoldierGroup.Count;
                    AddSoldierButton(grid, group.Type, count, groupId, 0);
                    groupId++;
                }
            }
            else
            {
                // use battle info getting soldier type and count
                LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();

                if (battleInfo != null && battleInfo.AttackUnits != null)
                {
                    for (int i = 0; i < battleInfo.AttackUnits.Count; i++)
                    {
                        LogicalAttackUnitInfo u = battleInfo.AttackUnits[i];
                        
                        // Empty slots (dataID 0), counts of zero or less and officers get no
                        // button and do not advance groupId.
                        if (u.dataID != 0 && u.count > 0 && !(LogicalTypes.IsOfficer(u.dataID)))
                        {
                            AddSoldierButton(grid, (EUnitTypeID)u.dataID, u.count, groupId, u.transporterIndex);
                            ++groupId;
                        }
                    }
                }
            }

            // Collected after all adds; the old buttons were deactivated above, so they are left
            // out of the new cache.
            cachedButtons = grid.GetComponentsInChildren<SelectButton>();
            grid.RepositionInReverseRow(2);
            // Restarted here because the poll may have cancelled itself when no hero had soldiers.
            RestartSkillPolling();
        }
    }

    /// <summary>
    /// Instantiates the button prefab under the grid and fills in its SelectButtonPropertySoldier.
    /// If AddChild yields no object, no button is added, but the caller still advances groupId.
    /// </summary>
    private void AddSoldierButton(UIGrid grid, EUnitTypeID soldierType, int soldierCount, int groupId, int transporterIndex)
    {
        GameObject buttonPrefab = AssetStore.Instance.FindAsset(110005103);
        GameObject buttonObject = NGUITools.AddChild(grid.gameObject, buttonPrefab);

        string bgString = "bg_d_soldiers_normal";
        if (buttonObject == null)
        {
            return;
        }
        SelectButton sb = buttonObject.GetComponent<SelectButton>();
        string costString = string.Empty;
        // Only tanks show a cost, which is twice the count: for example, 3 tanks show "6".
        if (soldierType == EUnitTypeID.Tank)
        {

            costString = string.Format("{0}", soldierCount * 2);
        }

        bool isHero = false;
        // Unit IDs strictly between HeroBegin and HeroMax are treated as heroes for the
        // background and skill icon.
        if ((int)soldierType > (int)EUnitTypeID.HeroBegin && (int)soldierType < (int)EUnitTypeID.HeroMax)
        {
            isHero = true;
            bgString = "bg_d_hero_normal";
        }

        // The same background name is passed for both background slots; the count is shown in the
        // left-top text and the hero skill icon is included for every type.
        sb.selectButtonProperty = new SelectButtonPropertySoldier(bgString, bgString, GUISpriteUtil.GetSoldierHeadSpriteName(soldierType), GUISpriteUtil.GetSoliderIconSpriteNameDisable(soldierType), L10NUtil.GetNumberMultiplyFormat(soldierCount), "ButtonBGMask", "bg_d_common_selected", costString, soldierType, groupId, transporterIndex, GUISpriteUtil.GetHeroSkillIconName(soldierType), isHero);
        sb.Init();
    }

    /// <summary>
    /// Runs every 0.5 s. A hero group with soldiers left keeps the poll alive. Each skill-mode
    /// button whose group still has soldiers gets the hero skill's cooldown fraction and remaining
    /// time, and its skill state is refreshed.
    /// </summary>
    private void UpdateSkillButtonStatus()
    {
        if (grid != null && soldierGroups != null)
        {
            SelectButton[] buttonList = cachedButtons;
            if (buttonList != null)
            {
                bool isAllSkillButtonDisapear = true;
                for (int i = 0; i < buttonList.Length; i++)
                {
                    SelectButton sb = buttonList[i];
                    SelectButtonPropertySoldier selectButtonProperty = sb.selectButtonProperty as SelectButtonPropertySoldier;

                    SoldierGroup sg = FindSoldierGroup(selectButtonProperty.soldierGroupId);
                    if (sg != null)
                    {
                        // count is 0 when the group has no soldiers left; such buttons skip the
                        // cooldown update below.
                        int count = sg != null ? sg.LogicalSoldierGroup.Count : 0;

                        if (LogicalTypes.IsHero((int)sg.Type) && count > 0)
                        {
                            isAllSkillButtonDisapear = false;
                        }

                        if (sb.isSkillButtonStatus && count > 0)
                        {
                            SelectButton sbRef = sb;
                            LogicalSoldier heroLogic = LogicalWorld.Instance.Game.GetSoldierByGroupID(selectButtonProperty.soldierGroupId);
                            if (heroLogic != null && heroLogic.IsValidTarget() && heroLogic.Skill != null)
                            {
                                selectButtonProperty.coolDownPercent = heroLogic.Skill.GetCoolDownPercent();

                                // CDTime times the cooldown fraction, divided by 1000 and
                                // truncated; the next line adds 1 so a partial unit shows as a
                                // whole one. For example, CDTime 8000 and fraction 0.3 give 2400 /
                                // 1000 = 2, displayed as "3".
                                int timeRemain = (int)(heroLogic.Skill.CDTime * heroLogic.Skill.GetCoolDownPercent() / 1000);
                                selectButtonProperty.textSkillCoolDownTime = ((int)timeRemain + 1).ToString();

                                sbRef.SetSkillCoolDownStatus(heroLogic.Skill.IsEnable(false), heroLogic.Skill.IsTargeting);

                                // Re-enables a disabled button once the skill can be used again.
                                if (sbRef.isButtonEnable == false && heroLogic.Skill.IsEnable(false) == true)
                                {
                                    sbRef.UpdateBtnStatus(true);
                                }
                            }
                        }
                    }
                }

                // Also true when the cache is empty; RestartSkillPolling is what resumes the poll
                // afterwards.
                if (isAllSkillButtonDisapear)
                {
                    CancelInvoke("UpdateSkillButtonStatus");
                }
                
            }
        }
    }

    /// <summary>
    /// Refreshes each cached button's count text and its enabled and active state from its group.
    /// </summary>
    public void UpdateSoldierInfo()
    {
        if (grid != null && soldierGroups != null)
        {
            if (soldierGroups.Count == 0)
            {
                // in test cases:
                return;
            }

            // refresh the soldier count info
            SelectButton[] oldButtons = cachedButtons;
            if (oldButtons != null)
            {
                for (int i = 0; i < oldButtons.Length; i++)
                {
                    SelectButton old = oldButtons[i];
                    SelectButtonPropertySoldier selectButtonProperty = old.selectButtonProperty as SelectButtonPropertySoldier;

                    SoldierGroup sg = FindSoldierGroup(selectButtonProperty.soldierGroupId);
                    if (sg != null)
                    {
                        int count = sg != null ? sg.LogicalSoldierGroup.Count : 0;

                        selectButtonProperty.textValueLeftTopText = L10NUtil.GetNumberMultiplyFormat(count);

                        // A group counts as used up when it has a deploy order of 0 or more, or
                        // has no soldiers left; such buttons are disabled below.
                        bool order = LogicalWorld.Instance.Game.GetGroupSoldierDeployedOrder(selectButtonProperty.soldierGroupId) >= 0 || count == 0;
                        if (old.isSkillButtonStatus)
                        {
                            SelectButton selectButtonRef = old;
                            LogicalSoldier heroLogic = LogicalWorld.Instance.Game.GetSoldierByGroupID(selectButtonProperty.soldierGroupId);

                            // With no hero soldier for a skill-mode button, the button switches
                            // back to normal mode and is enabled only if the group is not used up.
                            if (heroLogic == null)
                            {
                                if (selectButtonRef != null)
                                {
                                    selectButtonRef.SwitchSkillButtonStatus(true);
                                    old.UpdateBtnStatus(!order);
                                }
                            }
                            else if (heroLogic.Skill != null)
                            {
                                // With a hero present, the button follows whether the skill can be
                                // used; when it cannot, the hero's skill selection is also
                                // cleared.
                                if (heroLogic.Skill.IsEnable(false))
                                {
                                    old.UpdateBtnStatus(true);
                                }
                                else
                                {
                                    old.UpdateBtnStatus(false);
                                    heroLogic.OnSkillSelectedStateChanged(false);
                                }
                            }
                        }
                        else if (sg.Type == EUnitTypeID.Tank)
                        {
                            // The tank button is disabled and made inactive whenever the gunboat
                            // cannot deploy this many tanks, whatever the deploy order.
                            if (!LogicalSkillManager.Instance.TheGunBoat.CanDeployTank(count))
                            {
                                old.UpdateBtnStatus(false);
                                old.isActive = false;
                                old.isDispalyAnimation = false;
                            }
                            else
                            {
                                old.UpdateBtnStatus(!order);
                            }
                        }
                        else
                        {
                            WIProfiler.BeginSample("NormalModelattackcontroller EnableSoldierButton");
                            old.UpdateBtnStatus(!order);
                            WIProfiler.EndSample();
                        }

                        // Buttons for used-up groups lose their active and animation flags unless
                        // a skill on them is enabled or targeting.
                        if (!old.isEnableSkill && !old.isTargetingSkill)
                        {
                            if (order)
                            {
                                old.isActive = false;
                                old.isDispalyAnimation = false;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null for a negative or out-of-range ID; for example, ID 5 with 5 groups gives null.
    /// </summary>
    private SoldierGroup FindSoldierGroup(int groupId)
    {
        if (soldierGroups != null && groupId >= 0 && groupId < soldierGroups.Count)
        {
            return soldierGroups[groupId];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Activates the button at index only when the cache holds more than index entries.
    /// </summary>
    public void SelectSoldierButton(int index)
    {
        if (cachedButtons != null && cachedButtons.Length > index)
        {
            cachedButtons[index].ActiveButton(true);
        }
    }
}
