// Stand-in of the NGUI widget kit: UIFont, a bitmap font (or a reference to a dynamic font).
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public Font dynamicFont;

    public int defaultSize = 16;
}
