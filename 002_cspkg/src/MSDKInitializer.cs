/*
 * Only logs one line through WICore when the component starts.
 */
using UnityEngine;

public class MSDKInitializer : MonoBehaviour
{
    void Start()
    {
        WICore.GeneralLog("MSDKInitializer Start ()");
    }
}
