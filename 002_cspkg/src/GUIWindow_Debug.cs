/*
 * Debug panel that shows user, server, device, graphics and managed-heap details. It wires one
 * toggle and three buttons: the toggle mirrors SystemSettings.AllowDisplayFPS, one button throws a
 * NullReferenceException, one clears the persistence cache and one uploads the log file. Handlers
 * are added in RegisterDelegates and removed in UnRegisterDelegates, each time after the base
 * call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ProtoBuf;

using JsonFx.Json;

public class GUIWindow_Debug : GUIWindow
{
	public UIToggle ToggleEnableFPS;

	public UIButton ButtonDoCrash;

	public UIButton ButtonDelCache;

	public UIButton ButtonUploadLog;

	public UILabel LabelBasicInformation;

	// Constructor
	public GUIWindow_Debug()
	{

	}

	// Callbacks
	protected override void Start()
	{
		base.Start();

		// Bytes per megabyte for the heap line; for example, 52428800 used bytes / 1048576 prints
		// 50.
		float MBSize = 1024.0f * 1024.0f;

		string szInformation = string.Format("User: {0}({1})", DataManager.Instance.playerProfile.Nickname, DataManager.Instance.playerProfile.OpenId);
		szInformation = string.Format("{0}\nServer: {1}", szInformation, NetworkManager.ServerNet);

		// Each format call appends to the text built so far through {0}, giving a
		// newline-separated block.
		szInformation = string.Format("{0}\nDevice Model: {1},\nOS: {2}, Name: {3}, Screen:{4}x{5},\nMemory Size: {6}", 
			szInformation, 
			SystemInfo.deviceModel, 
			SystemInfo.operatingSystem, 
			SystemInfo.deviceName, 
			Screen.width,
			Screen.height,
			SystemInfo.systemMemorySize
		);
		szInformation = string.Format("{0}\nGraphic Device: {1}, Memory Size: {2}", szInformation, SystemInfo.graphicsDeviceName, SystemInfo.graphicsMemorySize);
		szInformation = string.Format("{0}\nHeap: {1} / {2} MB", szInformation, Profiler.GetMonoUsedSize() / MBSize, Profiler.GetMonoHeapSize() / MBSize);

		LabelBasicInformation.text = szInformation;

		// Sets the toggle to match the stored setting; OnToggleEnableFPSChange writes any later
		// change back.
		ToggleEnableFPS.value = SystemSettings.Instance.AllowDisplayFPS;
	}

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();

		EventDelegate.Add(ToggleEnableFPS.onChange, OnToggleEnableFPSChange);

		EventDelegate.Add(ButtonDoCrash.onClick, OnButtonDoCrashClick);

		EventDelegate.Add(ButtonDelCache.onClick, OnButtonDelCacheClick);

		EventDelegate.Add(ButtonUploadLog.onClick, OnButtonUploadLogClick);
	}

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();

		EventDelegate.Remove(ToggleEnableFPS.onChange, OnToggleEnableFPSChange);
		EventDelegate.Remove(ButtonDoCrash.onClick, OnButtonDoCrashClick);
		EventDelegate.Remove(ButtonDelCache.onClick, OnButtonDelCacheClick);
		EventDelegate.Remove(ButtonUploadLog.onClick, OnButtonUploadLogClick);
	}

	protected void OnToggleEnableFPSChange()
	{
		// Writes straight through, so the setting changes as soon as the toggle flips, not when
		// the window closes.
		SystemSettings.Instance.AllowDisplayFPS = ToggleEnableFPS.value;
	}

	protected void OnButtonDoCrashClick()
	{
		string empty = String.Empty;
		empty = null;
		empty.ToString();
	}

	protected void OnButtonDelCacheClick()
	{
		PersistanceDataManager.Instance.Clear();

		GUIManager.Instance.GUICommonController.DisplayMessage("Clear Persistance Cache Success.", false, 3.0f);
	}

	protected void OnButtonUploadLogClick()
	{
		WILogger.Instance.UploadLogFile(true, 102400);
	}
}
