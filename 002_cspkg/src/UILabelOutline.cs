/*
 * Outlines an NGUI UILabel by stacking several copies of it in the outline colour, each drawn one
 * depth lower and shifted by a screen-space offset. Awake creates the copies under the outline
 * container from the base class. LateUpdate refreshes them only when a redraw is flagged or the
 * text, font size, alpha, activation or transform changed. There is no frame throttling, so a
 * change is applied in the same frame.
 */
using System;
using UnityEngine;


[ExecuteInEditMode]
public class UILabelOutline : BaseTextOutline
{
    private UILabel textLabel;

    override protected void Awake()
    {
        base.Awake();
        // A fixed width for labels, which sets the downward shift below to 0.02*0.25 = 0.005 world
        // units.
        OutLineWidth = 0.25f;

        textLabel = GetComponent<UILabel>();
        int count = GetCount();

        for (int i = 0; i < count; ++i)
        {
            // Created under textOutlineObject, then re-parented to textOutlineTransform with
            // identity local rotation and unit scale.
            GameObject label = NGUITools.AddChild(textOutlineObject);
            label.name = string.Format("outline({0})", i);
            label.AddComponent<UILabel>();
            UILabel lObject = label.GetComponent<UILabel>();
            Transform labelTransform = label.transform;
            labelTransform.position = Vector3.zero;
            labelTransform.parent = textOutlineTransform;
            labelTransform.localRotation = Quaternion.identity;
            labelTransform.localScale = Vector3.one;

            lObject.pivot = textLabel.pivot;
            lObject.width = textLabel.width;
            lObject.height = textLabel.height;
            lObject.effectStyle = textLabel.effectStyle;
            lObject.trueTypeFont = textLabel.trueTypeFont;
            // One depth lower, so each copy draws behind the label.
            lObject.depth = textLabel.depth - 1;
        }
        shouldReDrawOutline = true;
    }

    private string _lastText;
    /// <summary>
    /// Stores textLabel.fontSize from the last refresh.
    /// </summary>
    private int _lastCharaterSize;

    void LateUpdate()
    {
        string s = textLabel.text;
        Transform localTransform = transform;

        
        if (!shouldReDrawOutline && 
            !localTransform.hasChanged
            && s.Equals(_lastText)
            && _lastCharaterSize == textLabel.fontSize
            && outlineColor.a == textLabel.color.a
            && gameObject.activeSelf == textOutlineObject.activeSelf)
            return;

        shouldReDrawOutline = false;
        _lastText = s;
        _lastCharaterSize = textLabel.fontSize;
        localTransform.hasChanged = false;
        Vector3 textPosition = localTransform.position;
        textPosition.y -= 0.02f * OutLineWidth;
        Transform textOLTransform = textOutlineObject.transform;
        textOLTransform.position = textPosition;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(textOLTransform.position);

        outlineColor.a = textLabel.color.a;

        if (gameObject.activeSelf != textOutlineObject.activeSelf)
        {
            textOutlineObject.SetActive(gameObject.activeSelf);
        }

        // Looked up again on every refresh, and every property below is reassigned whether or not
        // it changed.
        UILabel[] labels = textOutlineObject.GetComponentsInChildren<UILabel>();
        int index = 0;
        foreach (UILabel textOutline in labels)
        {
            textOutline.color = outlineColor;
            textOutline.text = s;
            textOutline.font = textLabel.font;
            textOutline.fontSize = textLabel.fontSize;
            textOutline.fontStyle = textLabel.fontStyle;
            textOutline.supportEncoding = textLabel.supportEncoding;
            textOutline.applyGradient = textLabel.applyGradient;
            textOutline.pivot = textLabel.pivot;
            textOutline.spacingX = textLabel.spacingX;
            textOutline.spacingY = textLabel.spacingY;
            textOutline.maxLineCount = textLabel.maxLineCount;
            textOutline.overflowMethod = textLabel.overflowMethod;

            // Each copy takes its own offset by index in screen space, converted back to world
            // space at the label's screen depth.
            Vector3 offset = GetOffset(index);
            Vector3 textOutlinePosition = Camera.main.ScreenToWorldPoint(screenPos + offset);
            textOutline.transform.position = textOutlinePosition;
            index++;
        }

        if (null != gameObject)
        {
            SetSortingLayer effect = gameObject.GetComponent<SetSortingLayer>();
            if (null != effect)
            {
                string sortingLayerName = effect.sortingLayerName;
                int orderInLayer = effect.orderInLayer;
                // The outline sorts one order below the label's SetSortingLayer setting, when that
                // component is present.
                GameObjectUtil.SetSortingOrder(textOutlineObject, sortingLayerName, orderInLayer - 1);
            }
        }
    }
}
