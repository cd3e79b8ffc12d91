/*
 * A single slot in a UIListBetter. The slot stays in place while item views are lent to it and
 * taken back. PrepareViews runs once to give the slot a renderer, drag forwarding, a cell-sized
 * collider, a widget and a button. SetViewToVisible then asks the owning list for a view and
 * parents that view under the slot. SetViewToInvisible hands the view back to the list for reuse.
 * Clicks on the slot's button reach the adapter together with the slot's index. PrepareViews must
 * run before SetViewToVisible, which uses the collider without a null check.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListBetterItem : MonoBehaviour
{
    private const int DEPTH_MAX = 201;

    public int index;
    public IUIListBetter listBetter;
    public IListBetterView viewContent;

    protected MeshRenderer meshRender;
    protected UIButton itemBgButton;
    protected BoxCollider buttonCollider;
    protected UIWidget widget;

    void OnEnable()
    {
        // The handler is added only when the click list is empty. This restores it after OnDisable
        // removed it without adding a second copy.
        if (itemBgButton != null && itemBgButton.onClick.Count == 0)
        {
            EventDelegate.Add(itemBgButton.onClick, onBgButtonClick);
        }
    }

    void OnDisable()
    {
        if (itemBgButton != null && itemBgButton.onClick.Count > 0)
        {
            EventDelegate.Remove(itemBgButton.onClick, onBgButtonClick);
        }
    }

    /// <summary>
    /// check the list item's visibility
    /// </summary>
    /// @version 2.0.3
    /// <returns><c>true</c>, if visible, <c>false</c> otherwise.</returns>
    public bool IsVisible()
    {
        // Before PrepareViews there is no renderer, so the slot counts as visible. After that,
        // Unity's isVisible reports whether any camera renders it.
        return meshRender == null ? true : meshRender.isVisible;
    }

    public void PrepareViews(int width, int height)
    {
        // Components are added only on the first call. Later calls with other sizes keep the first
        // width and height.
        if (meshRender == null)
        {
            GameObject go = this.gameObject;

            // add necessary component
            meshRender = go.AddComponent<MeshRenderer>();
            meshRender.castShadows = false;
            meshRender.receiveShadows = false;

            UIDragScrollView drag = go.AddComponent<UIDragScrollView>();
            buttonCollider = go.AddComponent<BoxCollider>();

            Vector2 bcSize = buttonCollider.size;
            bcSize.x = width;
            bcSize.y = height;
            buttonCollider.size = bcSize;
            // The collider stays off until a view is shown, so empty slots take no clicks.
            buttonCollider.enabled = false;

            widget = go.AddComponent<UIWidget>();
            widget.width = width;
            widget.height = height;
            widget.depth = DEPTH_MAX;

            itemBgButton = go.AddComponent<UIButton>();
            EventDelegate.Add(itemBgButton.onClick, onBgButtonClick);
        }
    }

    /// <summary>
    /// Sets child view to visible. if it is none, alloc a new one
    /// </summary>
    /// @version 2.0.3
    public void SetViewToVisible()
    {
        IUIListBetterAdapter adapter = listBetter == null ? null : listBetter.GetAdapter();

        // nothing to show without a list or an adapter
        if (listBetter == null || adapter == null)
        {
            return;
        }

        // clean previous one
        if (viewContent != null)
        {
            listBetter.RecycleItemView(viewContent);
            viewContent = null;
        }

        // The data comes from the adapter. AllocItemView may hand back a recycled view instead of
        // a new one.
        IListBetterData data = adapter.GetItemData(listBetter, index);
        IListBetterView content = listBetter.AllocItemView(data, index);

        if (content != null)
        {
            Transform cacheTransform = content.GetCacheTransform();
            viewContent = content;

            // The view takes the slot's layer so that the same camera renders it, and it is placed
            // at the slot's origin.
            NGUITools.SetLayer(cacheTransform.gameObject, this.gameObject.layer);

            cacheTransform.parent = gameObject.transform;

            if (cacheTransform.localPosition != Vector3.zero)
                cacheTransform.localPosition = Vector3.zero;

            content.SetListBetterData(data, index);
        }
        else
        {
            Debug.LogWarning(string.Format("receive none view at index {0}", index));
        }

        // The collider is switched on even when no view arrived. The click handler still ignores
        // the slot in that case.
        if (!buttonCollider.enabled)
        {
            buttonCollider.enabled = true;
        }
    }

    /// <summary>
    /// Sets child view to invisible. if it is available, keep it in view client
    /// </summary>
    /// @version 2.0.3
    public void SetViewToInvisible()
    {
        if (viewContent != null)
        {
            //  keep the list's enter operation
            listBetter.RecycleItemView(viewContent);
            viewContent = null;
        }

        if (buttonCollider != null && buttonCollider.enabled)
        {
            buttonCollider.enabled = false;
        }
    }
    protected void onBgButtonClick()
    {
        if (viewContent == null)
        {
            return;
        }

        // The adapter is read again at click time, so a list whose adapter was swapped routes the
        // click to the new one.
        IUIListBetterAdapter adapter = listBetter.GetAdapter();
        adapter.OnUIListBetterItemClick(listBetter, viewContent, index);
    }
}
