/*
 * Adds building to the villager state machine. Initialize creates one reusable state object for
 * each build-related status, and GetActionStateByStatus hands those objects out while passing any
 * other status to the base class. CheckIfMoveToBuildingTarget scans the shared building list and
 * stores the first unit under construction or upgrade in moveTarget.
 * CheckIfSwitchToMoveToBuildState then reads that field each frame and switches to MoveToBuild
 * while the target still needs work. GetBuildingDirection also faces the villager toward
 * moveTarget, so that field must be set before either method runs.
 */
using System;
using UnityEngine;

public class BuildVillager : Villager
{
	/// <summary>
	/// Reset to false each time CheckIfMoveToBuildingTarget picks a new target.
	/// </summary>
	public bool hasBuildTargetMoved = false;
	protected VillagerMoveToBuildState villagerMoveToBuildState;
	protected VillagerBuildState villagerBuildState;
	protected VillagerCelebrateState villagerCelebrateState;
	protected VillagerChangeBuildPosState villagerChangeBuildPosState;

	public int randomBuildFrameMin = 80;
	public int randomBuildFrameMax = 180;

    public override void Initialize(HundredfoldIntPosition location)
    {
        base.Initialize(location);
        // The states are created after base.Initialize and each holds this villager;
        // GetActionStateByStatus returns these same instances on every switch instead of building
        // new ones.
        villagerChangeBuildPosState = new VillagerChangeBuildPosState(this);
        villagerMoveToBuildState = new VillagerMoveToBuildState(this);
        villagerBuildState = new VillagerBuildState(this);
        villagerCelebrateState = new VillagerCelebrateState(this);
    }
    
    protected override VillagerActionState GetActionStateByStatus(EVillagerActionStatus status)
    {
        switch (status)
        {
			case EVillagerActionStatus.MoveToBuild:
				return villagerMoveToBuildState;
            case EVillagerActionStatus.Build:
                return villagerBuildState;
		case EVillagerActionStatus.Celebrate:
			return villagerCelebrateState;
		case EVillagerActionStatus.ChangeBuildPos:
            return villagerChangeBuildPosState;
        default:
            return base.GetActionStateByStatus(status);
        }
    }
	
	// Find a target that need villager to build
	public bool CheckIfMoveToBuildingTarget()
	{
        // Returns on the first match in list order, so an earlier building wins. An empty list, or
        // one with no unit being built or upgraded, returns false and leaves moveTarget as it was.
        for (int i = 0; i < UnitManager.buildingList.Count; i++)
        {
			Unit target = UnitManager.buildingList[i];
			
			// Add these units(to the ind GetBuildingTarget) deliberately to skip building some types of buildings
			if(target.logicalUnit != null && 
				(target.logicalUnit.data == 1000015 || target.logicalUnit.data == 1000017)) // 1000015 and 1000017 is the Archer and Footman Bonfire, which should be built automatically
				continue;

			// Units with no logical unit are skipped here as well as by the check above.
			if (target.logicalUnit != null &&
					(target.logicalUnit.InBuildingProcess() || target.logicalUnit.InUpgradingProcess()))
			{
				moveTarget = target.logicalUnit;
				hasBuildTargetMoved = false;
				return true;
			}
        }
        
		return false;
	}
	
	// Process check each frame
	public bool CheckIfSwitchToMoveToBuildState()
	{
		// Switches only when the state is not already MoveToBuild, so calling this every frame
		// does not restart the move. Once the target is neither building nor upgrading, it returns
		// false.
		if(moveTarget != null)
		{
			if (moveTarget.InBuildingProcess() || moveTarget.InUpgradingProcess())
			{
				if(CurrentActionState.Status != EVillagerActionStatus.MoveToBuild)
				{
					SwitchActionStatus(EVillagerActionStatus.MoveToBuild);
	                return true;
            	}
			}
		}
		
		return false;
	}
	
	public virtual void OnChangeBuildingDirection()
	{
		if(animScript != null)
			animScript.DirectionChanged(this, 
			                            GetBuildingDirection(VillagerDirection), 
			                            ShouldSpriteFlipInDirection(VillagerDirection));
	}
	
	/// <summary>
	/// Sets VillagerDirection as a side effect and returns a sprite index: 3 for Left or Up, 1 for
	/// Right or Down. isIN is true when the S gap to the target is larger than the R gap. Example:
	/// villager at R=500, S=100 and target at R=300, S=400 give an R gap of 200 and an S gap of
	/// 300, so isIN is true; R is larger and S is smaller, which gives Down and 1.
	/// </summary>
	protected int GetBuildingDirection( Villager.EVillagerDirection direction)
	{
		int SpriteDirection = 0;

		bool isIN;
		
		if(Math.Abs(Location.S - moveTarget.Location.S) > Math.Abs(Location.R - moveTarget.Location.R))
			isIN = true;
		else
			isIN = false;

		if(Location.R > moveTarget.Location.R)
		{
			if(Location.S == moveTarget.Location.S)
			{
				SpriteDirection = 3;
				VillagerDirection = Villager.EVillagerDirection.Left;
			}
			else if(isIN == false)
			{
				SpriteDirection = 3;
				VillagerDirection = Villager.EVillagerDirection.Left;
			}	
			else if(Location.S > moveTarget.Location.S)
			{
				SpriteDirection = 3;
				VillagerDirection = Villager.EVillagerDirection.Up;
			}
			else
			{
				SpriteDirection = 1;
				VillagerDirection = Villager.EVillagerDirection.Down;
			}
		}
		else if(Location.R < moveTarget.Location.R)
		{
			if(Location.S == moveTarget.Location.S)
			{
				SpriteDirection = 1;
				VillagerDirection = Villager.EVillagerDirection.Right;
			}
			else if(isIN == false)
			{
				SpriteDirection = 1;
				VillagerDirection = Villager.EVillagerDirection.Right;
			}	
			else if(Location.S > moveTarget.Location.S)
			{
				SpriteDirection = 3;
				VillagerDirection = Villager.EVillagerDirection.Up;
			}
			else
			{
				SpriteDirection = 1;
				VillagerDirection = Villager.EVillagerDirection.Down;
			}
		}
		else
		{
			// With equal R only S decides, and equal S also falls through to Down.
			if(Location.S > moveTarget.Location.S)
			{
				SpriteDirection = 3;
				VillagerDirection = Villager.EVillagerDirection.Up;
			}
			else
			{
				SpriteDirection = 1;
				VillagerDirection = Villager.EVillagerDirection.Down;
			}
		}
		return SpriteDirection;
	}
}
