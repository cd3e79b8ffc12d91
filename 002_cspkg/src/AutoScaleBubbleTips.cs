/*
 * Sizes a sprite-built speech bubble around a TextMesh and keeps it scaled with the camera zoom.
 * SetBubbleText measures the longest line of text. SetScale then stretches the two middle sprites
 * by that length over defaultFontLenth and moves the end caps out to meet them. Update rescales
 * the whole object every frame from the camera's current field of view, using defaultScale and
 * defaultPosition as its base.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 自动缩放bubbleTips
/// </summary> 
public class AutoScaleBubbleTips : MonoBehaviour
{
    /// <summary>
    /// 属性放在最前面，提示都是用以下属性
    /// </summary>
    public SpriteRenderer sMiddle;
    public SpriteRenderer sLeft;
    public SpriteRenderer sLeftMid;
    public SpriteRenderer sRight;
    public SpriteRenderer sRightMid;
    public TextMesh tipMesh;

    CameraController cameraController = null;
    Vector3 defaultPosition;
    public Vector3 defaultScale;
    public float currentFov;
    public float minLimitFov;
    public float maxLimitFov;
    public float factor;
    public float scale = 1.0f;
    float defaultFontLenth = 2.8f;

    // Use this for initialization
    void Start ()
    {
        //若方式了很多旗杆会影响计算，会存在擅自移动
        defaultPosition = transform.localPosition;
        transform.localScale = defaultScale;
        // The controller is fetched once, so a null here means the bubble never follows the
        // camera.
        cameraController = GUIManager.Instance.GetCurrentCameraController();
        SetScale(scale);
        
    }

    // Update is called once per frame
    void Update ()
    {
        AutoFitScaleWithFov();
    }

    /// <summary>
    /// 根据Fov进行缩放
    ///参考公式：
    ///(当前fov/初始fov)/factor
    /// </summary>
    void AutoFitScaleWithFov()
    {
        if (cameraController != null)
        {
            currentFov = cameraController.CurrentFov;

            float initFov = cameraController.camMinFOV;
            // Clamps the field of view into minLimitFov to maxLimitFov before the ratio is taken.
            if (currentFov < minLimitFov)
            {
                currentFov = minLimitFov;
            }
            else if (currentFov > maxLimitFov)
            {
                currentFov = maxLimitFov;
            }

            // For example, a field of view of 90, camMinFOV 30 and factor 2 give a ratio of 1.5,
            // so the bubble is 1.5 times defaultScale and rises by 0.15.
            float ratio = currentFov / initFov / factor;
            Vector3 newScale = defaultScale * ratio;
            transform.localScale = newScale;
            Vector3 newPos = defaultPosition;
            // The lift applies only at a ratio of 1 or more; smaller ratios leave the bubble at
            // defaultPosition.
            if (ratio >= 1)
            {
                newPos.y += ratio * 0.1f;
            }
            transform.localPosition = newPos;
        }
    }

    /// <summary>
    /// 设置气泡的图缩放系数
    /// </summary>
    void SetScale(float inScale)
    {
        // All five sprites are required; if any is missing, neither the stretch nor the
        // field-of-view fit runs.
        if (sMiddle == null || sLeft == null || sLeftMid == null || sRight == null || sRightMid == null)
        {
            return;
        }
        scale = inScale;
        sLeftMid.transform.localScale = new Vector3(scale, 1, 1);
        // The right middle piece is the left one mirrored through a negative x scale.
        sRightMid.transform.localScale = new Vector3(-1 * scale, 1, 1);

        Vector3 localPos = sMiddle.transform.localPosition;
        // Shifts left by half the middle width plus half the stretched piece width: with a middle
        // 1 wide, a piece 0.5 wide and scale 4, the shift is (1 + 2) / 2 = 1.5. The right piece is
        // placed by mirroring about x = 0.
        localPos.x -= (sMiddle.sprite.bounds.size.x + sLeftMid.sprite.bounds.size.x * scale) / 2;
        sLeftMid.transform.localPosition = localPos;
        localPos.x *= -1;
        sRightMid.transform.localPosition = localPos;

        localPos = sLeftMid.transform.localPosition;
        // The end caps are placed outward from the stretched pieces in the same way.
        localPos.x -= (sLeftMid.sprite.bounds.size.x * scale + sLeft.sprite.bounds.size.x) / 2;
        sLeft.transform.localPosition = localPos;
        localPos.x *= -1;
        sRight.transform.localPosition = localPos;

        AutoFitScaleWithFov();
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public void ShowBubbleText(bool visiable)
    {
        transform.gameObject.SetActive(visiable);
    }

    /// <summary>
    /// 根据文本内容调整气泡图大小，再设置文本
    /// </summary>
    /// <param name="inText">要显示的文本内容</param>
    /// <param name="scale">气泡图的缩放比例</param>
    public void SetBubbleText(string inText, float scale = 2.5f)
    {
        // Takes the current position as the new base for the field-of-view lift.
        defaultPosition = transform.localPosition;
        //根据字数调整bubble大小
        int maxCharCount = 0;
        // Width follows the longest line: "ab\nabcdef" gives 6 characters, so fScale is 6 / 2.8,
        // about 2.14.
        string[] charCountArray = inText.Split('\n');
        foreach (string charCount in charCountArray)
        {
            if (charCount.Length > maxCharCount)
            {
                maxCharCount = charCount.Length;
            }
        }

        if (tipMesh != null)
        {
            tipMesh.text = inText;
        }
        float fScale = maxCharCount / defaultFontLenth;
        // When a camera controller exists, the field-of-view fit inside SetScale replaces this
        // scale straight away.
        transform.localScale = new Vector3(scale, scale, 1);//缩放气泡比例
        SetScale(fScale);
    }

    /// <summary>
    /// 根据多行文本调整气泡图大小，再设置文本
    /// </summary>
    public void SetBubbleText(List<string> inTexts)
    {
        //根据字数调整bubble大小
 
        int maxCharCount = 0;
        string strText = string.Empty;
        foreach (string charCount in inTexts)
        {
            if (charCount.Length > maxCharCount)
            {
                maxCharCount = charCount.Length;
            }
            // Each line is prefixed with a newline, so the text starts with an empty line; this
            // overload leaves localScale and defaultPosition untouched.
            strText += '\n';
            strText += charCount;
        }

        if (tipMesh != null)
        {
            tipMesh.text = strText;
        }

        float fScale = maxCharCount / defaultFontLenth;
        SetScale(fScale);
    }
}
