// Logical actor, the base class for all actors in logical world.

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Base of every logical actor. It owns the id, location, status and module lists, and it raises
/// the events the visual side listens to.
/// </summary>
public class LogicalActor : ILogicalVerifiable
{
    // Delegate handlers
    #region
	public delegate void DrawableDestroyHandler();
    public delegate void DrawableLocationChangedHandler();
    public delegate void MatchEndHandler();
    public delegate void SetDrawableActiveHandler(bool bActive);
    #endregion

    // Event objects
    #region
    public event DrawableDestroyHandler EventDrawableDestroy;  // This event notifies the visual world to destroy the associated drawable component.
    public event DrawableLocationChangedHandler EventDrawableLocationChanged;  // This event notifies the visual world that the actor's location has been changed.
    public event MatchEndHandler EventMatchEnd;
    public event SetDrawableActiveHandler EventSetDrawableActive;
    #endregion

    // Static variables
    #region
	private static int nextActorId = 0;
    #endregion

    // For RangeCheckType note: a soldier or a building
    public enum RangeCheckType
    {
        RCT_Soldier,
        RCT_Building,
        RCT_Trap,
        RCT_SoldierAndBuilding
    }

    // shouldTickInOperateMode represents whether to call Tick function of the Actor every frame while in operating mode
	protected bool shouldTickInOperateMode;

    // DisplayDebug
    private bool displayDebug;

	// Variables
	#region
	private int belong2MapID = -1;

    /// <summary>
    /// ActorId is a unique key for the logical actor.
    /// </summary>
    public readonly int ActorId;

    /// <summary>
    /// Current location of this actor.
    /// </summary>
    public HundredfoldIntPosition Location;

    /// <summary>
    /// Current status of this actor.
    /// </summary>
    private EActorStatus ActorStatus;

	// When IsAlwaysActive is true, the actor will be always active and it will never become inactive even if it cannot see or hear any enemies.
	private bool isAlwaysActive;

    // When IsIsolated is true, the actor will be always in an active state and will not search for targets, and not be searched as targets by others.
    private bool isIsolated;
    #endregion

    // Modules
	#region
    private List<LogicalModule> moduleList;
    private List<LogicalModule> defferdToRemoveList;
    private List<LogicalModule> pendingAddModuleList;
	#endregion

    #region
    /// <summary>
    /// This must equal the bytes GetFullVerificationData writes: five 4-byte ints, 20 in all. A
    /// derived class that writes more must add its own bytes here too.
    /// </summary>
    public virtual int GetFullVerificationDataSize()
    {
        int verificationDataSize = 0;

        // actorId
        verificationDataSize += 4;

        // actorStatus
        verificationDataSize += 4;

        // location.R
        verificationDataSize += 4;

        // location.S
        verificationDataSize += 4;

        // location.T
        verificationDataSize += 4;

        return verificationDataSize;
    }

    /// <summary>
    /// Write order is part of the verification format: id, status, then R, S, T. Reordering changes
    /// the data that is compared.
    /// </summary>
    public virtual void GetFullVerificationData(ref MemoryStream memoryStreamForVerificationData) 
	{
		// ActorId
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(ActorId), 0, 4);
		
		// ActorStatus
		memoryStreamForVerificationData.Write(BitConverter.GetBytes((int)ActorStatus), 0, 4);
		
		// Location (r, s, t)
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(Location.R), 0, 4);
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(Location.S), 0, 4);
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(Location.T), 0, 4);
    }

    public virtual void GetProtoBufVerificationData(ref msg.LogicalActorDetail actorDetail)
    {
        actorDetail.actor_id = ActorId;
        actorDetail.location = new msg.HundredfoldIntPosition();
        actorDetail.location.r = Location.R;
        actorDetail.location.s = Location.S;
        actorDetail.location.t = Location.T;
        actorDetail.actor_status = (int)ActorStatus;
    }
    #endregion

    /// <summary>
    /// True: this actor will tick even in operation mode, otherwise it won't.
    /// False by default, but derived types may change it at initialization.
    /// </summary>
    /// <value>
    /// true if should tick in operate mode; otherwise, false.
    /// </value>
    public bool ShouldTickInOperateMode
    {
        get { return shouldTickInOperateMode; }
        set { shouldTickInOperateMode = value; }
    }

    public int Belong2MapID
    {
        get { return belong2MapID; }
    }

    public bool IsAlwaysActive
    {
        get { return isAlwaysActive; }
        set { isAlwaysActive = value; }
    }

    public bool IsIsolated
    {
        get { return isIsolated; }
        set
        {
            // The drawable is toggled only on a real change, so setting the same value twice
            // raises no event. An isolated actor is hidden, and it is shown again when isolation
            // ends.
            if (isIsolated != value)
            {
                isIsolated = value;
                SetDrawableActive(!isIsolated);
            }
        }
    }

    public bool DisplayDebug
    {
        get { return displayDebug; }
        set { displayDebug = value; }
    }

    /// <summary>
    /// Override this method to return a concise description of this actor.
    /// </summary>
    /// <returns>
    /// A string that represents the current logical actor.
    /// </returns>
    public override string ToString()
    {
        // Find the actual derived type of this instance using runtime type checking.
        return string.Format("[LogicalActor({0}): ActorId={1}, ActorStatus={2}, Location={3}]",
            this.GetType().Name, ActorId, ActorStatus, Location);
    }

    /// <summary>
    /// Registering with LogicalWorld in the constructor means every actor, even one that is never
    /// initialized, is tracked. It also takes the map id that is current at construction.
    /// </summary>
    public LogicalActor()
	{
        ActorId = nextActorId++;

		belong2MapID = LogicalWorld.Instance.CurrentMapID;

        // Set the base class to register its Actor to LogicalWorld
		LogicalWorld.Instance.AddActor(this);

		// A new actor stays invalid for IsValid until something sets a live status.
		ActorStatus = EActorStatus.None;

		isIsolated = false;

		// The module lists are created lazily by the Create*Module methods. Every module path has
		// to allow moduleList being null.
		moduleList = null;

		displayDebug = false;
    }

    /// <summary>
    /// Initialize the logical actor.
    /// </summary>
    /// <param name="location">
    /// Initial location of this logical actor.
    /// </param>
    public virtual void Initialize(HundredfoldIntPosition location)
    {
        Location = location;
    }

	/// <summary>
	/// We don't want to update an actor when it is destroyed or inactive.
	/// </summary>
	/// <returns>
	/// True if this actor is valid, false if it is destroyed or inactive.
	/// </returns>
	public bool IsValid()
	{
		// If an actor is dying(destroyed) the actor is invalid.
        // If an actor is isolated by system we will keep it active forever, and enable actor again when it needs to work normally again.
        if (ActorStatus == EActorStatus.None ||
            ActorStatus == EActorStatus.Destroyed || 
            ActorStatus == EActorStatus.Inactive ||
            ActorStatus == EActorStatus.Dying ||
            IsIsolated == true)
        {
			return false;
		}

		return true;
	}

    /// <summary>
    /// Update the actor's status.
    /// </summary>
    public virtual void Tick()
    {
        WIProfiler.BeginSample("LogicalActor Tick");

        // Add pending modules
        if (pendingAddModuleList != null && pendingAddModuleList.Count > 0)
        {
            // Pending modules are merged only once moduleList exists. Duplicates are skipped so
            // the same module is never ticked twice.
            if (moduleList != null)
            {
                for (int index = 0; index < pendingAddModuleList.Count; ++index)
                {
                    LogicalModule pendingModule = pendingAddModuleList[index];

                    if (!moduleList.Contains(pendingModule))
                    {
                        moduleList.Add(pendingModule);
                    }
                }
                pendingAddModuleList.Clear();
            }
        }

        // Handle all update modules
        if (moduleList != null && moduleList.Count > 0)
        {
            // Only update modules are ticked here. Behavior modules stay in the list but are
            // driven from elsewhere, such as OnBeginBattle.
            for (int moduleIndex = 0; moduleIndex < moduleList.Count; ++moduleIndex)
            {
                LogicalModule module = moduleList[moduleIndex];

                // If a module has specified a frame number to be ticked...
                if (module is LogicalUpdateModule)
                {
                    LogicalUpdateModule updateModule = module as LogicalUpdateModule;
                    
                    if (updateModule.IsUpdateTimeEnd())
                    {
                        // Comment: Since on OnRemoved function of some module may result in the removal of other modules. 
                        //          So we use a defferd to remove list and remove the modules that we want to remove later.
                        defferdToRemoveList.Add(updateModule);
                    }
                    // Checks whether it is the time to call that module's Update method based on module's NextUpdateFrame property.
                    else if (LogicalWorld.Instance.FrameCount >= updateModule.NextCallFrameNum)
                    {
                        // Call the module's Update method.
                        ModuleSleepType sleepType = updateModule.Update();

                        // Determine if the module is going to sleep for the rest of actor's lifetime.
                        if (sleepType == ModuleSleepType.SleepType_Forever)
                        {
                            // Comment: Since on OnRemoved function of some module may result in the removal of other modules. 
                            //          So we use a defferd to remove list and remove the modules that we want to remove later.
                            defferdToRemoveList.Add(updateModule);
                        }
                    }
                }
            }

            // OnRemoved may queue more removals into the same list. The outer loop repeats until
            // nothing is left. The inner loop reads Count on each pass, so items added during it
            // are also handled.
            while (defferdToRemoveList.Count > 0)
            {
                for (int i = 0; i < defferdToRemoveList.Count; ++i)
                {
                    LogicalModule removeModule = defferdToRemoveList[i];

                    moduleList.Remove(removeModule);
                    removeModule.OnRemoved();
                }
                defferdToRemoveList.Clear();
            }
        }

        WIProfiler.EndSample();
    }

    /// <summary>
    /// Create an update module of given type.
    /// </summary>
    /// <param name="moduleType">
    /// A class type that derived from LogicalUpdateModule.
    /// </param>
    protected LogicalUpdateModule CreateUpdateModule(Type moduleType, LogicalActor inOwner, int inUpdateFrameNum)
    {
        // Check whether the passed in type is derived from LogicalUpdateModule
        if (moduleType.IsSubclassOf(typeof(LogicalUpdateModule)) == false)
        {
            return null;
        }

        // Create the module
        LogicalUpdateModule theModule = Activator.CreateInstance(moduleType, inOwner, inUpdateFrameNum) as LogicalUpdateModule;

        // Register that module
        if (theModule != null)
        {
            // All three lists are created together, so a non-null moduleList means the other two
            // exist as well.
            if (moduleList == null)
            {
                moduleList = new List<LogicalModule>();
                defferdToRemoveList = new List<LogicalModule>();
                pendingAddModuleList = new List<LogicalModule>();
            }

            pendingAddModuleList.Add(theModule);

            // Awake is set to the next frame because the module waits in the pending list until
            // the owner's next Tick merges it.
            theModule.SetAwakeFrame(LogicalWorld.Instance.FrameCount + 1);
        }

        return theModule;
    }

    /// <summary>
    /// Create a behavior module of given type.
    /// </summary>
    /// <param name="moduleType">
    /// A class type that derived from LogicalBehaviorModule.
    /// </param>
    protected LogicalBehaviorModule CreateBehaviorModule(Type moduleType, LogicalActor inOwner, bool addImmediately = false)
    {
        // Check whether the passed in type is derived from LogicalBehaviorModule
        if (moduleType.IsSubclassOf(typeof(LogicalBehaviorModule)) == false)
        {
            return null;
        }

        // Create the module
        LogicalBehaviorModule theModule = Activator.CreateInstance(moduleType, inOwner) as LogicalBehaviorModule;

        // Register that module
        if (theModule != null)
        {
            if (moduleList == null)
            {
                moduleList = new List<LogicalModule>();
                defferdToRemoveList = new List<LogicalModule>();
                pendingAddModuleList = new List<LogicalModule>();
            }

            // addImmediately skips the pending step, so the module is in moduleList right away,
            // for example so that FindModule can see it in the same frame.
            if (!addImmediately)
            {
                pendingAddModuleList.Add(theModule);
            }
            else
            {
                moduleList.Add(theModule);
            }
        }

        return theModule;
    }

    protected LogicalModule FindModule(Type moduleType)
    {
        if (moduleList == null || moduleList.Count == 0)
        {
            return null;
        }

        LogicalModule theModule = null;
        for (int i = 0; i < moduleList.Count; ++i)
        {
            LogicalModule curModule = moduleList[i];
            // The match is on the exact type, so a module of a derived type is not found by asking
            // for its base type.
            if (curModule.GetType() == moduleType)
            {
                theModule = curModule;
                break;
            }
        }
        return theModule;
    }

    protected LogicalModule FindModule(Predicate<LogicalModule> inMatch)
    {
        if (moduleList == null || moduleList.Count == 0)
        {
            return null;
        }

        for (int i = 0; i < moduleList.Count; ++i)
        {
            LogicalModule curModule = moduleList[i];
            if (inMatch(curModule))
            {
                return curModule;
            }
        }
        return null;
    }

    protected void RemoveMoudle(LogicalModule inModule)
    {
        if (moduleList == null || moduleList.Count == 0)
        {
            return;
        }

        // Removes the module directly, without calling OnRemoved and without using the deferred
        // list.
        moduleList.Remove(inModule);
    }

    public void SetActorStatus(EActorStatus inStatus)
    {
        ActorStatus = inStatus;
    }

    public EActorStatus GetActorStatus()
    {
        return ActorStatus;
    }

    /// <summary>
    /// On means we want to destroy this actor, we should begin cleanup tasks
    /// and avoid being searched and shot or tracked or interact with others.
    /// </summary>
    public virtual void OnDying()
    {
        SetActorStatus(EActorStatus.Dying);
    }

    public virtual void OnMatchEnd()
    {
        if (EventMatchEnd != null)
        {
            EventMatchEnd();
        }
    }

    /// <summary>
    /// Gives every registered behavior module the battle-start signal. Modules still pending are
    /// not notified.
    /// </summary>
    public virtual void OnBeginBattle()
    {
        if (moduleList != null && moduleList.Count > 0)
        {
            for (int moduleIndex = 0; moduleIndex < moduleList.Count; ++moduleIndex)
            {
                LogicalModule module = moduleList[moduleIndex];

                if (module is LogicalBehaviorModule)
                {
                    LogicalBehaviorModule behaviorModule = module as LogicalBehaviorModule;
                    behaviorModule.OnBeginBattle();
                }
            }
        }
    }

	/// <summary>
	/// Destroy this actor.
	/// </summary>
	public virtual void Destroy()
	{
		ActorStatus = EActorStatus.Destroyed;

		DestroyDrawable();
	}

    public void DestroyDrawable()
    {
        if (EventDrawableDestroy != null)
        {
            EventDrawableDestroy();
        }
    }
	
    public bool IsDestroyed()
    {
        return ActorStatus == EActorStatus.Destroyed;
    }

    public bool IsDying()
    {
        return ActorStatus == EActorStatus.Dying;
    }

    public static void ResetNextActorId()
    {
        nextActorId = 0;
    }

    protected virtual void OnLocationChanged()
    {
        if (EventDrawableLocationChanged != null)
        {
            EventDrawableLocationChanged();
        }
    }

    public void SetDrawableActive(bool bActive)
    {
        if (EventSetDrawableActive != null)
        {
            EventSetDrawableActive(bActive);
        }
    }
}
