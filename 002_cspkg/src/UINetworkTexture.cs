/*
 * Shows a remote image on an NGUI UITexture or a SpriteRenderer, with DefaultTexture as the
 * fallback. SetTextureUrl releases the old URL's reference with NetworkTextureManager and starts a
 * request through DisplayImage. DownloadTextureCallback then applies the result through
 * SetTexture, or after a failure asks once more using the portraitUrl100to40 variant. textureUrl
 * is the state every step checks, so results for any other URL are dropped. OnDestroy releases the
 * reference and destroys only the sprites this class created.
 */
using UnityEngine;
using System.Collections.Generic;

public class UINetworkTexture : MonoBehaviour
{
    /// <summary>
    /// SetTexture stamps this name on the sprites it creates, so OnDestroy can destroy those and
    /// merely detach sprites assigned from elsewhere.
    /// </summary>
    private const string SPRITENAME_NETWORKTEXTURE = "SS_NETWORK_TEXTURE";

    protected string textureUrl;
    public UITexture targetTexture;
    public SpriteRenderer targetSpriteRender;
    public Texture2D DefaultTexture;
    protected bool isNeedReposition = true;
    public int SpriteWidth = 80;
    public int SpriteHeight = 80;

    /// <summary>
    /// One instance is shared by every component. It is created on the first SetTexture and swapped
    /// in for the separate-alpha shader.
    /// </summary>
    static Material defaultSpriteMaterial = null;

    void Start()
    {
        // Unset targets are taken from the same GameObject; either one may stay null.
        if (targetTexture == null)
        {
            targetTexture = gameObject.GetComponent<UITexture>();
        }
        if (targetSpriteRender == null)
        {
            targetSpriteRender = gameObject.GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Returns true when the caller should show DefaultTexture: there is no target, DownloadTexture
    /// returned false, or no download is pending. It returns false only while a download runs, when
    /// the callback is expected to set the image.
    /// </summary>
    bool DisplayImage()
    {
        if (targetTexture == null && targetSpriteRender == null)
        {
            return true;
        }
        bool isDownloading = false;
        bool res = NetworkTextureManager.Instance.DownloadTexture(textureUrl, DownloadTextureCallback, ref isDownloading);
        if (!res)
        {
            return true;
        }
        return !isDownloading;
    }

    void DownloadTextureCallback(string url, bool isSuccess, Texture2D texture, Dictionary<string, string> headers)
    {
        // The alternate URL is accepted as a valid result below and is tried once when the main
        // download fails.
        string portraitUrl100to40 = StringUtil.ConvertQQPortraitUrl100To40(textureUrl);
        if (isSuccess)
        {
            // Results for any URL other than the current one or its variant are ignored, because
            // SetTextureUrl may have switched URLs before the download finished.
            if (string.Equals(url, textureUrl) || string.Equals(url, portraitUrl100to40))
            {
                SetTexture(texture);
                if (string.Equals(url, portraitUrl100to40))
                {
                    // The variant's texture is cached under textureUrl, so later requests for the
                    // main URL find it.
                    NetworkTextureManager.Instance.SetCache(textureUrl, texture);
                }
            }
        }
        else
        {
            NetworkTextureManager.Instance.RemoveReference(textureUrl);
            // When the failed URL is already the variant, no new request is made, so a failure
            // chain stops after two attempts.
            if (!string.Equals(url, portraitUrl100to40))
            {
                bool isDownloading = false;
                NetworkTextureManager.Instance.DownloadTexture(portraitUrl100to40, DownloadTextureCallback, ref isDownloading);
            }
        }
    }
    public void SetTextureUrl(string url)
    {
        if (textureUrl == url)
        {
            return;
        }
        // The old URL's reference is released before textureUrl is overwritten and stops naming
        // it.
        if (!string.IsNullOrEmpty(textureUrl))
        {
            NetworkTextureManager.Instance.RemoveReference(textureUrl);
        }
        if (string.IsNullOrEmpty(url))
        {
            textureUrl = url;
            SetTexture(DefaultTexture);
        }
        else if (!string.Equals(textureUrl, url))
        {
            textureUrl = url;
            if (DisplayImage())
            {
                SetTexture(DefaultTexture);
            }
        }
    }

    bool IsTextureVisible()
    {
        return (targetTexture != null && targetTexture.isVisible) || (targetSpriteRender != null && targetSpriteRender.isVisible);
    }
    void SetTexture(Texture2D texture)
    {
        if (defaultSpriteMaterial == null)
        {
            defaultSpriteMaterial = new Material(Shader.Find("Sprites/Default"));
        }
        // UITexture takes precedence; the sprite path runs only when no UITexture is set.
        if (targetTexture != null)
        {
            targetTexture.mainTexture = texture;
            if (targetTexture.material != null && targetTexture.material.shader.name == "RalteRia/Sprites/SeperateAlpha")    //in workshop, we use this shader to reduce image save size by seperating alpha channel, but replace quickly ingame to get better performance
            { 
                targetTexture.material = defaultSpriteMaterial; 
            }   
            targetTexture.transform.localScale = Vector3.one;
        }
        else if (targetSpriteRender != null)
        {
            // Pixels per unit make the sprite SpriteWidth/100 world units wide. A 160-pixel
            // texture with SpriteWidth 80 gives 200, so the sprite is 0.8 units wide.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), (float)texture.width * 100 / SpriteWidth);
            if(string.IsNullOrEmpty(sprite.name) && textureUrl != null)
            {
                sprite.name = SPRITENAME_NETWORKTEXTURE;
            }
            targetSpriteRender.sprite = sprite;
            if (targetSpriteRender.material != null && targetSpriteRender.material.shader.name == "RalteRia/Sprites/SeperateAlpha")    //in workshop, we use this shader to reduce image save size by seperating alpha channel, but replace quickly ingame to get better performance
            {
                targetSpriteRender.material = defaultSpriteMaterial;
            }  
        }
    }

    void OnDestroy()
    {
        if (targetSpriteRender != null && targetSpriteRender.sprite != null)
        {
            if(string.Equals(targetSpriteRender.sprite.name,SPRITENAME_NETWORKTEXTURE))
            {
                GameObject.Destroy(targetSpriteRender.sprite);
            }
            targetSpriteRender.sprite = null;
        }
        if(!string.IsNullOrEmpty(textureUrl))
        {
            NetworkTextureManager.Instance.RemoveReference(textureUrl);
        }
    }
}
