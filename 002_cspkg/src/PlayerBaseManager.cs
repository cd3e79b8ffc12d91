using UnityEngine;
using System.Linq;
using System.Collections.Generic;



/// <summary>
/// Scene-side owner of the resource boats, one per resource type, kept in resourceVehicleDict and
/// registered on GameClient in Awake.
/// </summary>
public class PlayerBaseManager : MonoBehaviourBase
{
   
    public Vector3[] resourceVehicleStart;
    public Vector3[] resourceVehicleDest;
    public float resourceVehicleSpacing = 2;
    private Dictionary<int, ResourceVehicle> resourceVehicleDict = new Dictionary<int, ResourceVehicle>();

    
    private void Awake()
    {
        GameClient.Instance.playerBaseManager = this;
    }
    
    /// <summary>
    /// Shuts down every boat this manager created; boats are never removed from the dictionary
    /// here.
    /// </summary>
    public override void Shutdown()
    {
        base.Shutdown();

        foreach (ResourceVehicle rv in resourceVehicleDict.Values)
        {
            rv.Shutdown();
        }
    }

    #region ResourceVehicle

    /// <summary>
    /// Client received a notification of boat info (enter the player base scene or a new resource completed).
    /// Then we show the boats.
    /// </summary>
    public void UpdateBoatInfo(int resType, uint lastDisplayTime, int resourceCount, int productPerHour)
    {
        ResourceVehicle rv = null;
        // Both values zero or negative means nothing is produced, so only the pending arrival is
        // cancelled; the boat object stays in the dictionary.
        if (resourceCount <= 0 && productPerHour <= 0)
        {
            // This is usually because a new resource has been completed. We want to stop showing
            // the boat immediately.
            rv = GetResourceVehicle(resType, false);
            if (rv != null)
                rv.CancelPeriodicallyTransportToBase();
        }
        else
        {
            // This is usually because the player has entered the player base scene.
            // We want to use server data to determine the next arriving time.
            int delay = 0;
            // Unsigned subtraction: if lastDisplayTime is ahead of server time this wraps to a
            // huge value, and the int cast below then decides the delay.
            uint elapsed = OnlineClient.Instance.GetServerTime() - lastDisplayTime;
            int n = (int)OperationUtil.GetResourceCollectIntervalSecs();
            // Example: interval 3600, elapsed 600 gives a 3000 second wait; elapsed past the
            // interval goes negative and is clamped to 0, so the boat sails at once.
            delay = (int)(n - elapsed);
            delay = Mathf.Max(delay, 0);


            // Show (maybe create) a boat.
            rv = GetResourceVehicle(resType, true);
            // Server data places a boat only once; later notifications for the same type leave its
            // running cycle alone.
            if (rv != null && rv.isShouldInitializedByServer)
            {
                Vector3 start = Vector3.zero;
                Vector3 dest = Vector3.zero;
                GetResourceVehicleStartDest(resType, out start, out dest);
                rv.TransportToBase(start, dest, delay);
                rv.isShouldInitializedByServer = false;
            }
        }
    }

    public void GetResourceVehicleStartDest(int resType, out Vector3 start, out Vector3 dest)
    {
        // Every type shares slot 0 and is shifted along x by type times spacing, e.g. type 3 with
        // spacing 2 starts 6 units right of resourceVehicleStart[0].
        start = resourceVehicleStart[0] + new Vector3(resType * resourceVehicleSpacing, 0, 0);
        dest = resourceVehicleDest[0] + new Vector3(resType * resourceVehicleSpacing, 0, 0);
    }

    public ResourceVehicle GetResourceVehicle(int resType, bool creatNewIfNotExist)
    {
        // Returns the existing boat for this type even when creation was not requested.
        if (resourceVehicleDict.ContainsKey(resType))
        {
            return resourceVehicleDict[resType];
        }

        if (creatNewIfNotExist)
        {
            GameObject assetGameObj = AssetStore.Instance.FindAsset(100000074);
            GameObject resourceVehicleGo = Instantiate(assetGameObj, Vector3.zero, CameraController.cameraRot) as GameObject;
            ResourceVehicle r = resourceVehicleGo.GetComponentInChildren<ResourceVehicle>();
            if (r != null)
            {
                // Registered only if the prefab holds a ResourceVehicle; otherwise the
                // instantiated object is left in the scene and null is returned.
                resourceVehicleDict[resType] = r;
                r.SetResourceType(resType);
                return r;
            }
        }
        return null;
    }

    /// <summary>
    /// Click on a resource vehicle to collect resources.
    /// </summary>
    public bool CheckClickedOnResourceVehicle(Transform tr)
    {
        // Compares hierarchy roots, so a click on any child of a boat counts as a click on that
        // boat.
        Transform rootTr = tr != null ? tr.root : null;
        GameObject go = rootTr != null ? rootTr.gameObject : null;
        // Check whether clicked on some resource vehicle.
        foreach (ResourceVehicle rv in resourceVehicleDict.Values)
        {
            if (go == rv.gameObject)
            {
                // If clicked, collect resources.
                rv.CollectResource();
                // Only the first matching boat collects; the click is consumed even if
                // CollectResource does nothing.
                return true;
            }
        }

        return false;
    }

    public void CheckVehicleResourceCollectState()
    {
        if (resourceVehicleDict != null)
        {
            foreach (ResourceVehicle rv in resourceVehicleDict.Values)
            {
                rv.CheckResourceCollectState();
            }
        }
    }

    #endregion
}
