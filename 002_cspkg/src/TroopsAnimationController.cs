/*
 * Drives a soldier's animator and step sounds from events raised by its LogicalSoldier. Movement
 * events deliver logical endpoints in hundredfold integer coordinates. These are converted to
 * Unity space and interpolated by the remaining frame count, and Update writes the result to the
 * local position each frame. Status changes choose the idle, walk, run, ready or attack animation,
 * and the walk and run FMOD events start and stop with them. Those event instances are created in
 * Start and released in OnDestroy, and both steps are skipped on the world map.
 */
using UnityEngine;

public class TroopsAnimationController : AnimationController
{
    public LogicalSoldier logicalSoldier;

    private int idleAnimationID;
    private int runAnimationID;
    private int readyAnimationID;
    private int walkAnimationID;
    private int attackAnimationID;
    private int runattackAnimationID;

    protected bool hasReadyAnim;
    protected bool hasAttackAnim = true;
    protected bool hasJumpAnim = false;
    protected bool hasRunAttackAnim = false;

    protected bool curSpriteFlip = false;

    protected Vector3 currentStartPosition;
    protected Vector3 currentEndPosition;

    protected int movementTotalFrame;

    /// <summary>
    /// Position that Update writes until the first position event replaces it.
    /// </summary>
    protected Vector3 currentPosition = new Vector3(-500f, 0f, -500f);

    protected LogicalUnit logicalTargetUnit;
    protected Unit targetUnit;

    public FMODAsset troopRunSoundAsset;
    public FMODAsset troopWalkSoundAsset;

    /// <summary>
    /// Left null on the world map or when no asset is assigned; every use checks for null.
    /// </summary>
    private FMOD.Studio.EventInstance troopRunSoundEventInstance;
    private FMOD.Studio.EventInstance troopWalkSoundEventInstance;

    public bool CurSpriteFlip
    {
        get{ return curSpriteFlip; }
        set{ curSpriteFlip = value;}
    }

    public Vector3 CurrentPosition
    {
        get{ return currentPosition; }
        set{ currentPosition = value; }
    }

    void GetEventInstances()
    {
        if (!WorldMapSceneGUILoader.isInWorldMap)
        {
            troopRunSoundEventInstance = GetEventInstance(troopRunSoundAsset);
            troopWalkSoundEventInstance = GetEventInstance(troopWalkSoundAsset);
        }
    }

    void ReleaseEventInstances()
    {
        if (!WorldMapSceneGUILoader.isInWorldMap)
        {
            ReleaseEventInstance(troopRunSoundEventInstance);
            ReleaseEventInstance(troopWalkSoundEventInstance);
        }
    }

    FMOD.Studio.EventInstance GetEventInstance(FMODAsset asset)
    {
        // A missing asset yields null rather than an event, which the sound calls treat as no
        // sound.
        if (asset != null)
            return FMOD_StudioSystem.instance.GetEvent(asset.id);

        return null;
    }

    void ReleaseEventInstance(FMOD.Studio.EventInstance eventInstance)
    {
        // Stops the sound immediately and then releases the instance; nothing happens when the
        // studio system reports it is not valid.
        if (eventInstance != null && FMOD_StudioSystem.IsValid())
        {
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.release());
            eventInstance = null;
        }
    }

    protected virtual void OnDestroy()
    {
        ReleaseEventInstances();
    }

    protected override void InitBlendDirections()
    {
        // Five directions in 45 degree steps from (0,-1) to (0,1), all with x >= 0;
        // DirectionChanged passes a flip flag alongside the index.
        dirctions.Add(new Vector2(0f, -1f));
        dirctions.Add(new Vector2(1f, -1f));
        dirctions.Add(new Vector2(1f, 0f));
        dirctions.Add(new Vector2(1f, 1f));
        dirctions.Add(new Vector2(0f, 1f));
    }

    protected override void InitAnimationID()
    {
        base.InitAnimationID();
        // Hashes are computed once; the animator needs bool parameters with exactly these names.
        idleAnimationID = Animator.StringToHash("idle");
        runAnimationID  = Animator.StringToHash("run");
        readyAnimationID = Animator.StringToHash("ready");
        walkAnimationID = Animator.StringToHash("walk");
        attackAnimationID = Animator.StringToHash("attack");
        runattackAnimationID = Animator.StringToHash("runattack");
    }

    protected override void DisableAllAnimTriggers()
    {
        anim.SetBool(runAnimationID, false);
        anim.SetBool(idleAnimationID, false);
        anim.SetBool(walkAnimationID, false);

        
        // Optional parameters are cleared only when the flags say the animator has them, since
        // Unity warns when a missing parameter is set.
        if(hasAttackAnim)
        {
            anim.SetBool(attackAnimationID, false);
        }

        if (hasReadyAnim)
        {
            anim.SetBool(readyAnimationID, false);
        }

        if (hasRunAttackAnim)
        {
            anim.SetBool(runattackAnimationID, false);
        }
    }

    protected virtual void Start()
    {
       // In artist simulation mode sound setup is skipped, and Update also returns early there, so
       // no position is applied.
       if(AnimationEventHandler.isSimulatingForArtist )
       {
            return ;
       }
        
        hasReadyAnim = false;

        GetEventInstances();
    }

    public void InitAnimFlags()
    {
        // Must be called after logicalSoldier is assigned; only medics get the run-attack
        // animation.
        if(logicalSoldier is LogicalMedic)
        {
            hasRunAttackAnim = true;
        }
    }

    public void StartFireAnim()
    {   
        if(logicalSoldier == null)
        {
            return ;
        }

        // Example: a moving medic plays runattack, a moving soldier of any other type plays
        // attack, and every soldier standing still plays attack.
        if(logicalSoldier.CurrentMovementStatus == ESoldierMovementStatus.NoMovement 
            || !hasRunAttackAnim)
        {
            ChangeAnimation(attackAnimationID);
        }
        else
        {
            ChangeAnimation(runattackAnimationID);
        }
    }

    public void StopFireAnim()
    {
        if(logicalSoldier == null)
        {
            return ;
        }

        // Any status other than NoMovement picks run, walking included.
        if (logicalSoldier.CurrentMovementStatus == ESoldierMovementStatus.NoMovement)
        {
            ChangeAnimation(idleAnimationID);
            return;
        }

        ChangeAnimation(runAnimationID);
    }

    protected virtual void Update()
    {
        if(AnimationEventHandler.isSimulatingForArtist)
        {
            return ;
        }
        

        // Position is applied here each frame rather than in the events, so the transform follows
        // whatever the last position event computed.
        transform.localPosition = currentPosition;

    }
    
    protected bool IsSoldierGoToRunWhenStunned()
    {
        if(logicalSoldier == null)
            return false;

        // Returns false whether or not a soldier is set.
        return false;
    }

    public void PlayAnimDelayReset(string inAnimName, int numFrame = 0, string inDefaultAnim = "")
    {
        // Hashes the given name on every call and switches to it directly.
        int inAnimID = Animator.StringToHash(inAnimName);
        ChangeAnimation( inAnimID );
    }
        
    public virtual void SetTransformRotation(Quaternion rotation)
    {
        gameObject.transform.rotation = rotation;
    }

    public virtual void EventMovementStatusChanged(LogicalSoldier sender, ESoldierMovementStatus fromStatus, ESoldierMovementStatus toStatus)
    {
        switch(toStatus)
        {
            case ESoldierMovementStatus.NoMovement:
            {
                ChangeAnimation( idleAnimationID );

                // Both instances are stopped, which covers a stop from either walking or running.
                if (!WorldMapSceneGUILoader.isInWorldMap)
                {
                    if (troopRunSoundEventInstance != null)
                        FMOD.Studio.UnityUtil.ERRCHECK(troopRunSoundEventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));

                    if (troopWalkSoundEventInstance != null)
                        FMOD.Studio.UnityUtil.ERRCHECK(troopWalkSoundEventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));
                }
                break;
            }
            case ESoldierMovementStatus.Moving:
            {
                // IsWalking picks walk or run for both animation and sound; the sound plays at the
                // soldier's current position with the shared effects volume.
                if (sender.IsWalking)
                {
                    ChangeAnimation(walkAnimationID);

                    //walk sound
                    if (!WorldMapSceneGUILoader.isInWorldMap)
                    {
                        if (troopWalkSoundEventInstance != null)
                            PlayOneSound(troopWalkSoundEventInstance, this.transform.position, FMOD_StudioSystem.SoundEffectsVolume);
                    }

                }
                else
                {
                    ChangeAnimation(runAnimationID);

                    //run sound
                    if (!WorldMapSceneGUILoader.isInWorldMap)
                    {
                        if (troopRunSoundEventInstance != null)
                            PlayOneSound(troopRunSoundEventInstance, this.transform.position, FMOD_StudioSystem.SoundEffectsVolume);
                    }
                }

                break;
            }
            default:break;
        }
    }

    public virtual void EventActionStatusChanged(LogicalSoldier sender,ESoldierActionStatus fromStatus, ESoldierActionStatus toStatus)
    {
        switch (toStatus)
        {
            case ESoldierActionStatus.PreAttack:
            {
                // Only PreAttack changes the animation here; other action statuses keep the
                // current one.
                ChangeAnimation(readyAnimationID);
                break;
            }
            default:break;
        }
    }

    public virtual void EventMatchEnd()
    {
        // anim can be null at match end, so the change is skipped then.
        if (anim != null)
        {
            ChangeAnimation( idleAnimationID );
        }
    }
    
    public virtual void NextGradualMovementBegan(LogicalSoldier sender, HundredfoldIntPosition logicalStartPosition, HundredfoldIntPosition logicalEndPosition ,int movementTotalFrame)
    {
        // Endpoints are converted to Unity space once, so PositionGraduallyChanged only
        // interpolates.
        currentStartPosition = WICore.HundredfoldIntCoordToUnityCoord(logicalStartPosition);
        currentEndPosition   = WICore.HundredfoldIntCoordToUnityCoord(logicalEndPosition);

        this.movementTotalFrame = movementTotalFrame;
    }

    public virtual void PositionGraduallyChanged(LogicalSoldier sender, int currentMovementFrame)
    {
        // currentMovementFrame counts down. With movementTotalFrame 10, frame 10 gives ratio 0
        // (the start), 4 gives 0.6, and 0 gives 1 (the end). The total must be nonzero, and
        // Mathf.Lerp clamps the ratio to 0..1.
        float aniamtionFinishRatio =  1.0f - ( (float)currentMovementFrame / (float)movementTotalFrame);
        currentPosition.x = Mathf.Lerp(currentStartPosition.x, currentEndPosition.x, aniamtionFinishRatio);
        currentPosition.y = Mathf.Lerp(currentStartPosition.y, currentEndPosition.y, aniamtionFinishRatio);
        currentPosition.z = Mathf.Lerp(currentStartPosition.z, currentEndPosition.z, aniamtionFinishRatio);
    }
	
	public virtual void PositionSuddenlyChanged(LogicalSoldier sender, HundredfoldIntPosition currentLogicalPosition)
    {
        // Jumps straight to the new position without interpolation.
        currentPosition = WICore.HundredfoldIntCoordToUnityCoord(currentLogicalPosition);
    }
	
	public virtual void DirectionChanged(LogicalSoldier sender, int spriteDirection, bool spriteFlip)
    {
        UpdateAnimDirction(spriteDirection, spriteFlip);
        // The flip is stored so that CurSpriteFlip readers can see it.
        CurSpriteFlip = spriteFlip;
    }

    void PlayOneSound(FMOD.Studio.EventInstance eventInstance, Vector3 position, float volume)
    {
        if (eventInstance != null)
        {
            // Position and volume are set before start, so the 3D sound begins at the soldier's
            // location.
            FMOD.Studio._3D_ATTRIBUTES _3dAttributes = FMOD.Studio.UnityUtil.to3DAttributes(position);
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.set3DAttributes(_3dAttributes));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.setVolume(volume));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.start());
        }
    }
}
