/*
 * Keeps a soldier's visuals in step with its logical soldier. Initialize subscribes to the logical
 * soldier's events and passes movement, direction, action and match-end changes on to a
 * TroopsAnimationController found on this object or a child. It also handles smoke and flame
 * buffs, the hint bubble and the skill range marker. EventDrawableDestroy removes the same
 * subscriptions and destroys the bubble and range objects created here. Initialize must run before
 * any event arrives, and each subscription added there needs a matching removal in
 * EventDrawableDestroy.
 */
using UnityEngine;
using System;

public class Soldier : Unit
{
    /// <summary>
    /// Holds logicalUnit cast to LogicalSoldier. It is null when the unit is some other kind, and
    /// then no events are subscribed.
    /// </summary>
    protected LogicalSoldier logicalSoldier;
    /// <summary>
    /// Found with GetComponentInChildren, so it may sit on this object or a child. Every forwarded
    /// event checks it for null.
    /// </summary>
    protected TroopsAnimationController animScript;
    public CommonResource sResource;

    /// <summary>
    /// Comes from GetComponent on this GameObject only. Attack and named-animation playback use it,
    /// so it can be null while animScript is set.
    /// </summary>
    private TroopsAnimationController animController;

    /// <summary>
    /// Set when flame damage starts, so that EventStopTakeEffectDamage resets the flame buff only
    /// after damage was actually taken.
    /// </summary>
    protected bool IsInFlameDamage;

    /// <summary>
    /// One-shot flag, cleared on the first attack animation whether or not the unit is a hero.
    /// </summary>
    private bool firstTimeAttack = true;

    /// <summary>
    /// Created on the first bubble-tip request and reused after that. EventDrawableDestroy destroys
    /// it together with tipController.
    /// </summary>
    protected GameObject commonTipForSoldier;
    protected AutoScaleBubbleTips tipController;

    /// <summary>
    /// Range marker created on the first skill selection. It is hidden on deselect and destroyed
    /// with the soldier.
    /// </summary>
    protected GameObject skillRange;

    /// <summary>
    /// 士兵第一次攻击
    /// </summary>
    private void PlayAttackingAnimation_CheckTutorial()
    {
        // Because the flag is cleared below, the tutorial hears about at most one attack per
        // soldier instance.
        if(!this.firstTimeAttack)
            return;

        this.firstTimeAttack =false;
        // Only hero generals report their first attack to the tutorial; other units just consume
        // the flag.
        if(this.logicalUnit != null && this.logicalUnit is LogicalHeroGeneral)
            MonoBehaviourSingleton<TutorialManager>.Instance.EventSoldierStartAttacking(this.logicalUnit.data);
    }

    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);

        // logicalUnit is read only after base.Initialize has run.
        logicalSoldier = logicalUnit as LogicalSoldier;
        if (logicalSoldier != null)
        {
            logicalSoldier.EventTargetChanged += new LogicalUnit.TargetChangedHandler(EventTargetChanged);
            logicalSoldier.EventMatchEnd += new LogicalActor.MatchEndHandler (EventMatchEnd);

            logicalSoldier.DirectionChanged += new LogicalSoldier.DirectionChangedHandler(DirectionChanged);
            logicalSoldier.EventMovementStatusChanged += new LogicalSoldier.MovementStatusChangedHandler(EventMovementStatusChanged);
            logicalSoldier.NextGradualMovementBegan += new LogicalSoldier.NextGradualMovementBeganHandler(NextGradualMovementBegan);
            logicalSoldier.PositionGraduallyChanged += new LogicalSoldier.PositionGraduallyChangedHandler(PositionGraduallyChanged);
            logicalSoldier.PositionSuddenlyChanged += new LogicalSoldier.PositionSuddenlyChangedHandler(PositionSuddenlyChanged);
            logicalSoldier.EventActionStatusChanged += new LogicalSoldier.ActionStatusChangedHandler(EventActionStatusChanged);
            logicalSoldier.EventInSmokeStateChanged += new LogicalSoldier.InSmokeStateChangedHandler(EventInSmokeStateChanged);
            logicalSoldier.EventDebarking += new LogicalSoldier.DebarkingHandler(EventDebarking);

            logicalSoldier.EventUpdateTurretDir += new LogicalSoldier.UpdateTurretDirHandler(EventUpdateTurretDir);

            logicalSoldier.EventBubbleTipStateChanged += new LogicalSoldier.BubbleTipStateChangedHandler(EventBubbleTipStateChanged);

            logicalSoldier.EventTakeEffectDamage += new LogicalSoldier.TakeEffectDamageHandler(EventTakeEffectDamage);
            logicalSoldier.EventStopTakeEffectDamage += new LogicalSoldier.StopTakeEffectDamageHandler(EventStopTakeEffectDamage);

            logicalSoldier.EventSkillSelectedStateChanged += new LogicalUnit.SkillSelectedStateChangedHandler(EventSkillSelectedStateChanged);
        }

        // The controller gets the logical soldier, which may be null, before its animation flags
        // are set up.
        animScript = GetComponentInChildren<TroopsAnimationController>();
        if (animScript != null)
        {
            animScript.logicalSoldier = logicalSoldier;
            animScript.InitAnimFlags();
        }

        sResource = GetComponentInChildren<CommonResource>();
        animController = this.gameObject.GetComponent<TroopsAnimationController>();
    }

    public override void EventDrawableDestroy()
    {
        base.EventDrawableDestroy();
        if (logicalSoldier != null)
        {
            // C# delegate equality compares target and method, so a freshly created delegate
            // removes the handler added in Initialize.
            logicalSoldier.EventTargetChanged -= new LogicalUnit.TargetChangedHandler(EventTargetChanged);
            logicalSoldier.EventMatchEnd -= new LogicalActor.MatchEndHandler (EventMatchEnd);

            logicalSoldier.DirectionChanged -= new LogicalSoldier.DirectionChangedHandler(DirectionChanged);
            logicalSoldier.EventMovementStatusChanged -= new LogicalSoldier.MovementStatusChangedHandler(EventMovementStatusChanged);
            logicalSoldier.NextGradualMovementBegan -= new LogicalSoldier.NextGradualMovementBeganHandler(NextGradualMovementBegan);
            logicalSoldier.PositionGraduallyChanged -= new LogicalSoldier.PositionGraduallyChangedHandler(PositionGraduallyChanged);
            logicalSoldier.PositionSuddenlyChanged -= new LogicalSoldier.PositionSuddenlyChangedHandler(PositionSuddenlyChanged);
            logicalSoldier.EventActionStatusChanged -= new LogicalSoldier.ActionStatusChangedHandler(EventActionStatusChanged);
            logicalSoldier.EventInSmokeStateChanged -= new LogicalSoldier.InSmokeStateChangedHandler(EventInSmokeStateChanged);
            logicalSoldier.EventDebarking -= new LogicalSoldier.DebarkingHandler(EventDebarking);

            logicalSoldier.EventUpdateTurretDir -= new LogicalSoldier.UpdateTurretDirHandler(EventUpdateTurretDir);

            logicalSoldier.EventBubbleTipStateChanged -= new LogicalSoldier.BubbleTipStateChangedHandler(EventBubbleTipStateChanged);

            logicalSoldier.EventTakeEffectDamage -= new LogicalSoldier.TakeEffectDamageHandler(EventTakeEffectDamage);
            logicalSoldier.EventStopTakeEffectDamage -= new LogicalSoldier.StopTakeEffectDamageHandler(EventStopTakeEffectDamage);

            logicalSoldier.EventSkillSelectedStateChanged -= new LogicalUnit.SkillSelectedStateChangedHandler(EventSkillSelectedStateChanged);
        }

        if(commonTipForSoldier != null)
        {
            // The reference and its controller are cleared so nothing later touches the destroyed
            // tip.
            UnityEngine.Object.Destroy(this.commonTipForSoldier);
            commonTipForSoldier = null;
            this.tipController = null;
        }

        if(skillRange != null)
        {
            UnityEngine.Object.Destroy(this.skillRange);
            this.skillRange = null;
        }

        // Runs on every destroy; the override below decides whether a box actually drops.
        PlayTreasureBoxesBurstOutEffect();
    }

    protected override WeaponInfo GetWeaponInfo(ESkillType skillType)
    {
        // Suicide keeps the base weapon info; every other skill type takes its weapon from
        // GetSkillWeaponInfo.
        switch (skillType)
        {
            case ESkillType.Suicide:
                return base.GetWeaponInfo(skillType);
            default:
                return GetSkillWeaponInfo(skillType);
        }
    }

    private void EventMovementStatusChanged(LogicalSoldier sender, ESoldierMovementStatus fromStatus, ESoldierMovementStatus toStatus)
    {
        //如果眩晕不播放跑步动画
        if (logicalSoldier.IsStunned()&& toStatus == ESoldierMovementStatus.Moving) { return; }

        if (animScript != null)
        {
            animScript.EventMovementStatusChanged(sender, fromStatus, toStatus);
        }
    }

    private void EventActionStatusChanged(LogicalSoldier sender, ESoldierActionStatus fromStatus, ESoldierActionStatus toStatus)
    {
        if (animScript != null)
        {
            animScript.EventActionStatusChanged(sender, fromStatus, toStatus);
        }
    }

    private void NextGradualMovementBegan(LogicalSoldier sender, HundredfoldIntPosition logicalStartPosition, HundredfoldIntPosition logicalEndPosition, int movementTotalFrame)
    {
        if (animScript != null)
        {
            animScript.NextGradualMovementBegan(sender, logicalStartPosition, logicalEndPosition, movementTotalFrame);
        }
    }

    private void PositionGraduallyChanged(LogicalSoldier sender, int currentMovementFrame)
    {
        if (animScript != null)
        {
            animScript.PositionGraduallyChanged(sender, currentMovementFrame);
        }
    }

    private void PositionSuddenlyChanged(LogicalSoldier sender, HundredfoldIntPosition currentLogicalPosition)
    {
        if (animScript != null)
        {
            animScript.PositionSuddenlyChanged(sender, currentLogicalPosition);
        }
    }

    private void DirectionChanged(LogicalSoldier sender, int spriteDirection, bool spriteFlip)
    {
        if (animScript != null)
        {
            animScript.DirectionChanged(sender, spriteDirection, spriteFlip);
        }
    }

    private void EventDebarking(LogicalSoldier sender)
    {
        if(sResource != null)
        {
            sResource.PlayDebarkingSound();
        }
    }

    private void EventMatchEnd()
    {
        if (animScript != null)
            animScript.EventMatchEnd();
    }

    /// <summary>
    /// Soldiers always use a circular attack scope.
    /// </summary>
    protected override EBuildingAttackScopeType GetAttackScopType()
    {
        return EBuildingAttackScopeType.BAT_CIRCLE;
    }

    protected override StunBuffEffect.StunEffectType GetStunEffectType()
    {
        return StunBuffEffect.StunEffectType.SET_Soldier;
    }

    protected override void LateUpdate()
    {
        base.LateUpdate();
    }

    protected override void EventPlayStunnedEffect(bool stunned)
    {
        base.EventPlayStunnedEffect(stunned);
        // Entering a stun forces the idle animation. Leaving it switches to run only while the
        // soldier is moving; otherwise the current animation is left unchanged.
        if (stunned)
        {
            if (animScript != null)
            {
                animScript.ChangeAnimation(this.idleAnimationID);
            }
        }
        else
        {
            if (animScript != null)
            {
                ESoldierMovementStatus movementStatus = animScript.logicalSoldier.CurrentMovementStatus;
                if (movementStatus == ESoldierMovementStatus.Moving)
                {
                    animScript.ChangeAnimation(runAnimationID);
                }
            }
        }
        
        //如果是英雄
        if (logicalUnit is LogicalHeroGeneral)
        {
            // Heroes also refresh the soldier-group GUI so the stun state shows there.
            GUIManager.Instance.NotifyInfoChanged(GUISystemEventType.UpdateSoldierGroup);
        }
    }

    protected void EventInSmokeStateChanged()
    {
        // Two separate checks rather than an else, so a null logicalSoldier skips both branches.
        // Entering smoke hides the "shadow" child and adds the smoke buff only if it is absent,
        // which prevents duplicates.
        if (logicalSoldier != null && logicalSoldier.IsInSmoke())
        {
            GameObjectUtil.GetChildGameObject(this.gameObject, "shadow", true).SetActive(false);

            if (!this.buffMgr.Containbuff(BuffName.BN_Smoke))
            {
                this.buffMgr.AddEffectbuff(EffectbuffManager.CreateOrGetCachedBuff(BuffName.BN_Smoke, this, new EffectbuffCreateParameter()));
            }
        }

        if (logicalSoldier != null && !logicalSoldier.IsInSmoke())
        {
            // Leaving smoke resets the buff and shows the shadow again.
            this.buffMgr.ReSet(BuffName.BN_Smoke);
            GameObjectUtil.GetChildGameObject(this.gameObject, "shadow", true).SetActive(true);
        }
    }

    protected virtual void EventTakeEffectDamage(LogicalUnit attacker)
    {
        if(logicalSoldier == null)
            return;

        IsInFlameDamage = true;

        // The flame visual comes from the attacker's current weapon hit effect. If the attacker
        // has no Unit, a null prefab is passed.
        Unit attackerUnit = UnitManager.FindUnit(attacker);
        GameObject flameEffectPrefab = null;
        if (attackerUnit != null)
        {
            flameEffectPrefab = attackerUnit.CurrentWeaponInfo.bulletHitEffect;
        }
        // Only the first damage event creates the buff. Later attackers with other weapons keep
        // the first prefab until the buff is reset.
        if(!this.buffMgr.Containbuff(BuffName.BN_Flame))
        {
            var param = new EffectbuffCreateParameter() {effectPrefab = flameEffectPrefab };

            this.buffMgr.AddEffectbuff(EffectbuffManager.CreateOrGetCachedBuff(BuffName.BN_Flame, this, param));
        }
    }

    protected virtual void EventStopTakeEffectDamage()
    {
        if(logicalSoldier == null)
            return;
        // The reset happens only when a start event came first; the flag is cleared either way.
        if(IsInFlameDamage)
        {
            this.buffMgr.ReSet(BuffName.BN_Flame);
        }

        IsInFlameDamage = false;
    }


    protected void EventUpdateTurretDir(vector dir)
    {
        if (turretAnim != null)
        {
            // Logical axes map to Unity axes as X to z, Y to x and Z to y. For example, a logical
            // (1, 2, 3) becomes Vector3(2, 3, 1).
            var logicdir = new Vector3(dir.Y, dir.Z, dir.X);
            turretAnim.SetTurrentAnimation(logicdir);
        }
    }

    protected void EventBubbleTipStateChanged(bool bShow)
    {
        // Without the bubble asset both show and hide do nothing, so a bubble shown earlier cannot
        // be hidden here either.
        if(AssetStore.Instance.FindAsset(100000065) == null)
            return;

        if(bShow)
        {
            // The bubble sits 5.5 units above the soldier.
            var prefabPos = new Vector3(transform.position.x, transform.position.y + 5.5f, transform.position.z);
            if(commonTipForSoldier == null)
            {
                // Created facing the camera rotation. On later shows the object is only moved, not
                // rotated.
                commonTipForSoldier = GameObject.Instantiate(AssetStore.Instance.FindAsset(100000065), prefabPos, CameraController.cameraRot) 
                    as GameObject;

                this.tipController = commonTipForSoldier.GetComponent<AutoScaleBubbleTips>();
            }                   
            commonTipForSoldier.transform.position = prefabPos;

            // A random short hint text is shown, with 2.5 passed as the text's duration argument.
            tipController.SetBubbleText(WILocalizationResources.Wording.GetRandomShortHintText(), 2.5f);
            tipController.ShowBubbleText(true);

        }
        else
        {
            if(tipController != null)
            {            
                tipController.ShowBubbleText(false);
            }
        }
    }

    protected override void EventStopFireEffect()
    {
        base.EventStopFireEffect();
    }

    protected override void EventStartFire(LogicalUnit attacker, HundredfoldIntPosition firePos)
    {
        // Firing starts the attack animation and sound together; the attacker and position are not
        // used.
        PlayAttackingAnimation();        
        PlayAttackingAudio();
    }

    protected void EventSkillSelectedStateChanged(bool bActive)
    {
        if(bActive)
        {
            // Skills at or beyond InfiniteRange get only a targeting message and no range marker.
            if(logicalUnit.Skill != null && logicalUnit.Skill.CastRange >= SkillEffectNugget.InfiniteRange)
            {
                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_HEROSKILLTARGETDESC"), false);
                return;
            }

            if (skillRange == null)
            {
                // The marker starts inactive so it can be positioned and parented before it is
                // shown.
                skillRange = GameObject.Instantiate(AssetStore.Instance.FindAsset(100000110)) as GameObject;
                skillRange.SetActive(false);
                if(logicalUnit.Skill != null)
                {
                    // CastRange is divided by 100 for the marker scale. A CastRange of 350 gives a
                    // scale of 3.5 on x and y, with z at 0. The scale is set only when the marker
                    // is created.
                    var rangeScale = (float)logicalUnit.Skill.CastRange / 100.0f;
                    skillRange.transform.localScale = new Vector3(rangeScale, rangeScale, 0f);
                }
            }                   
            
            // An already visible marker is left as it is. A hidden one is moved onto the soldier
            // and parented to it so it follows the soldier.
            if(skillRange != null && !skillRange.activeInHierarchy)
            {
                skillRange.transform.position = this.transform.position;
                skillRange.transform.rotation = this.transform.rotation;

                skillRange.transform.parent = this.transform;
                skillRange.SetActive(true);
            }            

            GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_HEROSKILLRANGETARGETDESC"), false);

        }
        else
        {
            if(skillRange != null)
            {
                // Deselecting only deactivates the marker, so the next selection reuses it.
                skillRange.SetActive(false);
            }
        }
    }

    protected void PlayAttackingAudio()
    {
        if(this.resource != null)
        {
            this.resource.PlayAttackingSound();
        }
    }

    protected override void PlayAttackingAnimation()
    {
        // When the controller is missing, the tutorial first-attack check is skipped too, because
        // the return comes before it.
        if(this.animController == null)
        {
            WICore.InternalWarning("soldier's animation controller is null\n");
            return;
        }

        PlayAttackingAnimation_CheckTutorial();

        // A stationary soldier plays the plain attack; any other movement status plays the running
        // attack.
        if(logicalSoldier.CurrentMovementStatus == ESoldierMovementStatus.NoMovement)
        {
            animController.ChangeAnimation(attackAnimationID);
        }
        else
        {
            animController.ChangeAnimation(runattackAnimationID);
        }
    }

    protected override void EventAnimationStateChanged()
    {
        if (anim != null)
        {
            if (logicalSoldier.CurrentActionStatus != ESoldierActionStatus.Wander)
            {
                // Animation speed scales with frame rate and relative speed. With FrameRate 20,
                // Speed 150 and InitSpeed 100 it becomes 30. Wander leaves the speed unchanged.
                anim.speed = (float)LogicalWorld.Instance.FrameRate * (float)logicalSoldier.Speed / logicalSoldier.InitSpeed;
            }
        }
    }

    protected override void EventPlayAnimation(string strAnimName, int numFrame = 0, string strDefaultAnim = "")
    {
        if(animController != null)
        {
            // A positive frame count plays the animation and reverts to strDefaultAnim after that
            // many frames. Otherwise the name is hashed and played directly.
            if(numFrame > 0)
            {
                animController.PlayAnimDelayReset(strAnimName, numFrame, strDefaultAnim);
            }
            else
            {
                animController.ChangeAnimation(Animator.StringToHash(strAnimName));
            }
        }
    }

    protected override void PlayTreasureBoxesBurstOutEffect()
    {
        base.PlayTreasureBoxesBurstOutEffect();

        // Boxes drop only during battle in Defence mode.
        if(LogicalWorld.Instance.Game.MatchStatus != EMatchStatus.InBattle
            ||LogicalWorld.Instance.Game.CurrentGameType != EGameplayMode.Defence)
            return;

        var lotteryBoxesNum = GUIManager.Instance.guiCallBackController.GetDropLotteryBoxesNum();
        var aleadyDropLotteryBoxesNum = GUIManager.Instance.guiCallBackController.GetAlreadyDropLotteryBoxesNum();

        // A drop happens only while fewer boxes have dropped than allowed. With 3 allowed and 2
        // already dropped, this soldier drops the third, and later soldiers skip.
        if(lotteryBoxesNum > 0 && aleadyDropLotteryBoxesNum < lotteryBoxesNum)
        {
            var val =UnityEngine.Random.Range(0, 20);
            if(val < 20)
            {
                //生成宝箱特效
                GameClient.Instance.ClientMusicManager.PlayTreasureChestOpenSound();
                // The counter rises before the effect plays, so the next soldier sees the updated
                // count.
                GUIManager.Instance.guiCallBackController.IncreaseAlreadyDropLotteryBoxesNum();
                MonoBehaviourSingleton<EffectManager>.Instance.PlayBurstOutEffect(transform.position, 17, 1);
            }
        }
    }
}
