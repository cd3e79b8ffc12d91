// Stand-in of the NGUI widget kit: UIAnchor, which keeps an object at a side of its container or the screen.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

    public Camera uiCamera = null;

    public GameObject container = null;

    public Side side = Side.Center;

    public Vector2 pixelOffset = Vector2.zero;

    /// <summary>Finds the UI camera again when none was given.</summary>
    public void CheckRoot()
    {
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }
}
