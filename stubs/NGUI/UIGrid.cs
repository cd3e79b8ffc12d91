// Stand-in of the NGUI widget kit: UIGrid, which places its children in cells of a fixed size (sorted by name when asked).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;

    public int maxPerLine = 0;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

    public bool sorted = false;

    public bool hideInactive = true;

    public bool repositionNow = false;

    public OnReposition onReposition;

    protected bool mInitDone = false;

    protected virtual void Start()
    {
        if (!mInitDone) ManualInit();
    }

    /// <summary>Does what Start does: lays the children out once.</summary>
    public void ManualInit()
    {
        mInitDone = true;
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>The children that take a cell, in sibling order (by name when sorted).</summary>
    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || (t != null && t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    /// <summary>Cell i goes to column x, row y; rows grow downwards, maxPerLine cells per line.</summary>
    public virtual void Reposition()
    {
        Place(GetChildList(), false, 0);
    }

    /// <summary>The children in reverse order, lines of maxPerLine (lines = 2 when maxPerLine is unset).</summary>
    public void RepositionInReverse(int lines)
    {
        List<Transform> list = GetChildList();
        list.Reverse();
        Place(list, false, lines);
    }

    /// <summary>The children in order, their rows counted from the bottom row of rows rows.</summary>
    public void RepositionInReverseRow(int rows)
    {
        Place(GetChildList(), true, rows);
    }

    protected void Place(List<Transform> list, bool reverseRows, int lines)
    {
        mInitDone = true;
        int perLine = maxPerLine;
        if (perLine <= 0 && lines > 0) perLine = Mathf.Max(1, Mathf.CeilToInt(list.Count / (float)lines));
        int rowCount = perLine > 0 ? Mathf.Max(lines, Mathf.CeilToInt(list.Count / (float)perLine)) : 1;
        int x = 0;
        int y = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            Transform t = list[i];
            int row = reverseRows ? rowCount - 1 - y : y;
            float depth = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal) ?
                new Vector3(cellWidth * x, -cellHeight * row, depth) :
                new Vector3(cellWidth * row, -cellHeight * x, depth);
            if (++x >= perLine && perLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (onReposition != null) onReposition();
    }
}
