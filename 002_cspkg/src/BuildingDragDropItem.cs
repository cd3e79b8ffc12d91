/*
 * Lets a building entry be dragged from the NGUI list onto the map. A drag that has started and
 * then rises above a height threshold casts a ray from the touch into the ground layer. On a hit,
 * it asks the DefenceBuildingButton on the same object to create a building there and passes the
 * ground point to the in-game editor as a touch-down. The drag then ends.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Drag and Drop Item (Example)")]
public class BuildingDragDropItem : UIDragDropItem
{
    /// <summary>
    /// Set when a drag starts and cleared after the first placement attempt, so one drag creates at
    /// most one building.
    /// </summary>
    private bool beginDrag = false;
    private DefenceBuildingButton button;

    protected void Awake()
    {
        button = transform.gameObject.GetComponent<DefenceBuildingButton>();
    }

    /// <summary>
    /// Returns true when the gesture breaks the restriction. For Horizontal, a total movement of
    /// (3, 10) gives |3| &lt; |10| and returns true; Vertical is the mirror case. PressAndHold
    /// returns true until one second after mPressTime.
    /// </summary>
    protected override bool CheckRestriction()
    {
        if (restriction != Restriction.None)
        {
            if (restriction == Restriction.Horizontal)
            {
                Vector2 totalDelta = UICamera.currentTouch.totalDelta;
                if (Mathf.Abs(totalDelta.x) < Mathf.Abs(totalDelta.y))
                {
                    return true;
                }
            }
            else if (restriction == Restriction.Vertical)
            {
                Vector2 totalDelta = UICamera.currentTouch.totalDelta;
                if (Mathf.Abs(totalDelta.x) > Mathf.Abs(totalDelta.y))
                {
                    return true;
                }
            }
            else if (restriction == Restriction.PressAndHold && (mPressTime + 1f) > RealTime.time)
            {
                return true;
            }
        }
        return false;
    }

    protected override void OnDragDropStart()
    {
        beginDrag = true;
        base.OnDragDropStart();
    }

    protected override void OnDragDropMove(Vector3 delta)
    {
        base.OnDragDropMove(delta);
        // Placement waits until the item's world y passes -0.5, and it is skipped when no button
        // component was found in Awake.
        if (mTrans.position.y > -0.5f && beginDrag == true && button != null)
        {
            Ray touchRay = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
            RaycastHit hitInfo;
            int groundLayer = LayerMask.NameToLayer(Layers.ground);
            if (Physics.Raycast(touchRay, out hitInfo, float.PositiveInfinity, 1 << groundLayer))
            {
                // The hit point's z is passed first and its x second, the same swap
                // BuildingItemButton uses when it stores world z in x and world x in y.
                button.OnCreateNewBuilding((int)hitInfo.point.z, (int)hitInfo.point.x);
                CameraController controller = Camera.main.transform.root.gameObject.GetComponent<CameraController>();
                Vector3 wordPosition = controller.ConvertScreenPointToGroundPointForCamera(UICamera.currentTouch.pos);
                GameClient.Instance.ClientMapLoader.InGameEditor.logicalEditor.ForeProcessClickAndTouchDown(wordPosition.x, wordPosition.z);
            }
            // Reached whether or not the ray hit ground, so the drag always ends here with no drop
            // surface.
            beginDrag = false;
            OnDragDropRelease(null);
        }
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
    }
}
