/*
 * Spawns static scene prefabs in Start from four parallel lists, where each index gives an asset
 * id with its local position, scale and rotation. Ids that the current rendering level excludes
 * are skipped. AddObject fills the lists from code while keeping them the same length. Ids missing
 * from the asset store are logged as warnings and skipped.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class StaticSceneObjectLoader:MonoBehaviour
{
    //An List of ID that represents the relative static scene gameobject assets
    public List<int> prefabID;
    public List<Vector3> position;
    public List<Vector3> scale;
    public List<Quaternion> rotation;

    //The following assets are not spawned if graphics setting level is set to specific values.
    static int[] ObjectsToExcludeInMiddleSetting = { 100000122, 100000124, 100000125, 100000126, 100000127, 100000128, 100000100, 100000101 };
    /// <summary>
    /// The low list holds every id in the medium list plus two more, so going down a level never
    /// brings an object back.
    /// </summary>
    static int[] ObjectsToExcludeInLowSetting = { 100000122, 100000123, 100000124, 100000125, 100000126, 100000127, 100000128, 100000100, 100000101, 100000038 };

    void Start()
    {
        if (prefabID != null && prefabID.Count > 0)
        {
            for (int i = 0; i < prefabID.Count; i++)
            {
                if (!ShouldSpawnStaticObject(prefabID[i]))
                {
                    continue;
                }

                GameObject obj = AssetStore.Instance.FindAsset(prefabID[i]);
                if (obj != null)
                {
                    GameObject go = Instantiate(obj) as GameObject;
                    // The transform lists share the index i, so each must be at least as long as
                    // prefabID.
                    go.transform.localScale = scale[i];
                    go.transform.localPosition = position[i];
                    go.transform.localRotation = rotation[i];
                }
                else
                {
                    WICore.GeneralWarning(String.Format("Unknown prefab id ({0}) found when trying to instantiate a static scene gameobject.", prefabID[i]));
                }
            }
        }
    }

    /// <summary>
    /// Returns false only when the rendering level is Medium or Low and the id is in that level's
    /// list; every other level spawns everything.
    /// </summary>
    bool ShouldSpawnStaticObject(int assetId)
    {
        if (SystemSettings.Instance.GetCurrentRenderingLevel() == SystemSettings.GraphicsRenderingLevel.Medium)
        {
            for (int i = 0; i < ObjectsToExcludeInMiddleSetting.Length; i++)
            {
                if (ObjectsToExcludeInMiddleSetting[i] == assetId)
                {
                    return false;
                }
            }
        }
        else if (SystemSettings.Instance.GetCurrentRenderingLevel() == SystemSettings.GraphicsRenderingLevel.Low)
        {
            for (int i = 0; i < ObjectsToExcludeInLowSetting.Length; i++)
            {
                if (ObjectsToExcludeInLowSetting[i] == assetId)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public void AddObject(int id, Vector3 pos, Vector3 s, Quaternion r)
    {
        // All four lists are created together when prefabID is missing, so the parallel indexes
        // stay aligned from the first add.
        if (prefabID == null)
        {
            prefabID = new List<int>();
            position = new List<Vector3>();
            scale = new List<Vector3>();
            rotation = new List<Quaternion>();
        }

        prefabID.Add(id);
        position.Add(pos);
        scale.Add(s);
        rotation.Add(r);
    }
}
