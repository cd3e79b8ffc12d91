/*
 * Confirmation dialog for cancelling a building's construction or upgrade. Awake finds the buttons
 * and labels by child name, and Start hooks the stop button. Show displays the window exclusively,
 * then fills its title and prompt for the given type using the target's Unit data. SetWindowByType
 * stores the type and target, and OnStopButtonClicked reads them to call the matching cancel
 * handler of the player-base scene before closing.
 */
using System.Collections.Generic;
using UnityEngine;


public class StopCreatingUpdatingWindow : GUIWindow
{
    /// <summary>
    /// EWT_None is the state after Awake. With it, the labels are left untouched and the stop
    /// button does nothing.
    /// </summary>
    public enum EStopWindowType : int
    {
        EWT_None,
        EWT_StopUpgrading, //升级中重新设置
        EWT_StopCreating,//建造中重新设置
    }
    #region mmo widgets
    protected UIButton cancelBtn;
    protected UIButton stopBtn;
    protected UILabel windowTitleLabel;
    protected UILabel windowPromptLabel;
    #endregion
    #region private fields
    /// <summary>
    /// Both are set by SetWindowByType and read when stop is clicked. They must describe the same
    /// building.
    /// </summary>
    protected EStopWindowType curWindowType;
    protected GameObject currentObject;
    #endregion
    #region GUIWindow methods
    protected override void Awake()
    {
        base.Awake();
        curWindowType = EStopWindowType.EWT_None;
        currentObject = null;
        InitObjectInfo();
    }

    protected override void Start()
    {
        base.Start();
        ResisterDelegate();
    }

    public void Show(GameObject target, EStopWindowType type)
    {
        base.Show(target, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
        SetWindowByType(type, target);
    }
    #endregion
    #region private Methods
    #region MMO Delegates
    private void ResisterDelegate()
    {
        EventDelegate.Add(stopBtn.onClick, OnStopButtonClicked, false);
    }
    #endregion
    private void InitObjectInfo()
    {
        // The prefab must contain children named CancelButton, StopButton and Background, with
        // title and content under Background. If any is missing, the .gameObject access throws
        // before the null check below.
        cancelBtn = this.transform.FindChild("CancelButton").gameObject.GetComponent<UIButton>();
        stopBtn = this.transform.FindChild("StopButton").gameObject.GetComponent<UIButton>();
        GameObject backgroundGo = this.transform.FindChild("Background").gameObject;
        if (null != backgroundGo)
        {
			
            windowTitleLabel = backgroundGo.transform.FindChild("title").gameObject.GetComponent<UILabel>();
            windowPromptLabel = backgroundGo.transform.FindChild("content").gameObject.GetComponent<UILabel>();
        }
    }
    /// <summary>
    /// targetObj must carry a Unit whose logicalUnit supplies the name key. Both prompts get the
    /// localized unit name and ReturnResPercent, which is 50.
    /// </summary>
    public void SetWindowByType(EStopWindowType type, GameObject targetObj)
    {
        curWindowType = type;
        currentObject = targetObj;
        Unit unitScript = currentObject.GetComponent<Unit>();
        LogicalUnit logicalUnitInfo = unitScript.logicalUnit;
        switch (type)
        {
            case EStopWindowType.EWT_StopCreating:
                {
                    windowTitleLabel.text = L10NUtil.CancelConstructionTitle;
                    string unitName = L10NUtil.GetText(logicalUnitInfo.nameL10nKey);
                    windowPromptLabel.text = L10NUtil.GetCancelConstructionPrompt(unitName, StopCreatingUpdatingWindow.ReturnResPercent);
                }
                break;
            case EStopWindowType.EWT_StopUpgrading:
                {
                    windowTitleLabel.text = L10NUtil.CancelUpgradeTitle;
                    string unitName = L10NUtil.GetText(logicalUnitInfo.nameL10nKey);
                    windowPromptLabel.text = L10NUtil.GetCancelUpgradePrompt(unitName, StopCreatingUpdatingWindow.ReturnResPercent);
                }
                break;
        }
    }

    /// <summary>
    /// Hides the window only for the two stop types. With EWT_None the click has no effect and the
    /// window stays open.
    /// </summary>
    private void OnStopButtonClicked()
    {
        switch (curWindowType)
        {
            case EStopWindowType.EWT_StopCreating:
                GameClient.Instance.playerBaseGUIScene.OnCancelCreatingCurrentBuilding(currentObject);
                Hide(EWindowCloseType.Close);
                break;
            case EStopWindowType.EWT_StopUpgrading:
                GameClient.Instance.playerBaseGUIScene.OnCancelUpgradingCurrentBuilding(currentObject);
                Hide(EWindowCloseType.Close);
                break;

        }
    }
    /// <summary>
    /// Undoes the EventDelegate.Add made in ResisterDelegate.
    /// </summary>
    private void RemoveDelegates()
    {
        EventDelegate.Remove(stopBtn.onClick, OnStopButtonClicked);
    }

    private void Destory()
    {
        RemoveDelegates();
    }
    #endregion

    /// <summary>
    /// Percent of spent resources returned on a stop, as both prompts tell; the server gives it
    /// back.
    /// </summary>
    public const int ReturnResPercent = 50;
}
