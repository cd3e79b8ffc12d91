// Stand-in of the NGUI widget kit: UITable, which places its children in columns, each as large as its widget.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Direction { Down, Up }

    public int columns = 0;

    public Direction direction = Direction.Down;

    public Vector2 padding = Vector2.zero;

    public bool sorted = false;

    public bool hideInactive = true;

    public bool repositionNow = false;

    public OnReposition onReposition;

    protected virtual void Start() { Reposition(); }

    protected virtual void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    static Vector2 SizeOf(Transform t)
    {
        // Size comes only from a UIWidget on the child itself, and is zero if there is none;
        // NGUI's table measures the bounds of all widgets under each child.
        UIWidget w = NGUITools.GetExisting<UIWidget>(t.gameObject);
        return w != null ? new Vector2(w.width, w.height) : Vector2.zero;
    }

    /// <summary>Column widths and row heights follow the largest child in them.</summary>
    public void Reposition()
    {
        List<Transform> children = GetChildList();
        int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
        int rows = children.Count == 0 ? 0 : (children.Count + cols - 1) / cols;
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[rows];
        for (int i = 0; i < children.Count; ++i)
        {
            Vector2 size = SizeOf(children[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; ++r)
        {
            float x = 0f;
            for (int c = 0; c < cols; ++c)
            {
                int index = r * cols + c;
                if (index >= children.Count) break;
                Transform t = children[index];
                Vector3 pos = t.localPosition;
                pos.x = x + padding.x;
                pos.y = direction == Direction.Down ? -y - padding.y : y + padding.y;
                t.localPosition = pos;
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }
        if (onReposition != null) onReposition();
    }
}
