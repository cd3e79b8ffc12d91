/*
 * Keeps one shared registry of actors that live outside the synchronized logic, and drives them
 * once per Update. Actors register themselves from Awake through AddNonSynchronizableActor, and
 * villagers also go into a separate list that the building and match handlers walk. Each Update
 * ticks the valid actors, then moves actors registered during that tick into the main list, then
 * removes and destroys the actors queued by DestroyNonSynchronizableActor. Removal is therefore
 * two-phase: the status flips to Destroyed at once, and removal from the list waits for the end of
 * the next Update. The building callbacks retarget builder and reaper villagers, and the
 * match-status event hides villagers during battle.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class NonSynchronizableActorManager : WISubsystem
{
    /// <summary>
    /// Eagerly created singleton; the private constructor keeps it the only instance.
    /// </summary>
    public static readonly NonSynchronizableActorManager Instance = new NonSynchronizableActorManager();

    private NonSynchronizableActorManager() {
    }

    /// <summary>
    /// Main tick list. Entries are appended in order and leave only through
    /// InternalRemoveNonSynchronizableActor.
    /// </summary>
    private List<NonSynchronizableActor> nonSynchronizableActorList = new List<NonSynchronizableActor>();
    /// <summary>
    /// Filled by DestroyNonSynchronizableActor and emptied at the end of each Update.
    /// </summary>
    private List<NonSynchronizableActor> nonSynchronizableActorsDeferredToRemoveList = new List<NonSynchronizableActor>();
    /// <summary>
    /// Holds actors registered while Update is ticking, so they join the main list only after the
    /// loop and get their first Tick on the next Update.
    /// </summary>
    private List<NonSynchronizableActor> nonSynchronizableActorsPendingToAddList = new List<NonSynchronizableActor>();

    private List<Villager> villagerList = new List<Villager>();
    public List<Villager> VillagerList { get { return villagerList; } }

    /// <summary>
    /// True only inside the tick loop; AddNonSynchronizableActor reads it to choose between the
    /// main list and the pending list.
    /// </summary>
    private bool IsDuringNonSynchronizableActorListTicking = false;
    /// <summary>
    /// True only while the deferred removal loop runs; DestroyNonSynchronizableActor uses it just
    /// to log a warning.
    /// </summary>
    private bool IsDuringNonSynchronizableActorDeferredRemoval = false;

	public GameObject villagerPrefab;

    public override void Init()
    {
        IsDuringNonSynchronizableActorListTicking = false;

        // Removing before adding keeps the handler subscribed once, even if Init runs more than
        // once.
        LogicalGame.EventMatchStatusChanged -= EventMatchStatusChanged;
        LogicalGame.EventMatchStatusChanged += EventMatchStatusChanged;
    }

    public override void Update()
    {
        IsDuringNonSynchronizableActorListTicking = true;

        for(int i = 0; i < nonSynchronizableActorList.Count; i++)
        {
            NonSynchronizableActor tempActor = nonSynchronizableActorList[i];
            // Actors still at status None, as set in their Awake, or already Destroyed are skipped
            // but stay in the list.
            if ( !tempActor.IsValid() )
            {
                continue;
            }
            tempActor.Tick();
        }

        IsDuringNonSynchronizableActorListTicking = false;

        // from pending list to monster list
        if ( nonSynchronizableActorsPendingToAddList.Count > 0 )
        {
            // Because the merge comes after the loop, an actor created by another actor's Tick is
            // not ticked in the same frame. Its Awake got AddedToPendingList, so it kept its frame
            // counter unchanged.
            for ( int i = 0; i < nonSynchronizableActorsPendingToAddList.Count; i++ )
            {
                NonSynchronizableActor tempActor = nonSynchronizableActorsPendingToAddList[i];
                nonSynchronizableActorList.Add( tempActor );
            }
            nonSynchronizableActorsPendingToAddList.Clear();
        }

        IsDuringNonSynchronizableActorDeferredRemoval = true;
        // Count is read on each pass, so an actor queued by DestroyNonSynchronizableActor during
        // this loop is still removed in the same pass, before Clear.
        for ( int i = 0; i < nonSynchronizableActorsDeferredToRemoveList.Count; i++ )
        {
            NonSynchronizableActor tempActor = nonSynchronizableActorsDeferredToRemoveList[i];
            // Unity's overloaded == also treats an already destroyed component as null, so such
            // entries are skipped here.
            if ( tempActor != null )
            {
                InternalRemoveNonSynchronizableActor( tempActor );
                GameObject.Destroy( tempActor.gameObject );
            }
        }
        nonSynchronizableActorsDeferredToRemoveList.Clear();
        IsDuringNonSynchronizableActorDeferredRemoval = false;
    }

    public override void Reset()
    {
        // Each villager is only queued for destruction here; removal from the main list and
        // GameObject.Destroy happen in the next Update, while VillagerList is cleared at once.
        for(int i = 0; i < VillagerList.Count; i++)
        {
            Villager tempActor = VillagerList[i];
            Instance.DestroyNonSynchronizableActor(tempActor);
        }
        VillagerList.Clear();

        // Pairs with the subscription made in Init.
        LogicalGame.EventMatchStatusChanged -= EventMatchStatusChanged;
    }

	/// <summary>
	/// Returns AddedToDefaultList, AddedToPendingList, or NotAdded for null;
	/// NonSynchronizableActor.Awake uses the result to decide whether to back-date its last updated
	/// frame by one. There is no duplicate check, so registering the same actor twice lists it
	/// twice.
	/// </summary>
	public EAddNonSynchronizableActorResult AddNonSynchronizableActor( NonSynchronizableActor actor )
	{
        if ( actor != null )
        {
            // Villagers go into villagerList immediately, even when the actor itself waits in the
            // pending list, so the villager handlers see it before its first Tick.
            if ( actor is Villager )
            {
                villagerList.Add( actor as Villager );
            }
            if ( IsDuringNonSynchronizableActorListTicking )
            {
                nonSynchronizableActorsPendingToAddList.Add( actor );
                return EAddNonSynchronizableActorResult.AddedToPendingList;
            }
            else
            {
                nonSynchronizableActorList.Add( actor );
                return EAddNonSynchronizableActorResult.AddedToDefaultList;
            }
        }
        else
        {
            return EAddNonSynchronizableActorResult.NotAdded;
        }
	}

	/// <summary>
	/// Called only from the deferred removal loop in Update. List.Remove drops only the first
	/// matching entry.
	/// </summary>
	private void InternalRemoveNonSynchronizableActor( NonSynchronizableActor actor )
	{
		if ( actor != null )
		{
            if ( actor is Villager )
            {
                villagerList.Remove( actor as Villager );
            }
            nonSynchronizableActorList.Remove( actor );
		}
	}

	/// <summary>
	/// A null or already destroyed actor returns early, so repeated calls queue an actor only once.
	/// OnDestroy sets the status to Destroyed at once, which makes IsValid false, so the actor is
	/// skipped by any tick that runs before the deferred removal.
	/// </summary>
	public void DestroyNonSynchronizableActor( NonSynchronizableActor actor )
	{
        // The warning is only a log; the actor is still queued, and the running removal loop picks
        // it up in the same pass.
        if ( IsDuringNonSynchronizableActorDeferredRemoval )
        {
            WICore.InternalLog( "Warning: DestroyNonSynchronizableActor " + actor + " during deferered remove actor" );
        }

        if ( actor == null || actor.IsDestroyed() )
        {
            return;
        }
        actor.OnDestroy();
        nonSynchronizableActorsDeferredToRemoveList.Add( actor );
	}

    /// <summary>
    /// Ignored in Defence games and for a null unit. A moved unit in Operate mode retargets
    /// builders and reapers, and a starting build or upgrade points builders at the unit. Any other
    /// call sends the building villagers idle and may spawn a reaper.
    /// </summary>
    public void ResponseOnBuildingOperate(bool isBeginCreatingOrUpgradingOperate, LogicalUnit operateBuildingUnit, Building operateBuilding = null, bool isUnitMoved = false, bool isBuildingStop = false)
    {
        if (LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
        {
            return;
        }

        if (operateBuildingUnit == null)
        {
            return;
        }

        // When a unit is moved outside Operate mode, this branch is skipped and the call falls
        // through to the other two branches.
        if (isUnitMoved && LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
        {
            //移动建筑无法建造 或者 升级
            if (operateBuildingUnit.InBuildingProcess() || operateBuildingUnit.InUpgradingProcess())
            {
                // Passing true sets hasBuildTargetMoved on each builder that gets the target.
                SetVillagersBuidTarget(operateBuildingUnit, true);
            }

            //移动农田，改变农民的timer
            if (operateBuildingUnit.data == 1000001)
            {
                for (int i = 0; i < VillagerList.Count; i++)
                {
                    Villager tempVillager = VillagerList[i];

                    // Villagers busy at the old position go back to MoveToReap, while those
                    // already walking only recompute their route to the new location.
                    if (tempVillager.CurrentActionState.Status == EVillagerActionStatus.Muck
                        || tempVillager.CurrentActionState.Status == EVillagerActionStatus.Sow
                        || tempVillager.CurrentActionState.Status == EVillagerActionStatus.Reap)
                    {
                        tempVillager.SwitchActionStatus(EVillagerActionStatus.MoveToReap);
                    }
                    else if (tempVillager.CurrentActionState.Status == EVillagerActionStatus.MoveToReap)
                    {
                        tempVillager.SetMovementRouteToTarget();
                    }
                }
            }

        }
        else if (isBeginCreatingOrUpgradingOperate == true)
        {
            SetVillagersBuidTarget(operateBuildingUnit); 
        }
        else
        {
          
            // A new reaper is spawned only when the unit with data 1000001 finishes at level 1
            // without being stopped. It starts at the main base, facing
            // CameraController.cameraRot, and uses villagerPrefab, which InstantiateVillager
            // stores.
            if (operateBuildingUnit.data == 1000001 && isBuildingStop == false 
                && operateBuildingUnit.lvl == 1)
            {
                GameObject reapGO = NonSynchronizableActorManager.InstantiateNonSynchronizableActor(villagerPrefab, typeof(ReaperVillager), LogicalWorld.Instance.Game.MainBase.Location, CameraController.cameraRot, EVillagerActionStatus.MoveToReap);
                // The factory's ReaperVillager branch skips InitStatus, so both targets are set
                // here first and InitStatus runs last, with them in place.
                ReaperVillager reaperVillager = reapGO.GetComponent<ReaperVillager>();
                reaperVillager.moveTarget = operateBuildingUnit;
                reaperVillager.reapBuilding = operateBuilding;
                reaperVillager.InitStatus(EVillagerActionStatus.MoveToReap);
            }
            // Runs for every call that is neither a move nor a begin, including the one that just
            // spawned a reaper.
            SetVillagersBuidTarget(null);
        }
    }

    /// <summary>
    /// Units with data 1000015 or 1000017 are ignored. A non-null target goes to every
    /// BuildVillager not in Transport, whatever its status. Null clears the target only for
    /// builders in MoveToBuild, Build or ChangeBuildPos and switches them to Idle. Villagers that
    /// are not BuildVillager are left unchanged.
    /// </summary>
    public void SetVillagersBuidTarget(LogicalUnit targetUnit, bool targetMoved = false)
    {
        if (targetUnit != null)
        {
            if (targetUnit.data == 1000015 || targetUnit.data == 1000017)
            {
                return;
            }
        }

        if (targetUnit != null)
        {
            for (int i = 0; i < VillagerList.Count; i++)
            {
                Villager tempVillager = VillagerList[i];

                if (tempVillager.CurrentActionState.Status != EVillagerActionStatus.Transport)
                {
                    BuildVillager buildVillager = tempVillager as BuildVillager;
                    if (buildVillager != null)
                    {
                        buildVillager.moveTarget = targetUnit;
                        buildVillager.hasBuildTargetMoved = targetMoved;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < VillagerList.Count; i++)
            {
                Villager tempVillager = VillagerList[i];

                if (tempVillager.CurrentActionState.Status == EVillagerActionStatus.MoveToBuild ||
                    tempVillager.CurrentActionState.Status == EVillagerActionStatus.Build ||
                    tempVillager.CurrentActionState.Status == EVillagerActionStatus.ChangeBuildPos)
                {
                    BuildVillager buildVillager = tempVillager as BuildVillager;
                    if (buildVillager != null)
                    {
                        buildVillager.moveTarget = null;
                        tempVillager.SwitchActionStatus(EVillagerActionStatus.Idle);
                        
                    }
                }

            }
        }
    }


    /// <summary>
    /// Only the first reaper whose reapBuilding matches is notified, because of the break; a second
    /// reaper on the same building gets nothing.
    /// </summary>
    public void OnBuildingStateChanged(Building changedBuilding, ECollectBuildingResourceState resourceState)
    {
        for (int i = 0; i < VillagerList.Count; i++)
        {
            Villager tempVillager = VillagerList[i];

            ReaperVillager reaperVillager = tempVillager as ReaperVillager;

            if (reaperVillager != null && reaperVillager.reapBuilding == changedBuilding)
            {
                reaperVillager.OnStateChanged(resourceState);
                break;
            }

        }
    }

    /// <summary>
    /// Villagers are hidden in BeforeBattle and InBattle and shown for every other status. Only
    /// actors in VillagerList are affected.
    /// </summary>
    public void EventMatchStatusChanged(EMatchStatus status)
    {
        bool isNormalStatus = (status != EMatchStatus.BeforeBattle && status != EMatchStatus.InBattle);
        for ( int i = 0; i < VillagerList.Count; i++ )
        {
            Villager tempActor = VillagerList[i];
            tempActor.gameObject.SetActive( isNormalStatus );
        }
    }

	/// <summary>
	/// Instantiate runs first; AddComponent then triggers the actor's Awake, which registers it
	/// with the manager before Initialize sets its location. Types are matched exactly. Villager
	/// and BuildVillager get InitStatus(initialStatus). ReaperVillager and any other type,
	/// including other Villager subclasses, only get Initialize, so their callers must set the
	/// status themselves.
	/// </summary>
	public static GameObject InstantiateNonSynchronizableActor(GameObject prefab, System.Type actorType, HundredfoldIntPosition position, Quaternion rotation, EVillagerActionStatus initialStatus)
	{
		GameObject go = Object.Instantiate(prefab, WICore.HundredfoldIntCoordToUnityCoord(position), rotation) as GameObject;
		
		if ( actorType == typeof( Villager ) )
		{
			Villager actor = go.AddComponent(actorType) as Villager;
			actor.Initialize( position );
			actor.InitStatus( initialStatus );
        }
		else if (actorType == typeof(ReaperVillager))
		{
			ReaperVillager actor = go.AddComponent(actorType) as ReaperVillager;
			actor.Initialize(position);
		}
		else if ( actorType == typeof( BuildVillager ) )
		{
			BuildVillager actor = go.AddComponent(actorType) as BuildVillager;
			actor.Initialize( position );
			actor.InitStatus( initialStatus );
		}
		else
		{
			NonSynchronizableActor actor = go.AddComponent(actorType) as NonSynchronizableActor;
			actor.Initialize( position );
		}
		
		return go;
	}

	/// <summary>
	/// Stores the prefab as villagerPrefab, which ResponseOnBuildingOperate later uses when it
	/// spawns reapers.
	/// </summary>
	public static GameObject InstantiateVillager(GameObject prefab, HundredfoldIntPosition position, Quaternion rotation, EVillagerActionStatus initialStatus, System.Type actorType)
	{
		Instance.villagerPrefab = prefab;
		GameObject villager = InstantiateNonSynchronizableActor(prefab, actorType, position, rotation, initialStatus);
		return villager;
	}
}
