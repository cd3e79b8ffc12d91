/*
 * Drives a tree's visual reactions: Animator shake triggers, leaf particle bursts, alpha fading of
 * child sprites tagged "Unit", and a short enlarge when a player touches it. Start numbers the
 * tree through the static TreeCount and seeds a per-tree Random with it. When tree animation is
 * allowed it also starts a repeating random leaf burst; otherwise it destroys the Animator. Shake
 * handlers push trigger hashes into animTriggerIDQueue and set delayPlayTime, and Update sends
 * only the newest queued trigger once that time has passed. Update also steps the fade and
 * restores the original scale after a touch.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeAnimController : MonoBehaviour
{
    /// <summary>
    /// EFade_In lowers curAlpha toward alpha, and EFade_Out raises it back to 1. EFade_None leaves
    /// it where it is.
    /// </summary>
    [HideInInspector]
    public enum TreeFadeState
    {
        EFade_None = 0,
        EFade_In = 1,
        EFade_Out = 2,
    }

    /// <summary>
    /// Alpha change per Update frame. Fading from 1.0 to an alpha of 0.1 takes (1.0 - 0.1) / 0.03 =
    /// 30 frames.
    /// </summary>
    protected const float fadeStepValue = 0.03f;

    public ParticleSystem leavesFlyUpEffect;
    public float flyUpEffectOffset = 0.0f;

    public ParticleSystem leavesFlyLeftEffect;
    public float flyLeftEffectOffset = 0.0f;

    public ParticleSystem leavesFlyRightEffect;
    public float flyRightEffectOffset = 0.0f;


    /// <summary>
    /// Also the divisor in RandomPlayLeavesFlyEffect, so trees with larger seeds fire the random
    /// burst less often.
    /// </summary>
    protected int treeSeed;     // 树的seed（树的个数计数）

    public Transform treeEffectSocket;                          // 主要树的绑点
    /// <summary>
    /// Fade-in target alpha; InitForAlpha replaces a negative value with 0.1.
    /// </summary>
    public float alpha; //透明度
    protected List<SpriteRenderer> spriteRenderList;
    protected float curAlpha = 1.0f;           // 当前的透明度

    protected Transform treeTransform;
    protected Vector3 treeOriScale;         // 树的原来大小
    protected Vector3 treeTouchedScale;     // 树的被碰撞后的尺寸
    protected bool bTreeScaled = false;     // 是否要缩小树的尺寸
    protected float timeSinceScaled;        // 从缩小到现在的时间
    protected TreeFadeState curFadeStatus = TreeFadeState.EFade_None;      // 当前的淡入淡出状态

    [HideInInspector]
    public List<int> animTriggerIDQueue;

    protected Animator anim = null;         // 动画控制器对象
    protected System.Random rand;           // 随机数对象

    /// <summary>
    /// Zero means nothing is scheduled; Update fires a trigger only when this is nonzero and
    /// already passed.
    /// </summary>
    private float delayPlayTime = 0;        // 延迟播放的时间
    private int idleAnimationID;            // 闲置动画ID
    
    private float delayFactor = 0.03f;  // 延迟因子

    /// <summary>
    /// Shared by all trees and only incremented in Start. With the start value of 5, the first tree
    /// gets seed 6, the next 7, and so on.
    /// </summary>
    public static int TreeCount = 5; 
    protected virtual void Awake()
    {
        idleAnimationID = Animator.StringToHash("idle");
    }

    // Use this for initialization
    protected virtual void Start()
    {
        anim = GetComponent<Animator>();

        TreeCount++;
        treeSeed = TreeCount;

        delayPlayTime = 0;

        if ( SystemSettings.Instance.AllowTreeAnimation )
        {
            animTriggerIDQueue = new List<int>();

            // Seeding with treeSeed gives each tree its own repeatable sequence of random numbers.
            rand = new System.Random(treeSeed);

            // 5秒后开始，每15秒尝试随机播放一次树叶飞效果
            InvokeRepeating("RandomPlayLeavesFlyEffect", 5.0f, 15.0f);
        }
        else
        {
            // With the Animator gone, anim is null, so Update and OnShakeStop skip their trigger
            // work for this tree.
            if (anim != null)
            {
                Destroy(anim);
                anim = null;
            }
        }

        // InitForAlpha collects the tagged renderers that SetAlpha changes, and InitTreeScaleInfo
        // records the scale restored after a touch.
        InitForAlpha();
        InitTreeScaleInfo();
    }

    protected  void InitTreeScaleInfo()
    {
        bTreeScaled = false;
        treeTransform = GetComponent<Transform>();
        if(treeTransform != null)
        {
            treeOriScale = treeTransform.localScale;
            // The touched scale is 10% larger on every axis; for example, an original (2, 2, 1)
            // becomes (2.2, 2.2, 1.1).
            treeTouchedScale.x = treeOriScale.x * 1.1f;
            treeTouchedScale.y = treeOriScale.y * 1.1f;
            treeTouchedScale.z = treeOriScale.z * 1.1f;
        }
    }

    protected void InitForAlpha()
    {
        curFadeStatus = TreeFadeState.EFade_None;

        if (alpha < 0.0f)
        {
            alpha = 0.1f;
        }
        InitSpritesRenderList();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if ( SystemSettings.Instance.AllowTreeAnimation && anim != null )
        {
            // Earlier entries in the queue are dropped. Only the most recent trigger is sent, then
            // the queue is emptied and the timer reset.
            if (animTriggerIDQueue.Count >= 1 && delayPlayTime != 0 && Time.time > delayPlayTime)
            {
                anim.SetTrigger(animTriggerIDQueue[animTriggerIDQueue.Count - 1]);
                animTriggerIDQueue.Clear();

                delayPlayTime = 0;
            }
        }

        FadeInAndFadeOutUpdate();
        TreeScaleUpdate();
    }

    //
    // 当树被碰到摇动时
    //
    public void OnShake(LogicalTree sender)
    {
    }

    // 当树被风摇动时 (目前只是向Animator中加入Tigger)
    private void OnWindBlowShake(LogicalTree sender)
    {
        // Reacts only when the sender's current shake type is wind. The trigger then waits for the
        // position-based delay from PlayDelay.
        if (sender != null && sender.shakeInfo.curShakeType == LogicalTree.ETreeShakeType.ETST_Wind)
        {
            string triggerString = GetShakeTriggerString(sender);
            if ( triggerString != string.Empty )
            {
                animTriggerIDQueue.Add(Animator.StringToHash(triggerString));
                PlayDelay(sender);
            }
        }
    }

    // 当树被炸弹摇动时
    private void OnBombExplodeShake(LogicalTree sender)
    {
        if (sender != null && sender.shakeInfo.curShakeType == LogicalTree.ETreeShakeType.ETST_Explode)
        {
            string triggerString = GetShakeTriggerString(sender);
            if (triggerString != string.Empty)
            {
                animTriggerIDQueue.Add(Animator.StringToHash(triggerString));
                // A bomb shake schedules the trigger at the current time, so it fires on the first
                // later Update where Time.time has moved past it.
                delayPlayTime = Time.time;
            }
        }
    }

    private string GetShakeTriggerString(LogicalTree sender)
    {
        if (sender == null)
        {
            return string.Empty;
        }

        // The name is "wind", then the level, then the direction; for example, Normal and Left
        // give "wind02_L". Strong uses the same "02" as Normal, and an unlisted direction or level
        // adds nothing.
        string triggerString = "wind";
        string dirString = string.Empty;
        string levelString = string.Empty;

        switch (sender.shakeInfo.curShakeDir)
        {
            case LogicalTree.ETreeShakeDirection.ETSD_Left:
                dirString = "_L";
                break;
            case LogicalTree.ETreeShakeDirection.ETSD_Right:
                dirString = "_R";
                break;
            case LogicalTree.ETreeShakeDirection.ETSD_Down:
                dirString = "_D";
                break;
        }

        switch (sender.shakeInfo.curShakeLvl)
        {
            case LogicalTree.ETreeShakeLevel.ETSL_Weak:
                levelString = "01";
                break;
            case LogicalTree.ETreeShakeLevel.ETSL_Normal:
                levelString = "02";
                break;
            case LogicalTree.ETreeShakeLevel.ETSL_Strong:
                levelString = "02";
                break;
        }

        triggerString = triggerString + levelString + dirString;
        return triggerString;
    }

    /// <summary>
    /// 设置等待时间
    /// </summary>
    /// <param name="sender"></param>
    private void PlayDelay(LogicalTree sender)
    {
        // The delay grows with the sender's x, y position projected on a diagonal. For Left with
        // the sender at (0, 10), the angle to (0, 1) is 0; adding 45 gives cos ≈ 0.707, a distance
        // of 7.07, and (7.07 + 36) × 0.03 ≈ 1.29 seconds. Down uses sine and no 36 offset, so the
        // same point gives 7.07 × 0.03 ≈ 0.21 seconds. Because Vector2.Angle lies between 0 and
        // 180 degrees, the cosine can be negative and shorten the delay below the 1.08-second
        // base.
        if (sender != null)
        {
            Vector2 roleVect = new Vector2(sender.x, sender.y);
            float angle = 0.0f;
            float radian = 0.0f;
            float cosValue = 0.0f;
            float distance = 0.0f;

            switch (sender.shakeInfo.curShakeDir)
            {
                case LogicalTree.ETreeShakeDirection.ETSD_Left:
                    angle = Vector2.Angle(roleVect, new Vector2(0, 1)) + 45;
                    radian = angle * Mathf.PI / 180;
                    cosValue = Mathf.Cos(radian);
                    distance = roleVect.magnitude * cosValue;
                    distance = (distance + 36) * this.delayFactor;
                    delayPlayTime = Time.time + distance;
                    break;
                case LogicalTree.ETreeShakeDirection.ETSD_Right:
                    angle = Vector2.Angle(roleVect, new Vector2(1, 0)) + 45;
                    radian = angle * Mathf.PI / 180;
                    cosValue = Mathf.Cos(radian);
                    distance = roleVect.magnitude * cosValue;
                    distance = (distance + 36) * this.delayFactor;
                    delayPlayTime = Time.time + distance;
                    break;
                case LogicalTree.ETreeShakeDirection.ETSD_Down:
                    angle = Vector2.Angle(roleVect, new Vector2(0, 1)) + 45;
                    radian = angle * Mathf.PI / 180;
                    cosValue = Mathf.Sin(radian);
                    distance = roleVect.magnitude * cosValue;
                    distance *= this.delayFactor;
                    delayPlayTime = Time.time + distance;
                    break;
            }
        }
    }
    

    public void OnShakeStop()
    {
        if ( SystemSettings.Instance.AllowTreeAnimation && anim != null )
        {
            // Idle is only queued here. It fires when an already set delayPlayTime passes, and a
            // shake trigger added after it is sent instead of it.
            animTriggerIDQueue.Add(idleAnimationID);
        }
    }

    public void PlayLeavesFlyEffect(LogicalTree sender)
    {
        if (SystemSettings.Instance.AllowTreeAnimation && sender != null)
        {
            PlayingLeavesFlyEffct(sender.shakeInfo.curShakeDir);
        }
    }

    /// <summary>
    /// 随机播放树叶飞效果
    /// </summary>
    protected void RandomPlayLeavesFlyEffect()
    {
        // rand.Next(100) gives 0 to 99. With seed 6, the 17 multiples of 6 from 0 to 96 match,
        // about a 17% chance on each call.
        int rng = rand.Next(100);
        if (rng % treeSeed == 0)
        {
            PlayingLeavesFlyEffct(LogicalTree.ETreeShakeDirection.ETSD_Down);
        }
    }

    /// <summary>
    /// 播放树叶飞效果
    /// </summary>
    /// <param name="dir"></param>
    protected void PlayingLeavesFlyEffct(LogicalTree.ETreeShakeDirection dir)
    {
        if ( !SystemSettings.Instance.AllowTreeAnimation || treeEffectSocket == null )
        {
            return;
        }

        ParticleSystem effect = null;
        Vector3 socketPos = treeEffectSocket.position;
        // y stays 0, and x and z are overwritten per direction; for any other direction the effect
        // stays at (1, 0, 1).
        Vector3 effectPos = new Vector3(1, 0, 1);
        
        // 要播放的特效
        float deadlinePos = 0.0f;
        switch (dir)
        {
            case LogicalTree.ETreeShakeDirection.ETSD_Left:
                effect = leavesFlyLeftEffect;
                deadlinePos = flyLeftEffectOffset;
                // Mathf.PI * 90 / 360 is π/4, or 45 degrees, so cos and sin are both ≈ 0.707. With
                // an offset of 2, Left puts the effect at socket x + 1.41 and z − 1.41.
                effectPos.x = socketPos.x + deadlinePos * Mathf.Cos(Mathf.PI * 90 / 360);      // X
                effectPos.z = socketPos.z - deadlinePos * Mathf.Sin(Mathf.PI * 90 / 360);      // Z
                break;
            case LogicalTree.ETreeShakeDirection.ETSD_Right:
                effect = leavesFlyRightEffect;
                deadlinePos = flyRightEffectOffset;
                effectPos.x = socketPos.x - deadlinePos * Mathf.Cos(Mathf.PI * 90 / 360);      // X
                effectPos.z = socketPos.z + deadlinePos * Mathf.Sin(Mathf.PI * 90 / 360);      // Z
                break;
            case LogicalTree.ETreeShakeDirection.ETSD_Down:
                effect = leavesFlyUpEffect;
                deadlinePos = flyUpEffectOffset;
                effectPos.x = socketPos.x - deadlinePos * Mathf.Cos(Mathf.PI * 90 / 360);      // X
                effectPos.z = socketPos.z - deadlinePos * Mathf.Sin(Mathf.PI * 90 / 360);      // Z
                break;
        }

        // 朝向的计算
        Vector3 relativeVector = new Vector3(effectPos.x - socketPos.x, 0, effectPos.z - socketPos.z);
        // The burst is turned to face from the socket toward its spawn point in the XZ plane.
        relativeVector.Normalize();
        Quaternion relativeQuart = Quaternion.LookRotation(relativeVector);

        // 播放树叶特效
        if (effect)
        {
            ParticleSystem leafEffect = Instantiate(effect, effectPos, relativeQuart) as ParticleSystem;
            if ( leafEffect )
            {
                GameObjectUtil.SetSortingOrder(leafEffect.gameObject, SortingLayers.effectHigher, 0, true);
                leafEffect.Play();
            }
        }
    }

    protected void InitSpritesRenderList()
    {
        spriteRenderList = new List<SpriteRenderer>();
        SpriteRenderer[] renderList = null;
        renderList = GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer render in renderList)
        {
            // Only renderers on objects tagged "Unit" take part in fading; others keep their
            // colour.
            if(render.gameObject.tag == "Unit")
            {
                spriteRenderList.Add(render);
            }
        }
    }
	
    /// <summary>
    /// 设置周围的树木的透明渐变
    /// </summary>
    protected void SetAlpha(float alpha)
    {
        foreach (SpriteRenderer render in spriteRenderList)
        {
            if (render != null)
            {
                // Reading render.material gives that renderer its own material instance. The
                // colour is set to white with only the alpha varying, so any tint is replaced.
                render.material.color = new Color(1, 1, 1, alpha);
            }
        }
    }

    private void FadeInAndFadeOutUpdate()
    {
        if (curFadeStatus == TreeFadeState.EFade_In)
        {
            // Each frame moves curAlpha one step and clamps it at the target, so it never passes
            // alpha or 1.0.
            if(curAlpha > alpha)
            {
                curAlpha -= fadeStepValue;
                if (curAlpha < alpha)
                {
                    curAlpha = alpha;
                }

                SetAlpha(curAlpha);
            }
        }
        else if (curFadeStatus == TreeFadeState.EFade_Out)
        {
            if(curAlpha < 1.0f)
            {
                curAlpha += fadeStepValue;
                if(curAlpha > 1.0f)
                {
                    curAlpha = 1.0f;
                }

                SetAlpha(curAlpha);
            }
        }
    }

    // 设置树淡入淡出的状态
    public void SetFadeStatus(TreeFadeState fadeStatus)
    {
        curFadeStatus = fadeStatus;
    }

    // 设置树淡入淡出的状态
    public void SetFadeStatus(TreeFadeState fadeStatus, float alpha)
    {
        curFadeStatus = fadeStatus;
        curAlpha = alpha;
        SetAlpha(curAlpha);
    }

    public void OnPlayerTouched()
    {
        // 启动树的微缩动画
        if(treeTransform!= null)
        {
            // TreeScaleUpdate restores the scale once more than 0.2 seconds have passed; touching
            // again restarts that timer.
            SetTreeLocalScale(treeTouchedScale);
            bTreeScaled = true;
            timeSinceScaled = Time.time;
        }

        PlayingLeavesFlyEffct(LogicalTree.ETreeShakeDirection.ETSD_Down);
    }

    protected void SetTreeLocalScale(Vector3 scale)
    {
        treeTransform.localScale = scale;
    }

    protected void TreeScaleUpdate()
    {
        if(bTreeScaled && (Time.time - timeSinceScaled) > 0.2f)
        {
            SetTreeLocalScale(treeOriScale);
            bTreeScaled = false;
        }
    }
}
