/*
 * Drives a villager's sprite animation from state machine events. A status change maps to one of
 * the hashed animation IDs, and a direction change updates the blend direction and the carried
 * resource sprite. Movement events set CurrentPosition, which Update copies into the local
 * position every frame. A gradual move interpolates between the points set by
 * NextGradualMovementBegan, while a sudden move sets the position at once. TheVillager is set only
 * by EventActionStatusChanged, and the resource sprite lookup reads it.
 */
using UnityEngine;

public class VillagerAnimationController : AnimationController {
	protected Villager TheVillager;

	[HideInInspector]
	public Vector3				CurrentPosition			= new Vector3(-500, 0, -500);
	protected Vector3 			currentStartPosition;
	protected Vector3 			currentEndPosition;
	
	protected LogicalUnit 		logicalTargetUnit;
	protected Unit 				targetUnit;
			
	public 	SpriteRenderer 		transPortResourceSprite;	// 用于显示收获的资源(金、石头)
	public	Sprite[]			GoldResourceSprite;	
	public	Sprite[]			WoodResourceSprite;
	public	Sprite[]			StoneResourceSprite;
	public	Sprite[]			MetalResourceSprite;
	/// <summary>
	/// The sprite set chosen for the carried resource type, indexed by sprite direction.
	/// </summary>
	private Sprite[]			curResourceSprite;
	
	private int 				idleAnimationID;
	private int 				walkAnimationID;
	private int 				pushAnimationID;
	private int 				buildAnimationID;
	private int sowAnimationID;
	private int muckAnimationID;
	private int reapAnimationID;
		
	// Use this for initialization
	protected override void Awake () {
		base.Awake();
	}
	
	protected virtual void Update() {
		transform.localPosition = CurrentPosition;
	}

	/// <summary>
	/// Five blend directions running from (0,-1) through (1,0) to (0,1), all on the non-negative x
	/// side.
	/// </summary>
	protected override void InitBlendDirections(){
		dirctions.Add(new Vector2{x = 0f, y = -1f});
		dirctions.Add(new Vector2{x = 1f, y = -1f});
		dirctions.Add(new Vector2{x = 1f, y = 0f});
		dirctions.Add(new Vector2{x = 1f, y = 1f});
		dirctions.Add(new Vector2{x = 0f, y = 1f});
	}
	
	protected override void InitAnimationID()
	{
		base.InitAnimationID();
			
		// Animator.StringToHash turns each name into the integer ID that SetBool and
		// ChangeAnimation use.
		idleAnimationID = Animator.StringToHash("idle");
		walkAnimationID = Animator.StringToHash("walk");
		pushAnimationID = Animator.StringToHash("push");
		buildAnimationID = Animator.StringToHash("build");
		sowAnimationID = Animator.StringToHash("sow");
		muckAnimationID = Animator.StringToHash("muck");
		reapAnimationID = Animator.StringToHash("reap");
	}	

	/// <summary>
	/// Clears only the walk, push and idle bools; build, sow, muck and reap are not reset here.
	/// </summary>
	protected override void DisableAllAnimTriggers ()
	{
		anim.SetBool(walkAnimationID, false);
		anim.SetBool(pushAnimationID, false);
		anim.SetBool(idleAnimationID, false);
	}

	public virtual void SetTransformRotation(Quaternion rotation)
	{
		gameObject.transform.rotation = rotation;
	}
	
	// ---------------------------------- Delegates --------------------------------------------------
	public virtual void EventActionStatusChanged(Villager sender, 
	                                    EVillagerActionStatus fromStatus, 
	                                    EVillagerActionStatus toStatus)
	{
		// A status with no case keeps the current animation, but TheVillager is still updated
		// below.
		switch(toStatus)
        {
        case EVillagerActionStatus.Idle:
        case EVillagerActionStatus.WaitForTarget:           
              ChangeAnimation (idleAnimationID);
            break;
			
		case EVillagerActionStatus.Wander:
              ChangeAnimation(walkAnimationID);
            break;
			
		case EVillagerActionStatus.Transport:
			 ChangeAnimation(pushAnimationID);
			break;
			
		case EVillagerActionStatus.MoveToBuild:
            ChangeAnimation(walkAnimationID);
            break;
			
		case EVillagerActionStatus.Build:
			ChangeAnimation(buildAnimationID);
			break;
			
		case EVillagerActionStatus.ChangeBuildPos:
			ChangeAnimation(walkAnimationID);
			break;
			
		case EVillagerActionStatus.Standing:
			ChangeAnimation(idleAnimationID);
			break;
		case EVillagerActionStatus.MoveToReap:
			ChangeAnimation(walkAnimationID);
			break;
		case EVillagerActionStatus.Sow:
			ChangeAnimation(sowAnimationID);
			break;
		case EVillagerActionStatus.Muck:
			ChangeAnimation(muckAnimationID);
			break;
		case EVillagerActionStatus.Reap:
			ChangeAnimation(reapAnimationID);
			break;
		}
		
		// Stored on every status change; ChooseResourceSpirte reads its status and carried
		// resource type.
		TheVillager = sender;
	}
	
	public virtual void EventMatchEnd()
	{
		ChangeAnimation(idleAnimationID);
	}
	
	public virtual void NextGradualMovementBegan(Villager sender, 
	                                HundredfoldIntPosition logicalStartPosition, 
									HundredfoldIntPosition logicalEndPosition){
		// Stores the Unity-space endpoints that PositionGraduallyChanged interpolates between.
		currentStartPosition = WICore.HundredfoldIntCoordToUnityCoord(logicalStartPosition);
		currentEndPosition = WICore.HundredfoldIntCoordToUnityCoord(logicalEndPosition);
	}
	
	public virtual void PositionGraduallyChanged(Villager sender, 
                                        int currentMovementFrame, 
                                        int movementTotalFrame)
	{
		// The frame count runs down toward zero. With 10 total frames, frame 10 gives ratio 0 (the
		// start point), frame 4 gives 0.6 and frame 0 gives 1 (the end point).
		float ratio = 1.0f - (float)currentMovementFrame / (float)movementTotalFrame;
		CurrentPosition.x = Mathf.Lerp(currentStartPosition.x, currentEndPosition.x, ratio);
		CurrentPosition.y = Mathf.Lerp(currentStartPosition.y, currentEndPosition.y, ratio);
		CurrentPosition.z = Mathf.Lerp(currentStartPosition.z, currentEndPosition.z, ratio);
	}
	
	public virtual void PositionSuddenlyChanged(Villager sender, 
	                                    HundredfoldIntPosition currentLogicalPosition)
	{
		CurrentPosition = WICore.HundredfoldIntCoordToUnityCoord(currentLogicalPosition);
	}
	
	
	
	//因为每个矿承载的量不一样所以不同矿产出的金位置不同
	//修改Sprite顺序为上下左右(之前为左上右下)
	//修改原因:加速产金时View移动会导致控制Sprite显示的Direction改变
	//将方向改由Controller控制,因为在移动结束后会正确显示("不会导致移动改变方向")
	private void ChooseResourceSpirte(int spriteDir)
	{
        // Only a transporting villager changes its resource sprite, so direction changes in other
        // states leave it as it was.
        if (TheVillager.CurrentActionState.Status != EVillagerActionStatus.Transport)//8月12日BUG修改-分配DIR时机和Animation同步
            return;

		switch(TheVillager.transportedResourceType)
		{
			case EResourceType.Gold:
				curResourceSprite = GoldResourceSprite;
				break;
			case EResourceType.Wood:
				curResourceSprite = WoodResourceSprite;
				break;
			case EResourceType.Stone:
				curResourceSprite = StoneResourceSprite;
				break;
			case EResourceType.Metal:
				curResourceSprite = MetalResourceSprite;
				break;
			default:
				curResourceSprite = GoldResourceSprite; //8月12日BUG修复-如果资源未知使用金图片
                break;
		}
		// A direction index past the end of the chosen array leaves the current sprite unchanged.
		if( spriteDir < curResourceSprite.Length)
		{
			transPortResourceSprite.sprite = curResourceSprite[spriteDir];
		}
	}


	/// <summary>
	/// Updates the animator direction first, then the carried resource sprite for the same index.
	/// </summary>
	public virtual void DirectionChanged(Villager sender, int spriteDirection, bool spriteFlip)
	{
		UpdateAnimDirction(spriteDirection, spriteFlip);
		ChooseResourceSpirte(spriteDirection);
	}
}
