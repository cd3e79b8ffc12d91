/*
 * Lazily builds the NGUI roots that GUI assets attach to. Each of three layers gets one fixed-size
 * UIRoot with a UIPanel, cached in panels. Each pair of layer and anchor side gets one UIAnchor
 * under that panel, cached in anchors. All roots share a virtual height from GetPanelHeight,
 * computed once and cached until Reset. Reset empties both caches, so later calls build new roots
 * and anchors.
 */
using System;
using UnityEngine;

public partial class GUIFactory : IGUISubsystem
{
	/// <summary>
	/// Init sets this from AssetStore.Instance.AssetsLoaded, so it is false until assets are
	/// loaded.
	/// </summary>
	public static bool Enable = true;

	/// <summary>
	/// Indexed as [layer, anchor]: 3 layers by 9 anchor sides.
	/// </summary>
	protected UIAnchor[,] anchors = new UIAnchor[3, 9];

	protected UIPanel[] panels = new UIPanel[3];

	private const int PANEL_HEIGHT_DEFAULT = 640;

	public const float ADAPTE_ASPECTRATIO_MIN = 1.5f;

	public const float ADAPTE_ASPECTRATIO_MAX = 1.77777779f;

	private static int panelHeight;

	/// <summary>
	/// Height is 640 unless the screen is narrower than 3:2. Then the height grows so the panel
	/// width stays 960 (640*1.5). Example: 1024x768 gives minAspectWidth ceil(768*1.5) = 1152 and
	/// height ceil(640*1152/1024) = 720. Zero marks the value as not yet computed.
	/// </summary>
	public static int GetPanelHeight()
	{
		if (global::GUIFactory.panelHeight == 0)
		{
			global::GUIFactory.panelHeight = PANEL_HEIGHT_DEFAULT;
			float aspectRatio = (float)Screen.width * 1f / (float)Screen.height;
			if (aspectRatio < ADAPTE_ASPECTRATIO_MIN)
			{
				int minAspectWidth = Mathf.CeilToInt((float)Screen.height * ADAPTE_ASPECTRATIO_MIN);
				global::GUIFactory.panelHeight = Mathf.CeilToInt(PANEL_HEIGHT_DEFAULT * (float)minAspectWidth * 1f / (float)Screen.width);
			}
		}
		return global::GUIFactory.panelHeight;
	}

	public static int GetPanelWidth()
	{
		// Width follows the screen aspect at the chosen height. For 1024x768 that is
		// ceil(720*1024/768) = 960; for 1920x1080 it is ceil(640*1920/1080) = 1138.
		return Mathf.CeilToInt((float)global::GUIFactory.GetPanelHeight() * (float)Screen.width * 1f / (float)Screen.height);
	}

	public void Init()
	{
		global::GUIFactory.Enable = AssetStore.Instance.AssetsLoaded;
		if (global::GUIFactory.Enable)
		{
		}
	}

	public void Reset()
	{
		Array.Clear(this.anchors, 0, this.anchors.Length);
		Array.Clear(this.panels, 0, this.panels.Length);
		// Clearing the cache makes the next GetPanelHeight call recompute from the current screen
		// size.
		global::GUIFactory.panelHeight = 0;
	}

	public void Shutdown()
	{
	}

	public void DispatchEvent(GUISystemEventObject e)
	{
	}

	public T AttachAsset<T>(GUIItemConfig config) where T : Component
	{
		if (config == null)
		{
			return null;
		}
		// A null config returns null. Otherwise its fields feed the full overload with hide =
		// false.
		return this.AttachAsset<T>(config.assetTypeID, config.localPosition, config.attachAnchor, config.attachLayer, false);
	}

	protected UIAnchor GetAnchor(EGUIAnchor attachAnchor, EGUILayer layer)
	{
		UIAnchor uIAnchor = null;
		// TotalCount is the enum's count marker, not a real anchor or layer. It would index past
		// the array, so it is rejected with a warning.
		if (attachAnchor == EGUIAnchor.TotalCount || layer == EGUILayer.TotalCount)
		{
			WICore.GeneralWarning(string.Format("AttachAsset with Incorrect attachanchor {0} or Incorrect layer{1}", attachAnchor, layer));
			return uIAnchor;
		}
		int num = (int)attachAnchor;
		int num2 = (int)layer;
		uIAnchor = this.anchors[num2, num];
		if (uIAnchor == null)
		{
			UIPanel layerPanel = this.GetLayerPanel(layer);
			if (layerPanel != null)
			{
				GameObject gameObject = NGUITools.AddChild(layerPanel.cachedGameObject);
				uIAnchor = gameObject.AddComponent<UIAnchor>();
				if (uIAnchor != null)
				{
					uIAnchor.container = layerPanel.cachedGameObject;
					this.anchors[num2, num] = uIAnchor;
					// The EGUIAnchor value is cast straight to UIAnchor.Side, so both enums must
					// share the same numbering. The created child is named after that side.
					UIAnchor.Side side = (UIAnchor.Side)num;
					gameObject.name = side.ToString();
					uIAnchor.side = side;
				}
			}
		}
		return uIAnchor;
	}

	protected UIPanel GetLayerPanel(EGUILayer layer)
	{
		UIPanel uIPanel = null;
		int num = (int)layer;
		uIPanel = this.panels[num];
		if (uIPanel == null)
		{
			string text = null;
			int layerId = this.GetLayerId(layer, ref text);
			uIPanel = this.CreateUIRoot(layerId, text);
			if (uIPanel != null)
			{
				this.panels[num] = uIPanel;
			}
		}
		return uIPanel;
	}

	/// <summary>
	/// Layers other than the three listed return 0 and leave layerNameValue null.
	/// LayerMask.NameToLayer returns -1 for a name the project does not define.
	/// </summary>
	protected int GetLayerId(EGUILayer layer, ref string layerNameValue)
	{
		int result = 0;
		layerNameValue = null;
		switch (layer)
		{
		case EGUILayer.CommonGUI:
			layerNameValue = Layers.commonGui;
			break;
		case EGUILayer.GUI:
			layerNameValue = Layers.gui;
			break;
		case EGUILayer.WorldMapGUI:
			layerNameValue = Layers.worldmapGui;
			break;
		}
		if (!string.IsNullOrEmpty(layerNameValue))
		{
			result = LayerMask.NameToLayer(layerNameValue);
		}
		return result;
	}

	protected UIPanel CreateUIRoot(int layerId, string layerNameValue)
	{
		// Passing null as the parent creates a scene-root object, so every layer gets its own
		// top-level UI root.
		GameObject gameObject = NGUITools.AddChild(null, false);
		UIRoot uIRoot = gameObject.AddComponent<UIRoot>();
		gameObject.layer = layerId;
		uIRoot.scalingStyle = UIRoot.Scaling.FixedSize;
		uIRoot.manualHeight = global::GUIFactory.GetPanelHeight();
		gameObject.name = string.Format("UI Root {0}", layerNameValue);
		UIPanel uIPanel = uIRoot.gameObject.AddComponent<UIPanel>();
		// Applies the root's layer to its children.
		NGUITools.SetChildLayer(uIPanel.cachedTransform, uIPanel.cachedGameObject.layer);
		return uIPanel;
	}
}
