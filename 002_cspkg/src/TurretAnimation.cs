/*
 * Aims a turret by swapping sprites on a SpriteRenderer instead of driving an animator. The aim is
 * a unit vector: its angle to (1,0,1) picks an index into turretSprites, and the test x > z picks
 * a mirror, applied by negating the sprite transform's x scale. With no target in Scout or Operate
 * mode, Update sweeps to random neighbouring directions. With a target, it turns toward
 * targetTransform. Both go through MoveTowards at turretRotateSpeed. Setup problems found in
 * OnEnable stop Update from doing anything.
 */
using UnityEngine;
using System;

public class TurretAnimation : MonoBehaviour
{

    public Sprite[] turretSprites;

    public SpriteRenderer spriteRenderer;

    [HideInInspector]
    public Transform targetTransform;

    private Transform rootTransform;
    /// <summary>
    /// Transform of the sprite renderer's object, which receives the mirror scale.
    /// </summary>
    private Transform firstTransform;

    public LogicalUnit logicalUnit;

    private byte currentFrameNum;
    private byte targetFrameNum;

    private bool currentFlip;
    private float currentAngle, targetAngle;
    private float randomTargetAngle;

    /// <summary>
    /// Percent chance, checked every randomChangeTurrentTime seconds after the first 5 seconds,
    /// that an idle turret starts a new turn.
    /// </summary>
    public int randomTurnProbability = 90;
    /// <summary>
    /// When false the mirror is never applied, so only unmirrored sprites are shown.
    /// </summary>
    public bool isSupportTurrentFlip = true;

    private bool isChangingTurrent = false;
    private Vector3 targetTurrentDir;

    private Vector3 referenceDir = new Vector3(1f, 0f, 1f);
    private Vector3 currentTurretDir = new Vector3(1f, 0f, 1f);
    public int turretRotateSpeed = 2;
    /// <summary>
    /// Only OnEnable changes this, and only to false.
    /// </summary>
    private bool setupCorrect = true;

    private float randomChangeTurrentTime = 2f;
    
    private float curRandomChangeTurrentTime = 5f;

    public int CurrentFrameNum 
    { 
        get 
        { 
            return currentFrameNum; 
        } 
    }

    void OnEnable()
    {
        rootTransform = transform.root;
        // Null when no renderer is assigned; the sprite update checks before using it.
        firstTransform = spriteRenderer != null ? spriteRenderer.gameObject.transform : null;

        if (turretSprites.Length == 0 || spriteRenderer == null)
        {
            setupCorrect = false;
        }
    }

    void Start()
    {
        InitRandomTurrentDirction();
    }

    protected void InitRandomTurrentDirction()
    {
        Vector3 onwardsGridDir;

        if(LogicalWorld.Instance.Game.BeachDir == LogicalGame.BeachDirectionType.BD_DownLeft)
        {
            onwardsGridDir = new Vector3(1.0f, 0, 0);
        }
        else
        {
            onwardsGridDir = new Vector3(0, 0, 1.0f);
        }
        // Tanks in Operate mode start from the z-axis onward direction whatever the beach
        // direction.
        if (logicalUnit is LogicalTank && LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
        {
            onwardsGridDir = new Vector3(0, 0, 1.0f);
        }
        HundredfoldIntPosition leftGrid, rightGrid;
        Vector3 targetDir;
        // Integer Range(18, 20) yields 18 or 19.
        int defaultGridAngleW = UnityEngine.Random.Range(18,20);
        
        LogicalCore.ComputeStandGridByAngleW(defaultGridAngleW, 
                                                new HundredfoldIntPosition((int)(onwardsGridDir.z * 100), (int)(onwardsGridDir.x * 100), 0), out rightGrid, out leftGrid);

        // Values 0 to 4 choose the right grid and 5 to 9 the left.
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
    

    protected virtual void Update()
    {
        if(setupCorrect == false)
        {
            return ;
        }

        if (targetTransform == null)
        {
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout ||
                LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
            {
                // Building, upgrading or tank units hold their aim when there is no target.
                if (logicalUnit != null && (logicalUnit.InBuildingProcess() || logicalUnit.InUpgradingProcess() || logicalUnit is LogicalTank) )
                {
                    // 坦克目前没有chuangt
                }
                else
                {
                    UpdateTurrentAnimationInDefencingState();
                }
            }
        }
        else
        {
            // Tracking here has no stun or build check and uses the single turretRotateSpeed.
            UpdateTurretAnimationInAttackingState();
        }
    }

    public void SetTurrentAnimation(Vector3 targetDir)
    {
        currentTurretDir = targetDir;

        currentAngle = Vector3.Angle(currentTurretDir, referenceDir);

        // x > z selects the mirrored side.
        bool currentFlip = currentTurretDir.x > currentTurretDir.z ? true : false;

        if (!isSupportTurrentFlip)
        {
            currentFlip = false;
        }

        // Half-cell width derived from the sprite count; a single sprite always maps to frame 0,
        // and OnEnable only guards against an empty array.
        float BaseDir = turretSprites.Length > 1 ? 180f / ((turretSprites.Length - 1) * 2) : 180f;

        // With 11 sprites BaseDir is 9 and the frame is round(angle / 18). With 6 sprites BaseDir
        // is 18, and 180 degrees gives frame 5, the last index. Math.Round rounds halves to even.
        byte newFrameNum = (byte)Math.Round(currentAngle / BaseDir * 0.5, 0);

        // An unchanged frame and flip skip the sprite assignment.
        if (newFrameNum == currentFrameNum && this.currentFlip == currentFlip)
        {
            return;
        }

        this.currentFrameNum = newFrameNum;
        this.currentFlip = currentFlip;
        // Keeps the index inside the sprite array before it is used.
        if (currentFrameNum >= 0 && currentFrameNum < turretSprites.Length && spriteRenderer != null)
        {
            UpdateSpriteDirection(firstTransform, spriteRenderer, turretSprites[currentFrameNum], currentFlip);
        }
    }

    protected void UpdateTurrentAnimaion()
    {
        // Steps at most deltaTime * turretRotateSpeed toward the target and renormalises before
        // applying.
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
            // Unity's approximate Vector3 equality ends the turn once the aim is close enough.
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

        // Keeps candidates with positive x on a down-left beach, otherwise positive z. When both
        // qualify, left is picked 4 times in 10; right is the fallback whenever left fails.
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
        targetTurrentDir.Normalize();
    }

    private void UpdateTurretAnimationInAttackingState()
    {
        //攻打基地的时候，如果单位在被攻击中，旋转动画应该以打击目标为准，Defense  模式下，用的是predict找到的目标
        if (logicalUnit == null)
        {
            return;
        }

        // Uses rootTransform from OnEnable, so the aim runs from the unit's root to the target.
        targetTurrentDir = (targetTransform.position - rootTransform.position).normalized;

        if (currentTurretDir == targetTurrentDir)
        {
            return;
        }

        UpdateTurrentAnimaion();
    }

    
    private void UpdateSpriteDirection(Transform spriteTransform, SpriteRenderer renderer, Sprite sprite , bool flip)
    { 
        if (spriteTransform != null && renderer != null && sprite != null)
        {
            Vector3 scale = spriteTransform.localScale;
            // Keeps the scale's magnitude and sets only its sign: 2 becomes -2 when flipped and 2
            // again when not.
            scale.x = flip ? -1f * Mathf.Abs(scale.x) : 1f * Mathf.Abs(scale.x);
            spriteTransform.localScale = scale;
            renderer.sprite = sprite;           
        }    
    }

    /// <summary>
    /// SMT_Right mirrors when the move goes further in x than in z; every other mirror type tests
    /// the opposite.
    /// </summary>
    public bool ShouldSpriteFlip(ESpriteMirrorType spriteMirrorType, Vector3 from, Vector3 to)
    {
        // get the difference between from and to
        float zDifference = to.z - from.z;
        // Example: from (0,0,0) to (3,0,1) gives x 3 and z 1, so SMT_Right flips and the other
        // types do not; equal differences flip neither.
        float xDifference = to.x - from.x;

        switch (spriteMirrorType)
        {
            case ESpriteMirrorType.SMT_Right: return xDifference > zDifference ? true : false;
            default: return zDifference > xDifference ? true : false;
        }
    } 
}
