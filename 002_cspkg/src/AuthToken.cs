/*
 * Holds one token's type, string value and expiration timestamp.
 */
using System;
using UnityEngine;

public partial class WGPlatform : MonoBehaviour
{
    // 授权token：类型、值、过期时间
    public class AuthToken
    {
        public int type;
        public string value;
        public UInt64 expiration;
    }
}
