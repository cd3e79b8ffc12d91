/*
 * Platform ids sent to Java as ints and used to choose QQ or WX tokens.
 */
using UnityEngine;

public partial class WGPlatform : MonoBehaviour
{
    public enum ePlat
    {
        UNKNOWNPLATID = 0, // 未知平台
        WXPLATID = 1, // 微信登录平台
        QQPLATID = 2, // QQ登录平台
    }
}
