/*
 * Client view of the gunboat. It registers itself as UnitManager.gunboat and subscribes to the
 * LogicalGunBoat's airstrike, animation and skill-point events, which turn into sounds, Animator
 * triggers and GUI notices. EventDrawableDestroy removes those handlers. It also shows a reusable
 * ground-level completion effect with a message, which Update hides about 2 seconds later. Wreck
 * handling ends straight away, and the facade does not change with operation state.
 */
using System;
using UnityEngine;

public class GunBoat : Building
{
    /// <summary>
    /// Null when the logical unit is not a LogicalGunBoat; in that case no event handlers are added
    /// or removed.
    /// </summary>
    private LogicalGunBoat gunBoat;

    private GameObject buildingUpgradeCompletedEffect;

    /// <summary>
    /// Time the completion effect was shown; 0 means no effect is waiting to be hidden.
    /// </summary>
    private float buildingUpgradeCompletedEffectStartTime;

    public override void Initialize(byte teamNum)
    {
        base.Initialize(teamNum);
        // Registering here lets other code, including EventAirstrikeFired, find this boat through
        // UnitManager.
        UnitManager.gunboat = this;

        gunBoat = logicalUnit as LogicalGunBoat;
        if (gunBoat != null)
        {
            gunBoat.EventAirstrikeFired += EventAirstrikeFired;
            gunBoat.EventDisplayAnimationHandler += EventDisplayAnimation;
            gunBoat.EventUpdateSkillPointHandler += EventUpdateSkillPoint;
        }
    }

    public override void EventDrawableDestroy()
    {
        base.EventDrawableDestroy();
        if (gunBoat != null)
        {
            gunBoat.EventAirstrikeFired -= EventAirstrikeFired;
            gunBoat.EventDisplayAnimationHandler -= EventDisplayAnimation;
            gunBoat.EventUpdateSkillPointHandler -= EventUpdateSkillPoint;
        }
    }

    private void EventAirstrikeFired()
    {
        // Searches the registered gunboat's children and plays the fire sound of every weapon
        // whose skill type is Airstrike.
        WeaponInfo[] weapInfos = UnitManager.gunboat.GetComponentsInChildren<WeaponInfo>();
        for (int i = 0; i < weapInfos.Length; i++)
        {
            if (weapInfos[i].skillType == ESkillType.Airstrike)
            {
                weapInfos[i].PlayFireSound();
            }
        }
    }

    void EventDisplayAnimation(string animation)
    {
        Animator animator = GetComponent<Animator>();
        if (animator)
        {
            // The Animator is enabled before the trigger is set.
            animator.enabled = true;
            animator.SetTrigger(Animator.StringToHash(animation));
        }
    }

    void EventUpdateSkillPoint()
    {
        GUIManager.Instance.NotifyInfoChanged(GUISystemEventType.UpdateSkillPointInfo);
    }

    private void ShowBuildingEffectAndMessage(bool upgrade)
    {
        // The effect is placed at ground height (y = 0) under the boat and faces the camera.
        Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);

        if (null == buildingUpgradeCompletedEffect)
        {
            // Created on first use and reused after that; later calls move it, turn it and
            // activate it again.
            buildingUpgradeCompletedEffect = Instantiate(AssetStore.Instance.FindAsset(100000067), pos, CameraController.cameraRot) as GameObject;
        }
        else
        {
            this.buildingUpgradeCompletedEffect.transform.position = pos;
            this.buildingUpgradeCompletedEffect.transform.rotation = CameraController.cameraRot;
            buildingUpgradeCompletedEffect.SetActive(true);
        }

        buildingUpgradeCompletedEffectStartTime = Time.time;

        if (this.logicalUnit != null)
        {
            String message;
            if (!upgrade)
            {
                // A construction message is built from the name; an upgrade message also carries
                // the current level. Both show for 3 seconds.
                message = L10NUtil.GetBuildingConstructionCompletedMessage(L10NUtil.GetText(logicalUnit.nameL10nKey));
            }
            else
            {
                message = L10NUtil.GetBuildingUpgradeCompletedMessage(L10NUtil.GetText(logicalUnit.nameL10nKey), logicalUnit.lvl);
            }
            GUIManager.Instance.GUICommonController.DisplayMessage(message, false, 3f);
        }
    }

    private void ClientAddXPGain()
    {
        // XP comes from the unit's data and current level.
        int addedXP = OperationUtil.GetXpGainForBuilding(this.logicalUnit.data, this.logicalUnit.lvl);
        OperationUtil.ClientAddXPGain(addedXP, transform);
    }

    protected override WeaponInfo GetWeaponInfo(ESkillType skillType)
    {
        // ESkillType.None returns null; every other type is looked up with GetSkillWeaponInfo.
        WeaponInfo weaponInfo = null;
        switch (skillType)
        {
            case ESkillType.None:
                break;
            default:
                weaponInfo = GetSkillWeaponInfo(skillType);
                break;
        }

        return weaponInfo;
    }

    protected override void Update()
    {
        base.Update();

        // Hides the effect once more than 2 seconds have passed, then resets the start time to 0
        // so that this check stops.
        if (buildingUpgradeCompletedEffectStartTime > 0 && Time.time - buildingUpgradeCompletedEffectStartTime > 2)
        {
            if (null != buildingUpgradeCompletedEffect)
            {
                buildingUpgradeCompletedEffect.SetActive(false);
            }
            buildingUpgradeCompletedEffectStartTime = 0;
        }
    }
    /// <summary>
    /// Left empty, so the gunboat keeps its look in every operation state.
    /// </summary>
    protected override void ChangeBuildingFacade(EBuildingOperationState state)
    {


    }

    protected override void UpdateWreckState()
    {
        // The wreck state ends as soon as it is updated.
        EndWreckState();
    }
}
