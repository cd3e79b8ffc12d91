/*
 * Looks up a prefab in AssetStore by casting an EAssetTypeID to its integer ID. FindAsset returns
 * that prefab unchanged. AttachAsset instantiates a copy under a parent, resets the copy's local
 * transform and layers to match the parent, and returns the requested component from the copy.
 */
using UnityEngine;

public class AssetStoreUtil
{
    public static T AttachAsset<T>(EAssetTypeID assetTypeID, GameObject parent) where T : Component
    {
        T _component = null;
        int assetID = (int)assetTypeID;
        GameObject asset = AssetStore.Instance.FindAsset(assetID);
        if (asset != null)
        {
            // The copy is reparented and searched only when both it and parent are non-null; with
            // a null parent the method returns null without reporting an error.
            GameObject go = Object.Instantiate(asset) as GameObject;
            if (go != null && parent != null)
            {
                GameObjectUtil.SetLayerRecursively(go.transform, parent.layer);

                Transform t = go.transform;
                t.parent = parent.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
                _component = go.GetComponent<T>();
                if (_component == null)
                {
                    WICore.GeneralError(string.Format("fail to find component {0} in type:{1}", typeof(T), assetTypeID));
                }
            }
        }
        else
        {
            WICore.GeneralError(string.Format("fail to find asset with type:{0}", assetTypeID));
        }
        return _component;
    }
    public static GameObject FindAsset(EAssetTypeID assetTypeID)
    {
        int assetID = (int)assetTypeID;
        GameObject asset = AssetStore.Instance.FindAsset(assetID);
        return asset;
    }
}
