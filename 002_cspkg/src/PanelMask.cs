/*
 * Closes the panel it sits on: at Start it looks up child objects named PanelMask and CloseButton
 * and, where a child has a UIButton, hooks its click to deactivate this GameObject.
 */
using UnityEngine;

public class PanelMask : MonoBehaviour {
    static string NAME_PanelMask = "PanelMask";
    static string NAME_CloseButton = "CloseButton";

    private GameObject PanelMaskGO = null;
    private GameObject CloseButtonGO = null;

    void Start()
    {
        // Either child may be missing or may lack a UIButton; that one is then skipped and the
        // other still closes the panel.
        PanelMaskGO  = GameObjectUtil.GetChildGameObject(gameObject, NAME_PanelMask, true);
        if (PanelMaskGO != null)
        {
            UIButton button = PanelMaskGO.GetComponent<UIButton>();
            if (button != null)
            {
                EventDelegate.Add(button.onClick, OnPanelClose);
            }
        }

        CloseButtonGO = GameObjectUtil.GetChildGameObject(gameObject, NAME_CloseButton, true);
        if (CloseButtonGO != null)
        {
            UIButton button = CloseButtonGO.GetComponent<UIButton>();
            if (button != null)
            {
                EventDelegate.Add(button.onClick, OnPanelClose);
            }
        }
    }    

    void OnPanelClose()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
}
