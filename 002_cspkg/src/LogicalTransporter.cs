/*
 * Keeps a transporter's troop record in step with a soldier group, carries that group along as the
 * transporter moves, and works out where the transporter lands. Movement is a frame countdown:
 * callers set the start and end positions and the total frame count, then call
 * OnNextGradualMovementBegan. After that, Tick advances Location by linear interpolation each
 * frame and raises the landed event once the countdown is used up. In Operate mode, SetToopInfo
 * either rebuilds the group at once or sets shouldCheckProduceTroop so that Tick adds soldiers one
 * at a time. CalcLandedPoint, CanDeploy and GetLandingLine place a transporter on a landing line
 * without crowding the others.
 */
using System;
using System.Collections.Generic;

public class LogicalTransporter : LogicalBuilding
{
	/// <summary>
	/// Starts as an empty record of type None, so CheckProduceTroop does nothing until SetToopInfo
	/// replaces it. SetToopInfo compares new values against this record to skip updates that change
	/// nothing.
	/// </summary>
	protected LogicalTroopData troopData = new LogicalTroopData (EUnitTypeID.None, 0, 0, false, 0, 0, 0);
	
	/// <summary>
	/// Index into LogicalWorld.Instance.Game.LogicalSoldierGroups, with -1 meaning no group yet.
	/// CheckProduceTroop and SetToopInfo set it to the list's Count when they create a group.
	/// GetGatePointOffset and GetSoldierFormationStartPointOffset index the list with it directly,
	/// so it must be set before they are called.
	/// </summary>
	public int SoldierGroupIndex = -1;
	/// <summary>
	/// Written into the verification data, looked up in DataManager by NotifyTroopDataChanged, and
	/// cast to byte for each soldier's BelongedTransporterIndex.
	/// </summary>
	private int transporterIndex;
	
	/// <summary>
	/// Raised at the end of SetToopInfo whenever the stored troop data was replaced.
	/// </summary>
	public event TroopInfoChangedHandler OnTroopInfoChanged;
	
	/// <summary>
	/// Passed to PositionSuddenlyChanged subscribers together with Location.
	/// </summary>
	public vector LocalRotation = new vector ();

	public HundredfoldIntPosition LandedPosition = new HundredfoldIntPosition();
	public HundredfoldIntPosition GatePointPosition = new HundredfoldIntPosition();
	// Landed-position caused by position offset
	public HundredfoldIntPosition SelfLandedPosition = new HundredfoldIntPosition();
	
	/// <summary>
	/// Width plus padding gives the minimum spacing in CanDeploy: (150 + 30)^2 = 32400 squared
	/// units. The padding is also the step size of the fallback search in CalcLandedPoint.
	/// </summary>
	public int transporterWidth = 150;
	public int transporterHeight = 100;
	public int transporterWidthPadding = 30;
	// Also to denote padding from LandedPosition
	public int transporterTopPadding = 200;

	// FromGridNum denotes distance from gate-point-position towards LandedPosition
	public int heroLandingFromGridNum = 5;
	/// <summary>
	/// CalcLandedFromPoint multiplies these by 100, so a soldier transporter steps 1000 units off
	/// its landed point and a hero transporter steps 500.
	/// </summary>
	public int soldierLandingFromGridNum = 10;

	#region event
	public event PositionSuddenlyChangedHandler PositionSuddenlyChanged;
	public event NextGradualMovementBeganHandler NextGradualMovementBegan;
	public event PositionGraduallyChangedHandler PositionGraduallyChanged;
	/// <summary>
	/// Static, so one subscriber list serves every transporter; the sender argument tells them
	/// apart.
	/// </summary>
	public static event LogicalTransportLandedHandler LogicalTransportLanded;
	
	public event StatusChangedHandler EventStatusChanged;
	public event StartAttackInMatchHandler EventStartAttackInMatch;
	
	// 当整个运输舰的 transporterStatus 改变时触发
	public void OnStatusChanged(LogicalTransporterStatus status)
	{
		// Checked for null because invoking an event that has no subscribers throws.
		if (EventStatusChanged != null)
			EventStatusChanged(status);
	}
	
	public void OnStartAttackInMatch()
	{
		if (EventStartAttackInMatch != null)
			EventStartAttackInMatch();
	}
	
	#endregion event
	
	public LogicalTransporter(EUnitTypeID inTypeID) : base(inTypeID)
	{
		curDebarkationSoldier = null;
	}

	#region validation
	/// <summary>
	/// Must equal the number of bytes that GetFullVerificationData appends. That is the base size
	/// plus 15 ints: the index, four positions of three ints each, and two frame counters, which
	/// makes 60 bytes.
	/// </summary>
	public override int GetFullVerificationDataSize()
	{
		int size = 0;
		
		size += base.GetFullVerificationDataSize();
		
		size += sizeof(int);		// transporterIndex
		
		size += sizeof(int);		// LandedPosition.R
		size += sizeof(int);		// LandedPosition.S
		size += sizeof(int);		// LandedPosition.T
		
		size += sizeof(int);		// GatePointPosition.R
		size += sizeof(int);		// GatePointPosition.S
		size += sizeof(int);		// GatePointPosition.T
		
		size += sizeof(int);		// CurrentLogicalStartPosition.R
		size += sizeof(int);		// CurrentLogicalStartPosition.S
		size += sizeof(int);		// CurrentLogicalStartPosition.T
		
		size += sizeof(int);		// CurrentLogicalEndPosition.R
		size += sizeof(int);		// CurrentLogicalEndPosition.S
		size += sizeof(int);		// CurrentLogicalEndPosition.T
		
		size += sizeof(int);		// currentMovementFrame
		size += sizeof(int);		// currentMovementTotalFrame
		
		return size;
	}
	
	/// <summary>
	/// Appends fields in the same order that GetFullVerificationDataSize counts them. BitConverter
	/// uses the machine's byte order, so the bytes depend on the platform's endianness.
	/// </summary>
	public override void GetFullVerificationData(ref System.IO.MemoryStream memoryStreamForVerificationData)
	{
		base.GetFullVerificationData(ref memoryStreamForVerificationData);

		memoryStreamForVerificationData.Write(BitConverter.GetBytes(transporterIndex), 0, sizeof(int));
		
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(LandedPosition.R), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(LandedPosition.S), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(LandedPosition.T), 0, sizeof(int));
		
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(GatePointPosition.R), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(GatePointPosition.S), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(GatePointPosition.T), 0, sizeof(int));
		
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.CurrentLogicalStartPosition.R), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.CurrentLogicalStartPosition.S), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.CurrentLogicalStartPosition.T), 0, sizeof(int));
		
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.CurrentLogicalEndPosition.R), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.CurrentLogicalEndPosition.S), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.CurrentLogicalEndPosition.T), 0, sizeof(int));

		memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.CurrentMovementFrame), 0, sizeof(int));
		memoryStreamForVerificationData.Write(BitConverter.GetBytes(this.CurrentMovementTotalFrame), 0, sizeof(int));
	}
	#endregion validation
	
	#region curPositionPoint management
	public HundredfoldIntPosition CurrentLogicalStartPosition
	{
		get{return this.currentLogicalStartPosition;}
		set{this.currentLogicalStartPosition = value;}
	}
	
	public HundredfoldIntPosition CurrentLogicalEndPosition
	{
		get{return this.currentLogicalEndPosition;}
		set{this.currentLogicalEndPosition = value;}
	}
	
	/// <summary>
	/// The live position is the building's Location, which ProcessCurrentMovement overwrites on
	/// every moving tick.
	/// </summary>
	public HundredfoldIntPosition CurrentLogicalPosition
	{
		get{return this.Location;}
	}
	
	// remaining frames to arrive the destination
	// [currentMovementFrame, 0)
	public int CurrentMovementFrame
	{
		get{return this.currentMovementFrame;}
		set{this.currentMovementFrame = value;}
	}

	// range [2, X], horizontal movement has 2 frames, X > 2, vertical movement has X frames, this value depends on the delta z between start_position and end_position
	public int CurrentMovementTotalFrame
	{
		get{return this.currentMovementTotalFrame;}
		set{this.currentMovementTotalFrame = value;}
	}
	#endregion curPositionPoint management
	
	public int TransporterIndex
	{
		get{return this.transporterIndex;}
		set{this.transporterIndex = value;}
	}

	public LogicalSoldier CurDebarkationSoldier
	{
		get{return this.curDebarkationSoldier;}
		set{this.curDebarkationSoldier = value;}
	}
	
	public int CurDebarkationSoldierNum
	{
		get{return this.curDebarkationSoldierNum;}
		set{this.curDebarkationSoldierNum = value;}
	}
	
	// current status
	public LogicalTransporterStatus transporterStatus;

	protected HundredfoldIntPosition currentLogicalStartPosition;
	protected HundredfoldIntPosition currentLogicalEndPosition;
	protected int currentMovementFrame;
	protected int currentMovementTotalFrame;
	protected LogicalSoldier curDebarkationSoldier;
	protected int curDebarkationSoldierNum;
	/// <summary>
	/// True from OnNextGradualMovementBegan until ProcessMovement sees the countdown at zero.
	/// </summary>
	private bool isMoving;
	protected int moveForwardAngle;
	protected vector moveForwardDir;
	/// <summary>
	/// While true, Tick calls CheckProduceTroop at spaced intervals. lastCheckProduceTroopFrame
	/// holds the frame of the last call.
	/// </summary>
	protected bool shouldCheckProduceTroop;
	protected int lastCheckProduceTroopFrame;

	public LogicalTroopData TroopData {
		get {
			return this.troopData;
		}
	}
	
	public override string ToString()
	{
		return string.Format(
						"[LogicalTransporter({0}): ActorId={1}, ActorStatus={2}, Location={3}, LandedPosition={4}, GatePointPosition={5},"
						+ " CurrentLogicalStartPosition={6}, CurrentLogicalEndPosition={7}, CurrentMovementFrame={8}, CurrentMovementTotalFrame={9}]"
			, GetType().Name, ActorId, GetActorStatus(), Location, LandedPosition, GatePointPosition
				,CurrentLogicalStartPosition, CurrentLogicalEndPosition, CurrentMovementFrame, CurrentMovementTotalFrame);
	}
	
	public delegate void LogicalTransportLandedHandler(LogicalTransporter sender, int SoldierGroupIndex);
	public delegate void NextGradualMovementBeganHandler(LogicalTransporter sender, HundredfoldIntPosition logicalStartPosition ,HundredfoldIntPosition logicalEndPosition, int movementTotalFrame);
	public delegate void PositionGraduallyChangedHandler(LogicalTransporter sender, int currentMovementFrame);
	public delegate void PositionSuddenlyChangedHandler(LogicalTransporter sender, HundredfoldIntPosition currentLogicalPosition, vector localRotation);
	public delegate void StartAttackInMatchHandler();
	public delegate void StatusChangedHandler(LogicalTransporterStatus status);
	public delegate void TroopInfoChangedHandler();
	/// <summary>
	/// Transporters are excluded from the end-of-game explosion.
	/// </summary>
	public override bool CanExplodeWhenGameFinished()
	{
		return false;
	}
	
	/// <summary>
	/// Runs the base tick first, then movement, then the spaced production check in Operate mode.
	/// </summary>
	public override void Tick()
	{		
		base.Tick();
		
		WIProfiler.BeginSample("LogicalTransporter Tick");

		ProcessMovement();

		WIProfiler.EndSample();
		
		if(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate && shouldCheckProduceTroop)
		{
			// The gap must exceed 30 frames. After a check at frame 100, the next one runs at
			// frame 131.
			if(LogicalWorld.Instance.FrameCount - lastCheckProduceTroopFrame > 30){
				CheckProduceTroop();
				lastCheckProduceTroopFrame = LogicalWorld.Instance.FrameCount;
				// When CheckProduceTroop clears the flag, because the group is full or there is
				// nothing to produce, the soldiers get their final animation state.
				if(!shouldCheckProduceTroop) {
					SwitchSoldierState ();
				}
			}
		}
	}

	// angle value: [0, 360)
	// 左上方: -90
	// 左下方: 180
	// 右上方: 0
	// 右下方: 90
	public int MoveForwardAngle
	{
		get {return moveForwardAngle;}
		set {moveForwardAngle = value;}
	}

	public vector MoveForwardDir
	{
		get {return moveForwardDir;}
		set {moveForwardDir = value;}
	}
	
	/// <summary>
	/// Without ShouldTickInOperateMode, Tick would not drive production in Operate mode. Pulling
	/// the troop data here builds the soldiers when the transporter is created.
	/// </summary>
	public override void Initialize(byte teamNum)
	{
		base.Initialize(teamNum);
		
		this.ShouldTickInOperateMode = true;
		if(LogicalWorld.Instance.Game.IsOperate())
			NotifyTroopDataChanged();
	}

	/// <summary>
	/// The landing check runs before the move, so landing fires one tick after the endpoint is
	/// reached. With a total of 2: tick 1 moves halfway, tick 2 reaches the end with the frame at
	/// 0, and tick 3 raises the landed event.
	/// </summary>
	private void ProcessMovement()
	{
		if(this.isMoving && CurrentMovementFrame <= 0)
		{
			// stop processing movement
			isMoving = false;
			
			// trigger next start movement
			OnLogicalTransportLanded();
		}
		
		if(this.isMoving && CurrentMovementFrame > 0)
		{
			// process current movement
			ProcessCurrentMovement();
		}
	}

	/// <summary>
	/// Decrementing first makes the progress (total - frame) run from 1 to total, so the final step
	/// lands exactly on currentLogicalEndPosition.
	/// </summary>
	private void ProcessCurrentMovement()
	{
		currentMovementFrame--;
		// reset the current position
		this.Location = LogicalCore.Lerp(this.currentLogicalStartPosition, this.currentLogicalEndPosition, this.currentMovementTotalFrame - this.currentMovementFrame, this.currentMovementTotalFrame);
		
		OnPositionGraduallyChanged();

		UpdateSoldierPosition();
	}

	/// <summary>
	/// Puts each soldier of the group at its formation slot around the current Location and turns
	/// it toward its DebarkationPosition. Tanks also turn their turret along moveForwardDir. The
	/// formation slot is the soldier's position in the group list.
	/// </summary>
	public void UpdateSoldierPosition() {
		if (SoldierGroupIndex >= 0 && LogicalWorld.Instance.Game.LogicalSoldierGroups.Count > 0) {
			List<LogicalSoldier> sList = LogicalWorld.Instance.Game.LogicalSoldierGroups [SoldierGroupIndex].LogicalSoldierGroup;
			int index = 0;
			for (int i = 0; i < sList.Count; i++) {
				LogicalSoldier soldier = sList [i];

				// Passing false makes the offset follow moveForwardAngle, unlike SetToopInfo,
				// which forces the angle-0 offsets.
				HundredfoldIntPosition pos = LogicalSkillManager.Instance.TheGunBoat.CalcDeployFormationPos (SoldierGroupIndex, index, Location + GetSoldierFormationStartPointOffset(false), moveForwardAngle, false);
				soldier.FarMove (pos);

				soldier.UpdateDirectionImmediately (soldier.Location, soldier.DebarkationPosition);
				if (soldier is LogicalTank) {
					LogicalTank lt = soldier as LogicalTank;
					lt.UpdateTurretDirection (moveForwardDir);
				}

				index++;
			}
		}
	}

	/// <summary>
	/// Adds at most one soldier per call. For example, with SoldierNum 5 and MaxCount 3, one
	/// soldier is added and MaxCount becomes 4, so the flag stays set. The next call raises it to 5
	/// and clears the flag. Returns true only when a soldier was added.
	/// </summary>
	protected bool CheckProduceTroop() {
		if (troopData != null && troopData.SoldierType != EUnitTypeID.None) {
			SoldierGroup sg = null;
			if (SoldierGroupIndex < 0) {
				// A new group takes the next free slot at the end of the list.
				SoldierGroupIndex = LogicalWorld.Instance.Game.LogicalSoldierGroups.Count;
				sg = LogicalWorld.Instance.Game.CreateSoldierGroup(troopData.SoldierType, 0, 1, SoldierGroupIndex);
			} else if (SoldierGroupIndex < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count) {
				sg = LogicalWorld.Instance.Game.LogicalSoldierGroups [SoldierGroupIndex];
			}
			
			if (sg != null) {
				var maxCount = sg.MaxCount;
				if (maxCount < troopData.SoldierNum) {
					var logicalSoldierList = new List<LogicalSoldier> ();
					LogicalWorld.Instance.Game.CreateGroupSoldiers (1, logicalSoldierList, SoldierGroupIndex, troopData.SoldierType, sg.Level);
					
					for (int i = 0; i < logicalSoldierList.Count; i++) {
						LogicalSoldier soldier = logicalSoldierList [i];
						
						// New soldiers start at the transporter's own Location rather than at a
						// formation slot.
						var pos = Location;
						
						soldier.FarMove (pos);
						// The byte cast wraps transporter indices above 255.
						soldier.BelongedTransporterIndex = (byte)transporterIndex;
					}
					LogicalMapLoader.Instance.InitializeGroupSoldier (SoldierGroupIndex, logicalSoldierList, 0);
					
					sg.LogicalSoldierGroup.AddRange (logicalSoldierList);
					sg.MaxCount = sg.MaxCount + logicalSoldierList.Count;
					shouldCheckProduceTroop = sg.MaxCount < troopData.SoldierNum;
					return true;
				}
			}
		}
		// Every path that adds nothing clears the flag, which stops the checks in Tick.
		shouldCheckProduceTroop = false;
		return false;
	}

	/// <summary>
	/// Returns true when there is no record, when the soldier type changes, or when the running
	/// count drops. For example, stored 6 and incoming 4 gives true; stored 4 and incoming 6 gives
	/// false, and SetToopInfo then adds the difference through production.
	/// </summary>
	protected virtual bool ShouldRespawnSoldiers(EUnitTypeID type,
	                                             int inSoldierNum, int inMaxSoldierNum,
	                                             bool inIsHero, uint inTrainStartTime, uint inTrainEndTime) {
		if (troopData == null || troopData.SoldierType != type) {
			return true;
		}
		
		// troopData.SoldierNum is the soldier count that in running, not that in waiting queue
		// so, if troopData.SoldierNum > inSoldierNum, some soldiers finished their task, need new ones 
		if (troopData.SoldierNum > inSoldierNum) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Heroes are matched by hero ID and other units by research item ID, each compared with the
	/// numeric type value. Returns the first match's level, or 0 when nothing matches.
	/// </summary>
	private int GetTroopLevel(bool isHero, EUnitTypeID type) {
		if (isHero) {
			List<HeroInfo> heroInfoList = DataManager.Instance.officerData.HeroInfoList;
			for (int i = 0; i < heroInfoList.Count; ++i)
			{
				HeroInfo info = heroInfoList[i];
				if(info.ID == (int)type)
				{
					return info.Level;
				}
			}
		} else {
			List<ResearchInfo> researchInfoList = DataManager.Instance.GetResearchInfoList();
			for (int i = 0; i < researchInfoList.Count; ++i) {
				ResearchInfo researchInfo = researchInfoList[i];
				if (researchInfo.ResearchItemID == (int)type) {
					return researchInfo.CurrentLevel;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Acts only in Operate or normal scout mode and returns false otherwise. On a real change it
	/// either rebuilds the whole group or schedules gradual production, then notifies
	/// OnTroopInfoChanged. Returns whether the rebuild path was chosen.
	/// </summary>
	public virtual bool SetToopInfo(EUnitTypeID type,
	                                int inSoldierNum, int inMaxSoldierNum,
	                                bool inIsHero, uint inTrainStartTime, uint inTrainEndTime,
		                            uint inTrainTotalTime) {
		if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate
			|| LogicalWorld.Instance.Game.IsNormalScoutMode())
		{
			// All seven values are compared, so even a change of training time counts as an
			// update.
			if (troopData != null
				&& troopData.SoldierType == type && troopData.SoldierNum == inSoldierNum && troopData.MaxSoldierNum == inMaxSoldierNum
				&& troopData.IsHero == inIsHero && troopData.TrainStartTime == inTrainStartTime && troopData.TrainEndTime == inTrainEndTime && troopData.TrainTotalTime == inTrainTotalTime)
			{
				return false;
			}

			var prevMaxCount = 0;
			var isHeroProduced = ShouldRespawnSoldiers(type, inSoldierNum, inMaxSoldierNum, inIsHero, inTrainStartTime, inTrainEndTime);
			// prevMaxCount is read before troopData is replaced. It stays 0 when there is no valid
			// group, so any positive count schedules production.
			if (SoldierGroupIndex >= 0 && SoldierGroupIndex < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count) {
				prevMaxCount = LogicalWorld.Instance.Game.LogicalSoldierGroups [SoldierGroupIndex].MaxCount;
			}

			troopData = new LogicalTroopData(type, inSoldierNum, inMaxSoldierNum, inIsHero, inTrainStartTime, inTrainEndTime, inTrainTotalTime);
			// Cleared before choosing a path, so a rebuild cancels any production that was still
			// pending.
			shouldCheckProduceTroop = false;

			if (isHeroProduced) {
				// An Unused type skips building the group, but the method still returns true.
				if (type != EUnitTypeID.Unused) {
					int level = GetTroopLevel(inIsHero, type);
					SoldierGroup sg = null;
					if (SoldierGroupIndex < 0) {
						SoldierGroupIndex = LogicalWorld.Instance.Game.LogicalSoldierGroups.Count;
						sg = LogicalWorld.Instance.Game.CreateSoldierGroup(type, inSoldierNum, 0, SoldierGroupIndex);
					} else if (SoldierGroupIndex < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count) {
						sg = LogicalWorld.Instance.Game.LogicalSoldierGroups [SoldierGroupIndex];
						if (sg != null) {
							for (int i = 0; i < sg.LogicalSoldierGroup.Count; i++) {
								LogicalSoldier soldier = sg.LogicalSoldierGroup [i];
								// Existing soldiers are destroyed and the slot is reset, so the
								// group is reused at the same index.
								LogicalWorld.Instance.DestroyActor (soldier);
							}

							sg.LogicalSoldierGroup.Clear ();
							sg.Type = EUnitTypeID.None;
							sg.MaxCount = 0;
							sg.Level = 0;
						}
					}
					
					if (sg != null) {
						sg.Type = type;
						sg.MaxCount = inSoldierNum;
						sg.Level = level;

						// The new soldiers are appended into the group's own list, which the loop
						// below then places.
						LogicalWorld.Instance.Game.CreateGroupSoldiers (inSoldierNum, sg.LogicalSoldierGroup, SoldierGroupIndex, type, level);
						
						int index = 0;
						for (int i = 0; i < sg.LogicalSoldierGroup.Count; i++) {
							LogicalSoldier soldier = sg.LogicalSoldierGroup [i];
							soldier.BelongedTransporterIndex = (byte)transporterIndex;

							HundredfoldIntPosition pos = LogicalSkillManager.Instance.TheGunBoat.CalcDeployFormationPos (
								                             SoldierGroupIndex, index, Location + GetSoldierFormationStartPointOffset(true), moveForwardAngle, true);
							HundredfoldIntPosition currentPos = soldier.Location;
							// Points the soldier from its current spot toward a spot 10 units
							// further along R. This turns every soldier to the same heading before
							// FarMove teleports it.
							HundredfoldIntPosition tempPos = currentPos;
							tempPos.R += 10;
							soldier.UpdateDirectionImmediately (currentPos, tempPos);
							soldier.FarMove (pos);
							
							++index;
						}

						LogicalMapLoader.Instance.InitializeGroupSoldier (SoldierGroupIndex, sg.LogicalSoldierGroup, 0);
					}
				}
			} else {
				// A higher count without a respawn is handed to Tick and CheckProduceTroop.
				if (prevMaxCount < inSoldierNum) {
					shouldCheckProduceTroop = true;
				}
			}

			if (OnTroopInfoChanged != null) {
				OnTroopInfoChanged();
			}
			
			return isHeroProduced;
		}
		
		return false;
	}
	
	/// <summary>
	/// Callers must set CurrentLogicalStartPosition, CurrentLogicalEndPosition and
	/// CurrentMovementTotalFrame first, because the countdown restarts from the total here.
	/// </summary>
	public virtual void OnNextGradualMovementBegan()
	{
		// start movement
		this.isMoving = true;
		this.CurrentMovementFrame = this.currentMovementTotalFrame;
		
		if(NextGradualMovementBegan != null) 
			NextGradualMovementBegan(this, this.currentLogicalStartPosition, this.currentLogicalEndPosition, this.currentMovementTotalFrame);
	}
	
	protected virtual void OnPositionGraduallyChanged()
	{
		if(PositionGraduallyChanged != null)
			PositionGraduallyChanged(this, this.currentMovementFrame);
	}
	
	/// <summary>
	/// Changes nothing itself; it only reports the current Location and LocalRotation to
	/// subscribers.
	/// </summary>
	public virtual void OnPositionSuddenlyChanged()
	{
		if(PositionSuddenlyChanged != null) 
			PositionSuddenlyChanged(this, this.Location, this.LocalRotation);
	}
	
	/// <summary>
	/// Subscribers hear about the landing before the status becomes Landed. From then on, CanDeploy
	/// counts this transporter when other placements are checked.
	/// </summary>
	protected virtual void OnLogicalTransportLanded()
	{
		if(LogicalTransportLanded != null) 
			LogicalTransportLanded(this, this.SoldierGroupIndex);
		
		this.transporterStatus = LogicalTransporterStatus.Landed;
		OnStatusChanged(this.transporterStatus);
	}

	// Directly calc odd/even in map
	protected bool IsOdd() {
		LogicalBattleInfo battleInfo = BattleData.GetCurrentBattleInfo();
		if (battleInfo != null && battleInfo.AttackUnits != null) {
			int count = 0;
			for (int i = 0; i < battleInfo.AttackUnits.Count; i++) {
				LogicalAttackUnitInfo attackUnitInfo = battleInfo.AttackUnits [i];
				if (attackUnitInfo.count == 0) {
					continue;
				}
				EUnitTypeID type = (EUnitTypeID)attackUnitInfo.dataID;
				if (this is LogicalHeroTransporter) {
					if ((int)type > 2000007 && (int)type < 2000021) {
						count++;
					}
				} else {
					if ((int)type < 2000007 || (int)type > 2000021) {
						count++;
					}
				}
			}
			if (count % 2 == 0) {
				return false;
			}
		} else {
			return true;
		}
		
		return true;
	}
	
	/// <summary>
	/// Projects the rally point onto the left-to-right landing line: the left-to-rally length times
	/// the cosine of the angle that LogicalCore.Angle returns gives the foot point. It then pushes
	/// the result transporterTopPadding (200) units off the line. The point on the line is what
	/// CanDeploy tests against the landing areas.
	/// </summary>
	public HundredfoldIntPosition CalcLandedPoint(HundredfoldIntPosition inRallyPoint, HundredfoldIntPosition leftPoint, HundredfoldIntPosition rightPoint, bool bInit = false) {
		vector rallyPos = new vector (inRallyPoint);
		vector left = new vector (leftPoint);
		vector right = new vector (rightPoint);

		// 由 leftPoint 指向 inRallyPoint 的向量
		vector l2rallyDir = rallyPos - left;
		// 由 leftPoint 指向 rightPoint 的向量
		vector l2rightDir = right - left;
		float sizeL2R = l2rightDir.Size();
		l2rightDir.Normalize();
		// 计算该 idea.如果是奇数船.不需要偏移.如果是偶数船的话.需要有一个偏移量.使得船之间不会重叠.
		bool bIsOdd = true;
		if (bInit) {
			bIsOdd = IsOdd();
		}
		float offset = 0.0f;
		if (!bIsOdd) {
			// 个数为偶数。需要把打头的船向右便宜 transporterWidthPadding + transporterWidth / 2。为什么不需要参与计算 sin 值。因为我们不是求面积。
			offset = transporterWidthPadding + transporterWidth / 2;
		}
		float angle = LogicalCore.Angle (leftPoint, inRallyPoint, rightPoint);
		float dist = (float)(l2rallyDir.Size() * LogicalMath.CosRadInDouble(angle));

		vector dstPoints;
		dstPoints.X = left.X + dist * l2rightDir.X;
		dstPoints.Y = left.Y + dist * l2rightDir.Y;
		dstPoints.Z = left.Z + dist * l2rightDir.Z;

		// 由 inRallyPoint 指向垂线足点的向量。
		vector fr2frDir = dstPoints - rallyPos;
		fr2frDir.Normalize();
		
		// Flips the push direction when the rally point lies on the negative side of the line
		// equation.
		if(LogicalCore.CalcPointBaseLinearEquation(inRallyPoint, leftPoint, rightPoint) < 0)
		{
			fr2frDir.X = -1f * fr2frDir.X;
			fr2frDir.Y = -1f * fr2frDir.Y;
			fr2frDir.Z = -1f * fr2frDir.Z;
		}

		var dstPos = new HundredfoldIntPosition();
		dstPos.R = (int)dstPoints.X;
		dstPos.S = (int)dstPoints.Y;
		dstPos.T = (int)dstPoints.Z;

		if (!bIsOdd) {
			dstPos.R = (int)(left.X + (dist + offset) * l2rightDir.X);
			dstPos.S = (int)(left.Y + (dist + offset) * l2rightDir.Y);
			dstPos.T = (int)(left.Z + (dist + offset) * l2rightDir.Z);
		}

		var selfPos = dstPos;
		
		dstPos.R += (int)(transporterTopPadding * fr2frDir.X);
		dstPos.S += (int)(transporterTopPadding * fr2frDir.Y);
		dstPos.T += (int)(transporterTopPadding * fr2frDir.Z);

		if (!CanDeploy(dstPos, selfPos, bInit)) {
			float fDist = sizeL2R - dist;
			int count = 0;
			if (fDist > dist) {
				count = (int)(fDist / transporterWidthPadding);
			} else {
				count = (int)(dist / transporterWidthPadding);
			}

			for (int i = 1; i < count; i++) {
				dstPos.R = (int)(dstPoints.X - i * transporterWidthPadding * l2rightDir.X);
				dstPos.S = (int)(dstPoints.Y - i * transporterWidthPadding * l2rightDir.Y);
				dstPos.T = (int)(dstPoints.Z - i * transporterWidthPadding * l2rightDir.Z);
				selfPos = dstPos;
				dstPos.R += (int)(transporterTopPadding * fr2frDir.X);
				dstPos.S += (int)(transporterTopPadding * fr2frDir.Y);
				dstPos.T += (int)(transporterTopPadding * fr2frDir.Z);
				if (CanDeploy(dstPos, selfPos, bInit)) {
					break;
				}

				dstPos.R = (int)(dstPoints.X + i * transporterWidthPadding * l2rightDir.X);
				dstPos.S = (int)(dstPoints.Y + i * transporterWidthPadding * l2rightDir.Y);
				dstPos.T = (int)(dstPoints.Z + i * transporterWidthPadding * l2rightDir.Z);
				selfPos = dstPos;
				dstPos.R += (int)(transporterTopPadding * fr2frDir.X);
				dstPos.S += (int)(transporterTopPadding * fr2frDir.Y);
				dstPos.T += (int)(transporterTopPadding * fr2frDir.Z);
				if (CanDeploy(dstPos, selfPos, bInit)) {
					break;
				}
			}
		}

		return dstPos;
	}

	/// <summary>
	/// Offsets the landed point along the line's normal, which is the direction rotated 90 degrees
	/// in the X/Y plane, with Z copied unchanged. For a line along +X, the soldier transporter's
	/// point moves 1000 units along +Y.
	/// </summary>
	public HundredfoldIntPosition CalcLandedFromPoint(HundredfoldIntPosition landedPos, HundredfoldIntPosition leftPoint, HundredfoldIntPosition rightPoint) {
		int fromGridNum = soldierLandingFromGridNum;
		if (this is LogicalHeroTransporter) {
			fromGridNum = heroLandingFromGridNum;
		}
		vector dstPos = new vector (landedPos);
		vector left = new vector (leftPoint);
		vector right = new vector (rightPoint);
		// 由 leftPoint 指向 rightPoint 的向量
		vector l2rightDir = right - left;
		l2rightDir.Normalize ();
		// l2rightDir 的垂直向量
		vector normalDir;
		normalDir.X = -1f * l2rightDir.Y;
		normalDir.Y = l2rightDir.X;
		normalDir.Z = l2rightDir.Z;
		float dist = (float)(fromGridNum * 100);
		// 计算偏离点
		var windowPos = new vector ();
		windowPos.X = dstPos.X + dist * normalDir.X;
		windowPos.Y = dstPos.Y + dist * normalDir.Y;
		windowPos.Z = dstPos.Z + dist * normalDir.Z;
		
		return new HundredfoldIntPosition((int)windowPos.X, (int)windowPos.Y, (int)windowPos.Z);
	}

	/// <summary>
	/// Fails if inTargetPos is within 180 units of another counted transporter's SelfLandedPosition
	/// in 2D, or if inTopPos is in no landing area. The area test sits inside the loop, so it runs
	/// only when at least one transporter is counted. An empty list returns true.
	/// </summary>
	public bool CanDeploy(HundredfoldIntPosition inTargetPos, HundredfoldIntPosition inTopPos, bool bInit = false) {
		bool bHero = this is LogicalHeroTransporter ? true : false;
		for (int i = 0; i < LogicalWorld.Instance.Game.LogicalTransporters.Count; i++) {
			LogicalTransporter transporter = LogicalWorld.Instance.Game.LogicalTransporters [i];
			// During initial placement, only transporters of the same kind, hero or not, are
			// compared.
			if (bInit) {
				// 初始化不需要考虑步兵舰和英雄舰的交叉问题
				bool bItrHero = transporter is LogicalHeroTransporter ? true : false;
				if (bItrHero != bHero) {
					continue;
				}
			} else {
				if (transporter.transporterStatus == LogicalTransporterStatus.Init
				    || transporter.transporterStatus == LogicalTransporterStatus.AttackReady) {
					continue;
				}
			}
			
			if ((inTargetPos - transporter.SelfLandedPosition).Get2dLengthSquared () < (transporterWidth + transporterWidthPadding)
				* (transporterWidth + transporterWidthPadding)) {
				return false;
			}
			// 看最新的目标点是否在空投区域之内.
			
			float x, y, z;
			WICore.HundredfoldIntCoordToUnityCoord(inTopPos, out x, out y, out z);
			if (LogicalMapLoader.Instance.GetLandingAreaIndex((int)x, (int)z) < 0) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Finds the landing area under the target from its X and Z in Unity coordinates, then reads
	/// that area's line endpoints. Returns false with a warning when no area matches or when the
	/// left endpoint comes back as all zeros.
	/// </summary>
	public bool GetLandingLine(HundredfoldIntPosition inTargetPos, out HundredfoldIntPosition hLeftPos, out HundredfoldIntPosition hRightPos) {
		hLeftPos = new HundredfoldIntPosition ();
		hRightPos = new HundredfoldIntPosition ();

		float x, y, z;
		WICore.HundredfoldIntCoordToUnityCoord(inTargetPos, out x, out y, out z);
		int index = LogicalMapLoader.Instance.GetLandingAreaIndex((int)x, (int)z);
		if (index < 0) {
			WICore.InternalWarning(string.Format("GetLandingAreaIndex failed by position {0}", inTargetPos));
			return false;
		}
		
		LogicalMapLoader.Instance.GetShipLandingLine (index, out hLeftPos, out hRightPos);
		if (hLeftPos.R == 0 && hLeftPos.S == 0 && hLeftPos.T == 0) {
			WICore.InternalWarning(string.Format("GetShipLandingLine failed by index {0}", index));
			return false;
		}

		return true;
	}

	/// <summary>
	/// At angle 0 the offset is (-240, -15), or (-300, 15) for tanks. Angle 90 swaps the two
	/// components, and any other angle gets (-180, -150) whatever the type.
	/// </summary>
	public virtual HundredfoldIntPosition GetGatePointOffset() {
		var sg = LogicalWorld.Instance.Game.LogicalSoldierGroups [SoldierGroupIndex];
		
		int debarkX = -240;
		int debarkY = -15;
		if (sg.Type == EUnitTypeID.Tank) {
			debarkX = -300;
			debarkY = 15;
		}
		if (moveForwardAngle == 0) {
			return new HundredfoldIntPosition (debarkX, debarkY, 0);
		} else if (moveForwardAngle == 90) {
			return new HundredfoldIntPosition (debarkY, debarkX, 0);
		}
		
		return new HundredfoldIntPosition (-180, -150, 0);
	}
	/// <summary>
	/// Passing true selects the angle-0 offsets whatever the heading. The third component is 0 in
	/// every branch.
	/// </summary>
	public virtual HundredfoldIntPosition GetSoldierFormationStartPointOffset(bool forceRDirection = false) {
		var sg = LogicalWorld.Instance.Game.LogicalSoldierGroups [SoldierGroupIndex];
		
		int hz = 0;
		if (sg.Type == EUnitTypeID.Tank) {
			hz = 0;
		}
		
		if (moveForwardAngle == 0 || forceRDirection) {
			if (sg.Type == EUnitTypeID.Tank) {
				return new HundredfoldIntPosition (10, -50, hz);
			}
			return new HundredfoldIntPosition (0, -20, hz);
		} else if (moveForwardAngle == 90) {
			return new HundredfoldIntPosition (60, -150, hz);
		}
		
		if (sg.Type == EUnitTypeID.Tank) {
			return new HundredfoldIntPosition (-40, -100, hz);
		}
		
		return new HundredfoldIntPosition (-70, -100, hz);
	}

	/// <summary>
	/// Does nothing when DataManager has no entry for this index, or the entry has no troop data.
	/// SetToopInfo's return value is ignored.
	/// </summary>
	public void NotifyTroopDataChanged()
	{
		var data = DataManager.Instance.GetTransporterInfoByIndex (transporterIndex);
		if (data != null && data.TroopData != null) {
		     SetToopInfo (data.TroopData.SoldierType, data.TroopData.SoldierNum, data.TroopData.MaxSoldierNum, data.TroopData.IsHero, data.TroopData.TrainStartTime, data.TroopData.TrainEndTime, data.TroopData.TrainTotalTime);
		}
	}

	/// <summary>
	/// Only applies in Operate mode with a valid group. Soldiers of a selected transporter with no
	/// pending production idle and play the victory animation; all other soldiers wander with the
	/// idle animation.
	/// </summary>
	protected virtual void SwitchSoldierState() {
		if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate && SoldierGroupIndex >= 0 && SoldierGroupIndex < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count) {
			SoldierGroup sg = LogicalWorld.Instance.Game.LogicalSoldierGroups [SoldierGroupIndex];
			if (sg != null && sg.LogicalSoldierGroup != null && sg.LogicalSoldierGroup.Count > 0) {
				for (int i = 0; i < sg.LogicalSoldierGroup.Count; i++) {
					LogicalSoldier soldier = sg.LogicalSoldierGroup [i];
					if (soldier != null) {
						if (selected && !shouldCheckProduceTroop) {
							if (soldier.CurrentActionStatus != ESoldierActionStatus.Idle) {
								soldier.SwitchActionStatus (ESoldierActionStatus.Idle, ESoldierActionStatus.None, ESoldierActionStatus.None);
							}
							soldier.PlayVictoryAnimation();
						} else {
							if (soldier.CurrentActionStatus != ESoldierActionStatus.Wander) {
								soldier.SwitchActionStatus (ESoldierActionStatus.Wander, ESoldierActionStatus.None, ESoldierActionStatus.None);
							}
							soldier.OnPlayAnimation ("idle", 0, string.Empty);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Refreshing after the base call makes selection take effect on the soldiers at once.
	/// </summary>
	public override void SetSelected(bool newSelected) {
		base.SetSelected (newSelected);
		
		SwitchSoldierState ();
	}

	/// <summary>
	/// In Operate mode, destroys the group's soldiers and resets the slot, but leaves the slot in
	/// the list so other group indices are unchanged. It then removes this transporter from the
	/// game's list; the Contains check makes a second removal harmless.
	/// </summary>
	public override void OnDying ()
	{
		base.OnDying();

		if (LogicalWorld.Instance.Game.IsOperate()) {
			if (SoldierGroupIndex >= 0 && SoldierGroupIndex < LogicalWorld.Instance.Game.LogicalSoldierGroups.Count) {
				SoldierGroup sg = LogicalWorld.Instance.Game.LogicalSoldierGroups[SoldierGroupIndex];
				if (sg != null) {
					for (int j = 0; j < sg.LogicalSoldierGroup.Count; j++) {
						LogicalSoldier soldier = sg.LogicalSoldierGroup[j];
						LogicalWorld.Instance.DestroyActor(soldier);
					}
					sg.LogicalSoldierGroup.Clear();
					
					sg.Type = EUnitTypeID.None;
					sg.MaxCount = 0;
					sg.Level = 0;
				}
			}

			// 主要是演示模式，到了战斗结算界面，点击到了 LogicalTransporterStatus.Landed 状态的运输舰，因为运输舰爆炸，会destroy逻辑对象，而OnInit的时候也会把运输舰删除..会重复删除导致崩溃
			if (LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalTransporters != null 
				&& LogicalWorld.Instance.Game.LogicalTransporters.Contains(this)) {
				LogicalWorld.Instance.Game.LogicalTransporters.Remove(this);
			}
		}
	}

	/// <summary>
	/// True only when the running count equals the maximum. The initial record with 0 and 0 also
	/// counts as completed.
	/// </summary>
	public bool IsTroopTrainingCompleted() {
		bool trainingCompleted = false;
		if (troopData != null && troopData.SoldierNum == troopData.MaxSoldierNum) {
			trainingCompleted = true;
		}
		return trainingCompleted;
	}
}
