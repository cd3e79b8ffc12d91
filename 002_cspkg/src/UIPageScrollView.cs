/*
 * A horizontal pager built on an NGUI UIScrollView. Pages sit side by side, each contentPanelWidth
 * wide, centred on zero. Only the current page and prepareCount neighbours on each side hold item
 * views. An adapter supplies these views, and views that leave that window go to a cache list for
 * reuse. NotifyDataChanged re-reads the page count and jumps to the current page. When a drag
 * ends, the nearest page is worked out from the clip offset and momentum and reached through
 * NextPage or PreviousPage. GoToPage springs the panel to the page and reports the change to the
 * adapter. ContentScrollView must be assigned before Awake, and SetAdapter must be called before
 * NotifyDataChanged.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIPageScrollView
/// call AddItem to add a UIPageScrollViewItem, which will be added to be the child of UIScrollView
/// Each time the SubUICount reaches ElementsPerPage object, the whole UIPageScrollView will offset
/// call NextPage or Previos Page to trigger Flip
/// Once the UIPageScrollView reaches the left most or the right most object, it will not offset.
/// Set BackAlong to true to make it offset along in reverse direction
/// this scrollview is full functional implementation of UIScrollView, to support
/// pageview for large numbers of elements
/// @version 2.0.2.3
/// </summary>
public class UIPageScrollView : MonoBehaviour, IUIPageScrollView
{
    /// <summary>
    /// Left and Right shift the target by half the difference between the page view's
    /// GetContentWidth and contentPanelWidth.
    /// </summary>
    public enum PageScrollAlignment
    {
        Left,
        Center,
        Right
    }

    public delegate void UpdateCurrentIndexFromScrollView(int index);

    /// <summary>
    /// Raised once with the final target page after a drag, before any page steps run.
    /// </summary>
    public event UpdateCurrentIndexFromScrollView EventUpdateCurrentIndexFromScrollView;

    // wrap actived panel
    public UIScrollView ContentScrollView;
    public UIWidget ContentWidget;
    public bool IsDragAble;

    //level panel's index in scrollview panel
    protected UIPanel ContentScrollPanel;
    /// <summary>
    /// The page index the panel is on or moving to. GoToPage clamps it only below zero.
    /// </summary>
    public int currentScrolledIndex;
    private Vector3 startingScrollPosition;

    /// <summary>
    /// One entry per page. Only the pages in the window around currentScrolledIndex are non-null.
    /// </summary>
    protected IUIPageScrollViewItemView[] levelsPanelContents = null;
    /// <summary>
    /// Inactive views kept for reuse. The most recently added view is taken first.
    /// </summary>
    protected LinkedList<IUIPageScrollViewItemView> cacheLevelsPanelContents = new LinkedList<IUIPageScrollViewItemView>();
    protected int totalPageCount;

    protected SpringPanel contentSpringPanel;

    private IUIPageScrollViewAdapter adapter = null;

    public float springStrength = 8f;
    /// <summary>
    /// A drag that ends with horizontal momentum beyond this value moves a page even when it did
    /// not pass the halfway point.
    /// </summary>
    public float ContentScrollViewPageMomentumThreshold = 0.01f;
    public int elementsPerPage = 1;
    /// <summary>
    /// The number of neighbour pages kept loaded on each side of the current page.
    /// </summary>
    protected int prepareCount = 1;

    public int contentPanelWidth = 600;
    public int contentPanelHeight = 400;

    public PageScrollAlignment Alignment = PageScrollAlignment.Center;

    void Awake()
    {
        // Both branches turn off the scroll wheel. Only the drag effect depends on IsDragAble.
        ContentScrollPanel = ContentScrollView.panel;
        if (IsDragAble)
        {
            ContentScrollView.dragEffect = UIScrollView.DragEffect.Momentum;
            ContentScrollView.scrollWheelFactor = 0;
        }
        else
        {
            ContentScrollView.dragEffect = UIScrollView.DragEffect.None;
            ContentScrollView.scrollWheelFactor = 0;
        }

        // Values below 1 become 1, so NextPage and PreviousPage always move at least one page when
        // there is room.
        if (elementsPerPage <= 0)
        {
            elementsPerPage = 1;
        }

        currentScrolledIndex = 0;

        if (ContentScrollPanel != null && ContentScrollPanel.cachedTransform != null)
        {
            // Every scroll target is measured from this starting panel position.
            startingScrollPosition = ContentScrollPanel.cachedTransform.localPosition;
        }

        // This object's own UIWidget replaces any assigned one, and a widget is added if none
        // exists.
        ContentWidget = GetComponent<UIWidget>();
        if (ContentWidget == null)
        {
            ContentWidget = gameObject.AddComponent<UIWidget>();
        }

        ContentWidget.width = contentPanelWidth;
        ContentWidget.height = contentPanelHeight;
    }

    void OnEnable()
    {
        // The assignment replaces any other drag-finished handler on the scroll view.
        ContentScrollView.onDragFinished = OnScrollViewDragFinish;
    }

    void OnDisable()
    {
        ContentScrollView.onDragFinished = null;
    }

    protected void ReloadContents(bool reloadAll = false)
    {
        if (adapter == null) return;

        // Only a full reload queries the count. Page turns reuse the stored totalPageCount.
        if (reloadAll)
            totalPageCount = adapter.GetUIPageScrollViewCount(this);

        // With no pages, every live view is deactivated and cached, and the method returns before
        // any layout runs.
        if (totalPageCount == 0)
        {
            if (levelsPanelContents != null)
            {
                for (int i = 0; i < levelsPanelContents.Length; i++)
                {
                    if (levelsPanelContents[i] != null)
                    {
                        (levelsPanelContents[i] as MonoBehaviour).gameObject.SetActive(false);
                        cacheLevelsPanelContents.AddLast(levelsPanelContents[i]);
                        levelsPanelContents[i] = null;
                    }
                }
            }
            return;
        }

        int currentShowIndex = currentScrolledIndex;

        IUIPageScrollViewItemView[] oldLevelsPanelContents = levelsPanelContents;
        int oldTotalPageCount = totalPageCount;
        int oldLength = (oldLevelsPanelContents == null) ? 0 : oldLevelsPanelContents.Length;

        // Example with prepareCount 1: page 0 of 3 loads pages 0 to 1, and page 5 of 10 loads
        // pages 4 to 6.
        int changeMinIndex = Mathf.Clamp(currentShowIndex - prepareCount, 0, currentShowIndex);
        int changeMaxIndex = Mathf.Clamp(currentShowIndex + prepareCount, currentShowIndex, totalPageCount - 1);

        levelsPanelContents = new IUIPageScrollViewItemView[totalPageCount];

        for (int index = changeMinIndex; index <= changeMaxIndex; index += 1)
        {
            // Each window page takes the first remaining old view in array order, whatever page
            // that view showed before. The adapter then rebinds it.
            for (int j = 0; j < oldLength; j++)
            {
                // When the old array is longer than the page count, the scan stops at position
                // totalPageCount and clears that slot.
                if (j == oldTotalPageCount)
                {
                    oldLevelsPanelContents[j] = null;
                    break;
                }

                if (oldLevelsPanelContents[j] != null)
                {
                    levelsPanelContents[index] = oldLevelsPanelContents[j];
                    oldLevelsPanelContents[j] = null;
                    break;
                }
            }

            // If no old view was left, the most recently cached view is taken.
            if (levelsPanelContents[index] == null && cacheLevelsPanelContents.Last != null)
            {
                levelsPanelContents[index] = cacheLevelsPanelContents.Last.Value;
                cacheLevelsPanelContents.RemoveLast();
            }

            // The adapter may return the view it was given or a different one. A different one is
            // parented under ContentWidget.
            IUIPageScrollViewItemView itemView = adapter.GetUIPageScrollViewItemView(this, levelsPanelContents[index], index);

            if (itemView != levelsPanelContents[index])
            {
                (itemView as MonoBehaviour).gameObject.transform.parent = ContentWidget.cachedTransform;
                levelsPanelContents[index] = itemView;
            }

            // A null view is reported and that page is left empty.
            if (levelsPanelContents[index] == null)
            {
                WICore.GeneralError(string.Format("the IUIPageScrollViewItemView at index {0} is null", index));
                continue;
            }

            GameObject newLevelPanelContent = (levelsPanelContents[index] as MonoBehaviour).gameObject;
            newLevelPanelContent.name = string.Format("LevelsPanelContent_{0}", index);

            Transform newLevelPanelContentTransform = newLevelPanelContent.transform;

            Vector3 newPosition = newLevelPanelContentTransform.localPosition;
            // Centred layout example with 3 pages of 600: pages 0, 1 and 2 sit at x -600, 0 and
            // 600.
            newPosition.x = (index - totalPageCount / 2f + 0.5f) * contentPanelWidth;
            newPosition.y = 0;

            newLevelPanelContentTransform.localPosition = newPosition;

            if (!newLevelPanelContent.activeSelf)
            {
                newLevelPanelContent.SetActive(true);
            }
        }

        // Old views that were not moved into the new window are deactivated and kept in the cache.
        for (int i = 0; i < oldLength; i++)
        {
            if (oldLevelsPanelContents[i] != null)
            {
                (oldLevelsPanelContents[i] as MonoBehaviour).gameObject.SetActive(false);
                cacheLevelsPanelContents.AddLast(oldLevelsPanelContents[i]);
                oldLevelsPanelContents[i] = null;
            }
        }

        if (reloadAll)
        {
            // The content widget spans all pages, for example 3 pages of 600 give 1800.
            ContentWidget.width = totalPageCount * contentPanelWidth;
            // The index does not change here, so GoToPage does not trigger a second reload.
            GoToPage(currentScrolledIndex, false);

            Vector2 offsetPosition = Vector2.zero;
            switch(Alignment)
            {
                case PageScrollAlignment.Center:
                    offsetPosition.x = contentPanelWidth * (currentScrolledIndex - totalPageCount / 2f + 0.5f);
                    break;
                case PageScrollAlignment.Left:
                    offsetPosition.x = contentPanelWidth * (currentScrolledIndex - totalPageCount / 2f + 0.5f) - (levelsPanelContents[currentScrolledIndex].GetContentWidth() - contentPanelWidth) * 0.5f;
                    break;
                case PageScrollAlignment.Right:
                    offsetPosition.x = contentPanelWidth * (currentScrolledIndex - totalPageCount / 2f + 0.5f) + (levelsPanelContents[currentScrolledIndex].GetContentWidth() - contentPanelWidth) * 0.5f;
                    break;
            }

            // The clip offset is set to the same x as the GoToPage target, so clipping matches the
            // page being shown.
            ContentScrollPanel.clipOffset = offsetPosition;
        }
    }

    protected void OnScrollViewDragFinish()
    {
        // This shifts the clip offset so that page 0 maps to 0. Example with 3 pages of 600 and an
        // offset of 0: 0 + 600, which is 600, page 1.
        float realClickOffset = ContentScrollPanel.clipOffset.x + contentPanelWidth * (totalPageCount - 1) * 0.5f;
        // The integer division rounds to the nearest page. For 3 pages of 600, an offset of 250
        // gives (850 + 300) / 600 = 1, and an offset of 350 gives (950 + 300) / 600 = 2.
        int suggestIndex = Mathf.FloorToInt(realClickOffset + contentPanelWidth * 0.5f) / contentPanelWidth;
        if (ContentScrollView != null)
        {
            // A flick steps one page even if the position would stay put. Positive x momentum goes
            // back a page, and negative x momentum goes forward.
            if (ContentScrollView.currentMomentum.x > ContentScrollViewPageMomentumThreshold)
            {
                if (suggestIndex == currentScrolledIndex)
                    suggestIndex--;
            }
            else if (ContentScrollView.currentMomentum.x < -ContentScrollViewPageMomentumThreshold)
            {
                if (suggestIndex == currentScrolledIndex)
                    suggestIndex++;
            }
        }

        suggestIndex = Mathf.Clamp(suggestIndex, 0, totalPageCount - 1);

        // No page change means the panel springs back to the current page.
        if (currentScrolledIndex == suggestIndex)
        {
            RestorePage();
        }
        else
        {
            // make sure the two level page index equals first
            if (EventUpdateCurrentIndexFromScrollView != null)
            {
                EventUpdateCurrentIndexFromScrollView(suggestIndex);
            }

            // Each step calls GoToPage, so ReloadContents and the adapter's page-changed callback
            // run once per step.
            while (currentScrolledIndex < suggestIndex)
            {
                NextPage();
            }

            while (currentScrolledIndex > suggestIndex)
            {
                PreviousPage();
            }
        }
    }
    
    private void MoveBy(Vector3 target)
    {
        if (ContentScrollView != null && ContentScrollView.panel != null)
        {
            // The spring pulls the panel from its present position to the starting position minus
            // the target.
            contentSpringPanel = SpringPanel.Begin(ContentScrollView.panel.gameObject, startingScrollPosition - target, springStrength);
        }
    }

    public bool RestorePage()
    {
        return GoToPage(currentScrolledIndex);
    }

    public bool NextPage()
    {
        // Example with elementsPerPage 2 and 4 pages: from page 3 the index would be 5, which is
        // cut down to 3.
        int indexToGo = currentScrolledIndex + elementsPerPage;
        // Keeps indexToGo within the last page.
        if (indexToGo > totalPageCount - 1)
        {
            indexToGo = totalPageCount - 1;
        }

        return GoToPage(indexToGo, true);
    }

    public bool PreviousPage()
    {
        int indexToGo = currentScrolledIndex - elementsPerPage;

        if (indexToGo < 0)
        {
            indexToGo = 0;
        }

        return GoToPage(indexToGo, true);
    }

    /// <summary>
    /// Only negative indexes are clamped. With Left or Right alignment, the slot for the new page
    /// must hold a view, because its content width is read.
    /// </summary>
    public bool GoToPage(int pageIndex, bool useAnimation = true)
    {
        bool goToResult = false;
        if (ContentScrollView != null && ContentScrollView.panel != null)
        {
            var oldCurrentScrolledIndex = currentScrolledIndex;
            currentScrolledIndex = pageIndex;
            if (currentScrolledIndex < 0)
            {
                currentScrolledIndex = 0;
            }

            //reloadcontents
            if (oldCurrentScrolledIndex != currentScrolledIndex)
            {
                // The loaded window is rebuilt only when the page actually changes.
                ReloadContents();
            }

            Vector3 target = Vector3.zero;
            switch (Alignment)
            {
                case PageScrollAlignment.Center:
                    // In the centred case the target equals the page's layout x, so the panel
                    // moves left by that amount to bring the page to the start position.
                    target = Vector3.right * contentPanelWidth * (currentScrolledIndex - totalPageCount / 2f + 0.5f);
                    break;
                case PageScrollAlignment.Left:
                    target = Vector3.right * (contentPanelWidth * (currentScrolledIndex - totalPageCount / 2f + 0.5f) - (levelsPanelContents[currentScrolledIndex].GetContentWidth() - contentPanelWidth) * 0.5f);
                    break;
                case PageScrollAlignment.Right:
                    target = Vector3.right * (contentPanelWidth * (currentScrolledIndex - totalPageCount / 2f + 0.5f) + (levelsPanelContents[currentScrolledIndex].GetContentWidth() - contentPanelWidth) * 0.5f);
                    break;
            }

            if (useAnimation)
            {
                MoveBy(target);
            }
            else
            {
                // Without animation the panel is first placed one unit short of its destination,
                // so the spring travels only that unit.
                ContentScrollView.panel.transform.localPosition = startingScrollPosition - target - Vector3.right;
                MoveBy(target);
            }

            if (adapter != null)
            {
                // The adapter is told even when the old and new indexes are equal, as happens with
                // RestorePage.
                adapter.OnUIPageScrollViewPageChanged(this, oldCurrentScrolledIndex, currentScrolledIndex);
            }

            goToResult = true;
        }
        return goToResult;
    }

    //*********[IUIPageScrollView interface implementation]********************
    // adapter for interface callback method, auto set the data, it can be changed  dynamically sometimes, for example search panel result
    public void SetAdapter(IUIPageScrollViewAdapter adapter)
    {
        // Setting the adapter does not reload. NotifyDataChanged has to follow.
        this.adapter = adapter;
    }

    public IUIPageScrollViewAdapter GetAdapter()
    {
        return adapter;
    }

    // call it after data source changed
    public void NotifyDataChanged()
    {
        if (adapter != null)
        {
            // A full reload re-reads the page count, resizes the content widget and jumps to the
            // current page without animation.
            ReloadContents(true);
        }
    }
}
