/*
 * Adapts UIListBetter to an NGUI UIGrid. Cell sizes come from the grid, cut down to whole numbers.
 * Repositioning registers OnRepositionListFinish, so the list is flagged as data-ready once the
 * grid lays out.
 */
using UnityEngine;


[RequireComponent(typeof(UIGrid))]
public class UIGridBetter : UIListBetter
{
    //**********************[tools panel's variable]***********************

    // gui component reference
    protected UIGrid listGrid;

    // - methods -
    protected override void Awake()
    {
        listGrid = gameObject.GetComponent<UIGrid>();
        listWidget = listGrid;

        // base exec 
        base.Awake();
    }
    protected override ListBetterItem[] GetCurrentItems()
    {
        return listGrid.GetComponentsInChildren<ListBetterItem>(true);
    }

    protected override int GetCellWidth()
    {
        return (int)listGrid.cellWidth;
    }

    protected override int GetCellHeight()
    {
        return (int)listGrid.cellHeight;
    }
    protected override void RepositionList()
    {
        // The callback is set before Reposition runs, so the ready flag is set by this layout
        // pass.
        listGrid.onReposition = OnRepositionListFinish;
        listGrid.repositionNow = true;
        listGrid.Reposition();
    }
}
