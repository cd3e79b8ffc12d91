/*
 * Drives the settings window: it shows the app version and lets the player mute background music
 * and sound effects, pick a graphics level, upload a log, open the debug window, or log out and
 * restart. Mute choices are kept in static pairs: a committed value read from the FMOD volumes on
 * enable, and a pending value that the music and effect buttons flip and apply at once. OK commits
 * the pending values and applies the picked graphics level. OnWindowClosed puts back any pending
 * value that still differs from the committed one. The static upload flag keeps the upload button
 * inactive and gray from the moment an upload starts until its cancel event arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIWindow_Setup : GUIWindow
{
	public UIButton buttonExit;
	public UIButton buttonDebug;
	public UIButton buttonUploadLog;
	public UIButton buttonOk;
    public UISprite buttonUploadLogSpriteButton;
    public UISprite buttonUploadLogSpriteMask1;
    public UISprite buttonUploadLogSpriteMask2;
    public UISprite buttonUploadLogSpriteMask3;
    public UISprite buttonUploadLogSpriteName;
    public UISprite buttonUploadLogSpriteBackground;

    //OBT新需求：静音开关
    public UIButton buttonBackgroundMusic = null;
    public UISprite spriteBackgroundMusic = null;
    public UIButton buttonSoundEffect = null;
    public UISprite spriteSoundEffect = null;

    /// <summary>
    /// Committed mute state, shared by every instance because the fields are static; OnEnable
    /// rereads it from the FMOD volumes.
    /// </summary>
    private static bool isBackgroundMusicAudible = true;
    private static bool isSoundEffectAudible = true;
    /// <summary>
    /// Pending mute state that the music and effect buttons flip; it matches the committed state
    /// after OnEnable, after OK and after OnWindowClosed.
    /// </summary>
    private static bool isBackgroundMusicAudibleNew = isBackgroundMusicAudible;
    private static bool isSoundEffectAudibleNew = isSoundEffectAudible;

    /// <summary>
    /// One flag per graphics level index 0 to 3; OnToggleAssetLevel ignores the first callback it
    /// receives for each level.
    /// </summary>
    private bool[] toggleFirstToggled = new bool[4] { false, false, false, false };
	/// <summary>
	/// Graphics level picked in this window, seeded from SystemSettings in Start and applied to the
	/// system only when OK is clicked.
	/// </summary>
	private static SystemSettings.UserSettingLevel userSettingsLevelNew;

	/// <summary>
	/// Cleared when an upload starts and set again by the cancel handler; OnEnable reads it to
	/// enable or gray out the upload button.
	/// </summary>
	public static bool IsUploadLogEnabled = true;

	protected override void Start()
	{
		base.Start();

        string version = null;
        // Joins the app version and build ID as "<version>(BuildID:<id>)", which then replaces the
        // "<version>" placeholder in the localized text.
        version = System.String.Format("{0}(BuildID:{1})", WIConfig.GetAppVersion(), WIConfig.GetAppBuildID());
        string versionText = L10NUtil.GetText("TID_SETUP_VERSION");
        labelInfo.text = StringUtil.ReplaceString(versionText, "<version>", version);

        SelectCurrentToggleAssetLevel();
	}

    protected override void OnEnable()
    {
        base.OnEnable();

        // Only a volume of exactly 1.0 counts as audible, so a value such as 0.5 reads as muted;
        // the next toggle then sets it to 1.0 or 0.0.
        isBackgroundMusicAudible = FMOD_StudioSystem.BackgroundMusicVolume == 1.0f ? true : false;
        isSoundEffectAudible = FMOD_StudioSystem.SoundEffectsVolume == 1.0f ? true : false;

        // Each opening starts with no pending change, so OnWindowClosed has nothing to revert
        // unless a mute button is clicked.
        isBackgroundMusicAudibleNew = isBackgroundMusicAudible;
        isSoundEffectAudibleNew = isSoundEffectAudible;

        if (spriteBackgroundMusic != null)
            spriteBackgroundMusic.gameObject.SetActive(isBackgroundMusicAudibleNew);

        if (spriteSoundEffect != null)
            spriteSoundEffect.gameObject.SetActive(isSoundEffectAudibleNew);

        if (buttonUploadLog != null)
        {
            // While an upload has started and its cancel event has not yet arrived, the button
            // stops reacting and every assigned sprite of it is grayed.
            buttonUploadLog.enabled = IsUploadLogEnabled;
            
            if (buttonUploadLogSpriteButton != null)
            {
                buttonUploadLogSpriteButton.SetGrayScale(!IsUploadLogEnabled);
            }
            if (buttonUploadLogSpriteMask1 != null)
            {
                buttonUploadLogSpriteMask1.SetGrayScale(!IsUploadLogEnabled);
            }
            if (buttonUploadLogSpriteMask2 != null)
            {
                buttonUploadLogSpriteMask2.SetGrayScale(!IsUploadLogEnabled);
            }
            if (buttonUploadLogSpriteMask3 != null)
            {
                buttonUploadLogSpriteMask3.SetGrayScale(!IsUploadLogEnabled);
            }
            if (buttonUploadLogSpriteName != null)
            {
                buttonUploadLogSpriteName.SetGrayScale(!IsUploadLogEnabled);
            }
            if (buttonUploadLogSpriteBackground != null)
            {
                buttonUploadLogSpriteBackground.SetGrayScale(!IsUploadLogEnabled);
            }
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Store system setting volumes.
        PersistanceDataManager.Instance.SetBackgroundMusicSystemSettingVolume(FMOD_StudioSystem.BackgroundMusicVolume);
        PersistanceDataManager.Instance.SetSoundEffectSystemSettingVolume(FMOD_StudioSystem.SoundEffectsVolume);

        // Drops the cancel handler when the window goes away, unless a log upload is still pending,
        // so only the cancel of a pending upload calls into a disabled window.
        if (IsUploadLogEnabled)
            FileUploader.EventUploadContentsToQqGameCancel -= EventUploadContentsToQqGameCancel;
    }

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		// Exit and debug buttons are used without null checks; the other buttons are optional and
		// are wired only when assigned.
		EventDelegate.Add(buttonExit.onClick, OnButtonExitClick);
		EventDelegate.Add(buttonDebug.onClick, OnButtonDebugClick);

		if(buttonOk != null)
		{
			EventDelegate.Add(buttonOk.onClick, OnButtonOkClick);
		}

		if(buttonUploadLog != null)
		{
			EventDelegate.Add(buttonUploadLog.onClick, OnButtonUploadLogClick);
		}

        if (buttonBackgroundMusic != null)
        {
            EventDelegate.Add(buttonBackgroundMusic.onClick, OnButtonBackgroundMusicClick);
        }

        if (buttonSoundEffect != null)
        {
            EventDelegate.Add(buttonSoundEffect.onClick, OnButtonSoundEffectClick);
        }
    }

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		// Removes exactly the handlers RegisterDelegates added, with the same null checks.
		EventDelegate.Remove(buttonExit.onClick, OnButtonExitClick);
		EventDelegate.Remove(buttonDebug.onClick, OnButtonDebugClick);

		if(buttonOk != null) 
		{
			EventDelegate.Remove(buttonOk.onClick, OnButtonOkClick);
		}

		if(buttonUploadLog != null)
		{
			EventDelegate.Remove(buttonUploadLog.onClick, OnButtonUploadLogClick);
		}

        if (buttonBackgroundMusic != null)
        {
            EventDelegate.Remove(buttonBackgroundMusic.onClick, OnButtonBackgroundMusicClick);
        }

        if (buttonSoundEffect != null)
        {
            EventDelegate.Remove(buttonSoundEffect.onClick, OnButtonSoundEffectClick);
        }
    }

	protected void OnButtonExitClick()
	{
        OperationUtil.PlayCommonButtonClickedSound();

        // Logout wegame shutdown.
        WGPlatform.Instance.Logout(null);

		PersistanceDataManager.Instance.Clear();

        RalteRiaPlatform.OnApplicationShutdown();

		LogicalWorld.Instance.RequestRestartApp();

		WICore.GeneralLog("=-=============");
		// Close the current GUIWindow locally.
		Hide(EWindowCloseType.Close);
	}

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        // Reverts mute toggles that were not confirmed with OK by resetting the pending flag to
        // the committed one and reapplying it. Example: music is committed as audible, the player
        // mutes it and closes without OK, and the music volume goes back to 1.0.
        if (isBackgroundMusicAudibleNew != isBackgroundMusicAudible)
        {
            isBackgroundMusicAudibleNew = isBackgroundMusicAudible;
            SetBackgroundMusicAudibility(isBackgroundMusicAudibleNew);
        }
        if (isSoundEffectAudibleNew != isSoundEffectAudible)
        {
            isSoundEffectAudibleNew = isSoundEffectAudible;
            SetSoundEffectAudibility(isSoundEffectAudibleNew);
        }

        base.OnWindowClosed(closeType);
    }

    protected void OnButtonDebugClick()
	{
		// Closes this window first, then asks the modules controller for the debug window; this
		// step is skipped when no controller exists.
		Hide(EWindowCloseType.Close);

		if(GUIManager.Instance.GUIModulesController != null)																{
			GUIManager.Instance.GUIModulesController.OpenDebugWindow ();
		}
	}

	private void OnButtonUploadLogClick()
	{
		Hide(EWindowCloseType.Close);

		// Leaves the upload button inactive and gray on later openings until the cancel handler
		// below sets the flag back.
		IsUploadLogEnabled = false;

		// Subscribes before the upload starts, so the cancel event reaches this window; the
		// handler removes itself when it runs.
		FileUploader.EventUploadContentsToQqGameCancel += EventUploadContentsToQqGameCancel;
		WILogger.Instance.UploadLogFile(true, 100 * 1024);
	}

	private void OnButtonOkClick()
	{
        // Commits the pending mute values before Hide, so a later OnWindowClosed finds the pair
        // equal and keeps the new volumes.
        if (isBackgroundMusicAudible != isBackgroundMusicAudibleNew)
        {
            isBackgroundMusicAudible = isBackgroundMusicAudibleNew;
            SetBackgroundMusicAudibility(isBackgroundMusicAudible);
        }
        if (isSoundEffectAudible != isSoundEffectAudibleNew)
        {
            isSoundEffectAudible = isSoundEffectAudibleNew;
            SetSoundEffectAudibility(isSoundEffectAudible);
        }

        Hide(EWindowCloseType.Close);

		// Applies the level even if it is unchanged: either the one loaded by
		// SelectCurrentToggleAssetLevel or the last toggle switched on.
		SystemSettingClient.Instance.SetSystemSettingLevelByHand(userSettingsLevelNew);
	}

	protected void EventUploadContentsToQqGameCancel(byte[] contents, string contentsName, string nickname)
	{
		// Unsubscribes itself and sets the flag back, so the next OnEnable shows the upload button
		// active and in color again.
		FileUploader.EventUploadContentsToQqGameCancel -= EventUploadContentsToQqGameCancel;

		IsUploadLogEnabled = true;
	}

    protected void SetBackgroundMusicAudibility(bool audibility)
    {
        if (spriteBackgroundMusic != null)
            spriteBackgroundMusic.gameObject.SetActive(audibility);

        // Mute is all or nothing, 1.0 when audible and 0.0 when muted; a music instance that
        // already exists gets the new volume at once.
        FMOD_StudioSystem.BackgroundMusicVolume = audibility ? 1.0f : 0.0f;

        if (FMOD_StudioSystem.backgroundMusic != null)
            FMOD_StudioSystem.backgroundMusic.setVolume(FMOD_StudioSystem.BackgroundMusicVolume);
    }

    private void OnButtonBackgroundMusicClick()
    {
        // Flips only the pending value and applies it right away, so the player hears the change
        // before confirming; OK or OnWindowClosed then decides whether it stays.
        isBackgroundMusicAudibleNew = !isBackgroundMusicAudibleNew;
        SetBackgroundMusicAudibility(isBackgroundMusicAudibleNew);
    }

    protected void SetSoundEffectAudibility(bool audibility)
    {
        if (spriteSoundEffect != null)
            spriteSoundEffect.gameObject.SetActive(audibility);

        FMOD_StudioSystem.SoundEffectsVolume = audibility ? 1.0f : 0.0f;
        // Sound effects also pass the same 1.0 or 0.0 to ClientMusicManager.SetFarmerSoundVolume.
        GameClient.Instance.ClientMusicManager.SetFarmerSoundVolume(FMOD_StudioSystem.SoundEffectsVolume);
    }

    private void OnButtonSoundEffectClick()
    {
        isSoundEffectAudibleNew = !isSoundEffectAudibleNew;
        SetSoundEffectAudibility(isSoundEffectAudibleNew);
    }

    public void OnToggleAssetLevel()
	{
		UIToggle toggle = UIToggle.current;
		if(toggle == null)
		{
			return;
		}

		string toggleName = toggle.name;
		// A toggle's name is its level number, so a toggle named "2" gives level 2; a name that
		// does not parse gives 0.
		int level = StringUtil.ConvertStringToInt(toggleName, 0);
		// The first callback for each level only sets its flag and is otherwise ignored. After
		// that, only a toggle switching on changes the picked level, so the switch-off callback of
		// the previously chosen toggle changes nothing.
		if(toggleFirstToggled[level] == false)
		{
			toggleFirstToggled[level] = true;
			return;
		}

		if(false == toggle.value)
		{
			return;
		}

		WICore.GeneralLog("User picked graphics level [" + (SystemSettings.UserSettingLevel)level + "].");
        userSettingsLevelNew = (SystemSettings.UserSettingLevel)level;
	}

	protected void SelectCurrentToggleAssetLevel()
	{
		// Starts the pending level from the current setting, so pressing OK without a new pick
		// reapplies the same level.
		userSettingsLevelNew = SystemSettings.Instance.GetUserSettingLevel();
		WICore.GeneralLog("Current user setting level is [" + userSettingsLevelNew + "].");
		int currentToggleLevel = (int)userSettingsLevelNew;
		string levelString = currentToggleLevel.ToString();

		// Searches only active child toggles in group 1 and switches on the first one whose name
		// equals the level number, e.g. "1" for level 1.
		UIToggle[] toggles = GetComponentsInChildren<UIToggle>(false);
		for(int index = 0, count = toggles.Length; index < count; ++index)
		{
			UIToggle toggle = toggles[index];
			if(toggle != null && toggle.group == 1 && string.Equals(levelString, toggle.name))
			{
                // Single toggle state.
				toggle.value = true;
				break;
			}
		}
	}
}
