/*
 * Shows a reusable message window with OK, OK/Cancel or no buttons and reports the choice through
 * a callback. Show stores the callback and flags, opens the window at high priority, then fills
 * the labels and lays out the buttons. The modal flag decides whether the close button, the mask
 * and the window-close hook do anything. OK and Cancel each close the window, call the callback,
 * then clear it, so later clicks or Hide calls do not call it again. When opened with friends
 * help, the friends help panel is hidden on show and restored on cancel or mask close.
 */
using System.Collections.Generic;
using UnityEngine;

public class MessageBox : GUIWindow
{
	public delegate void MessageBoxCallbackHandler(MessageBoxResult result);
	
	public UIButton okButton;
	public UIButton cancelButton;
	public GameObject titleBackground;

	protected UIPanel panel;
	protected MessageBoxButtonsType buttonsType;
	protected bool isModal = true;
	protected bool shouldMessageBeUpdated = false;

	private bool isFriendsHelpPanelShowing = false;
	private MessageBoxCallbackHandler callback;

	#region MonoBehavior functions
	
	protected override void Awake ()
	{
		base.Awake ();
		
		panel = GetComponent<UIPanel>();
	}
	
	#endregion
	
	
	#region GUIWindow functions
	
	protected override void RegisterDelegates ()
	{
		base.RegisterDelegates();
		
	    EventDelegate.Add(okButton.onClick, OnOkButtonClick);
	    EventDelegate.Add(cancelButton.onClick, OnCancelButtonClick);
	}
	
	protected override void UnRegisterDelegates ()
	{
		base.UnRegisterDelegates();
		
	    EventDelegate.Remove(okButton.onClick, OnOkButtonClick);
	    EventDelegate.Remove(cancelButton.onClick, OnCancelButtonClick);
	}

	#endregion
	
	
	#region Public functions
	
	public void Show(string message, MessageBoxCallbackHandler callback
		, string title = "", MessageBoxButtonsType buttonsType = MessageBoxButtonsType.OKCancel
		, bool isModal = true, bool isAboveAll = false, EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive
		, bool inShouldMessageBeUpdated = false, bool isWithFriendsHelp = false)
	{
		WICore.InternalLog(string.Format("Message box show message = {0}", message));

		isFriendsHelpPanelShowing = isWithFriendsHelp;

		if( isFriendsHelpPanelShowing && GUIManager.Instance.GUIPlayerBaseController != null )
			GUIManager.Instance.GUIPlayerBaseController.HideFriendsHelpPanel();

		this.callback = callback;
		this.buttonsType = buttonsType;
		this.isModal = isModal;

		Show(gameObject, EGUIWindowPriority.High, mode);

		// This flag gates UpdateTitle and UpdateMessage; Hide clears it again.
		shouldMessageBeUpdated = inShouldMessageBeUpdated;
		
		labelTitle.text = title;
		labelInfo.text = message;

		if (titleBackground != null)
		{
			bool isActive = !string.IsNullOrEmpty(title);

			if (isActive != titleBackground.activeSelf)
			{
				titleBackground.SetActive(isActive);
			}
		}
		
		Transform buttonsTransform = okButton.gameObject.transform.parent;
		Vector3 buttonsPosition = buttonsTransform.localPosition;
		
		switch (buttonsType)
		{
			case MessageBoxButtonsType.OK:
					okButton.enabled = true;
					cancelButton.enabled = false;
					cancelButton.gameObject.SetActive(false);
					okButton.gameObject.SetActive(true);
					// With only OK, the button row's parent moves to x 100; None leaves its x as
					// it was.
					buttonsPosition.x = 100;
					break;
			case MessageBoxButtonsType.OKCancel:
					okButton.enabled = true;
					cancelButton.enabled = true;
					cancelButton.gameObject.SetActive(true);
					okButton.gameObject.SetActive(true);
					buttonsPosition.x = 0;
					break;
			case MessageBoxButtonsType.None:
					okButton.enabled = false;
					cancelButton.enabled = false;
					cancelButton.gameObject.SetActive(false);
					okButton.gameObject.SetActive(false);
					break;
		}

		// The close button shows only for non-modal boxes.
		btnClose.gameObject.SetActive( IsWindowCloseable() );
		
		buttonsTransform.localPosition = buttonsPosition;
		
		if (panel != null)
		{
			if (isAboveAll)
			{
				panel.SortingOrder = 13;
			}
			else
			{
				panel.SortingOrder = 0;
			}
		}
	}
	
	public void Hide(MessageBoxResult result)
	{
		shouldMessageBeUpdated = false;
		
		switch (result)
		{
			case MessageBoxResult.OK: OnOkButtonClick(); break;
			case MessageBoxResult.Cancel: OnCancelButtonClick(); break;
			// Any other result closes the window without calling the callback, which stays set for
			// a later OK or Cancel.
			default: base.Hide(EWindowCloseType.Close); break;
		}
	}

	public void UpdateTitle(string title)
	{
		if (labelTitle != null && shouldMessageBeUpdated)
		{
			labelTitle.text = title;
		}
	}

	public void UpdateMessage(string message)
	{
		if (labelInfo != null && shouldMessageBeUpdated)
		{
			labelInfo.text = message;
		}
	}
	#endregion
	
	#region Hook functions
	protected override void OnWindowClosed(EWindowCloseType closeType)
	{
	    if (IsWindowCloseable())
	    {
			base.OnWindowClosed (closeType);
	    }
	}
	
    protected override void OnBtnMaskClick()
    {
        if (IsWindowCloseable())
        {
            base.OnBtnMaskClick();
			if( isFriendsHelpPanelShowing && GUIManager.Instance.GUIPlayerBaseController != null )
				GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpPanel();
        }
    }
	
	protected override void OnCloseButtonClick()
	{
        OperationUtil.PlayCommonButtonClickedSound();

        if (IsWindowCloseable())
        {
    		// Closing by button reports Cancel to the callback.
    		base.OnCloseButtonClick();
    		
    		OnCancelButtonClick();
        }
	}

	private void OnOkButtonClick()
	{
        OperationUtil.PlayCommonButtonClickedSound();

		CloseWindow(EWindowCloseType.Close);
		
		if (callback != null)
		{
			callback(MessageBoxResult.OK);
			
			callback = null;
		}
	}

	private void OnCancelButtonClick()
	{
        OperationUtil.PlayCommonButtonClickedSound();

		CloseWindow(EWindowCloseType.Close);
		if( isFriendsHelpPanelShowing && GUIManager.Instance.GUIPlayerBaseController != null )
			GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpPanel();

		if (callback != null)
		{
			callback(MessageBoxResult.Cancel);
			
			callback = null;
		}
	}
	#endregion
	
	
	#region Private functions
	
	private bool IsWindowCloseable()
	{
		return isModal == false;
	}
	#endregion
}
