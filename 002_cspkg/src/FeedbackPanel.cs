/*
 * Feedback window that clears its input each time it is shown. On commit it logs the text, passes
 * it to the platform feedback call and closes itself. The commit handler is attached and removed
 * alongside the base window's delegates.
 */
using UnityEngine;
using System.Collections.Generic;

public class FeedbackPanel : GUIWindow
{
	public UIButton BtnCommit;
	public UIInput FeedbackInput;

	protected override void Start()
	{
		base.Start();
	}

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();

		if (BtnCommit != null)
		{
			EventDelegate.Add(BtnCommit.onClick, OnCommitButtonClick);
		}
	}

	protected override void UnRegisterDelegates()
	{
		if (BtnCommit != null)
		{
			EventDelegate.Remove(BtnCommit.onClick, OnCommitButtonClick);
		}

		base.UnRegisterDelegates();
	}
	
	public override void Show(GameObject go
	                          , [System.Runtime.InteropServices.Optional][System.Runtime.InteropServices.DefaultParameterValue(EGUIWindowPriority.Normal)]EGUIWindowPriority priority
	                          , EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
	{
		base.Show(go, priority, mode);

		if (FeedbackInput != null)
		{
			FeedbackInput.value = string.Empty;
		}
	}

	private void OnCommitButtonClick()
	{
		// A null or empty input does nothing, so the window stays open until text is entered.
		if (FeedbackInput != null && FeedbackInput.value != null && FeedbackInput.value != string.Empty)
		{
			WICore.InternalLog(string.Format("[Cat] Feed back report with text: {0}", FeedbackInput.value));

			if (WGPlatform.Instance != null)
			{
				WGPlatform.Instance.WGFeedback(FeedbackInput.value);
			}

			Hide(EWindowCloseType.Close);
		}
	}
}
