/*
 * Shows one occupied-timer widget for NPC or player targets: an icon, an occupied/max count, and
 * the time until the next match, with buttons for details and for a paid refresh. Update runs
 * every fifth frame: it loads the timer on the first pass, retries during the first 10 seconds of
 * the level while no timer exists, and then redraws. RefreshData fetches the timer for the current
 * OccupiedType and marks the count and icon as needing a redraw. After the timer's time stamp has
 * passed, GetOccupiedTimeString asks the world map to reload its data at growing intervals.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapOccupidStatus : MonoBehaviour
{
	public UISprite BuildingTypeSprite;
	public UILabel OccupiedCountLabel;
	public UILabel OccupiedTimeLabel;

	public UIButton ShowDetailButton;
	public UIButton QuickRefreshButton;
	public GameObject SocketDetailInfo;
    protected UISprite QuickRefreshSprite;

	public Vector2 NpcSpriteSize = new Vector2(52.0f, 46.0f);
	public Vector2 PlayerSpriteSize = new Vector2(77.0f, 63.0f);

    private WorldOccupiedTimerType occupiedType = WorldOccupiedTimerType.None;
	/// <summary>
	/// Setting the type redraws the icon at once; RefreshIcon returns early until a timer has been
	/// fetched.
	/// </summary>
	public WorldOccupiedTimerType OccupiedType
	{
		set
		{
			occupiedType = value;
			RefreshIcon();
		}
		get
		{
			return occupiedType;
		}
	}

    protected WorldOccupiedTimer worldOccupiedTimer;

	// Use this for initialization
	protected void Awake()
    {
        QuickRefreshSprite = QuickRefreshButton.GetComponent<UISprite>();
        RefreshIcon();
	}

	/// <summary>
	/// True until Update's first pass on a fifth frame has loaded the data.
	/// </summary>
	protected bool ifReloadData = true;
	/// <summary>
	/// Set whenever a timer is fetched; the count label and icon are rewritten only while it is
	/// true, but the time label is rewritten on every redraw.
	/// </summary>
	protected bool isDataChange = true;
    /// <summary>
    /// Negative value used as a backoff for data reloads after the timer runs out; -1 means the
    /// backoff is reset.
    /// </summary>
    private int nextRefreshTime = -1;
	void Update()
	{
		if (Time.frameCount % 5 == 0)
		{
			if (ifReloadData)
			{
				ifReloadData = false;
				RefreshData();
			}
			else
			{
				// While no timer exists, the fetch is retried on every fifth frame, but only
				// during the first 10 seconds after the level loaded.
				if (worldOccupiedTimer == null && Time.timeSinceLevelLoad < 10.0f)
				{
					RefreshData();
				}
			}
			RefreshView();
		}
	}
	protected void OnEnable()
    {
        RefreshData();

        EventDelegate.Add(ShowDetailButton.onClick, OnDetailButtonClick);
		EventDelegate.Add(QuickRefreshButton.onClick, OnQuickRefreshButtonClick);
	}

	new protected void OnDisable()
	{
		EventDelegate.Remove(ShowDetailButton.onClick, OnDetailButtonClick);
		EventDelegate.Remove(QuickRefreshButton.onClick, OnQuickRefreshButtonClick);
	}

	public void RefreshData()
	{
        uint originalOccupiedCount = (uint)(worldOccupiedTimer == null ? 0 : worldOccupiedTimer.OccupiedCount);
        // With type None the previous timer, or null, is kept and nothing is marked changed.
        if (occupiedType != WorldOccupiedTimerType.None)
        {
            worldOccupiedTimer = LogicalWorld.Instance.TheWorldMap.GetOccupiedTimer(occupiedType);
			isDataChange = true;
        }
		uint updatedOccupiedCount = (uint)(worldOccupiedTimer == null ? 0 : worldOccupiedTimer.OccupiedCount);

		//new match coming, the battle end time point revised
		if(originalOccupiedCount != updatedOccupiedCount)
		{
	        nextRefreshTime = -1;	
		}
	}

	protected void RefreshView()
    {
        string countLabelText = null;
        string timeLabelText = null;

		if (worldOccupiedTimer == null)
        {
            countLabelText = string.Empty;
            timeLabelText = L10NUtil.GetText("TID_LOADING");
		}
		else
        {
			countLabelText = string.Format("{0}/{1}", worldOccupiedTimer.OccupiedCount, worldOccupiedTimer.OccupiedMaxCount);
			timeLabelText = GetOccupiedTimeString();
		}

        if (isDataChange)
        {            
            OccupiedCountLabel.text = countLabelText;
            RefreshIcon();
            isDataChange = false;
        }

        OccupiedTimeLabel.text = timeLabelText;
    }

	protected void RefreshIcon()
    {
        if (worldOccupiedTimer == null)
        {
            return;
        }
        
        // change relationship between npc and player
        Vector2 spriteSize = occupiedType == WorldOccupiedTimerType.NPC ? NpcSpriteSize : PlayerSpriteSize;
        BuildingTypeSprite.width = (int) spriteSize.x;
        BuildingTypeSprite.height = (int) spriteSize.y;

        BuildingTypeSprite.spriteName = GUISpriteUtil.GetWorldOccupiedIconName(occupiedType);

        //set grayscale
        bool paused = worldOccupiedTimer.paused;
        // The quick-refresh button is drawn grey while the timer is paused.
        QuickRefreshSprite.SetGrayScale(paused);
	}

    private string GetOccupiedTimeString()
    {
        string resultString = string.Empty;
        if (worldOccupiedTimer.paused)
        {
            resultString = L10NUtil.GetText("TID_MATCHING_PAUSE");
        }
        else
        {
            string occupiedTimeString = null;
            // Seconds left until the timer's next time stamp; zero or less means a match is due.
            int timeLeft = (int)(worldOccupiedTimer.nextTimeStamp - DateTimeUtil.GetCurrentTimeStamp());
            if (timeLeft > 0)
            {
                nextRefreshTime = -1;                
                occupiedTimeString = DateTimeUtil.ConvertDateTimeFormatSimple(worldOccupiedTimer.nextTimeStamp, DateTimeUtil.GetCurrentTimeStamp());
			}
			else
            {
                occupiedTimeString = L10NUtil.GetText("TID_MATCHING_RUNING");
                WICore.GeneralLog(string.Format("timeLeft{0}, nextRefreshTime{1}, {2}", timeLeft, nextRefreshTime, Time.realtimeSinceStartup));
                // Backoff example: with nextRefreshTime -1, a reload happens once timeLeft drops
                // below -6, and the value becomes -2. The next reload needs timeLeft below -7,
                // then -9, -13 and -21, so reloads grow further apart. A positive timeLeft or a
                // new occupied count resets the value to -1.
                if(nextRefreshTime - timeLeft > 5)
                {
                    nextRefreshTime *= 2;	
                    LogicalWorld.Instance.TheWorldMap.LoadWorldMapData(false);                    
                }
			}

            resultString = occupiedTimeString;
		}
        return resultString;
    }

	private void OnDetailButtonClick()
    {
        if (worldOccupiedTimer == null)
        {
            return;
        }

        string tooltipText = null;
        uint originalOccupiedMaxCount = worldOccupiedTimer.OccupiedMaxCount;

		// An NPC timer with a maximum of 2 or fewer, or a player timer with a maximum of 0, shows
		// an empty-target message instead of the match details.
		if (occupiedType == WorldOccupiedTimerType.NPC && originalOccupiedMaxCount <= 2)
        {
            tooltipText = L10NUtil.GetText("TID_MATCHING_EMPTY1");
        }
		else if (occupiedType == WorldOccupiedTimerType.PLAYER && originalOccupiedMaxCount == 0)
        {
            tooltipText = L10NUtil.GetText("TID_MATCHING_EMPTY2");
        }
        else
        {
            string occupiedTimeString = null;
            if (worldOccupiedTimer.paused)
            {
                occupiedTimeString = L10NUtil.GetText("TID_MATCHING_PAUSE");
			}
			else
            {
                string dateTimeFormat = L10NUtil.GetText("TID_MATCHING_DATE_FORMAT");
                // The next match time is formatted with a localized date pattern, not as a
                // countdown.
                occupiedTimeString = DateTimeUtil.GetDateTime(worldOccupiedTimer.nextTimeStamp).ToString(dateTimeFormat);
			}

            tooltipText = L10NUtil.GetOccupiedMatchDetailInfo(worldOccupiedTimer.OccupiedBuildingType,
                worldOccupiedTimer.OccupiedCount, worldOccupiedTimer.OccupiedMaxCount, occupiedTimeString);
		}

        Vector3 socketDetailWorldPosition = UICamera.mainCamera.WorldToScreenPoint(SocketDetailInfo.transform.position);
        GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(tooltipText, socketDetailWorldPosition, UIWidget.Pivot.Left, 280, null);
	}

	private void OnQuickRefreshButtonClick()
    {
        if (worldOccupiedTimer == null)
        {
            return;
        }

        string messageBoxTitle = null;
        string messageBoxContent = null;

        // While paused, the buy flow is skipped and only an OK message is shown; a type other than
        // NPC or PLAYER leaves the message null.
        if (worldOccupiedTimer.paused)
        {
            switch (occupiedType)
            {
                case WorldOccupiedTimerType.NPC:
                    messageBoxContent = L10NUtil.GetText("TID_NPC_REFRESH_FULL");
                    break;
                case WorldOccupiedTimerType.PLAYER:
                    messageBoxContent = L10NUtil.GetText("TID_PLAYER_REFRESH_FULL");
                    break;
            }
            GUIManager.Instance.GUICommonController.ShowMessageBox(messageBoxContent, null, string.Empty, MessageBoxButtonsType.OK,
                true, false, EGUIWindowShowMode.Exclusive, false, false);            
            return;
        }

		// Passed empty: this purchase reports no missing resources, only the diamond cost.
		List<ShortageOfResource> missingResources = new List<ShortageOfResource>();
		messageBoxTitle = L10NUtil.BuyMissingResourcesHeader;

        switch (occupiedType)
        {
            case WorldOccupiedTimerType.NPC:
                messageBoxContent = L10NUtil.GetText("TID_NPC_REFRESH_DIAMOND");
                break;
            case WorldOccupiedTimerType.PLAYER:
                messageBoxContent = L10NUtil.GetText("TID_PLAYER_REFRESH_DIAMOND");
                break;
        }

        int diamondNeed = LogicalWorld.Instance.TheWorldMap.GetBuyRefreshWorldFinishCost(worldOccupiedTimer.OccupiedBuildingType);
        // Puts the diamond cost in the text's "<number>" placeholder.
        messageBoxContent = StringUtil.ReplaceString(messageBoxContent, "<number>", diamondNeed);
        // The confirm panel opens only when the cost is positive; a cost of 0 or less does
        // nothing.
        if(diamondNeed>0)
        GUIManager.Instance.GUIPlayerBaseController.ShowDiamondConfirmPanel(
				messageBoxTitle,
				messageBoxContent,
				OnConfirmDiamondForAttack,
				missingResources,
				diamondNeed,
				false,
				EGUIWindowShowMode.Float,
				true,
				false);
	}

	protected void OnConfirmDiamondForAttack()
    {
        // Buys the refresh for the type current at confirm time, not the type at the moment the
        // button was clicked.
        LogicalWorld.Instance.TheWorldMap.BuyRefreshWorld(occupiedType);
	}
}
