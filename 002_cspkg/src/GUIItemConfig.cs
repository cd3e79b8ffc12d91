/*
 * Holds where GUIFactory.AttachAsset places an asset: asset type, local position, anchor side and
 * GUI layer. The defaults are origin, Center and CommonGUI.
 */
using UnityEngine;

public class GUIItemConfig
{
    public EAssetTypeID assetTypeID;

    public Vector3 localPosition = Vector3.zero;

    public EGUIAnchor attachAnchor = EGUIAnchor.Center;

    public EGUILayer attachLayer = EGUILayer.CommonGUI;

    public GUIItemConfig(EAssetTypeID assetTypeID, Vector3 localPosition = default(Vector3), EGUIAnchor attachAnchor = EGUIAnchor.Center, EGUILayer attachLayer = EGUILayer.CommonGUI)
    {
        this.assetTypeID = assetTypeID;
        this.localPosition = localPosition;
        this.attachAnchor = attachAnchor;
        this.attachLayer = attachLayer;
    }
}
