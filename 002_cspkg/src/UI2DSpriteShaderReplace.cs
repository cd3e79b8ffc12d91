/*
 * Once, at Start, passes each UI2DSprite on this object or its children that has no material to
 * GUISpriteUtil.ReplaceUI2DSpriteShader.
 */
using UnityEngine;

/// <summary>
/// 根据配置的图片，替换 shader ，当不在引擎中配置时使用; 
/// 运行时遍历，图片对象顺序执行挂载的Replace脚本并行时可能冲突
/// </summary>

public class UI2DSpriteShaderReplace : MonoBehaviour
{
    private void Start()
    {
        UI2DSprite[] sprites = GetComponentsInChildren<UI2DSprite>();
        for (int i = 0; i < sprites.Length; ++i)
        {
            if (sprites[i].material == null)
            {
                GUISpriteUtil.ReplaceUI2DSpriteShader(sprites[i]);
            }
        }
    }
}
