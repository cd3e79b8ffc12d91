using System;
using System.Collections.Generic;
using UnityEngine;

// @descr unity's native list is too slow and the mem copy effect is terrible especially
// when iphone5, an ipad1 device. i write this UIListBetter script to replace it, and get
// a special algorithm to save mem :)
/// <summary>
/// UI list better, to drop down the memory usage and increase efficiency
/// </summary>
public abstract class UIListBetter : MonoBehaviour, IUIListBetter
{
    //**********************[tools panel's variable]***********************

    // allocation of list item instance
    private LinkedList<IListBetterView> freeItemViewList = new LinkedList<IListBetterView>();

    // dirty marker
    protected bool isDataChanged = true;

    // last visible/invisible point
    private int lastStartVisibleIndex = -1;
    private int lastEndVisibleIndex = -1;

    //*******************[public constant definition]**********************
    private const int CACHE_LIST_POSITION_X = 1500;
    private const int CACHE_LIST_POSITION_Y = 0;
    /// <summary>
    /// The visible range is always widened to at least this many items past its first index.
    /// </summary>
    private const int MIN_DISPLAY_ITEMS = 5;

    //**********************[tools panel's variable]***********************

    protected IUIListBetterAdapter listAdapter;
    protected GameObject freeItemParentGameObject;
    protected Transform freeItemParentTransform;

    protected UIWidgetContainer listWidget;
    private ListBetterItem[] listItems;

    // ListBetterItem item visible status marker
    private bool[] lastListItemsVisible;

    // gui component reference
    private bool isDataReady;

    private bool isUpdateBegin;

    //**********************[abstract method definition]***************

    /// <summary>
    /// Gets all the child listbetteritem
    /// </summary>
    /// <returns>The current items.</returns>
    /// @version 2.0.3
    protected abstract ListBetterItem[] GetCurrentItems();
    protected abstract int GetCellWidth();
    protected abstract int GetCellHeight();
    protected abstract void RepositionList();

    //**********************[tools panel's method]***********************

    protected virtual void Awake()
    {
        // some list may be dynamic layouted, make sure its subitem has been rewitten before starting
        GameObjectUtil.DestroyChildren(this.gameObject);

        if (freeItemParentGameObject == null)
        {
            //创建新的图层隐藏它  
            freeItemParentGameObject = NGUITools.AddChild(NGUITools.GetRoot(gameObject));

            freeItemParentGameObject.name = string.Format("{0}_ListBetterCache", this.name);

            freeItemParentTransform = freeItemParentGameObject.transform;
            freeItemParentTransform.localPosition = new Vector3(CACHE_LIST_POSITION_X, CACHE_LIST_POSITION_Y);
        }
    }

    void OnEnable()
    {
        // if itemview's active status changed manucally, reset it when onenable called
        if (listAdapter != null && listItems == null)
        {
            NotifyDataChanged();
        }
    }

    void Update()
    {
        // if the data is not ready, let them do the list init process
        if (listItems == null)
        {
            return;
        }

        // make sure the view is visible
        if (!isDataReady)
        {
            isUpdateBegin = false;
        }
        else if (!isUpdateBegin)
        {
            isUpdateBegin = true;
            return;
        }
        int argumentLength = listItems.Length;
        int startVisibleIndex = -1;
        int endVisibleIndex = -1;
        // firstly, check the visibility list item and find the visible section
        for (int i = 0; i < argumentLength; ++i)
        {
            ListBetterItem currentItem = listItems[i];
            // update the view's active status in their client
            if (currentItem.IsVisible())
            {
                if (startVisibleIndex < 0)
                {
                    startVisibleIndex = currentItem.index;
                    endVisibleIndex = currentItem.index;
                }
                else
                {
                    endVisibleIndex = currentItem.index;
                }
            }
            // if there has been an visible item and the current one is invisible, it mean
            // its reach the final visible item, break it for efficiency
            else if (startVisibleIndex >= 0)
            {
                break;
            }
        }

        if (startVisibleIndex >= 0 && endVisibleIndex - startVisibleIndex < MIN_DISPLAY_ITEMS)
        {
            endVisibleIndex = startVisibleIndex + MIN_DISPLAY_ITEMS;
            if (endVisibleIndex >= argumentLength)
            {
                endVisibleIndex = argumentLength - 1;
            }
        }
        // check whether the visible length updated
        if (startVisibleIndex >= 0 && (lastStartVisibleIndex != startVisibleIndex || lastEndVisibleIndex != endVisibleIndex))
        {
            // scroll down
            bool isListMoveDown = lastStartVisibleIndex < startVisibleIndex || lastEndVisibleIndex < endVisibleIndex;
            lastStartVisibleIndex = startVisibleIndex;
            lastEndVisibleIndex = endVisibleIndex;

            int preloadItems = 1;
            // One extra item is preloaded on the trailing side and two on the leading side. For
            // example, visible 5..8 moving down preloads 4..10.
            int preloadStartIndex = Mathf.Clamp(isListMoveDown ? startVisibleIndex - preloadItems : startVisibleIndex - preloadItems * 2, 0, startVisibleIndex);
            // The upper clamp allows argumentLength, but no index reaches it in the loop below.
            int preloadEndIndex = Mathf.Clamp(isListMoveDown ? endVisibleIndex + preloadItems * 2 : endVisibleIndex + preloadItems, endVisibleIndex, argumentLength);

            if (preloadStartIndex == 0) preloadEndIndex = Mathf.Clamp(endVisibleIndex + preloadItems * 2, endVisibleIndex, argumentLength);
            else if (preloadEndIndex == argumentLength - 1) preloadStartIndex = Mathf.Clamp(startVisibleIndex - preloadItems * 2, 0, startVisibleIndex);

            // Cells are walked in the direction of travel, so the leading side is shown first, and
            // cells that leave release their views before others claim them.
            int index = isListMoveDown ? 0 : argumentLength - 1;

            for (int i = 0; i < argumentLength; ++i)
            {
                if (index >= preloadStartIndex && index <= preloadEndIndex)
                {
                    SetListItemVisible(index, true);
                }
                else
                {
                    SetListItemVisible(index, false);
                }

                if (isListMoveDown)
                {
                    index++;
                }
                else
                {
                    index--;
                }
            }
        }
        else if (startVisibleIndex >= 0 && isDataChanged)
        {
            listAdapter.OnUIListBetterDataChanged(this);
            isDataChanged = false;
        }
    }

    // set the list item view's visible
    protected void SetListItemVisible(int i, bool isVisible)
    {
        ListBetterItem item = listItems[i];

        if (item == null) return;

        // Update runs on the main thread, so this lock only guards against callers on other
        // threads.
        lock (lastListItemsVisible)
        {
            if (isVisible)
            {
                if (!lastListItemsVisible[i])
                {
                    lastListItemsVisible[i] = true;
                    item.SetViewToVisible();

                    // Makes NGUI rebuild the draw calls for the content that was just attached.
                    NGUITools.MarkParentAsChanged(item.gameObject);
                }
            }
            else
            {
                if (lastListItemsVisible[i])
                {
                    lastListItemsVisible[i] = false;
                    item.SetViewToInvisible();
                }
            }
        }
    }

    //*********[IUIListBetter interface implementation]********************
    // adapter for interface callback method, auto set the data, it can be changed 
    //dynamically sometimes, for example search panel result
    /// <summary>
    /// Sets the adapter.
    /// </summary>
    /// <param name="adapter">Adapter.</param>
    /// @version 2.0.3
    public void SetAdapter(IUIListBetterAdapter adapter)
    {
        this.listAdapter = adapter;
    }

    public IUIListBetterAdapter GetAdapter()
    {
        return listAdapter;
    }

    // call it after data source changed
    /// <summary>
    /// Notifies the data changed, its called by script, and gives the view a signal to
    /// refresh subview. this method would be called before the _listAdapter function will
    /// be called by the framework 
    /// </summary>
    public void NotifyDataChanged()
    {
        // reset the data ready status
        isDataReady = false;

        // restore the ListItem visible status mask
        lastStartVisibleIndex = -1;
        lastEndVisibleIndex = -1;

        if (listWidget == null)
        {
            return;
        }

        // the list need to marked and adapter must be never null at this place
        if (listAdapter == null)
        {
            // set list adapter to current adapter when switch to this panel
            return;
        }

        // save current alive items into recycle array
        RecycleAllItems();

        int newItemCount = listAdapter.GetCount(this);

        // reset the flag
        lastListItemsVisible = new bool[newItemCount];

        ListBetterItem[] finalList = new ListBetterItem[newItemCount];

        // instance all sub prefab as list item
        ListBetterItem[] currentItems = GetCurrentItems();
        int argumentLength = currentItems.Length;

        // firstly storage all instance list item, later we will sort and release part of them
        ListBetterItem[] sortRecycleArray = new ListBetterItem[argumentLength];

        // record the really effective length
        int count = 0;
        for (int i = 0; i < argumentLength; ++i)
        {
            if (currentItems[i] != null)
            {
                // Valid cells are packed to the front, so the first count slots hold no null.
                sortRecycleArray[count] = currentItems[i];
                count += 1;
            }
        }

        if (newItemCount > count)
        {
            // prepare to alloc new virtual items source
            for (int i = 0; i < newItemCount; ++i)
            {
                if (i < count)
                {
                    finalList[i] = sortRecycleArray[i];
                    finalList[i].SetViewToInvisible();
                }
                else
                {
                    GameObject listItemPrefab = NGUITools.AddChild(listWidget.gameObject);
                    ListBetterItem listTagItem = listItemPrefab.AddComponent<ListBetterItem>();
                    listTagItem.PrepareViews(GetCellWidth(), GetCellHeight());

                    finalList[i] = listTagItem;
                }
            }
        }
        else if (newItemCount < count)
        {
            for (int i = 0; i < count; ++i)
            {
                if (i < newItemCount)
                {
                    finalList[i] = sortRecycleArray[i];
                    finalList[i].SetViewToInvisible();
                }
                else
                {
                    ListBetterItem obsoleteItem = sortRecycleArray[i];
                    // Extra cells are destroyed immediately, so the reposition below sees only the
                    // remaining cells.
                    NGUITools.DestroyImmediate(obsoleteItem.gameObject);
                }
            }
        }
        else
        {
            for (int i = 0; i < newItemCount; ++i)
            {
                finalList[i] = sortRecycleArray[i];
                finalList[i].SetViewToInvisible();
            }
            // When the counts are equal and no slot was null, the old array is reused as it stands.
            if (count == argumentLength) finalList = sortRecycleArray;
        }
        sortRecycleArray = null;

        // after get the enough instances for list item, reorder them to position layout list
        for (int i = 0; i < newItemCount; ++i)
        {
            ListBetterItem listTagItem = finalList[i];
            listTagItem.gameObject.name = string.Format("listitem({0})", i);
            listTagItem.index = i;
            listTagItem.listBetter = this;
        }

        // we have got enough item, set the array as list item array
        listItems = finalList;

        // isDataReady comes back only when the reposition callback fires.
        RepositionList();

        isDataChanged = true;
    }

    /// <summary>
    /// Refreshes the view.
    /// </summary>
    /// @version 2.0.3
    public void RefreshView()
    {
        // restore the ListItem visible status mask
        lastStartVisibleIndex = -1;
        lastEndVisibleIndex = -1;
        int newItemCount = listAdapter.GetCount(this);

        // reset the flag
        lastListItemsVisible = new bool[newItemCount];
    }

    /// <summary>
    /// Deallocs all the inner entity
    /// </summary>
    public void DeallocAll()
    {
        isDataReady = false;

        // check the list item, destroy them all
        if (listItems != null)
        {
            for (int i = 0; i < listItems.Length; ++i)
            {
                MonoBehaviour monoBehaviour = listItems[i];

                if (monoBehaviour != null)
                {
                    monoBehaviour.gameObject.SetActive(false);
                    GameObject.Destroy(monoBehaviour.gameObject);
                }
            }
            listItems = null;
        }

        // destroy the cache item
        GameObjectUtil.DestroyChildren(freeItemParentGameObject);

        freeItemViewList.Clear();

        listAdapter = null;
    }

    /// <summary>
    /// Callback on the list reposition finish. UIGrid do not drive its callback method
    /// </summary>
    /// @version 2.0.3
    protected void OnRepositionListFinish()
    {
        isDataReady = true;
    }

    /// <summary>
    /// Recycles all the visible items, for refreshing the children list
    /// </summary>
    protected void RecycleAllItems()
    {
        if (listItems == null) return;

        int argumentLength = listItems.Length;

        int startVisibleIndex = -1;

        for (int i = 0; i < argumentLength; ++i)
        {
            // check the visibility list item and find the visible section
            ListBetterItem currentItem = listItems[i];
            if (currentItem.IsVisible())
            {
                if (startVisibleIndex < 0)
                {
                    startVisibleIndex = currentItem.index;
                }

                // mark this items as in visible
                currentItem.SetViewToInvisible();
            }
            else if (startVisibleIndex >= 0)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Allocs a new item view.
    /// </summary>
    /// <returns>The item view.</returns>
    /// <param name="data">Data.</param>
    /// @version 2.0.3
    public IListBetterView AllocItemView(IListBetterData data, int index)
    {
        // check the free part whether it has any view available for reuse
        IListBetterView viewContent = null;
        if (freeItemViewList.Count > 0)
        {
            // pop out the cache items its available for clear
            viewContent = freeItemViewList.Last.Value;

            if (viewContent != null)
            {
                GameObject go = ((MonoBehaviour)viewContent).gameObject;

                if (go != null && !go.activeSelf)
                {
                    go.SetActive(true);
                }
            }
        }

        IListBetterView finalContent = listAdapter.GetItemView(this, viewContent, data, index);

        if (viewContent != null && object.ReferenceEquals(finalContent, viewContent))
        {
            freeItemViewList.RemoveLast();
        }

        return finalContent;
    }
    /// <summary>
    /// Parks the view under the cache parent while the list is active; when the list is inactive
    /// the view is destroyed.
    /// </summary>
    public void RecycleItemView(IListBetterView itemView)
    {
        if (itemView == null || ((MonoBehaviour)itemView) == null)
        {
            return;
        }

        // check the trans
        Transform transSelf = itemView.GetCacheTransform();

        // check the gameobject's active status
        GameObject activeBindGo = transSelf.gameObject;

        if (gameObject.activeInHierarchy)
        {
            transSelf.parent = freeItemParentTransform;
            transSelf.localPosition = Vector3.zero;

            // no need to check the efficiency, C# will do it for you
            freeItemViewList.AddLast(itemView);
        }
        else
        {
            activeBindGo.SetActive(false);
            UnityEngine.Object.Destroy(activeBindGo);
        }
    }

    /// <summary>
    /// Gets the item view.
    /// </summary>
    /// <returns>The item view.</returns>
    /// <param name="index">Index.</param>
    /// @version 2.0.3
    public ListBetterItem GetItemView(int index)
    {
        if (listItems.Length > index) return listItems[index];

        return null;
    }

    /// <summary>
    /// Enables the list item visible.
    /// </summary>
    /// <param name="isVisible">If set to <c>true</c> is visible.</param>
    protected void EnableListItemVisible(bool isVisible)
    {
        int i = 0, imax = (listItems == null ? 0 : listItems.Length);
        for (; i < imax; ++i)
        {
            ListBetterItem listItem = listItems[i];

            if (isVisible)
            {
                listItem.SetViewToVisible();
            }
            else
            {
                listItem.SetViewToInvisible();
            }
        }
    }

    /// <summary>
    /// Unity does not call this name as a message by itself, so it runs only if something calls it
    /// explicitly.
    /// </summary>
    private void OnDestroyed()
    {
        listAdapter = null;
        listItems = null;
        freeItemViewList.Clear();

        freeItemParentGameObject = null;
    }
}
