/*
 * Villager that works one building through a cycle of move, sow, muck and reap states. Initialize
 * builds the five extra states, and GetActionStateByStatus maps their statuses, falling back to
 * Villager for all others. The manager forwards building resource changes to OnStateChanged, which
 * switches status and then turns the sprite toward moveTarget through GetReapDirection.
 */
using System;
using UnityEngine;

public class ReaperVillager : Villager {
    public LogicalBuilding reapTarget;     //试了下 加入 RC 里面显示不出来
    /// <summary>
    /// Matched by reference in the manager's OnBuildingStateChanged to choose which reaper to
    /// notify.
    /// </summary>
    public Building reapBuilding;

    protected VillagerReadyToReapState readyToReapState;
    protected VillagerMoveToReapState moveToReapState;
    protected VillagerSowState sowState;
    protected VillagerMuckState muckState;
    protected VillagetReapState reapState;

    /// <summary>
    /// Public frame counts with default values; they are not read in this class.
    /// </summary>
    public int sowingFrame = 3000;
    public int muckFrame = 3000;
    public int reapFrame = 1000;
    public int changeDirctionFrame = 80;

    public ReaperVillager()
    {

    }

    /// <summary>
    /// The states are created here, so GetActionStateByStatus returns null for the reaper statuses
    /// until Initialize has run. The manager's factory calls Initialize before its caller sets the
    /// status.
    /// </summary>
    public override void Initialize(HundredfoldIntPosition location)
    {
        base.Initialize(location);

        readyToReapState = new VillagerReadyToReapState(this);
        moveToReapState = new VillagerMoveToReapState(this);
        sowState = new VillagerSowState(this);
        muckState = new VillagerMuckState(this);
        reapState = new VillagetReapState(this);
    }

    protected override VillagerActionState GetActionStateByStatus(EVillagerActionStatus status)
    {
        switch (status)
        {
            case EVillagerActionStatus.MoveToReap:
                return moveToReapState;
            case EVillagerActionStatus.Sow:
                return sowState;
            case EVillagerActionStatus.Muck:
                return muckState;
            case EVillagerActionStatus.Reap:
                return reapState;
            case EVillagerActionStatus.ReadyToReap:
                return readyToReapState;
            default:
                return base.GetActionStateByStatus(status);
        }
    }

    /// <summary>
    /// The first assignment is overwritten by the WICore result.
    /// </summary>
    public override HundredfoldIntPosition GetRandomPositionAroundTarget(LogicalUnit target)
    {
        HundredfoldIntPosition aroundPos = new HundredfoldIntPosition();

        aroundPos = WICore.GetRandomPositionAroundTarget(target, false, true, false, true);

        return aroundPos;
    }

    /// <summary>
    /// C# evaluates arguments left to right, so GetReapDirection updates VillagerDirection before
    /// ShouldSpriteFlipInDirection reads it. Nothing happens without animScript.
    /// </summary>
    public virtual void OnChangeReapDirection()
    {
        if (animScript != null)
        {
            animScript.DirectionChanged(this, GetReapDirection(base.VillagerDirection), ShouldSpriteFlipInDirection(base.VillagerDirection));
        }
    }

    /// <summary>
    /// Returns 3 or 1 and sets VillagerDirection as a side effect, comparing Location with
    /// moveTarget.Location, so moveTarget must be set. isXChange is true only when the S gap is
    /// strictly larger than the R gap. Example: Location R=5, S=2 and target R=3, S=8. R is larger,
    /// the S gap of 6 beats the R gap of 2, and S is smaller, so it returns 1 and faces Down.
    /// </summary>
    protected int GetReapDirection(EVillagerDirection direction)
    {
        int direct = 0;
        bool isXChange = (Math.Abs(Location.S - moveTarget.Location.S) > Math.Abs(Location.R - moveTarget.Location.R)) ? true : false;
        //上面4个
        if (Location.R > moveTarget.Location.R)
        {
            if (Location.S == moveTarget.Location.S)
            {
                direct = 3;
                VillagerDirection = EVillagerDirection.Left; ;
            }
            else if (!isXChange)
            {
                direct = 3;
                VillagerDirection = EVillagerDirection.Left;
            }
            else if (Location.S > moveTarget.Location.S)
            {
                direct = 3;
                VillagerDirection = EVillagerDirection.Up;
            }
            else
            {
                direct = 1;
                VillagerDirection = EVillagerDirection.Down;
            }
            //下面四个
        }
        else if (Location.R < moveTarget.Location.R)
        {
            if (Location.S == moveTarget.Location.S)
            {
                direct = 1;
                VillagerDirection = EVillagerDirection.Right;
            }
            else if (!isXChange)
            {
                direct = 1;
                VillagerDirection = EVillagerDirection.Right;
            }
            else if (Location.S > moveTarget.Location.S)
            {

                direct = 3;
                VillagerDirection = EVillagerDirection.Up;
            }
            else
            {
                direct = 1;
                VillagerDirection = EVillagerDirection.Down;
            }
        }
        else if (Location.S > moveTarget.Location.S)
        {
            direct = 3;
            VillagerDirection = EVillagerDirection.Up;
        }
        else
        {
            direct = 1;
            VillagerDirection = EVillagerDirection.Down;
        }

        return direct;
    }

    /// <summary>
    /// Empty and Collect both start sowing, Middle mucks and Full reaps. Building and Upgrading
    /// switch to Standing without re-entering it. Any other state leaves the status alone, but the
    /// facing is still refreshed.
    /// </summary>
    public void OnStateChanged(ECollectBuildingResourceState resourceState)
    {
        switch (resourceState)
        {
            case ECollectBuildingResourceState.Empty:
                SwitchActionStatus(EVillagerActionStatus.Sow);
                break;
            case ECollectBuildingResourceState.Middle:
                SwitchActionStatus(EVillagerActionStatus.Muck);
                break;
            case ECollectBuildingResourceState.Full:
                SwitchActionStatus(EVillagerActionStatus.Reap);
                break;
            case ECollectBuildingResourceState.Collect:
                SwitchActionStatus(EVillagerActionStatus.Sow);
                break;
            case ECollectBuildingResourceState.Building:
            case ECollectBuildingResourceState.Upgrading:
                if (currentActionState.Status != EVillagerActionStatus.Standing)
                {
                    SwitchActionStatus(EVillagerActionStatus.Standing);
                }
                break;
            default:
                break;
        }

        OnChangeReapDirection();
    }
}
