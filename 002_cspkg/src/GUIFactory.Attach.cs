using UnityEngine;

/// <summary>
/// The attaching half of GUIFactory: an asset of AssetStore is put as a child under the anchor of a
/// layer panel (or under a given parent), placed at localPosition, and the component T of its copy
/// is handed back. hide leaves the copy inactive.
/// </summary>
public partial class GUIFactory
{
	public T AttachAsset<T>(EAssetTypeID assetTypeID, Vector3 localPosition = default(Vector3), EGUIAnchor attachAnchor = EGUIAnchor.Center, EGUILayer attachLayer = EGUILayer.CommonGUI, bool hide = false) where T : Component
	{
		UIAnchor anchor = this.GetAnchor(attachAnchor, attachLayer);
		if (anchor == null)
		{
			return null;
		}
		return this.AttachAsset<T>(assetTypeID, anchor.gameObject, localPosition, hide);
	}

	public T AttachAsset<T>(EAssetTypeID assetTypeID, GameObject parent, Vector3 localPosition = default(Vector3), bool hide = false) where T : Component
	{
		GameObject prefab = AssetStore.Instance.FindAsset((int)assetTypeID);
		if (prefab == null)
		{
			WICore.GeneralWarning(string.Format("AttachAsset can't find the asset {0}", assetTypeID));
			return null;
		}
		GameObject gameObject = NGUITools.AddChild(parent, prefab);
		gameObject.name = prefab.name;
		gameObject.transform.localPosition = localPosition;
		if (hide)
		{
			gameObject.SetActive(false);
		}
		T component = gameObject.GetComponent<T>();
		if (component == null)
		{
			WICore.GeneralWarning(string.Format("AttachAsset: the asset {0} has no {1}", assetTypeID, typeof(T).Name));
		}
		return component;
	}

	/// <summary>
	/// A new empty object with the component T, under the anchor of the layer panel.
	/// </summary>
	public T AttachComponentObject<T>(Vector3 localPosition = default(Vector3), EGUIAnchor attachAnchor = EGUIAnchor.Center, EGUILayer attachLayer = EGUILayer.CommonGUI, bool hide = false) where T : Component
	{
		UIAnchor anchor = this.GetAnchor(attachAnchor, attachLayer);
		if (anchor == null)
		{
			return null;
		}
		GameObject gameObject = NGUITools.AddChild(anchor.gameObject);
		gameObject.name = typeof(T).Name;
		gameObject.transform.localPosition = localPosition;
		if (hide)
		{
			gameObject.SetActive(false);
		}
		return gameObject.AddComponent<T>();
	}
}
