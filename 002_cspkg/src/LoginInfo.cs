/*
 * Lazily created singleton holding the last AuthRet that WGPlatform.AuthResponse accepted, which
 * happens only for eFlag_Succ or eFlag_WX_RefreshTokenSucc. LaunchAndroidPay and
 * LaunchAndroidMPPay read pf from it, and GetAuthRet returns null until a first accepted result.
 */
using UnityEngine;

public partial class WGPlatform : MonoBehaviour
{

    // 保存只属于游戏的个人登录授权信息
    // eFlag:授权的类型eFlag,        《-非常重要
    // desc:授权的描述,            
    // platform:拿到的平台        《-非常重要
    // open_id:登陆拿到的唯一的openid   《-非常重要
    // tokens API正常调用时需要的token      《-非常重要
    // user_id>此项在CS游戏可忽略，手游类游戏可通过该值查询用户游戏ID（可参考《业务接入》文档）
    // pf:分区
    // pf_key:分区key,调用CS、手游Openapi 用作查询游戏信息（可参考《OpenAPI使用手册.docx》）
    public class LoginInfo
    {
        static LoginInfo m_Instance = null;
        public static LoginInfo Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new LoginInfo();
                }
                return m_Instance;
            }
        }

        AuthRet ret;
        /// <summary>
        /// Replaces the stored reference outright, with no merging of earlier fields.
        /// </summary>
        public void SetAuthResult(AuthRet _ret)
        {
            ret = _ret;
        }

        public AuthRet GetAuthRet()
        {
            return ret;
        }
    }
}
