/*
 * A client view for a transporter building that mirrors a LogicalTransporter. Initialize caches
 * the logical transporter, animation script, Animator and facade, subscribes to the transporter's
 * events and refreshes the facade; EventDrawableDestroy unsubscribes and removes the flag.
 * Troop-data changes show or hide a training progress bar, and Update refreshes that bar about
 * twice a second. That refresh can also ask the server for a partial home update as training nears
 * its end. Movement events drive TransporterAnim and Animator triggers, and status changes spawn
 * landing effects and an attack flag.
 */
using System;
using UnityEngine;

public class Transporter : Building
{
	/// <summary>
	/// The name of the socket used to place the progress bar. When the socket is missing, the bar
	/// goes at local (0, 2.5, 0) instead.
	/// </summary>
	private static readonly string SOCKET_NAME_ProgressBar = "Socket_ProgressBar";

	protected LogicalTransporter logicalTransporter;

	protected TransporterAnim animScript;

	protected Animator animator;

	private GameObject ProgressBar;

	/// <summary>
	/// Real time of the last progress-bar refresh. Update uses it to refresh at most once every
	/// 0.49 seconds.
	/// </summary>
	private float LastUpdateProgressBarTime;

	/// <summary>
	/// Created when the status becomes AttackReady, and destroyed on Landing or in
	/// EventDrawableDestroy.
	/// </summary>
	private GameObject flagOBj;

	/// <summary>
	/// These hashes are filled in Awake, so SetTrigger can use ints instead of strings.
	/// </summary>
	private int moveAnimationID;

	private int debusAnimationID;

	private TransporterFacade facade;

	/// <summary>
	/// Limits partial-update requests to at most one per second of real time.
	/// </summary>
	private float lastSendTroopUpdateRequestTime;

	/// <summary>
	/// The IsTraining value from the end of the previous OnTroopDataChanged, used there to detect
	/// when training starts or stops.
	/// </summary>
	private bool recordedIsTraining;

	public TransporterAnim AnimScript
	{
		get
		{
			return this.animScript;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.moveAnimationID = Animator.StringToHash("move");
		this.debusAnimationID = Animator.StringToHash("debus");
	}

	public bool IsTraining
	{
		get
		{
			// Returns false if the transporter or its troop data is null.
			return this.logicalTransporter != null && this.logicalTransporter.TroopData != null && this.logicalTransporter.TroopData.IsTraining;
		}
	}

	public int TransporterIndex
	{
		get
		{
			if (this.logicalTransporter != null)
			{
				return this.logicalTransporter.TransporterIndex;
			}
			return -1;
		}
	}

	public LogicalTroopData TroopData
	{
		get
		{
			if (this.logicalTransporter != null)
			{
				return this.logicalTransporter.TroopData;
			}
			return null;
		}
	}

	public override void Initialize(byte teamNum)
	{
		base.Initialize(teamNum);
		// The fields must be set in this order. RegisterDelegates subscribes only if
		// logicalTransporter is non-null, and UpdateFacade does nothing until facade is fetched.
		this.logicalTransporter = (this.logicalUnit as LogicalTransporter);
		this.animScript = base.GetComponent<TransporterAnim>();
		if (this.animScript != null)
		{
			this.animScript.transporter = this.logicalTransporter;
		}
		this.animator = base.GetComponent<Animator>();
		this.RegisterDelegates();
		this.facade = base.GetComponent<TransporterFacade>();
		this.UpdateFacade();
	}

	public override void EventDrawableDestroy()
	{
		// Unsubscribes before the base teardown so that later logical events no longer reach this
		// view.
		this.UnRegisterDelegates();
		base.EventDrawableDestroy();
		if (this.flagOBj != null)
		{
			UnityEngine.Object.Destroy(this.flagOBj);
			this.flagOBj = null;
		}
	}

	protected virtual void RegisterDelegates()
	{
		if (this.logicalTransporter != null)
		{
			this.logicalTransporter.OnTroopInfoChanged += new LogicalTransporter.TroopInfoChangedHandler(this.OnTroopDataChanged);
			this.logicalTransporter.PositionSuddenlyChanged += new LogicalTransporter.PositionSuddenlyChangedHandler(this.OnPositionSuddenlyChanged);
			this.logicalTransporter.NextGradualMovementBegan += new LogicalTransporter.NextGradualMovementBeganHandler(this.NextGradualMovementBegan);
			this.logicalTransporter.PositionGraduallyChanged += new LogicalTransporter.PositionGraduallyChangedHandler(this.PositionGraduallyChanged);
			this.logicalTransporter.EventStatusChanged += new LogicalTransporter.StatusChangedHandler(this.EventStatusChanged);
			this.logicalTransporter.EventStartAttackInMatch += new LogicalTransporter.StartAttackInMatchHandler(this.EventStartAttackInMatch);
		}
	}

	protected virtual void UnRegisterDelegates()
	{
		if (this.logicalTransporter != null)
		{
			// Removing a newly built delegate works because delegate equality compares the target
			// and the method.
			this.logicalTransporter.OnTroopInfoChanged -= new LogicalTransporter.TroopInfoChangedHandler(this.OnTroopDataChanged);
			this.logicalTransporter.PositionSuddenlyChanged -= new LogicalTransporter.PositionSuddenlyChangedHandler(this.OnPositionSuddenlyChanged);
			this.logicalTransporter.NextGradualMovementBegan -= new LogicalTransporter.NextGradualMovementBeganHandler(this.NextGradualMovementBegan);
			this.logicalTransporter.PositionGraduallyChanged -= new LogicalTransporter.PositionGraduallyChangedHandler(this.PositionGraduallyChanged);
			this.logicalTransporter.EventStatusChanged -= new LogicalTransporter.StatusChangedHandler(this.EventStatusChanged);
			this.logicalTransporter.EventStartAttackInMatch -= new LogicalTransporter.StartAttackInMatchHandler(this.EventStartAttackInMatch);
		}
	}

	protected override void Update()
	{
		base.Update();
		// Uses real time, so the refresh rate does not depend on Time.timeScale.
		if (Time.realtimeSinceStartup - this.LastUpdateProgressBarTime >= 0.49f)
		{
			this.UpdateTroopProgressbar();
			this.LastUpdateProgressBarTime = Time.realtimeSinceStartup;
		}
	}

	protected virtual void OnTroopDataChanged()
	{
		LogicalTransporter logicalTransporter = this.logicalUnit as LogicalTransporter;
		if (logicalTransporter != null)
		{
			LogicalTroopData troopData = logicalTransporter.TroopData;
			if (troopData != null)
			{
				// Training shows the bar and anything else hides it. A null troop data leaves the
				// bar as it is.
				if (troopData.IsTraining)
				{
					this.ShowTroopProgressbar();
				}
				else
				{
					this.HideTroopProgressbar();
				}
			}
			// Runs only for the selected unit when the training state has flipped since the last
			// call. For example, if training has just finished, the all-troops-ready clip plays
			// when training is complete, and the popup menu for the last selected unit is
			// rechecked.
			if (this.logicalUnit != null && this.logicalUnit.selected && this.recordedIsTraining != this.IsTraining)
			{
				if (GameClient.Instance.ClientMusicManager != null && this.logicalTransporter != null && this.logicalTransporter.IsTroopTrainingCompleted())
				{
					GameClient.Instance.ClientMusicManager.PlayAllTroopReadyClip();
				}
				GUIManager.Instance.PlayerBaseSceneGUILoader.playerBaseInGameGUIController.CheckShowPopupMenuForLastSelectedUnit(true);
			}
			this.UpdateFacade();
			this.CheckShowUpgradeTips();
		}
		// Saved even when the cast fails, so the next call compares against current state.
		this.recordedIsTraining = this.IsTraining;
	}

	protected virtual void UpdateFacade()
	{
		if (this.facade != null)
		{
			LogicalTransporter logicalTransporter = this.logicalUnit as LogicalTransporter;
			if (logicalTransporter != null)
			{
				// The facade number shows the capacity for this level, whatever troops are loaded.
				int transporterCapacity = OperationUtil.GetTransporterCapacity(logicalTransporter.lvl);
				this.facade.SetNumber(transporterCapacity);
				LogicalTroopData troopData = logicalTransporter.TroopData;
				if (troopData != null)
				{
					if (troopData.IsTraining)
					{
						this.facade.SetFlag(ETransporterFlagState.Training);
					}
					else if (troopData.SoldierType == EUnitTypeID.None)
					{
						this.facade.SetFlag(ETransporterFlagState.NotFull);
					}
					else
					{
						// For example, with a capacity of 20 for this soldier type, a SoldierNum
						// of 20 shows Full and 19 shows NotFull.
						int soldierCapacityForTransporter = OperationUtil.GetSoldierCapacityForTransporter(logicalTransporter.lvl, troopData.SoldierType);
						if (troopData.SoldierNum < soldierCapacityForTransporter)
						{
							this.facade.SetFlag(ETransporterFlagState.NotFull);
						}
						else
						{
							this.facade.SetFlag(ETransporterFlagState.Full);
						}
					}
				}
				else
				{
					// No troop data is shown the same way as an empty transporter, with NotFull.
					this.facade.SetFlag(ETransporterFlagState.NotFull);
				}
			}
		}
	}

	protected void ShowTroopProgressbar()
	{
		// The bar is instantiated once, lazily, and starts inactive so that the setup block below
		// runs.
		if (this.ProgressBar == null)
		{
			GameObject gameObject = AssetStore.Instance.FindAsset(100000058);
			if (gameObject != null)
			{
				this.ProgressBar = (UnityEngine.Object.Instantiate(gameObject) as GameObject);
				this.ProgressBar.SetActive(false);
			}
		}
		LogicalTroopData logicalTroopData = null;
		LogicalTransporter logicalTransporter = this.logicalUnit as LogicalTransporter;
		if (logicalTransporter != null)
		{
			logicalTroopData = logicalTransporter.TroopData;
		}
		// Setup runs only while the bar is inactive, so calling this repeatedly does not
		// reposition an already visible bar.
		if (this.ProgressBar != null && !this.ProgressBar.activeInHierarchy && logicalTroopData != null)
		{
			uint serverTime = OnlineClient.Instance.GetServerTime();
			uint trainEndTime = logicalTroopData.TrainEndTime;
			float trainTotalTime = (float)logicalTroopData.TrainTotalTime;
			// The uint difference is cast to int, so once server time passes the end this becomes
			// negative. For example, 5 seconds late gives -5.
			int num = (int)(trainEndTime - serverTime);
			// Progress is elapsed/total. With a total of 100 and 40 seconds left it is 0.6, and 5
			// seconds late it is 1.05.
			float num2 = (trainTotalTime - (float)num) / trainTotalTime;
			// Remaining seconds are clamped to zero once the end time has passed.
			int num3 = (int)((trainEndTime >= serverTime) ? (trainEndTime - serverTime) : 0u);
			CommonProgressBar component = this.ProgressBar.GetComponent<CommonProgressBar>();
			if (component != null)
			{
				component.SetProgressBarInfo(EProgressBarType.EPBT_Item, num2, num3, logicalTroopData.SoldierType);
			}
			Transform socket = base.GetSocket(Transporter.SOCKET_NAME_ProgressBar);
			// Parenting to the building makes the bar follow it, and the camera rotation makes it
			// face the view.
			this.ProgressBar.transform.parent = base.transform;
			if (socket != null)
			{
				this.ProgressBar.transform.localPosition = socket.localPosition;
			}
			else
			{
				this.ProgressBar.transform.localPosition = new Vector3(0f, 2.5f, 0f);
			}
			this.ProgressBar.transform.rotation = CameraController.cameraRot;
			this.ProgressBar.SetActive(true);
		}
	}

	protected void HideTroopProgressbar()
	{
		if (this.ProgressBar != null)
		{
			this.ProgressBar.SetActive(false);
		}
	}

	protected void UpdateTroopProgressbar()
	{
		LogicalTroopData logicalTroopData = null;
		LogicalTransporter logicalTransporter = this.logicalUnit as LogicalTransporter;
		if (logicalTransporter != null)
		{
			logicalTroopData = logicalTransporter.TroopData;
		}
		if (this.ProgressBar != null && logicalTroopData != null && logicalTroopData.IsTraining)
		{
			uint serverTime = OnlineClient.Instance.GetServerTime();
			uint trainStartTime = logicalTroopData.TrainStartTime;
			uint trainEndTime = logicalTroopData.TrainEndTime;
			float trainTotalTime = (float)logicalTroopData.TrainTotalTime;
			int num = (int)(trainEndTime - serverTime);
			float num2 = (trainTotalTime - (float)num) / trainTotalTime;
			if (serverTime < trainStartTime)
			{
				// Before training has started, progress is forced to 0 instead of a negative
				// value.
				num2 = 0f;
			}
			if (logicalTroopData.MaxSoldierNum - logicalTroopData.SoldierNum >= 1)
			{
				// For example, with MaxSoldierNum 10 and SoldierNum 7 this asks for the train time
				// with an argument of 2. When the remaining time drops to that value, a partial
				// update is requested.
				int trainTimeForSoldier = OperationUtil.GetTrainTimeForSoldier(logicalTroopData.SoldierType, logicalTroopData.MaxSoldierNum - logicalTroopData.SoldierNum - 1);
				if ((int)(trainEndTime - serverTime) <= trainTimeForSoldier && Time.realtimeSinceStartup - this.lastSendTroopUpdateRequestTime > 1f)
				{
					OnlineClient.Instance.OnlineRequest_Home_PartialUpdate(64);
					this.lastSendTroopUpdateRequestTime = Time.realtimeSinceStartup;
				}
			}
			// The bar is updated only before the end time. After that it keeps its last values
			// until troop data changes.
			if (serverTime < trainEndTime)
			{
				int num3 = (int)((trainEndTime >= serverTime) ? (trainEndTime - serverTime) : 0u);
				CommonProgressBar component = this.ProgressBar.GetComponent<CommonProgressBar>();
				if (component != null)
				{
					component.SetProgressBarInfo(EProgressBarType.EPBT_Item, num2, num3, logicalTroopData.SoldierType);
				}
			}
		}
	}

	private void NextGradualMovementBegan(LogicalTransporter sender, HundredfoldIntPosition logicalStartPosition, HundredfoldIntPosition logicalEndPosition, int movementTotalFrame)
	{
		if (this.animScript != null)
		{
			// The animation script gets the endpoints and frame count, and the Animator gets the
			// move trigger.
			this.animScript.NextGradualMovementBegan(sender, logicalStartPosition, logicalEndPosition, movementTotalFrame);
		}
		if (this.animator != null)
		{
			this.animator.SetTrigger(this.moveAnimationID);
		}
	}

	private void PositionGraduallyChanged(LogicalTransporter sender, int currentMovementFrame)
	{
		if (this.animScript != null)
		{
			this.animScript.PositionGraduallyChanged(sender, currentMovementFrame);
		}
		// A frame value of 0 fires the debus trigger and plays the attached AudioSource if there
		// is one.
		if (currentMovementFrame == 0 && this.animator != null)
		{
			this.animator.SetTrigger(this.debusAnimationID);
			if (base.audio != null)
			{
				base.audio.Play();
			}
		}
	}

	private void OnPositionSuddenlyChanged(LogicalTransporter sender, HundredfoldIntPosition currentLogicalPosition, vector localRotation)
	{
		if (this.animScript != null)
		{
			this.animScript.PositionSuddenlyChanged(sender, currentLogicalPosition, localRotation);
		}
	}

	public override bool SetProgressBarSelected(bool isSelected)
	{
		bool flag = base.SetProgressBarSelected(isSelected);
		// Without a progress bar, the base result is returned unchanged.
		if (this.ProgressBar == null)
		{
			return flag;
		}
		CommonProgressBar component = this.ProgressBar.GetComponent<CommonProgressBar>();
		if (component != null)
		{
			component.setSelected(isSelected);
			// Reports true whenever the bar has a CommonProgressBar, whatever the base returned.
			return true;
		}
		return flag;
	}

	protected override void ChangeBuildingFacade(EBuildingOperationState state)
	{
		// Units whose data equals 1000017 skip the base facade change.
		if (this.logicalUnit != null && this.logicalUnit.data == 1000017)
		{
			return;
		}
		base.ChangeBuildingFacade(state);
	}

	protected override void UpdateWreckState()
	{
		// Units with that same data value leave the wreck state at once.
		if (this.logicalUnit != null && this.logicalUnit.data == 1000017)
		{
			this.EndWreckState();
			return;
		}
		base.UpdateWreckState();
	}

	protected override void EventBuildingOperationStateChanged(EBuildingOperationState newState)
	{
		base.EventBuildingOperationStateChanged(newState);
		GUIManager.Instance.NotifyTransporterInfoChanged(false);
	}

	protected override void EventFinishedUpgrading(bool instantFinish)
	{
		base.EventFinishedUpgrading(instantFinish);
		GUIManager.Instance.NotifyTransporterInfoChanged(false);
		this.UpdateFacade();
	}

	protected void EventStatusChanged(LogicalTransporterStatus status)
	{
		if (status == LogicalTransporterStatus.Landing)
		{
			if (AssetStore.Instance.FindAsset(100000073) != null)
			{
				Quaternion quaternion = CameraController.cameraRot;
				Vector3 eulerAngles = quaternion.eulerAngles;
				eulerAngles.x = 0f;
				// Every euler angle from the camera rotation is overwritten, so the effect's
				// rotation is just MoveForwardAngle about the Y axis.
				eulerAngles.y = (float)this.logicalTransporter.MoveForwardAngle;
				eulerAngles.z = 0f;
				quaternion.eulerAngles = eulerAngles;
				Vector3 position = WICore.HundredfoldIntCoordToUnityCoord(this.logicalUnit.Location);
				UnityEngine.Object.Instantiate(AssetStore.Instance.FindAsset(100000073), position, quaternion);
			}
		}
		else if (status == LogicalTransporterStatus.Landed && AssetStore.Instance.FindAsset(100000072) != null)
		{
			Quaternion quaternion2 = CameraController.cameraRot;
			Vector3 eulerAngles2 = quaternion2.eulerAngles;
			eulerAngles2.x = 0f;
			eulerAngles2.y = (float)this.logicalTransporter.MoveForwardAngle;
			eulerAngles2.z = 0f;
			quaternion2.eulerAngles = eulerAngles2;
			Vector3 position2 = WICore.HundredfoldIntCoordToUnityCoord(this.logicalUnit.Location);
			// Uses integer division. Angle 0 gives -1 × -0.5 = 0.5, angle 90 gives -0.5 and angle
			// 45 gives 0, and z always moves by the absolute value.
			float num = (float)((this.logicalTransporter.MoveForwardAngle - 45) / 45) * -0.5f;
			position2.x += num;
			position2.z += Mathf.Abs(num);
			UnityEngine.Object.Instantiate(AssetStore.Instance.FindAsset(100000072), position2, quaternion2);
		}
		// Hero transporters and Defence mode get no flag handling. The landing effects above still
		// play for them.
		if (this.logicalTransporter is LogicalHeroTransporter)
		{
			return;
		}
		if (LogicalWorld.Instance.Game.CurrentGameType == EGameplayMode.Defence)
		{
			return;
		}
		if (status == LogicalTransporterStatus.AttackReady)
		{
			HundredfoldIntPosition hundredfoldIntPosition = this.logicalTransporter.Location + this.GetFlagPosOffset();
			Vector3 position3 = WICore.HundredfoldIntCoordToUnityCoord(hundredfoldIntPosition);
			// The flag sits at the transporter location plus an offset chosen by angle. In Scout
			// mode it stays hidden until EventStartAttackInMatch activates it.
			this.flagOBj = (UnityEngine.Object.Instantiate(AssetStore.Instance.FindAsset(100000064), position3, Quaternion.identity) as GameObject);
			if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout)
			{
				this.flagOBj.SetActive(false);
			}
		}
		else if (status == LogicalTransporterStatus.Landing && this.flagOBj != null)
		{
			UnityEngine.Object.Destroy(this.flagOBj);
			this.flagOBj = null;
		}
	}

	protected HundredfoldIntPosition GetFlagPosOffset()
	{
		// Angles 0 and 90 have their own offsets, and every other angle shares the third one.
		if (this.logicalTransporter.MoveForwardAngle == 0)
		{
			return new HundredfoldIntPosition(-300, -50, 0);
		}
		if (this.logicalTransporter.MoveForwardAngle == 90)
		{
			return new HundredfoldIntPosition(-50, -350, 0);
		}
		return new HundredfoldIntPosition(-250, -230, 0);
	}

	protected void EventStartAttackInMatch()
	{
		if (this.flagOBj != null)
		{
			this.flagOBj.SetActive(true);
		}
	}

	public override void CancelCreating()
	{
		if (this.logicalUnit != null && LogicalWorld.Instance.Game != null && LogicalWorld.Instance.Game.LogicalTransporters != null)
		{
			LogicalTransporter item = this.logicalUnit as LogicalTransporter;
			// Removes this transporter from the game's list before the base cancel runs.
			if (LogicalWorld.Instance.Game.LogicalTransporters.Contains(item))
			{
				LogicalWorld.Instance.Game.LogicalTransporters.Remove(item);
			}
		}
		base.CancelCreating();
	}

	protected override bool ShouldShowUpgradeTips()
	{
		if (base.ShouldShowUpgradeTips())
		{
			// Upgrade tips are suppressed while troops are training, even when the base would show
			// them.
			if (this.TroopData != null && this.TroopData.IsTraining)
			{
				return false;
			}
			return true;
		}
		return false;
	}
}
