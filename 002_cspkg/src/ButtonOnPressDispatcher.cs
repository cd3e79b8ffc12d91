/*
 * Passes each OnPress(bool) message this component receives on to OnPressCallback, and does
 * nothing when no callback is set.
 */
using UnityEngine;

public class ButtonOnPressDispatcher : MonoBehaviour
{
    public delegate void OnPressHandler(bool isPressed);

    public ButtonOnPressDispatcher.OnPressHandler OnPressCallback;

    private void OnPress(bool isPressed)
    {
        if (this.OnPressCallback != null)
        {
            this.OnPressCallback(isPressed);
        }
    }
}
