/*
 * Lets the player type a message to one friend, identified by the openId passed to Show, and sends
 * it with the player's nickname, portrait URL and current experience. A counter label tracks the
 * typed length against the input's character limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_SendFriendMessage : GUIWindow
{
	public UIButton CommitButton;
	public UIInput ContentInput;
	public UILabel CharNumLabel;
	private byte[] OpenId;
	
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		
		if (CommitButton != null)
		{
			EventDelegate.Add(CommitButton.onClick, OnCommitButtonClick);
		}
		if(ContentInput != null)
		{
			EventDelegate.Add(ContentInput.onChange, OnInputChanged);
		}
	}

	/// <summary>
	/// Handlers are removed in the reverse order of registration, before the base teardown.
	/// </summary>
	protected override void UnRegisterDelegates()
	{
		if(ContentInput != null)
		{
			EventDelegate.Remove(ContentInput.onChange, OnInputChanged);
		}
		if (CommitButton != null)
		{
			EventDelegate.Remove(CommitButton.onClick, OnCommitButtonClick);
		}
		
		base.UnRegisterDelegates();
	}
	
	/// <summary>
	/// The input is cleared on each Show so earlier text is not sent again; the id is kept until
	/// the next Show.
	/// </summary>
	public void Show(byte[] openId)
	{
		base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
		if (ContentInput != null )
		{
			ContentInput.value = string.Empty;
		}
		OpenId = openId;
	}
	
	private void OnCommitButtonClick()
	{
		// Empty text sends nothing, but the window closes either way; content and nickname go out
		// as UTF-8 bytes.
		if (ContentInput != null&&ContentInput.value != null  && ContentInput.value != string.Empty )
		{
			WICore.InternalLog(string.Format("Send friend message: {0}",ContentInput.value));
			OnlineClient.Instance.OnlineRequest_Friend_SendFriendMessage(OpenId,WIStringUtility.StringToUtf8Bytes(ContentInput.value),WIStringUtility.StringToUtf8Bytes(DataManager.Instance.playerProfile.Nickname),DataManager.Instance.playerProfile.PortraitURL, DataManager.Instance.playerProfile.CurrentExp);
		}
		CloseWindow(EWindowCloseType.Close);
	}
	
	private void OnInputChanged()
	{
		if (CharNumLabel != null)
		{
			// The count shown is capped at the limit, e.g. a limit of 50 with 60 characters typed
			// shows 50/50.
			if(ContentInput.value.Length > ContentInput.characterLimit )
			{
				CharNumLabel.text = ContentInput.characterLimit.ToString()+       "/"+ ContentInput.characterLimit.ToString();
				}
			else 
			{
				CharNumLabel.text = ContentInput.value.Length.ToString()+ "/"+ ContentInput.characterLimit.ToString();}
			}
		}
}
