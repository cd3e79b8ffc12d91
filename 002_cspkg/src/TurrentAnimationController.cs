/*
 * Aims a turret by choosing one of eleven animator blend directions plus a mirror flag. The aim is
 * kept as the unit vector currentTurretDir, and SetTurrentAnimation turns it into a frame from its
 * angle to (1,0,1) and a flip from whether x exceeds z. Each Update does one of three things. It
 * holds still while a cannon fire state plays. With no target in Scout or Operate mode, it sweeps
 * slowly to random neighbouring directions. Otherwise it tracks targetTransform faster. Turning
 * always moves currentTurretDir toward targetTurrentDir through Vector3.MoveTowards, one step per
 * frame.
 */
using System;
using UnityEngine;

public class TurrentAnimationController : AnimationController
{
    /// <summary>
    /// Name of the child in which Start looks up the animated transform.
    /// </summary>
    [HideInInspector] public const string animatedMovementRoot = "movement";

    public int randomTurnProbability;

    [HideInInspector] public Transform targetTransform;

    private int idleAnimationID;
    private int attackAnimationID;
    private int fireStateAnimID;

    private Transform rootTransform;
    public LogicalUnit logicalUnit;

    private byte currentFrameNum;
    private byte targetFrameNum;

    public bool currentFlip;

    private bool isChangingTurrent;
    private Vector3 targetTurrentDir;
    /// <summary>
    /// Set in Start to 180 / ((11 - 1) * 2) = 9 degrees by integer division.
    /// </summary>
    private int halfCellAngle;

    private Vector3 referenceDir = new Vector3(1f, 0f, 1f);
    private Vector3 currentTurretDir = new Vector3(1f, 0f, 1f);

    /// <summary>
    /// Overwritten in UpdateTurrentState with one of the two speeds below, depending on the state.
    /// </summary>
    private int turretRotateSpeed = 2;
    private int turrentSpeedInDecencing = 2;
    private int turrentSpeedInAttacking = 14;

    private float randomChangeTurrentTime = 2f;
    /// <summary>
    /// The first idle turn is considered after 5 seconds, and later ones every
    /// randomChangeTurrentTime seconds.
    /// </summary>
    private float curRandomChangeTurrentTime = 5f;
    /// <summary>
    /// Must match the eleven vectors in InitBlendDirections.
    /// </summary>
    private int diretionNum = 11;

    private void OnEnable()
    {
        // The attacking state measures from the root, and OnEnable runs before Update, so this is
        // ready in time.
        rootTransform = transform.root;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        animTransform = GameObjectUtil.GetChildTransform(gameObject, animatedMovementRoot,true);

        halfCellAngle = 180 / ((diretionNum-1) * 2);

        InitRandomTurrentDirction();

        // Replaces any Inspector value, giving a 30 percent chance at each idle check.
        randomTurnProbability = 30;
    }

    protected override void InitBlendDirections()
    {
        dirctions.Add(new Vector2(0f, -1f));
        // Eleven directions from (0,-1) through (1,0) to (0,1), all with x >= 0; the mirror flag
        // covers the other side.
        dirctions.Add(new Vector2(0.32f, -1f));
        dirctions.Add(new Vector2(0.73f, -1f));
        dirctions.Add(new Vector2(1f, -0.73f));
        dirctions.Add(new Vector2(1f, -0.32f));
        dirctions.Add(new Vector2(1f, 0f));
        dirctions.Add(new Vector2(1f, 0.32f));
        dirctions.Add(new Vector2(1f, 0.73f));
        dirctions.Add(new Vector2(0.73f, 1f));
        dirctions.Add(new Vector2(0.32f, 1f));
        dirctions.Add(new Vector2(0f, 1f));
    }

    protected override void InitAnimationID()
    {
        base.InitAnimationID();
        idleAnimationID = Animator.StringToHash("idle");
        attackAnimationID = Animator.StringToHash("attack");
        // Full path hash, compared with the layer 0 state in CheckIfIsPlayingCannonAttackAnim.
        fireStateAnimID = Animator.StringToHash("Base Layer.fire");
    }

    protected override void DisableAllAnimTriggers()
    {
        anim.SetBool(attackAnimationID, false);
        anim.SetBool(idleAnimationID, false);
    }

    protected void InitRandomTurrentDirction()
    {
        Vector3 onwardsGridDir;

        if (LogicalWorld.Instance.Game.BeachDir == LogicalGame.BeachDirectionType.BD_DownLeft)
        {
            onwardsGridDir = new Vector3(1.0f, 0, 0);
        }
        else
        {
            onwardsGridDir = new Vector3(0, 0, 1.0f);
        }

        HundredfoldIntPosition leftGrid, rightGrid;
        Vector3 targetDir;
        // Integer Range(0, 10) yields 0 to 9.
        int defaultGridAngleW = UnityEngine.Random.Range(0, 10);

        // Packs the onward direction as (z, x) times 100; results are read back with S as x and R
        // as z.
        LogicalCore.ComputeStandGridByAngleW(defaultGridAngleW, new HundredfoldIntPosition((int)(onwardsGridDir.z *100), (int)(onwardsGridDir.x * 100), 0), out rightGrid, out leftGrid);

        // Values 0 to 4 choose the right grid and 5 to 9 the left, an even split.
        if (UnityEngine.Random.Range(0, 10) < 5)
        {
            targetDir = new Vector3(rightGrid.S, 0, rightGrid.R);
        }
        else
        {
            targetDir = new Vector3(leftGrid.S, 0, leftGrid.R);
        }

        targetDir.Normalize();
        SetTurrentAnimation(targetDir);
    }

    protected bool CheckIfIsPlayingCannonAttackAnim()
    {
        if(!(logicalUnit is LogicalCannon) || anim == null)
        {
            return false;    
        }
        
        // Only cannons are checked; while fire plays, UpdateTurrentState returns and the turret
        // does not turn.
        return anim.GetCurrentAnimatorStateInfo(0).nameHash == fireStateAnimID;
    }
    
    protected virtual void Update()
    {
        UpdateTurrentState();
    }

    void UpdateTurrentState()
    {
        if (logicalUnit != null && CheckIfIsPlayingCannonAttackAnim() )
        {
            return ;
        }

        if ( anim == null )
            return;

        if (targetTransform == null)
        {
            // Idle sweeping happens only in Scout and Operate; in other modes a turret without a
            // target stays still.
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout ||
                LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
            {
                if(logicalUnit is LogicalTank || (logicalUnit != null && (logicalUnit.InBuildingProcess() || logicalUnit.InUpgradingProcess())))
                {
                    // 坦克目前没有chuangt
                    return;
                }
                else
                {
                    turretRotateSpeed = turrentSpeedInDecencing;
                    UpdateTurrentAnimationInDefencingState();
                }
            }
        }
        else if (CanBuildingTurrentAnimation())
        {
            // Tracking uses speed 14, against 2 while idle.
            turretRotateSpeed = turrentSpeedInAttacking;
            UpdateTurretAnimationInAttackingState();
        }
    }

    protected bool CanBuildingTurrentAnimation()
    {
        // Stunned, building or upgrading units do not turn toward a target.
        return logicalUnit != null && !(logicalUnit.IsStunned() || logicalUnit.InBuildingProcess() || logicalUnit.InUpgradingProcess());
    }

    protected void SetTurrentAnimation(Vector3 targetDir)
    {
        float currentAngle = 0;

        // currentTurretDir is updated even when the frame stays the same, so MoveTowards keeps
        // progressing through steps smaller than one frame.
        currentTurretDir = targetDir;

        // Vector3.Angle returns 0 to 180, so the frame below falls between 0 and 10.
        currentAngle = Vector3.Angle(currentTurretDir, referenceDir);

        bool currentFlip = currentTurretDir.x > currentTurretDir.z ? true : false;

        // angle / 9 * 0.5 equals angle / 18, rounded with Math.Round's default half-to-even. 45
        // degrees gives 2.5 and so frame 2, 90 gives 5, and 180 gives 10.
        byte newFrameNum = (byte)Math.Round(currentAngle / halfCellAngle * 0.5, 0);

        // Frame 0 lies within about 9 degrees of (1,0,1), where x and z are nearly equal and the x
        // > z test could flip from frame to frame, so the earlier flip is kept.
        if(newFrameNum == 0)
        {
            currentFlip = this.currentFlip == true ? true : false;
        }

        if (IsTurrentChangingvalid(currentFlip, newFrameNum))
        {
            currentFrameNum = newFrameNum;
            this.currentFlip = currentFlip;
            UpdateAnimDirction(currentFrameNum, currentFlip);
        }
    }

    protected bool IsTurrentChangingvalid(bool iFlip, int inFrame)
    {
        // Rejects a repeat of the shown frame and flip, so the animator is not updated every
        // frame.
        if (currentFrameNum  == inFrame && currentFlip == iFlip )
    {
            return false;
        }
        
        if (inFrame < 0 || inFrame >= diretionNum)
        {
            return false;
        }

        return true;
    }

    protected void UpdateTurrentAnimaion()
    {
        // MoveTowards moves at most deltaTime * speed along a straight line. At speed 2 and 60
        // frames per second that is about 0.033 per frame before the result is renormalised.
        Vector3 newDir = Vector3.MoveTowards(currentTurretDir, targetTurrentDir, Time.deltaTime * turretRotateSpeed).normalized;
        SetTurrentAnimation(newDir);
    }

    private void UpdateTurrentAnimationInDefencingState()
    {
        if (!isChangingTurrent)
        {
            // The timer counts down only while no turn is in progress.
            curRandomChangeTurrentTime -= Time.deltaTime;

            if (curRandomChangeTurrentTime < 0)
            {
                curRandomChangeTurrentTime = randomChangeTurrentTime;

                int randomValue = UnityEngine.Random.Range(0, 100);
                if (randomValue < randomTurnProbability)
                {
                    ComputeTurnDir();
                    isChangingTurrent = true;
                }
            }
        }
        else if (currentTurretDir == targetTurrentDir)
        {
            // Vector3 == is Unity's approximate comparison, so the turn ends once the aim is close
            // enough to the target.
            isChangingTurrent = false;
        }
        else
        {
            UpdateTurrentAnimaion();
        }
    }

    protected void ComputeTurnDir()
    {
        HundredfoldIntPosition LeftGridPosition, RightGridPosition;

        // for the 11 dirction implementation of the turret
        LogicalCore.ComputeStandGridByAngleW(45,
                                             new HundredfoldIntPosition(0, 0),
                                             new HundredfoldIntPosition((int)(currentTurretDir.z * 100),
                                             (int)(currentTurretDir.x * 100), 0), out RightGridPosition, out LeftGridPosition);

        // A down-left beach wants a candidate with positive x (S); otherwise positive z (R). If
        // both qualify, Range(0, 10) > 5 picks left for 6 to 9 (4 in 10) and right otherwise. If
        // left fails, right is used even if it fails too, and left is used only when it alone
        // qualifies.
        if (LogicalWorld.Instance.Game.BeachDir == LogicalGame.BeachDirectionType.BD_DownLeft)
        {
            if (LeftGridPosition.S > 0 && RightGridPosition.S > 0)
            {
                if (UnityEngine.Random.Range(0, 10) > 5 )
                {
                    targetTurrentDir = new Vector3(LeftGridPosition.S, 0, LeftGridPosition.R);
                }
                else
                {
                    targetTurrentDir = new Vector3(RightGridPosition.S, 0, RightGridPosition.R);
                }
            }
            else if (LeftGridPosition.S <= 0)
            {
                targetTurrentDir = new Vector3(RightGridPosition.S, 0, RightGridPosition.R);
            }
            else if (RightGridPosition.S <= 0)
            {
                targetTurrentDir = new Vector3(LeftGridPosition.S, 0, LeftGridPosition.R);
            }
        }
        else
        {
            if (LeftGridPosition.R > 0 && RightGridPosition.R > 0)
            {
                if (UnityEngine.Random.Range(0, 10) > 5)
                {
                    targetTurrentDir = new Vector3(LeftGridPosition.S, 0, LeftGridPosition.R);
                }
                else
                {
                    targetTurrentDir = new Vector3(RightGridPosition.S, 0, RightGridPosition.R);
                }
            }
            else if (LeftGridPosition.R <= 0)
            {
                targetTurrentDir = new Vector3(RightGridPosition.S, 0, RightGridPosition.R);
            }
            else if (RightGridPosition.R <= 0)
            {
                targetTurrentDir = new Vector3(LeftGridPosition.S, 0, LeftGridPosition.R);
            }
        }
        // Normalised so it compares with the unit-length currentTurretDir.
        targetTurrentDir.Normalize();
    }

    private void UpdateTurretAnimationInAttackingState()
    {
        //攻打基地的时候，如果单位在被攻击中，旋转动画应该以打击目标为准，Defense  模式下，用的是predict找到的目标
        if (logicalUnit == null)
        {
            return;
        }

        // Measured from the root transform, so the aim runs from the unit's base rather than from
        // the turret child.
        targetTurrentDir = (targetTransform.position - rootTransform.position).normalized;

        // Already aimed, so no rotation step is taken.
        if (currentTurretDir == targetTurrentDir)
        {
            return;
        }

        UpdateTurrentAnimaion();
    }
}
