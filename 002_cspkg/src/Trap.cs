/*
 * A Building view for mines. Initialize subscribes to the unit's explosion event and to research
 * changes, and starts the mine animation at a random point. An explosion spawns a pooled effect
 * that is destroyed after two seconds. A research change copies the researched level onto the
 * logical unit. Facade changes and upgrade tips do nothing here, and the wreck state ends at once.
 */
using UnityEngine;

public class Trap : Building
{
	public const float TrapScopeSpriteWidth = 100f;

	private Animator animtor;

	public override void Initialize(byte teamNum)
	{
		base.Initialize(teamNum);
		if (this.logicalUnit != null)
		{
			this.logicalUnit.EventPlayMineExplodeEffect += new LogicalUnit.PlayMineExplodeEffectHandler(this.EventPlayMineExplodeEffect);
		}
		// The Animator is taken from the root object, not from this component's own GameObject.
		this.animtor = base.transform.root.GetComponent<Animator>();
		// Data 12000000 plays the lv1 state, and any other value plays lv2.
		string stateName = (this.logicalUnit.data != 12000000) ? "SG_Mine_lv2" : "SG_Mine_lv1";
		// The start point is 0.01 × Next(100), between 0 and 0.99; for example, 37 gives 0.37, so
		// mines placed together do not animate in step.
		this.animtor.Play(stateName, 0, 0.01f * (float)WICore.RandomNumberGenerator.Next(100));
		DataManager.Instance.EventResearchItemStateChanged += new DataManager.CommonEventDelegate(this.EventResearchItemStateChanged);
	}

	private void EventPlayMineExplodeEffect()
	{
		// Does nothing when explosion effects are turned off in the system settings.
		if (!SystemSettings.Instance.AllowExplosionEffect)
		{
			return;
		}
		WeaponInfo component = base.gameObject.transform.root.GetComponent<WeaponInfo>();
		GameObject gameObject = ClientObjectPool.Instance.Spawn(component.explosionPrefab, base.transform.position, CameraController.cameraRot, 1f, true);
		component.PlayHitSound();
		// DelayDestroy takes an absolute time, here two seconds from now.
		ClientObjectPool.Instance.DelayDestroy(gameObject, Time.time + 2f);
	}

	public override void EventDrawableDestroy()
	{
		DataManager.Instance.EventResearchItemStateChanged -= new DataManager.CommonEventDelegate(this.EventResearchItemStateChanged);
		if (this.logicalUnit != null)
		{
			this.logicalUnit.EventPlayMineExplodeEffect -= new LogicalUnit.PlayMineExplodeEffectHandler(this.EventPlayMineExplodeEffect);
		}
		base.EventDrawableDestroy();
	}

	public override void ShowUnitInfo(bool ifShow, bool showText = true, bool showHealthAndDamage = true, bool showAttackScoleAnimation = true)
	{
		this.ShowAttackingScope(ifShow, true);
		// Damage is computed only in Scout mode and is 0 otherwise.
		int damage = (LogicalWorld.Instance.Game.CurrentGameMode != EGameMode.Scout) ? 0 : OperationUtil.CalculateDamageData(this.logicalUnit);
		BuildingAboutTextInfo aboutTextInfo = new BuildingAboutTextInfo(this.logicalUnit.data, L10NUtil.GetText(this.logicalUnit.nameL10nKey), this.logicalUnit.lvl, 0, damage, true, true, false, 0, 0);
		BuildingInfo.ShowBuildingInfo(ifShow, base.gameObject.transform.position, aboutTextInfo, this.logicalUnit);
	}

	protected override float GetAttackingScopScale()
	{
		LogicalTrap logicalTrap = this.logicalUnit as LogicalTrap;
		// The scope scale is the trigger radius over 21. For example, a radius of 42 gives 2.
		return logicalTrap.triggerRadius / 21f;
	}

	public override void CheckShowUpgradeTips()
	{
	}

	private void EventResearchItemStateChanged()
	{
		EUnitTypeID unitType = EUnitTypeID.Mine;
		// Data 12000001 follows TankMine research, and every other trap follows Mine research.
		if (this.logicalUnit.data == 12000001)
		{
			unitType = EUnitTypeID.TankMine;
		}
		ResearchUpgradeInfo researchUpgradeInfoByID = DataManager.Instance.GetResearchUpgradeInfoByID(unitType);
		if (researchUpgradeInfoByID != null)
		{
			this.logicalUnit.lvl = researchUpgradeInfoByID.researchInfo.CurrentLevel;
		}
	}

	public override void FinishCreating()
	{
		if (this.logicalUnit != null)
		{
			// Does not call the base method. It finishes creation instantly with true and tells
			// DataManager that creation has ended.
			this.EventFinishedCreating(true);
			DataManager.Instance.NotifyBuildingCreateStateChanged(this.logicalUnit.uniqueIndex, false);
		}
	}

	protected override void ChangeBuildingFacade(EBuildingOperationState state)
	{
	}

	protected override void UpdateWreckState()
	{
		this.EndWreckState();
	}
}
