/*
 * Keeps timed changes to a unit's attack speed, hitpoints, damage or movement speed. AddModiffier
 * applies a modifier at once and stores it only if the change was made, and each Update reverts
 * and drops every stored modifier whose expiry frame has passed. A modifier's end is fixed as an
 * absolute frame when it is constructed, from the world's current frame. UpdateAtrribute both
 * applies and reverts a change, and tells the unit through OnModifierStarted or
 * OnModifierFinished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AttributeModifier
{
	public enum AttributeType
	{
		AttackSpeed = 0,
		HP,
		Damage,
		MovementSpeed
	};

	protected	AttributeType		typeID;
	protected	float				modifiedValue;
	/// <summary>
	/// Holds the expiry frame, not a length: the current frame plus the duration converted from
	/// milliseconds.
	/// </summary>
	protected	int					duration;
	protected	bool				isAbsoluteValue;

	public AttributeModifier(AttributeType inTypeID, float inValue, int inDurationInMS, bool inIsAbsoluteValue = false)
	{
		typeID						= inTypeID;
		modifiedValue				= inValue;
		isAbsoluteValue				= inIsAbsoluteValue;
		duration					= LogicalWorld.Instance.FrameCount + LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount(inDurationInMS);
	}

	public AttributeType TypeID
	{
		get { return typeID; }
	}

	public float ModifiedValue
	{
		get { return modifiedValue; }
	}

	public int Duration
	{
		get { return duration; }
	}

	public bool IsAbsoluteValue
	{
		get { return isAbsoluteValue; }
	}
};

public class LogicalAttributeModifierUpdatePool : LogicalUpdateModule
{
	private List<AttributeModifier> modiffierList = new List<AttributeModifier>();
	/// <summary>
	/// Expired modifiers are gathered here and removed after the scan, because removing from
	/// modiffierList while indexing through it would shift later entries and skip one.
	/// </summary>
	private List<AttributeModifier> deffered2DelList = new List<AttributeModifier>();
	/// <summary>
	/// Change actually applied to attackSpeed by each factor modifier, so reverting restores it exactly.
	/// </summary>
	private Dictionary<AttributeModifier, int> attackSpeedDeltaMap = new Dictionary<AttributeModifier, int>();

	public LogicalAttributeModifierUpdatePool(LogicalActor inOwner, int inUpdateFrameNum) : base(inOwner, inUpdateFrameNum)
	{
		
	}

	public override ModuleSleepType Update()
	{
		if (IsUpdateTimeEnd()) return ModuleSleepType.SleepType_None;

		if (modiffierList.Count <= 0) return ModuleSleepType.SleepType_None;

		for (int i = 0; i < modiffierList.Count; ++i)
		{
			AttributeModifier modiffier = modiffierList[i];

			// The test is strict, so a modifier stays active through its expiry frame and is
			// reverted on the next one.
			if (LogicalWorld.Instance.FrameCount > modiffier.Duration)
			{
				UpdateAtrribute(modiffier, false);
				deffered2DelList.Add(modiffier);
			}
		}

		if (deffered2DelList.Count > 0)
		{
			for (int i = 0; i < deffered2DelList.Count; ++i)
			{
				AttributeModifier modiffierDelete = deffered2DelList[i] ;
				modiffierList.Remove(modiffierDelete);
			}

			deffered2DelList.Clear();
		}
		
		return ModuleSleepType.SleepType_None;
	}

	// add attribute
	public void AddModiffier(AttributeModifier modiffier)
	{
		// The modifier is applied before it is stored, so one that could not be applied is never
		// reverted later.
		if(UpdateAtrribute(modiffier, true))
		{
			modiffierList.Add(modiffier);
		}
		else
		{
			WICore.GeneralWarning(string.Format("AddModifier {0} failed", modiffier.TypeID.ToString()));
		}
	}

	/// <summary>
	/// Adding applies the modifier and removing undoes it, either by subtracting an absolute value
	/// or by dividing out a factor; an attack speed factor is undone by removing the recorded change.
	/// Example: attackSpeed 1000 × 1.5 becomes 1500, and reverting gives 1000.
	/// </summary>
	protected bool UpdateAtrribute(AttributeModifier modiffier, bool bAdd)
	{
		// Only LogicalUnit owners carry these attributes; any other owner makes both applying and
		// reverting return false.
		LogicalUnit  unit = Owner as LogicalUnit;
		if (unit == null)
		{
			return false;
		}
		
		bool bRet = true;
		switch (modiffier.TypeID)
		{
			case AttributeModifier.AttributeType.AttackSpeed:
			{
				int oldValue = unit.attackSpeed;
				if (bAdd)
				{
					if (modiffier.IsAbsoluteValue)
					{
						oldValue = (int)(oldValue + modiffier.ModifiedValue);
					}
					else
					{
						int scaledValue = (int)(oldValue * modiffier.ModifiedValue);
						// The delta is remembered so that reverting subtracts it: 1000 × 1.5 with
						// a later absolute +200 gives 1700, and reverting the factor gives 1200,
						// the same as 1000 + 200.
						attackSpeedDeltaMap[modiffier] = scaledValue - oldValue;
						oldValue = scaledValue;

						if (unit is LogicalSoldier)
						{
							LogicalSoldier soldier = unit as LogicalSoldier;
							// The soldier's real attacking frame is scaled by the same factor and
							// kept at no less than 1; reverting resets it to
							// RealAttackingFrameConfig instead of dividing.
							int realAttackingframe = (int)(soldier.RealAttackingFrame * modiffier.ModifiedValue);
							if (realAttackingframe <= 0)
							{
								realAttackingframe = 1;
							}
							soldier.RealAttackingFrame = realAttackingframe;
						}
					}
				}
				else
				{
					if (modiffier.IsAbsoluteValue)
					{
						oldValue = (int)(oldValue - modiffier.ModifiedValue);
					}
					else
					{
						int appliedDelta;
						if (attackSpeedDeltaMap.TryGetValue(modiffier, out appliedDelta))
						{
							oldValue = oldValue - appliedDelta;
							attackSpeedDeltaMap.Remove(modiffier);
						}
						else
						{
							// Without a recorded delta, the factor is divided out of the current
							// value.
							oldValue = (int)(oldValue / modiffier.ModifiedValue);
						}

						if (unit is LogicalSoldier)
						{
							LogicalSoldier soldier = unit as LogicalSoldier;
							soldier.RealAttackingFrame = soldier.RealAttackingFrameConfig;
						}
					}
				}

				unit.attackSpeed = oldValue;
			}
			break;
			case AttributeModifier.AttributeType.HP:
			{
				int oldValue = unit.hitpoints;
				if (bAdd)
				{
					if (modiffier.IsAbsoluteValue)
					{
						oldValue = (int)(oldValue + modiffier.ModifiedValue);
					}
					else
					{
						// Casts to int drop the fraction, so hitpoints of 15 with a factor of 0.5
						// become 7.
						oldValue = (int)(oldValue * modiffier.ModifiedValue);
					}
				}
				else
				{
					if (modiffier.IsAbsoluteValue)
					{
						oldValue = (int)(oldValue - modiffier.ModifiedValue);
					}
					else
					{
						oldValue = (int)(oldValue / modiffier.ModifiedValue);
					}
				}

				unit.hitpoints = oldValue;
				// Maximum hitpoints are changed the same way from their own value.
				int oldMaxValue = unit.maxHitpoints;
				if (modiffier.IsAbsoluteValue)
				{
					unit.maxHitpoints = (int)(bAdd ? oldMaxValue + modiffier.ModifiedValue : oldMaxValue - modiffier.ModifiedValue);
				}
				else
				{
					// With a factor of 2, hitpoints of 80 out of 100 become 160 out of 200.
					// Reverting divides both back to 80 and 100 if neither has changed in the
					// meantime.
					unit.maxHitpoints = (int)(bAdd ? oldMaxValue * modiffier.ModifiedValue : oldMaxValue / modiffier.ModifiedValue);
				}
			}
			break;
			case AttributeModifier.AttributeType.Damage:
			{
				int oldValue = unit.damage;
				if (bAdd)
				{
					if (modiffier.IsAbsoluteValue)
					{
						oldValue = (int)(oldValue + modiffier.ModifiedValue);
					}
					else
					{
						oldValue = (int)(oldValue * modiffier.ModifiedValue);
					}
				}
				else
				{
					if (modiffier.IsAbsoluteValue)
					{
						oldValue = (int)(oldValue - modiffier.ModifiedValue);
					}
					else
					{
						oldValue = (int)(oldValue / modiffier.ModifiedValue);
					}
				}

				// The realDamage below is damage × attackSpeed / 1000, worked out in integer
				// arithmetic before Floor. For example, damage 30 at attack speed 1500 gives 45.
				unit.damage = oldValue;
				// update the realdamage
				unit.realDamage = (int)Math.Floor((double)(unit.damage * unit.attackSpeed / 1000));
			}
			break;	
			case AttributeModifier.AttributeType.MovementSpeed:
			{
				// Movement speed is read and written through LogicalSoldier, so this case expects
				// the owner to be a soldier.
				int oldValue = (unit as LogicalSoldier).Speed;
				if (bAdd)
				{
					if (modiffier.IsAbsoluteValue)
					{
						oldValue = (int)(oldValue + modiffier.ModifiedValue);
					}
					else
					{
						oldValue = (int)(oldValue * modiffier.ModifiedValue);
					}
				}
				else
				{
					if (modiffier.IsAbsoluteValue)
					{
						oldValue = (int)(oldValue - modiffier.ModifiedValue);
					}
					else
					{
						oldValue = (int)(oldValue / modiffier.ModifiedValue);
					}
				}

				(unit as LogicalSoldier).Speed = oldValue;
			}
			break;		
			default:
				// Any other type value changes nothing and returns false, so AddModiffier logs a
				// warning and does not store the modifier.
				bRet = false;
				break;
		}

		// The unit is notified only when the change was made.
		if (bRet)
		{
			if (bAdd)
			{
				unit.OnModifierStarted(modiffier.TypeID);
			}
			else
			{
				unit.OnModifierFinished(modiffier.TypeID);
			}
		}

		return bRet;
	}
}
