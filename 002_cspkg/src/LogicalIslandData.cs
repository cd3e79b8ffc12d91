using System;
using System.Collections.Generic;
using JsonFx.Json;
using IO = System.IO;

/// <summary>
/// Logical island soldier group.
/// </summary>
public class LogicalIslandSoldierGroup
{
	/// <summary>
	/// The formation index.
	/// </summary>
	public int FormationIndex;

	/// <summary>
	/// The soldier data.
	/// </summary>
	public int data;

	/// <summary>
	/// The soldier level.
	/// </summary>
	public int lvl;

	/// <summary>
	/// The soldier count.
	/// </summary>
	public int count;

	/// <summary>
	/// The soldierName.
	/// </summary>
	public string name;

	/// <summary>
	/// The x position.
	/// </summary>
	public int x;

	/// <summary>
	/// The y position.
	/// </summary>
	public int y;
}
/// <summary>
/// Logical island skill.
/// </summary>
public class LogicalIslandSkill{
	/// <summary>
	/// The skill data.
	/// </summary>
	public int data;

	/// <summary>
	/// The consume init.
	/// </summary>
	public int consume_init;

	/// <summary>
	/// The consume advancestep.
	/// </summary>
	public int consume_advancestep;

	/// <summary>
	/// The level.
	/// </summary>
	public int level;
}
/// <summary>
/// Logical Island reward.
/// </summary>
public class LogicalIslandReward
{
	public int wood;
	public int stone;
	public int gold;
	public int iron;
	public int diamond;
	public int medal;
	public LogicalIslandReward(){}
	
	/// <summary>
	/// A null reward leaves the fields as they are, because UpdateData returns before any reset.
	/// </summary>
	public LogicalIslandReward(msg.IslandReward reward)
	{
		this.UpdateData(reward);
	}

	/// <summary>
	/// Updates the data.
	/// </summary>
	/// <param name="reward">Reward.</param>
	public void UpdateData(msg.IslandReward reward)
	{
		if (null == reward)
			return;
		List<msg.Resource> list = reward.resources;
		this.UpdateData(list);
	}
	
	/// <summary>
	/// Resets diamond, gold, iron, stone and wood before reading the list. Medal is not touched, so
	/// it keeps its earlier value and is still counted by GetTotal.
	/// </summary>
	public void UpdateData(List<msg.Resource> resources)
	{
		this.diamond = 0;
		this.gold = 0;
		this.iron = 0;
		this.stone = 0;
		this.wood = 0;
		
		if (null != resources)
		{
			int length = resources.Count;
			
			for (int i = 0; i < length; i++)
			{
				msg.Resource res = resources[i];
				int res_type = res.res_type;
				// The long amount is cast to int, so a value above int.MaxValue does not keep its
				// size.
				int res_num = (int)res.res_num;

				// This starting value is only a placeholder. Undefined types leave the loop
				// through continue before it is used.
				EResourceType resourceType = EResourceType.Diamond;
				if (Enum.IsDefined(typeof(EResourceType), res_type))
				{
					resourceType = (EResourceType) res_type;
				}
				else
				{
					// An unknown type is logged and skipped, and the rest of the list is still
					// processed.
					WICore.GeneralWarning(String.Format("no Resource type value {0} matched!", res_type));
					continue;
				}
				
				switch (resourceType)
				{
				// If a type appears twice, the later entry replaces the earlier one rather than
				// adding to it. For example, two Gold entries of 100 and 50 give gold = 50.
				case EResourceType.Diamond:
					this.diamond = res_num;
					break;
				case EResourceType.Gold:
					this.gold = res_num;
					break;
				case EResourceType.Metal:
					this.iron = res_num;
					break;
				case EResourceType.Stone:
					this.stone = res_num;
					break;
				case EResourceType.Wood:
					this.wood = res_num;
					break;
				// Defined types without a field of their own, such as Medal if the enum has it,
				// are ignored.
				default:
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Gets the total.
	/// </summary>
	/// <returns>The total.</returns>
	public int GetTotal()
	{
		// Adds the amounts as plain ints, so large values can overflow. Medal is included even
		// though UpdateData never sets it.
		return this.wood + this.stone + this.gold + this.iron + this.diamond + this.medal;
	}
	
	/// <summary>
	/// Returns a readable description of the reward.
	/// </summary>
	/// <returns>The <see cref="System.String"/>.</returns>
	public override string ToString()
	{
		return String.Format("[LogicalIslandReward] wood:{0}, stone:{1}, gold:{2}, iron:{3}, diamond:{4}, medal:{5}", wood, stone, gold, iron, diamond, medal);
	}
}
