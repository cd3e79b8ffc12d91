/*
 * Flame tower defence that sets a target soldier burning, along with every other attackable
 * soldier within damageRadius of it, while steering its aim around a remembered main target.
 * OnTargetChanged seeds mainTarget. NeedChooseAnotherTarget decides whether to retarget.
 * ChooseTarget then picks the nearest soldier when there is no usable main target; otherwise it
 * picks an unburnt or nearly burnt-out soldier inside a cone around the direction of the main
 * target. BuildingFire applies the flame damage before the base fire logic runs.
 */
using System.IO;
using System.Collections.Generic;

public class LogicalFlameTower : LogicalDefenseBuilding, ILogicalVerifiable
{
    /// <summary>
    /// Soldier the tower sweeps around. It is kept across target changes and replaced only when it
    /// becomes null or invalid, or when ChooseTarget finds an in-range soldier closer to the tower.
    /// </summary>
    protected LogicalUnit mainTarget;
    /// <summary>
    /// Half-width of the scan cone around mainTarget, set to 40 in Initialize and compared with the
    /// AcosDegInDouble result in IsInMainTargetScanAngle.
    /// </summary>
    protected int	maxRotateAngle;

    public LogicalFlameTower (EUnitTypeID inTypeID) : base(inTypeID)
    {
    }
    
    public override int GetFullVerificationDataSize()
    {
        int size = 0;
        size += base.GetFullVerificationDataSize();
        return size;
    }

    public override void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData)
    {
        base.GetFullVerificationData(ref memoryStreamForVerificationData);
    }
    
    public override string ToString ()
    {
        return string.Format("[LogicalFlameTower: ActorId={0}, ActorStatus={1}, Location={2}, Data={3}, X(aka M)={4}, Y(aka N)={5}, Level={6}, TeamNum={7}, ResTime={8}, IsStartingFire={9}, HP={10}/{11}, Damage={12}/{13},MainTarget = {14}]", ActorId, GetActorStatus(), Location, data, x, y, lvl, GetTeamNum(), res_time, IsStartingFire, hitpoints, maxHitpoints, damage, DamageOverFiveSeconds,mainTarget);
    }
    
    public override void Initialize (byte teamNum)
    {
        base.Initialize(teamNum);
        mainTarget = null;
        maxRotateAngle = 40;
    }

    protected override void OnStartFire()
    {
        base.OnStartFire();
    }
    
    protected override void OnTargetChanged(LogicalUnit inPreviousTarget)
    {
        base.OnTargetChanged(inPreviousTarget);
        // The new target becomes the main target only when there is no usable one, so switching
        // between nearby soldiers keeps the cone centred where it was.
        if (mainTarget == null || !mainTarget.IsValidTarget())
        {
            mainTarget = targetUnit;
        }
    }
    
    protected override void BuildingFire()
    {
        if (targetUnit.IsValidTarget())
        {
            LogicalSoldier logicalSoldier = targetUnit as LogicalSoldier;
            if (logicalSoldier != null)
            {
                logicalSoldier.TakeFlameEffectDamage(this);
            }
        }

        // Splash pass: each other valid soldier this tower may attack is set burning if its 2D
        // distance to the target is strictly below damageRadius. The target is skipped because it
        // was handled above. With damageRadius 150, a soldier 149 units away burns and one at 150
        // does not.
        List<LogicalActor> actorList = LogicalWorld.Instance.GetActorList();
        for (int i = 0; i < actorList.Count; i++)
        {
            var curActor = actorList[i];
            LogicalSoldier curSoldier = curActor as LogicalSoldier;
            if(curSoldier == null || !curSoldier.IsValidTarget())
            {
                continue;
            }
            
            if(curActor == this || curActor == targetUnit)
            {
                continue ;
            }
            
            if(!curSoldier.CanBeAttackedBy(this))
            {
                continue ;
            }
            
            int distance = (curSoldier.Location - targetUnit.Location).Get2dLengthInInt32();
            
            if(distance < damageRadius)
            {
                curSoldier.TakeFlameEffectDamage(this);
            }
        } 

        base.BuildingFire();
    }

    protected override bool NeedChooseAnotherTarget()
    {
        // Retargeting is considered only when curfireIntervalFrameCount is at most 1. A new target
        // is then needed if there is no main target, or if the current target is already burning
        // or no longer valid.
        if (curfireIntervalFrameCount > 1)
        {
            return false;
        }
        
        if(mainTarget == null || (targetUnit != null && (targetUnit.IsInFlameDamage() || !targetUnit.IsValidTarget())))
        {
            return true;
        }
        
        return false;
    }
    
    protected override LogicalUnit ChooseTarget()
    {
        List<LogicalActor> actorList = LogicalWorld.Instance.GetActorList();
        LogicalSoldier bestTarget = null;
        int closeDistance = -1;
        LogicalSoldier closeTarget = null;//中距离的目标
        LogicalSoldier burnOutTarget = null;//烧光的是
        int maxLeftBurnTime = 99999;//还需要烧多久
        // Nearest-candidate distances are measured from the current target when there is one,
        // otherwise from the tower itself.
        LogicalUnit startPosUnit = this;
        if (targetUnit != null)
        {
            startPosUnit = targetUnit;
        }
        
        // Computed once before the loop, so a main target replaced inside the loop still uses this
        // earlier range result when the final mode is chosen.
        bool isMainTargetInAttackRange = IsInAttackRange(mainTarget);
        float curMinSqrDistance = -1;
        for (int i = 0; i < actorList.Count; i++)
        {
            var curActor = actorList[i];
            LogicalSoldier curSoldier = curActor as LogicalSoldier;

            if(curSoldier == null || !curSoldier.IsValidTarget())
            {
                continue;
            }
            
            if (curActor == this || curActor == targetUnit)
            {
                continue;
            }

            if(!curSoldier.IsValidTarget() || curSoldier.GetTeamNum () == GetTeamNum ())
            {
                continue;
            }
            
            if(!IsInAttackRange(curSoldier))
            {
                HasEnemyInAttackRange = true;
                continue;
            }
            
            if(!curSoldier.CanBeAttackedBy(this))
            {
                continue ;
            }
            
            if(mainTarget == null||!mainTarget.IsValidTarget() || !isMainTargetInAttackRange)
            {
                 int curDistance =(curSoldier.Location - startPosUnit.Location).Get2dLengthInInt32();
               if (closeTarget == null || closeDistance > curDistance)
                {
                    closeDistance = curDistance;
                    closeTarget = curSoldier;
                }  
            }
            else
            {
                // Squared tower-to-main-target distance is cached here and recomputed after it is
                // reset to -1.
                if (curMinSqrDistance < 0)
                {
                    curMinSqrDistance = (mainTarget.Location - Location).Get2dLengthSquared();
                }
                
                // A soldier closer to the tower than the main target becomes the new main target.
                // The cache is reset so that later soldiers are compared with it instead.
                if(curMinSqrDistance > (curSoldier.Location - Location).Get2dLengthSquared())
                {
                    closeDistance =(curSoldier.Location - Location).Get2dLengthInInt32();
                    closeTarget = curSoldier;
                    curMinSqrDistance = -1 ;
                    mainTarget = curSoldier ;
                    continue ;
                }
                
                // Apart from the main target itself, only soldiers inside the scan cone stay
                // candidates.
                if(mainTarget != curSoldier && !IsInMainTargetScanAngle(curSoldier.Location))
                {
                    continue;
                }
            
                // Unburnt soldiers win. The first one sets maxLeftBurnTime to 0, so every later
                // burning soldier is skipped, and among unburnt soldiers the one nearest
                // startPosUnit is kept. Until an unburnt soldier is found, burnOutTarget holds the
                // burning soldier with the smallest GetFlameLeftTime.
                if(!curSoldier.IsInFlameDamage())
                {
                    maxLeftBurnTime = 0;
                    int curDistance =(curSoldier.Location - startPosUnit.Location).Get2dLengthInInt32();
                    if (closeDistance == -1 || closeDistance > curDistance)
                    {
                        closeDistance = curDistance;
                        burnOutTarget = curSoldier;
                    }
                   
                }
                else
                {
                    if(maxLeftBurnTime == 0)
                    {
                        continue ;
                    }

                    int curLeftBurnTime = curSoldier.GetFlameLeftTime();
                    if(maxLeftBurnTime > curLeftBurnTime)
                    {
                        maxLeftBurnTime = curLeftBurnTime;
                        burnOutTarget = curSoldier;
                    }
                }
            }
        }

        //选择优先级
        if(mainTarget == null || !mainTarget.IsValidTarget() || !isMainTargetInAttackRange)
        {
            bestTarget = closeTarget;
        }
        else
        {
            bestTarget = burnOutTarget;
        }
        
        // Fallback when no candidate qualified: keep attacking the main target if it is still
        // valid, attackable and in range. A main target that is not a LogicalSoldier yields null
        // here.
        if (bestTarget == null && mainTarget != null && mainTarget.IsValidTarget() &&
            mainTarget.CanBeAttackedBy(this) && IsInAttackRange(mainTarget))
        {
            bestTarget = mainTarget as LogicalSoldier;
        }
        
        return bestTarget;
    }

    /// <summary>
    /// Builds vectors from the tower to the main target and to the position, and takes the
    /// arccosine of their normalised dot product (the | operator). A position passes when that
    /// angle is below maxRotateAngle; a point straight along the line to the main target gives
    /// cosine 1 and arccosine 0, so it passes.
    /// </summary>
    protected bool IsInMainTargetScanAngle(HundredfoldIntPosition  targetPos)
    {
        vector targetVector = new vector(targetPos);
        vector mainTargetVector = new vector(mainTarget.Location);
        vector flameTowerPos = new vector(Location);
        
        vector forwardVector = mainTargetVector - flameTowerPos;
        vector targetPosVector = targetVector - flameTowerPos;
        float dotNumbe = forwardVector | targetPosVector;

        double radian = LogicalMath.AcosDegInDouble(dotNumbe / (forwardVector.Size() * targetPosVector.Size()));
        
        if (radian < maxRotateAngle)
        {
            return true;
        }
        return false;
    }
}
