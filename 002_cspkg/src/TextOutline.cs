/*
 * Draws an outline around a TextMesh by placing several copies of it, in the outline colour,
 * behind the text, each shifted by a screen-space offset. Awake builds the copies under the
 * outline container from the base class. LateUpdate calls FitOutLine only when a redraw is
 * flagged, the transform moved or visibility changed, or else on every fifth frame. FitOutLine
 * then returns early unless the text, size, alpha, camera FOV or activation differ from what was
 * last drawn, and otherwise copies text, style and position onto every copy.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TextOutline : BaseTextOutline
{
    private TextMesh textMesh;
    #region 基类接口
    /// <summary>
    /// With 5, an otherwise idle outline is rechecked on frames 5, 10, 15 and so on.
    /// </summary>
    const int UpdateSteps = 5;
    /// <summary>
    /// The camera FOV must move by at least this much since the last redraw to count as a change,
    /// so tiny zoom jitter does not rebuild the outline.
    /// </summary>
    const float ChangeMinFovSpan = 0.15f;
    private string _lastCleanText;
    private string _lastOriginalText;
    private float _lastCharaterSize;
    private bool _lastVisible;

    protected TextMesh[] TextMeshs;

    protected override void Awake()
    {
        base.Awake();

        textMesh = GetComponent<TextMesh>();
        MeshRenderer mfRnderer = GetComponent<MeshRenderer>();
        int count = GetCount();
        string meshTag = mfRnderer.gameObject.tag;

        for (int i = 0; i < count; ++i)
        {
            // Each copy is a new GameObject with a TextMesh, which brings a MeshRenderer; the
            // copies use the source's material and neither cast nor receive shadows.
            GameObject outlineObject = new GameObject(string.Format("outline({0})", i),
                                                      typeof(TextMesh));

            outlineObject.layer = mfRnderer.gameObject.layer;
            outlineObject.tag = meshTag;

            Transform outlineTransform = outlineObject.transform;
            outlineTransform.position = Vector3.zero;
            // The copy is parented only after its position is set, under the container from the
            // base class.
            outlineTransform.parent = textOutlineTransform;
            outlineTransform.rotation = mfRnderer.transform.rotation;
            outlineTransform.localScale = mfRnderer.transform.localScale;

            MeshRenderer render = outlineObject.GetComponent<MeshRenderer>();
            render.material = mfRnderer.sharedMaterial;

            render.castShadows = false;
            render.receiveShadows = false;

            render.tag = meshTag;
        }

        textOutlineSortingLayer.ApplyEffect();
        // Collected once after creation so FitOutLine can loop over the copies without searching
        // the hierarchy each time.
        TextMeshs = textOutlineObject.GetComponentsInChildren<TextMesh>();
        shouldReDrawOutline = true;        
    }
    void LateUpdate()
    {
        // A change in visibility is always processed; while the text stays invisible, nothing
        // runs.
        bool visible = textMesh.renderer.isVisible;
        if (_lastVisible != visible) { }
        else if (!visible)
        {
            return;
        }

        // if change every frame, check the main camera to reduce fastly.
        if (!shouldReDrawOutline &&
            !transform.hasChanged &&
            _lastVisible == visible &&
            (Time.frameCount % UpdateSteps) != 0)
        {
            return;
        }

        // don't render if main camera is not rendering me
        int layerBit = 1 << base.gameObject.layer;
        if (Camera.main == null || (layerBit & Camera.main.cullingMask) == 0)
            return;


        FitOutLine();
        // Recorded only after a pass gets this far, so a visibility change skipped by the camera
        // check is tried again next frame.
        _lastVisible = visible;
    }

    protected void FitOutLine()
    {
        string cleanText = _lastCleanText;
        if (!String.Equals(_lastOriginalText, textMesh.text))
        {
            cleanText = textMesh.text;
        }

        string s = cleanText;
        // The copies get plain text: this one colour tag is removed so they keep the outline
        // colour.
        s = ReplaceTextOutlineStringColor(s);

        Transform localTransform = transform;
        // Nothing to draw when both the new text and the last drawn text are empty.
        if (string.IsNullOrEmpty(s) && string.IsNullOrEmpty(_lastCleanText))
            return;

        bool fovChanged = false;
        CameraController camCtll = GUIManager.Instance.GetCurrentCameraController();
        if (camCtll != null && Mathf.Abs(RecordCamFov - camCtll.CurrentFov) >= ChangeMinFovSpan)
        {
            fovChanged = true;
        }

        // A pass is skipped only when every one of these holds; any single difference forces a
        // full refresh.
        if (!shouldReDrawOutline &&
            !localTransform.hasChanged &&
            s.Equals(_lastCleanText) &&
             !fovChanged &&
            _lastCharaterSize == textMesh.characterSize &&
            outlineColor.a == textMesh.color.a &&
            gameObject.activeSelf == textOutlineObject.activeSelf)
            return;

        if (camCtll != null)
        {
            RecordCamFov = camCtll.CurrentFov;
        }

        shouldReDrawOutline = false;
        _lastCleanText = cleanText;
        _lastOriginalText = textMesh.text;
        _lastCharaterSize = textMesh.characterSize;
        // Clearing hasChanged here lets the next LateUpdate treat the transform as unmoved.
        localTransform.hasChanged = false;
        Vector3 textPosition = localTransform.position;
        // The container sits slightly below the text, by 0.02 times OutLineWidth in world units.
        textPosition.y -= 0.02f * OutLineWidth;
        Transform textOLTransform = textOutlineObject.transform;
        if (textOLTransform.position != textPosition)
        {
            textOLTransform.position = textPosition;
        }
        // The offsets are added in screen space and converted back to world space at this depth,
        // so each copy's shift is measured in screen units rather than world units.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(textOLTransform.position);

        if (outlineColor.a != textMesh.color.a)
        {
            outlineColor.a = textMesh.color.a;
        }

        if (gameObject.activeSelf != textOutlineObject.activeSelf)
        {
            textOutlineObject.SetActive(gameObject.activeSelf);
        }

        for (int i = TextMeshs.Length, k = 0; k < i; ++k)
        {

            TextMesh textOutline = TextMeshs[k];

            if (textOutline == null)
                continue;

            // Every property is copied only when it differs from the source.
            if (textOutline.color != outlineColor)
            {
                textOutline.color = outlineColor;
            }

            if (textOutline.text != s)
            {
                textOutline.text = s;
            }
            if (textOutline.alignment != textMesh.alignment)
            {
                textOutline.alignment = textMesh.alignment;
            }
            if (textOutline.anchor != textMesh.anchor)
            {
                textOutline.anchor = textMesh.anchor;
            }
            if (textOutline.characterSize != textMesh.characterSize)
            {
                textOutline.characterSize = textMesh.characterSize;
            }
            if (textOutline.font != textMesh.font)
            {
                textOutline.font = textMesh.font;
            }
            if (textOutline.fontSize != textMesh.fontSize)
            {
                textOutline.fontSize = textMesh.fontSize;
            }
            if (textOutline.fontStyle != textMesh.fontStyle)
            {
                textOutline.fontStyle = textMesh.fontStyle;
            }
            if (textOutline.richText != textMesh.richText)
            {
                textOutline.richText = textMesh.richText;
            }
            if (textOutline.tabSize != textMesh.tabSize)
            {
                textOutline.tabSize = textMesh.tabSize;
            }
            if (textOutline.lineSpacing != textMesh.lineSpacing)
            {
                textOutline.lineSpacing = textMesh.lineSpacing;
            }
            if (textOutline.offsetZ != textMesh.offsetZ)
            {
                textOutline.offsetZ = textMesh.offsetZ;
            }

            Vector3 offset = GetOffset(k);
            Vector3 textOutlinePosition = Camera.main.ScreenToWorldPoint(screenPos + offset);
            if (textOutline.transform.position != textOutlinePosition)
            {
                textOutline.transform.position = textOutlinePosition;
            }

            if (textOutline.transform.localScale != textMesh.transform.localScale)
            {
                textOutline.transform.localScale = textMesh.transform.localScale;
            }
        }
    }
    #endregion

    #region 新增接口
    /// <summary>
    /// Removes only that exact opening tag and every closing tag; any other opening colour tag
    /// stays in the text.
    /// </summary>
    private string ReplaceTextOutlineStringColor(string text)
    {
        string s = string.Empty;
        s = text.Replace("<color=#64f60d>", string.Empty);
        s = s.Replace("</color>", string.Empty);
        return s;
    }
    #endregion
}
