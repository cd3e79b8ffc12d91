using UnityEngine;

public class NonSynchronizableActor : MonoBehaviour
{
	protected int lastUpdatedLogicalFrame = 0;		// frame for client actor to update its status
    public HundredfoldIntPosition Location = new HundredfoldIntPosition();

    public ENonSynchronizableActorStatus ActorStatus;

    protected HundredfoldIntPosition referenceDirection = new HundredfoldIntPosition(1, 1, 0);

    /// <summary>
    /// Registration happens in Awake, so every live instance, including one added with AddComponent, is
    /// tracked by the manager from creation. Status starts as None, so the manager skips it until a
    /// status is set.
    /// </summary>
    public NonSynchronizableActor()
	{
	}

    protected virtual void Awake()
	{
        EAddNonSynchronizableActorResult addActorResult = NonSynchronizableActorManager.Instance.AddNonSynchronizableActor(this);		// register
        ActorStatus = ENonSynchronizableActorStatus.None;

        lastUpdatedLogicalFrame = LogicalWorld.Instance.FrameCount;
		if(addActorResult == EAddNonSynchronizableActorResult.AddedToDefaultList)
		{
			// here we make it -1 less so that newly added monster could get a direct response to this frame
			lastUpdatedLogicalFrame = lastUpdatedLogicalFrame - 1;
		}
	}
	public int LastUpdatedLogicalFrame { get { return lastUpdatedLogicalFrame; } }

	public virtual void Initialize(HundredfoldIntPosition location)
	{
        Location = location;
	}

	/// <summary>
	/// Both None and Destroyed count as invalid, so an actor that is not yet started or is already
	/// destroyed is never ticked.
	/// </summary>
	public bool IsValid()
	{
		if(ActorStatus == ENonSynchronizableActorStatus.None || ActorStatus == ENonSynchronizableActorStatus.Destroyed)
		{
			return false;
		}
		return true;
	}

    public virtual void Tick() {
    }

	public virtual void OnDestroy()
	{
		ActorStatus = ENonSynchronizableActorStatus.Destroyed;
	}

	public bool IsDestroyed()
	{
		return ActorStatus == ENonSynchronizableActorStatus.Destroyed;
	}

    //end of class
}
