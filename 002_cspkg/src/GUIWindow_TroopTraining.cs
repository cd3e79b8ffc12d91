/*
 * Troop training chapter browser with normal and elite tabs. The first Show creates seven normal
 * and three elite TrainingLevelItem slots, hidden at first and linked to this window and to the
 * level info panel; later shows reuse them. Each tab keeps its own chapter index. Paging refills
 * the existing slots from DataManager for that chapter and updates the page label. The toggles set
 * trainingType, which the paging buttons and page label read. Stamina is recalculated every 0.05
 * seconds and its label refreshed every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIWindow_TroopTraining : GUIWindow 
{
	/// <summary>
	/// Number of normal slots created, which is the most levels a normal chapter can show.
	/// </summary>
	private const uint levelPerChapterMaxSize = 7;
	/// <summary>
	/// Elite slots per page; it is also the stride used to index the full elite level list.
	/// </summary>
	private const uint eliteChapterLevelSize = 3;
	
	
	//---------------------------------------------------------------------------------
	//Normal and Elite Button
	public UIToggle normalTrainingBtn;
	public UIToggle eliteTrainingBtn;
	
	//---------------------------------------------------------------------------------
	//Chapter Name
	public UILabel chapterTitleLabel;
	public UILabel gameMoneyLabel;
			
	//Player Stamina
	public UILabel staminaLabel;
	public UIButton staminaBtn;
	private bool isShowCoutDownPopupText = false;
	
	//---------------------------------------------------------------------------------
	//Chapter Page Tips
	public UILabel pageTipsLabel;
	
	//---------------------------------------------------------------------------------
	//Level Items
	public UIGrid normalLevelGrid;
	public UIGrid eliteLevelGrid;
	public GameObject trainingLevelItemPrefab;
	/// <summary>
	/// Set when the slots are created, so repeated Show calls don't add another set.
	/// </summary>
	private bool isNormalLevelInit = false;
	private bool isEliteLevelInit = false;
	
	//---------------------------------------------------------------------------------
	//Rendering Training Level list
	private List<GameObject> normalLevelItems = new List<GameObject>();
	/// <summary>
	/// Slot GameObjects and their TrainingLevelItem components are kept in parallel lists; the
	/// indexes match only when every slot has the component.
	/// </summary>
	private List<TrainingLevelItem> normalLevelItemControllerList = new List<TrainingLevelItem>();
	private List<GameObject> eliteLevelItems = new List<GameObject>();
	private List<TrainingLevelItem> eliteLevelItemControllerList = new List<TrainingLevelItem>();
	
	//---------------------------------------------------------------------------------
	//Training Level Info
	//Holder
	public GUIWindow_TrainingLevelInfo trainingLevelInfo;
	
	//---------------------------------------------------------------------------------
	//How many chapters in one level
	private int normalChapter = 0;
	/// <summary>
	/// Zero-based chapter index for each tab: normal runs 0 to 20 and elite 0 to 5.
	/// </summary>
	private int eliteChapter = 0;
	
	//---------------------------------------------------------------------------------
	//Page Switch btn
	public UIButton nextChapterBtn;
	public UIButton prevChapterBtn;
	
	/// <summary>
	/// Tab last selected, set from the toggle values by SetTrainingType.
	/// </summary>
	private ETrainingType trainingType;
	
	
//---------------------------------------------------------------------------------
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		if(normalTrainingBtn != null)    
		{
			EventDelegate.Add(normalTrainingBtn.onChange, ShowNormalLevel);
		}
		
		
		if(eliteTrainingBtn != null)    
		{
			EventDelegate.Add(eliteTrainingBtn.onChange, ShowEliteLevel);
		}
		
		if(nextChapterBtn != null)
		{
			EventDelegate.Add(nextChapterBtn.onClick, SwitchToNextChapter);
		}
		
		if(prevChapterBtn != null)
		{
			EventDelegate.Add(prevChapterBtn.onClick, SwitchToPrevChapter);
		}
		
		if(staminaBtn != null)
        {
			EventDelegate.Add(staminaBtn.onClick, DisplayStaminaCountDown);
		}
	}
	
	
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		if( normalTrainingBtn != null )    
		{
			EventDelegate.Remove(normalTrainingBtn.onChange, ShowNormalLevel);
		}
		
		if( eliteTrainingBtn != null )    
		{
			EventDelegate.Remove(eliteTrainingBtn.onChange, ShowEliteLevel);
		}
		
		if(nextChapterBtn != null)
		{
			EventDelegate.Remove(nextChapterBtn.onClick, SwitchToNextChapter);
		}
		
		if(prevChapterBtn != null)
		{
			EventDelegate.Remove(prevChapterBtn.onClick, SwitchToPrevChapter);
		}
		
		if(staminaBtn != null)
        {
			EventDelegate.Remove(staminaBtn.onClick, DisplayStaminaCountDown);
		}
	}
	
	
	
	protected override void Start(){
		
		//Keep calculated the stamina
		InvokeRepeating("CalculateStamina",0.0f, 0.05f);
	}
	
	private void CalculateStamina()
	{
		DataManager.Instance.CalculateStamina();
	}
	
	private void DisplayStaminaCountDown()
	{
		if(!isShowCoutDownPopupText)
		{
			ShowStaminaPopupText();
		}
		else
		{
			HideStaminaPopupText();
		}
		
	}
	
	
	protected override void Update()
	{
		//Stamina update
		if(staminaLabel != null)
		{
			// Label shows current stamina over the stamina limit, refreshed each frame.
			staminaLabel.text = DataManager.Instance.GetPlayerStamina().ToString() + "/" + MiniworldUtil.GetPlayerStaminaPointSuperiorLimit().ToString();
		}
	}
	
	
	public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
	{
		// base.Show always receives null as the target, whatever the caller passes.
		base.Show(null, priority, mode);
				
		// Slots are built only once; later shows only refill them.
		if( !isNormalLevelInit )
		{
			InitNormalLevelGrid();
		}
		
		if( !isEliteLevelInit )
		{
			InitEliteLevelGrid();
		}
		
		// Each show fills the normal tab at its stored chapter, keeping the chapter from the last
		// visit.
		ShowNormalLevel();
	}

//---------------------------------------------------------------------------------
	public override void CloseWindow(EWindowCloseType closeType = EWindowCloseType.Close)
	{
		base.CloseWindow(closeType);
		// Also closes the stamina countdown tooltip and clears its flag.
		HideStaminaPopupText();
	}
	
	
//---------------------------------------------------------------------------------
	//=================================================================================
	//          Stamina with Countdown
	//=================================================================================
	private void ShowStaminaPopupText()
	{
		Vector3 btnWorldPos = UICamera.mainCamera.WorldToScreenPoint(staminaBtn.transform.position);
		string countDownStr = DataManager.Instance.GetCountDownTimeString();
		GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(countDownStr, btnWorldPos, UIWidget.Pivot.Center, 200,null);
		isShowCoutDownPopupText = true;
	}
	
	
	private void HideStaminaPopupText()
	{
		GUIManager.Instance.GUICommonController.HidePopupTextTooltip(true);
		isShowCoutDownPopupText = false;
	}
	
//---------------------------------------------------------------------------------
	//=================================================================================
	//          Grids of Normal Training Items
	//=================================================================================
	private void InitNormalLevelGrid() {
		// Set before the loop; with no prefab the grid stays empty and is not built again.
		isNormalLevelInit = true;
		for(int i = 0; i < levelPerChapterMaxSize; ++i) {
			if(trainingLevelItemPrefab != null) {
				GameObject normalLevelObj = NGUITools.AddChild(normalLevelGrid.gameObject, trainingLevelItemPrefab);
				
				if(normalLevelObj != null) {
					normalLevelItems.Add(normalLevelObj);
					TrainingLevelItem normalLevelItem = normalLevelObj.GetComponent<TrainingLevelItem>();
					if(normalLevelItem != null) {
						// Each slot gets the info panel to open and this window as its manager.
						normalLevelItem.trainingLevelInfoPanel = trainingLevelInfo;
						normalLevelItem.troopTrainingPanelManager = this;
						normalLevelItemControllerList.Add(normalLevelItem);
					}
					// Slots start hidden until a chapter is shown.
					normalLevelObj.SetActive(false);
				}
				
			}	
		}	
	}
	
	private void InitEliteLevelGrid() {
		isEliteLevelInit = true;
		for(int i = 0; i < eliteChapterLevelSize; ++i) {
			if(trainingLevelItemPrefab != null) {
				GameObject eliteLevelObj = NGUITools.AddChild(eliteLevelGrid.gameObject, trainingLevelItemPrefab);
				
				if(eliteLevelObj != null) {
					eliteLevelItems.Add(eliteLevelObj);
					TrainingLevelItem eliteLevelItem = eliteLevelObj.GetComponent<TrainingLevelItem>();
					if(eliteLevelItem != null) {
						eliteLevelItem.trainingLevelInfoPanel = trainingLevelInfo;
						eliteLevelItem.troopTrainingPanelManager = this;
						eliteLevelItemControllerList.Add(eliteLevelItem);
					}
					eliteLevelObj.SetActive(false);
				}
				
			}	
		}	
	}
	
	//Show Normal Level
	public void ShowNormalLevel() {
		if( isNormalLevelInit ) {
			WICore.GeneralLog("DevTester Show Normal Level");
			// All seven slots are activated first, and SetNormalItemsInfo then hides those beyond
			// the chapter's level count; in the reverse order every slot would stay visible.
			ShowNormalItems();
			SetNormalItemsInfo(normalChapter);
			SetTrainingType();
			UpdatePageTips();
		}
	}
	
	//Set Normal Items
	protected void SetNormalItemsInfo(int nChapter) {
		// Levels of the chosen chapter; a chapter with 5 levels fills slots 0 to 4.
		List<NormalTrainingLevelInfo> normalLevelsInfoList = DataManager.Instance.GetNormalLevelsByChapterID(nChapter);
		
		// Only as many slots as the chapter has levels are refreshed. Slots left over are hidden.
		for(int i = 0; i < normalLevelsInfoList.Count; ++i) {
			if( normalLevelsInfoList[i] != null) {
				// The info panel link is read again from the modules controller on each refresh,
				// replacing the one set at creation.
				normalLevelItemControllerList[i].trainingLevelInfoPanel = GUIManager.Instance.GUIModulesController.GetGUIWindow_TrainingLevelInfo();
				normalLevelItemControllerList[i].SetEnableToClick(normalLevelsInfoList[i].enableTraining);
				normalLevelItemControllerList[i].SetIslandID(normalLevelsInfoList[i].islandID);
				normalLevelItemControllerList[i].SetIslandType(normalLevelsInfoList[i].islandType);
				normalLevelItemControllerList[i].SetLevelInfo(normalLevelsInfoList[i].name);
				normalLevelItemControllerList[i].SetLevelNameCode(normalLevelsInfoList[i].nameCode);
				normalLevelItemControllerList[i].miniIslandInfo.island_id =  normalLevelsInfoList[i].miniIslandInfo.island_id;
				normalLevelItemControllerList[i].miniIslandInfo.attack_count_today = normalLevelsInfoList[i].miniIslandInfo.attack_count_today;
				normalLevelItemControllerList[i].miniIslandInfo.last_attack_time = normalLevelsInfoList[i].miniIslandInfo.last_attack_time;
			}
		}
		for(int i = 0; i < normalLevelItems.Count; ++i) {
			// With 5 levels, slots 0 to 4 are shown and slots 5 and 6 hidden.
			normalLevelItems[i].SetActive(i < normalLevelsInfoList.Count);
		}
		normalLevelGrid.Reposition();
	}
	
	
	//Show Chapter Items
	protected void ShowNormalItems() {
		for(int i = 0; i < levelPerChapterMaxSize; ++i) {
			if(normalLevelGrid != null) {
				WICore.GeneralLog("DevTester : Show Normal Items");
				
				// Turns on every normal slot regardless of the chapter's size.
				normalLevelItems[i].SetActive(true);
			}
			normalLevelGrid.Reposition();
		}
		
	}
	
	
//---------------------------------------------------------------------------------
	//=================================================================================
	//          Grids of Elite Training Items
	//=================================================================================
	//Show Elite Level
	public void ShowEliteLevel() {
		if( isEliteLevelInit ) {
			WICore.GeneralLog("DevTester Show Elite Level");
			// Here the data is filled before all three slots are activated, so every elite slot
			// ends up visible.
			SetEliteItemsInfo(eliteChapter);
			ShowEliteItems();
			SetTrainingType();
			UpdatePageTips();
		}
	}
	
	//Set Elite Items
	protected void SetEliteItemsInfo(int eChapter) {
		// The whole elite list, read three entries per page below.
		List<EliteTrainingLevelInfo> eliteLevelsInfoList = DataManager.Instance.GetEliteTrainingChapter();
		
		for(int i = 0; i < eliteChapterLevelSize; ++i) {
			if( eliteLevelsInfoList[i] != null) {
				
				//Rendering elite level
				int eliteLevelPos = (eliteChapter * 3) + i;
				
				eliteLevelItemControllerList[i].trainingLevelInfoPanel = GUIManager.Instance.GUIModulesController.GetGUIWindow_TrainingLevelInfo();
				eliteLevelItemControllerList[i].SetEnableToClick(eliteLevelsInfoList[eliteLevelPos].enableTraining);
				eliteLevelItemControllerList[i].SetIslandID(eliteLevelsInfoList[eliteLevelPos].islandID);
				eliteLevelItemControllerList[i].SetIslandType(eliteLevelsInfoList[eliteLevelPos].islandType);
				eliteLevelItemControllerList[i].SetLevelInfo(eliteLevelsInfoList[eliteLevelPos].name);
				eliteLevelItemControllerList[i].miniIslandInfo.island_id = eliteLevelsInfoList[eliteLevelPos].miniIslandInfo.island_id;
				eliteLevelItemControllerList[i].miniIslandInfo.attack_count_today = eliteLevelsInfoList[eliteLevelPos].miniIslandInfo.attack_count_today;
				eliteLevelItemControllerList[i].miniIslandInfo.last_attack_time = eliteLevelsInfoList[eliteLevelPos].miniIslandInfo.last_attack_time;
			}
		}
		eliteLevelGrid.Reposition();
	}
	
	
	//Show Elite Items
	protected void ShowEliteItems() {
		for(int i = 0; i < eliteChapterLevelSize; ++i) {
			if(eliteLevelGrid != null) {
				WICore.GeneralLog("DevTester : Show Elite Items");
				eliteLevelItems[i].SetActive(true);
			}
			eliteLevelGrid.Reposition();
		}			
	}
	
	
//---------------------------------------------------------------------------------
protected void SetTrainingType() {
	// Normal wins if both toggles read true; if neither does, the previous type is kept.
	if(normalTrainingBtn.value) {
		trainingType = ETrainingType.NORMAL;
	} else if(eliteTrainingBtn.value) {
		trainingType = ETrainingType.ELITE;
	}
}

public bool IsTrainingTypeNormal() {
	return (trainingType == ETrainingType.NORMAL) ? true : false;
}

public bool IsTrainingTypeElite() {
	return (trainingType == ETrainingType.ELITE) ? true : false;
}



//---------------------------------------------------------------------------------
	//=================================================================================
	//          Page Switch
	//=================================================================================
	//Switch to Next Chapter
	protected void SwitchToNextChapter() {
		if(IsTrainingTypeNormal()) {
			// Moves forward one chapter up to 20; at 20 it stays there and only refreshes.
			normalChapter = (normalChapter >= 20) ? 20 : ++normalChapter;
			SetNormalItemsInfo(normalChapter);
			UpdatePageTips();
		} else if(IsTrainingTypeElite()) {
			// The elite chapter is clamped to at most 5, which is the sixth page.
			eliteChapter = (eliteChapter >= 5) ? 5 : ++eliteChapter;
			SetEliteItemsInfo(eliteChapter);
			UpdatePageTips();
		}
	}
	
	
	//Switch to Prev Chapter
	protected void SwitchToPrevChapter() {
		if(IsTrainingTypeNormal()) {
			// Moves back one chapter and stops at 0.
			normalChapter = (normalChapter <= 0) ? 0 : --normalChapter;
			SetNormalItemsInfo(normalChapter);
			UpdatePageTips();
		} else if(IsTrainingTypeElite()) {
			eliteChapter = (eliteChapter <= 0) ? 0 : --eliteChapter;
			SetEliteItemsInfo(eliteChapter);
			UpdatePageTips();
		}
	}
	
	
	
	private void UpdatePageTips() {
		if(IsTrainingTypeNormal()) {
			if(pageTipsLabel != null) {
				// Shows the one-based page over 21, e.g. chapter 20 shows 21/21.
				int tipsNum = normalChapter + 1;
				string tips = tipsNum.ToString() + "/21";
				pageTipsLabel.text = tips.ToString();
			}
		} else if(IsTrainingTypeElite()) {
			if(pageTipsLabel != null) {
				// The display is capped at 6.
				int tipsNum = (eliteChapter + 1) > 6 ? 6 : (eliteChapter+1);
				// For example, elite chapter 2 shows 3/6.
				string tipsString = tipsNum.ToString() + "/6";
				pageTipsLabel.text = tipsString;
			}
		}
	}
	
}
