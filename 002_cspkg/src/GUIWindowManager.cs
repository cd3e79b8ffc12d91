/*
 * A singleton that loads the window config table from "Maps/GUIWindowStore" as JSON into a
 * dictionary keyed by window ID. Window creation and destruction consult it. Lookups for unknown
 * IDs fall back to the Default entry. Creation needs a config entry before it asks GUIManager's
 * GUIFactory to attach the asset and tag the window with its type ID. Destruction happens only for
 * entries whose DestroyOnClose is set. Reset keeps the table; Shutdown clears it so the next Init
 * parses it again.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GUIWindowManager : WISubsystem
{
	public static GUIWindowManager Instance = new GUIWindowManager();

	private static bool EnableGUIWindowManager = true;

	private Dictionary<int, GUIWindowData> guiWindowStoreDictionary;

	protected GUIWindowManager()
	{
	}

	public override void Init()
	{
		// Parsing happens only while the table is missing or empty, so repeated Init calls do not
		// reload it.
		if (global::GUIWindowManager.EnableGUIWindowManager && (this.guiWindowStoreDictionary == null || this.guiWindowStoreDictionary.Count == 0))
		{
			this.ParseGUIWindowStoreData();
		}
	}

	public override void Reset()
	{
	}

	public override void Shutdown()
	{
		if (this.guiWindowStoreDictionary != null)
		{
			this.guiWindowStoreDictionary.Clear();
		}
		WICore.GeneralLog("GUIWindowManager Shutdown...");
	}

	protected void ParseGUIWindowStoreData()
	{
		string text = "Maps/GUIWindowStore";
		TextReader textReader = null;
		WICore.GetTextReaderFromAppData(out textReader, null, text);
		if (textReader == null)
		{
			WICore.InternalWarning(string.Format("ParseGUIWindowStoreData failed, can't find file {0}", text));
			return;
		}
		string value = textReader.ReadToEnd();
		// When the reader is null, the method returns early without creating the dictionary. Every
		// lookup and AttachWindow then yields null.
		textReader.Close();
		if (this.guiWindowStoreDictionary == null)
		{
			this.guiWindowStoreDictionary = new Dictionary<int, GUIWindowData>();
		}
		try
		{
			GUIWindowStoreData gUIWindowStoreData = JsonReader.Deserialize<GUIWindowStoreData>(value);
			if (gUIWindowStoreData != null && gUIWindowStoreData.Windows != null)
			{
				for (int i = 0; i < gUIWindowStoreData.Windows.Length; i++)
				{
					int key = (int)gUIWindowStoreData.Windows[i].ID;
					// With duplicate IDs, the first entry wins and each later one only logs a
					// warning.
					if (this.guiWindowStoreDictionary.ContainsKey(key))
					{
						WICore.GeneralWarning(string.Format("the GUIWindow with ID {0} is already exists in config file: {1}", key, text));
					}
					else
					{
						this.guiWindowStoreDictionary.Add(key, gUIWindowStoreData.Windows[i]);
					}
				}
			}
			else
			{
				WICore.InternalWarning(string.Format("ParseGUIWindowStoreData failed, guiWindowStoreData == null", new object[0]));
			}
		}
		catch (Exception e)
		{
			WICore.GeneralLog(e.ToString());
		}
	}

	public GUIWindowData GetGUIWindowInfo(EGUIWindowTypeID typeID)
	{
		GUIWindowData result = null;
		if (global::GUIWindowManager.EnableGUIWindowManager && this.guiWindowStoreDictionary != null)
		{
			int key = (int)typeID;
			if (this.guiWindowStoreDictionary.ContainsKey(key))
			{
				result = this.guiWindowStoreDictionary[key];
			}
			else if (typeID != EGUIWindowTypeID.Default)
			{
				result = this.GetGUIWindowInfo(EGUIWindowTypeID.Default);
			}
		}
		return result;
	}

	protected T AttachWindow<T>(EGUIWindowTypeID guiWindowTypeID, EAssetTypeID assetTypeID, Vector3 localPosition = default(Vector3), EGUIAnchor attachAnchor = EGUIAnchor.Center, EGUILayer attachLayer = EGUILayer.CommonGUI, bool hide = false) where T : GUIWindow
	{
		T result = null;
		if (!global::GUIWindowManager.EnableGUIWindowManager || this.guiWindowStoreDictionary == null)
		{
			return result;
		}
		GUIWindowData gUIWindowInfo = this.GetGUIWindowInfo(guiWindowTypeID);
		if (gUIWindowInfo == null)
		{
			WICore.GeneralWarning(string.Format("the GUIWindow with type {0} no found in the config file", guiWindowTypeID));
		}
		else
		{
			// The asset is attached with the caller's placement values. The config entry only has
			// to exist.
			result = GUIManager.Instance.GUIFactory.AttachAsset<T>(assetTypeID, localPosition, attachAnchor, attachLayer, hide);
			if (result != null)
			{
				result.WindowTypeId = guiWindowTypeID;
			}
		}
		return result;
	}

	/// <summary>
	/// When isAwake is true, only windows marked PreLoad are created. Otherwise any configured
	/// window is. Nothing is created for a type with no config entry and no Default entry.
	/// </summary>
	public T CheckCreateWindow<T>(EGUIWindowTypeID windowTypeID, EAssetTypeID assetTypeID, bool isAwake, Vector3 localPosition = default(Vector3), EGUIAnchor attachAnchor = EGUIAnchor.Center, EGUILayer attachLayer = EGUILayer.CommonGUI, bool hide = false) where T : GUIWindow
	{
		T result = null;
		GUIWindowData gUIWindowInfo = global::GUIWindowManager.Instance.GetGUIWindowInfo(windowTypeID);
		if (gUIWindowInfo != null)
		{
			if (gUIWindowInfo.PreLoad || !isAwake)
			{
				result = global::GUIWindowManager.Instance.AttachWindow<T>(windowTypeID, assetTypeID, localPosition, attachAnchor, attachLayer, hide);
			}
		}
		return result;
	}

	public bool CheckDestroyWindow(GUIWindow window)
	{
		bool result = false;
		if (window != null)
		{
			EGUIWindowTypeID windowTypeId = window.WindowTypeId;
			GUIWindowData gUIWindowInfo = this.GetGUIWindowInfo(windowTypeId);
			if (gUIWindowInfo != null && gUIWindowInfo.DestroyOnClose)
			{
				WICore.GeneralLog(string.Format("[Wren] The window {0} is destroyed.", window.name));
				result = true;
				// Unity destroys the object at the end of the frame. The suffix marks the window
				// as dying in the meantime.
				window.name += "_destroying";
				UnityEngine.Object.Destroy(window.gameObject);
			}
		}
		return result;
	}
}
