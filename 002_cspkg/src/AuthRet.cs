/*
 * Holds one login result built by WGPlatform.AuthResponse: flag, platform id, open id, user id, pf
 * strings and an array of AuthToken slots indexed by the int value of TokenType. The token getters
 * pick QQ or WX slots from the static WGPlatform.LastSelectedPlat, not from this object's platform
 * field, so they follow the platform of the latest AuthRequest. Reads return an empty string or 0
 * for a null array or empty slot. SetToken writes into the same array, which AuthResponse sets to
 * WGPlatform's shared mTokens.
 */
using System;
using UnityEngine;

public partial class WGPlatform : MonoBehaviour
{
    public class AuthRet
    {
        public int flag;
		public string desc;
        public int platform;
        public string open_id;
        /// <summary>
        /// Slot i holds the token whose TokenType value is i; the named token types use 1 to 5.
        /// </summary>
        public AuthToken[] tokens;
        public string user_id;
        public string pf;
        public string pf_key;
        public override string ToString()
        {
            string str = "flag:" + flag + "\ndesc=" + desc + "\nplatform=" + platform + "\nopen_id=" + open_id;
            if (tokens != null)
            {
                for (int i = 0; i < tokens.Length; i++)
                {
                    if (tokens[i] != null)
                    {
                        // The stored int is cast back to TokenType for its name, so type 1 prints
                        // as eToken_QQ_Access:value, while an int with no member prints as the
                        // bare number.
                        str += "\n\t " + ((WGPlatform.TokenType)tokens[i].type).ToString() + ":" + tokens[i].value;
                    }
                }
            }
            str += "\npf=" + pf;
            return str;
        }

        // 获取AccessToken
        public string GetAccessToken()
        {
            // Only QQPLATID selects the QQ slot; WXPLATID and UNKNOWNPLATID both read the WX
            // access token.
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
            {
                return GetTokenSafely(TokenType.eToken_QQ_Access);
            }
            else
            {
                return GetTokenSafely(TokenType.eToken_WX_Access);
            }
        }

        // 获取WX的CODE，以备免密码登录时获取AccessToken的需要
        public string GetWXCode()
        {
            return GetTokenSafely(TokenType.eToken_WX_Code);
        }

        public string GetWXRefresh()
        {
            return GetTokenSafely(TokenType.eToken_WX_Refresh);
        }

        // 获取PayToken
        public string GetPayToken()
        {
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
            {
                return GetTokenSafely(TokenType.eToken_QQ_Pay);
            }
            else
            {
                // 微信没有支付
                return GetTokenSafely(TokenType.eToken_WX_Access);
            }
        }

        string GetTokenSafely(TokenType type)
        {
            int int_type = (int)type;
            if (tokens != null)
            {
                if (tokens[int_type] != null)
                {
                    return tokens[int_type].value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns 0 for a missing array or slot, so a stored expiration of 0 looks the same as no
        /// token.
        /// </summary>
        public System.UInt64 GetTokenTimeStamp(TokenType type)
        {
            int int_type = (int)type;
            if (tokens != null)
            {
                if (tokens[int_type] != null)
                {
                    return tokens[int_type].expiration;
                }
            }
            return 0;
        }

        // Cocos对Token进行操作
        public void SetToken(TokenType type, byte[] token_value, UInt64 token_timestamp)
        {
            // Unlike the getters this needs tokens to be non-null; an empty slot gets a new
            // AuthToken, then value, expiration and type are overwritten, with type set to the
            // slot index.
            int int_type = (int)type;
            if (tokens[int_type] == null)
            {
                tokens[int_type] = new AuthToken();
            }
            AuthToken temp_token = tokens[int_type];
            temp_token.expiration = token_timestamp;
            temp_token.value = WIStringUtility.Utf8BytesToString(ref token_value);
            temp_token.type = (int)type;
        }

        /// <summary>
        /// Returns a fixed key name rather than an id; anything other than QQ or WX gives an empty
        /// string.
        /// </summary>
        public string GetSessionId()
        {
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
                return "openid";    // QQ openID
            else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
                return "wechatid";    // WX openID
            return string.Empty;
        }

        public string GetSessionType()
        {
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
                return "kp_actoken";	   // QQ token_str
            else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
                return "wc_actoken";	   // WX token_str
            return string.Empty;
        }

        public string GetPayPf()
        {
            return pf;
        }
    }
}
