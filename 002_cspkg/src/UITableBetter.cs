using UnityEngine;

/// <summary>
/// A list laid out by an NGUI UITable. Cell size comes from the content, so the cell sizes here are
/// zero.
/// </summary>
public class UITableBetter : UIListBetter
{
    //**********************[tools panel's variable]***********************

    // gui component reference
    protected UITable listTable;

    // - methods -
    protected override void Awake()
    {
        base.Awake();

        listTable = gameObject.GetComponent<UITable>();
        listWidget = listTable;
    }

    protected override ListBetterItem[] GetCurrentItems()
    {
        // GetComponentsInChildren searches this object and its children, inactive ones too.
        return listTable.GetComponentsInChildren<ListBetterItem>(true);
    }

    protected override int GetCellWidth()
    {
        return 0;
    }

    protected override int GetCellHeight()
    {
        return 0;
    }
    protected override void RepositionList()
    {
        // Nothing sets onReposition here, so OnRepositionListFinish never sets isDataReady for
        // tables.
        listTable.repositionNow = true;
    }
}
