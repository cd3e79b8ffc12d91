/*
 * Level info panel for one troop training island, opened from the TrainingLevelItem held in
 * levelItemInstance. SetIslandID must run before ShowNormalLevelInfo or ShowEliteLevelInfo,
 * because those methods rebuild the drop grid for that island. They also load the island's stamina
 * cost into physicalCostNum, which the attack button then checks. An attack either offers to buy
 * stamina with diamonds or spends stamina, and elite islands are also held to three attacks a day.
 * A finish view replaces the prepare view to list the rewards, and closing by button or mask
 * restores the prepare view and reopens the troop training window.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_TrainingLevelInfo : GUIWindow
{
	/// <summary>
	/// Island type value that GetIslandType returns for an elite island; only those islands are
	/// held to the daily attack cap.
	/// </summary>
	private const int EliteTypeIsland = 3;
	
	//---------------------------------------------------------------------------------
	//Holder
	public GameObject trainingPrepareManager;
	
	//---------------------------------------------------------------------------------
	//Mission Name and Mission Lv
	public UILabel trainingLevelTitle_Label;
	
	//---------------------------------------------------------------------------------
	//Could get Dorp list grid
	public UIButton beginTrainingOnce_Btn;
	public UIButton beingTrainingTen_Btn;
	
	public UIGrid dropItem_Grid;
	public GameObject dropItem_Prefab;
	
	//Could get drop ic
	public UILabel physicalCost_Label;
	
	public UILabel physicalPower_Label;
	public UIButton staminaBtn;
	
	/// <summary>
	/// Tracks whether the stamina countdown tooltip is open, so that the stamina button toggles it.
	/// </summary>
	private bool isShowCoutDownPopupText = false;
	
	//---------------------------------------------------------------------------------
	//Elite Training Times
	public GameObject trainingTimesManager;
	public UILabel trainingTimes_Label;
	
	//---------------------------------------------------------------------------------
	//Finish Training
	public GameObject trainingFinishManager;
	public UIGrid finishTraining_Grid;
	public GameObject finishTraining_Prefab;
	
	public UIButton finishTrainingReturn_Btn;
	
	//Cost Diamond for power shortage
	public GameObject costDiamondForPowerPanel;
	
	//Return Troop Training Data
	public GameObject troopTrainingPanelManager;
	
	
	/// <summary>
	/// Island whose cost and drops are loaded; set through SetIslandID and 0 until then.
	/// </summary>
	private int islandID = 0;
	/// <summary>
	/// Stamina cost of one attack. It is filled when a drop grid is built and compared with current
	/// stamina in Request_MiniWorldAttack, and it stays 0 until the first grid is built.
	/// </summary>
	private int physicalCostNum = 0;
	/// <summary>
	/// DropItem components of the entries built most recently; cleared at the start of each
	/// rebuild.
	/// </summary>
	private List<DropItem> dropItemsList = new List<DropItem>();
	/// <summary>
	/// Daily cap for elite islands, compared with attack_count_today: counts 0, 1 and 2 may attack,
	/// and 3 is refused.
	/// </summary>
	private int maxAttackCountToday = 3;
	/// <summary>
	/// Level item that opened this panel; its labels give the title and its miniIslandInfo gives
	/// the daily attack count.
	/// </summary>
	public TrainingLevelItem levelItemInstance;
	
	
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		// Each handler is added only when its widget is assigned; UnRegisterDelegates removes the
		// same set under the same checks.
		if(btnClose != null)    
		{
			EventDelegate.Add(btnClose.onClick, OnCloseButtonClick);
		}
		
		if(btnMask != null)
		{
			EventDelegate.Add(btnMask.onClick, OnBtnMaskClick);
		}
		
		if(beginTrainingOnce_Btn != null)
		{
			EventDelegate.Add(beginTrainingOnce_Btn.onClick, Request_MiniWorldAttack);
		}
		
		if(staminaBtn != null)
        {
			EventDelegate.Add(staminaBtn.onClick, DisplayStaminaCountDown);
		}
		
		if(finishTrainingReturn_Btn != null)
		{
			EventDelegate.Add(finishTrainingReturn_Btn.onClick, OnReturnButtonClick);
		}
	}
	
	//---------------------------------------------------------------------------------
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		if(btnClose != null)    
		{
			EventDelegate.Remove(btnClose.onClick, OnCloseButtonClick);
		}
		
		if(btnMask != null)
		{
			EventDelegate.Remove(btnMask.onClick, OnBtnMaskClick);
		}
		
		if(beginTrainingOnce_Btn != null)
		{
			EventDelegate.Remove(beginTrainingOnce_Btn.onClick, Request_MiniWorldAttack);
		}
		
		if(staminaBtn != null)
        {
			EventDelegate.Remove(staminaBtn.onClick, DisplayStaminaCountDown);
		}
		
		if(finishTrainingReturn_Btn != null)
		{
			EventDelegate.Remove(finishTrainingReturn_Btn.onClick, OnReturnButtonClick);
		}
		
	}
	
	
	
	private void DisplayStaminaCountDown()
	{
		// Toggles the tooltip: the first press opens the countdown and the next one closes it.
		if(!isShowCoutDownPopupText)
		{
			ShowStaminaPopupText();
		}
		else
		{
			HideStaminaPopupText();
		}
		
	}
	
	
	private void ShowStaminaPopupText()
	{
		// The tooltip is placed at the stamina button's screen position, projected through the UI
		// camera.
		Vector3 btnWorldPos = UICamera.mainCamera.WorldToScreenPoint(staminaBtn.transform.position);
		string countDownStr = DataManager.Instance.GetCountDownTimeString();
		GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(countDownStr, btnWorldPos, UIWidget.Pivot.Center, 200,null);
		isShowCoutDownPopupText = true;
	}
	
	
	private void HideStaminaPopupText()
	{
		// Clears the flag as well, so the next button press opens the tooltip again.
		GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
		isShowCoutDownPopupText = false;
	}
	
	
	protected override void Update()
	{
		//Stamina update
		if(physicalPower_Label != null)
		{
			// Refreshed every frame as current stamina over the limit, e.g. stamina 35 with a
			// limit of 80 shows 35/80.
			physicalPower_Label.text = DataManager.Instance.GetPlayerStamina().ToString() + "/" + MiniworldUtil.GetPlayerStaminaPointSuperiorLimit().ToString();
		}
	}
	
	
	public override void CloseWindow(EWindowCloseType closeType = EWindowCloseType.Close)
	{
		// After the base close the prepare view is restored and the finish view hidden, so the
		// next open starts on the prepare view; the countdown tooltip is closed as well.
		base.CloseWindow(closeType);
		trainingPrepareManager.SetActive(true);
		trainingFinishManager.SetActive(false);
		HideStaminaPopupText();
	}
	
	protected override void OnCloseButtonClick()
	{
		base.OnCloseButtonClick();
		
		// Resets the panel to the prepare view and then returns to the troop training window.
		if(trainingPrepareManager != null)
		{
			trainingPrepareManager.SetActive(true);
		}
		
		if(trainingFinishManager != null)
		{
			trainingFinishManager.SetActive(false);
		}
		GUIManager.Instance.GUIModulesController.OpenTroopTrainingWindow();
	}
	
	
	
	protected override void OnBtnMaskClick()
	{
		// Same reset and return as the close button.
		base.OnBtnMaskClick();
		
		if(trainingPrepareManager != null)
		{
			trainingPrepareManager.SetActive(true);
		}
		
		if(trainingFinishManager != null)
		{
			trainingFinishManager.SetActive(false);
		}
		GUIManager.Instance.GUIModulesController.OpenTroopTrainingWindow();
	}
	
	
	
	public void ShowNormalLevelInfo() {
		this.Show(null,EGUIWindowPriority.Normal,EGUIWindowShowMode.Exclusive);
		//show normal level as default
		if(trainingTimesManager != null) {
			trainingTimesManager.SetActive(false);
		}
		
		if(trainingLevelTitle_Label != null) {
			// The normal title joins the level's name code and level label with a space.
			trainingLevelTitle_Label.text = levelItemInstance.nameCode.text + " " + levelItemInstance.levelLabel.text;
		}
		
		// Drops and stamina cost are loaded for islandID here, which is why SetIslandID has to
		// come first.
		ShowNormalDropItemGrid();
		gameObject.SetActive(true);
	}
	
	public void ShowEliteLevelInfo() {
		this.Show(null,EGUIWindowPriority.Normal,EGUIWindowShowMode.Exclusive);
		//show elite level
		if(trainingTimesManager != null) {
			trainingTimesManager.SetActive(true);
		}
		
		if(trainingLevelTitle_Label != null) {
			// Elite titles show only the level label.
			trainingLevelTitle_Label.text = levelItemInstance.levelLabel.text;
		}
		
		if(trainingTimes_Label != null) {
			// Shown as attacks used today over the cap of three, e.g. 2/3.
			trainingTimes_Label.text = levelItemInstance.miniIslandInfo.attack_count_today.ToString() + "/" + (3).ToString();
		}
		
		// Loads the elite drops and the same stamina cost for islandID.
		InitEliteDropItemGrid();
		gameObject.SetActive(true);
	}
	
	
	
	protected void ShowNormalDropItemGrid() {
		InitNormalDropItemGrid();
	}
	
	protected void InitNormalDropItemGrid() {
		
		if(dropItemsList != null) {
			dropItemsList.Clear();	
		}
		
		// Old entries are destroyed before new ones are added, so switching islands does not stack
		// items.
		GameObjectUtil.DestroyChildren(dropItem_Grid.gameObject);
		
		// The cost is reloaded on every rebuild so it follows the island shown.
		physicalCostNum = DataManager.Instance.GetPhysicalCostByLevelID(islandID);
		if(physicalCost_Label != null) {
			physicalCost_Label.text = physicalCostNum.ToString();
		}
		
		List<DropItemsData> itemsList = DataManager.Instance.GetNormalLevelItemsByLevelID(islandID);
			
		foreach (DropItemsData itemTemp in itemsList) {
			GameObject dropObj = NGUITools.AddChild(dropItem_Grid.gameObject, dropItem_Prefab);
			
			if(dropObj != null) {
				DropItem dropItem = dropObj.GetComponent<DropItem>();
				
				// Drop data names props by name, so the name is mapped to a prop id to look up
				// icon, name and description.
				int itemID = (int)LogicalTypes.PropNameToPropID(itemTemp.dropName);				
				string icStr = string.Empty;
				// Each text field falls back to an empty string when the prop data leaves it null.
				if(LogicalData.GetPropBaseDataByID(itemID).PicStr != null)
					icStr = LogicalData.GetPropBaseDataByID(itemID).PicStr;
				string nameStr = string.Empty;
				if(LogicalData.GetPropBaseDataByID(itemID).NameTID != null)
					nameStr = LogicalData.GetPropBaseDataByID(itemID).NameTID;
				string describeStr = string.Empty;
				if(LogicalData.GetPropBaseDataByID(itemID).Description != null)
					describeStr = LogicalData.GetPropBaseDataByID(itemID).Description;
				
				dropItem.SetIcon(icStr);
				// Name and description are localization ids and are resolved through L10NUtil
				// before display.
				dropItem.SetName(L10NUtil.GetText(nameStr));
				dropItem.SetDescribeContent(L10NUtil.GetText(describeStr));
				if(dropItem != null)
				{
					dropItemsList.Add(dropItem);
				}
			}
		}
		dropItem_Grid.Reposition();
	}
	
	protected void InitEliteDropItemGrid() {
		
		if(dropItemsList != null) {
			dropItemsList.Clear();	
		}
		
		GameObjectUtil.DestroyChildren(dropItem_Grid.gameObject);
		
		physicalCostNum = DataManager.Instance.GetPhysicalCostByLevelID(islandID);
		if(physicalCost_Label != null) {
			physicalCost_Label.text = physicalCostNum.ToString();
		}
		
		List<DropItemsData> itemsList = DataManager.Instance.GetEliteLevelItemsByLevelID(islandID);
			
		foreach (DropItemsData itemTemp in itemsList) {
			GameObject dropObj = NGUITools.AddChild(dropItem_Grid.gameObject, dropItem_Prefab);
			
			if(dropObj != null) {
				DropItem dropItem = dropObj.GetComponent<DropItem>();
				// Elite entries get only the raw drop name, without icon, description or
				// localization.
				dropItem.SetName(itemTemp.dropName);
				if(dropItem != null)
				{
					dropItemsList.Add(dropItem);
				}
			}
		}
		dropItem_Grid.Reposition();
	}
	
	
	
	public void SetIslandID(int id) {
		islandID = id;	
	}
	
	
	
	//Request Mini Island Attack render
	protected void Request_MiniWorldAttack()
	{
		// Stamina below the cost opens a diamond purchase instead of attacking; with a cost of 10
		// and 6 stamina, the purchase panel appears.
		if(DataManager.Instance.GetPlayerStamina() < physicalCostNum)
		{
			List<ShortageOfResource> shortageList = new List<ShortageOfResource>();
			// The diamond price depends on how many times stamina was bought today, and the same
			// price is passed twice.
			ShortageOfResource diamondShortagePrice = new ShortageOfResource(EResourceType.Diamond, DataManager.Instance.GetDiamondPriceByBuyStaminaTimes(DataManager.Instance.GetStaminaBuyTimesCurDay()), DataManager.Instance.GetDiamondPriceByBuyStaminaTimes(DataManager.Instance.GetStaminaBuyTimesCurDay()));
			shortageList.Add(diamondShortagePrice);
			
			string title = L10NUtil.BuyStaminaWithDiamondHeader;
			// The text placeholders <times>, <price> and <staminaNum> are filled with today's buy
			// count, the current price and the 120 stamina offered.
			string buyTimeContent = L10NUtil.GetText("TID_BUYSTAMINATIMES_CURDAY").Replace("<times>", DataManager.Instance.GetStaminaBuyTimesCurDay().ToString());
			string buyPriceContent = buyTimeContent + "\n" + L10NUtil.GetText("TID_BUYSTAMINA_PRICE").Replace("<price>", DataManager.Instance.GetDiamondPriceByBuyStaminaTimes(DataManager.Instance.GetStaminaBuyTimesCurDay()).ToString()).Replace("<staminaNum>", 120.ToString());
			// Confirming calls OnConfirmDiamondForBuyStamina; the attack itself is not started
			// from this path.
			GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(
				title, buyPriceContent, OnConfirmDiamondForBuyStamina,shortageList, 0, true, EGUIWindowShowMode.Exclusive, false, false);
			return;
		}
		else
		{
			// Only elite islands check the daily cap; other islands spend stamina whenever there
			// is enough.
			if ( levelItemInstance.GetIslandType() == EliteTypeIsland )
			{
				if (levelItemInstance.miniIslandInfo.attack_count_today < maxAttackCountToday )
				{
					DataManager.Instance.CostStamina(physicalCostNum);	
				}
				else
				{
					// Shows the count-limit message for 3 seconds, and no stamina is spent.
					GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_TROOPTRAINING_COUNT_MAX"),true,3.0f);
				}
			}
			else
			{
				DataManager.Instance.CostStamina(physicalCostNum);
			}
		}
	}
	
	
	
	private void OnConfirmDiamondForBuyStamina()
	{
		// Only sends the purchase request to the online client; nothing local changes here.
		OnlineClient.Instance.OnlineRequest_Home_BuyStamina();
	}
	
	
	
	//Training Once Finish
	public void ShowTrainingFinishPanelOnce(bool isInit = false)	{
		// Hides the prepare view, rebuilds the result grid, then shows the finish view.
		trainingPrepareManager.SetActive(false);
		
		SetTrainingFinishGridOnce();
		trainingFinishManager.SetActive(true);
	}
	
	protected void SetTrainingFinishGridOnce() {
		if(dropItemsList != null)
		{
			dropItemsList.Clear();	
		}
		
		GameObjectUtil.DestroyChildren(finishTraining_Grid.gameObject);
		
		// Result of the last island attack: dropped items, dropped currency and the island's
		// updated state.
		ItemListGetByAttackIsland miniIslandInfo = DataManager.Instance.GetDropItemsList();
		
		// A single result prefab is created and holds both the item grid and the currency.
		GameObject resultObj = NGUITools.AddChild(finishTraining_Grid.gameObject, finishTraining_Prefab);
		TrainingFinishController resultController = resultObj.GetComponent<TrainingFinishController>();
		resultController.SetGetProp_Grid(miniIslandInfo.DropItemInfoList);
		resultController.SetDropCurrency(miniIslandInfo.dropCurrency);
		
		// Copies the returned island state onto the level item, so the next ShowEliteLevelInfo
		// shows the returned attack count.
		SetMiniIslandInfo(miniIslandInfo);
	}
	
	protected void SetMiniIslandInfo(ItemListGetByAttackIsland miniIslandInfo)
	{
		levelItemInstance.miniIslandInfo.attack_count_today = miniIslandInfo.miniIsland.attack_count_today;
		levelItemInstance.miniIslandInfo.island_id = miniIslandInfo.miniIsland.island_id;
		levelItemInstance.miniIslandInfo.last_attack_time = miniIslandInfo.miniIsland.last_attack_time;
	}
	
	
	//Training Ten Finish
	protected void ShowTrainingFinishPanelTen() {
		SetTrainingFinishPanelTen();
	}
	
	protected void SetTrainingFinishPanelTen() {
		WICore.GeneralLog("Ten Training Result");
	}
}
