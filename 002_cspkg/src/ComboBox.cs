using UnityEngine;

/// <summary>
/// A drop-down menu of the immediate-mode GUI for the in-game editor: a button showing the chosen
/// entry which, when pressed, opens the list of entries under it; picking one closes the list.
/// Show draws it (call it from OnGUI) and returns the chosen index. The editor sets
/// SelectedItemIndex to -1 before each Show, so an index of 0 or more after Show means an entry was
/// picked in that pass.
/// </summary>
public class ComboBox
{
    private Rect rect;
    private GUIContent buttonContent;
    private GUIContent[] listContent;
    private string buttonStyle;
    private string boxStyle;
    private GUIStyle listStyle;

    private bool isListOpen = false;
    private int selectedItemIndex = 0;

    public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, string buttonStyle, string boxStyle, GUIStyle listStyle)
    {
        this.rect = rect;
        this.buttonContent = buttonContent;
        this.listContent = listContent;
        this.buttonStyle = buttonStyle;
        this.boxStyle = boxStyle;
        this.listStyle = listStyle;
    }

    public int SelectedItemIndex
    {
        get { return selectedItemIndex; }
        set { selectedItemIndex = value; }
    }

    public bool IsListOpen
    {
        get { return isListOpen; }
    }

    public int Show()
    {
        if (GUI.Button(rect, buttonContent))
        {
            isListOpen = !isListOpen;
        }

        if (isListOpen && listContent != null && listContent.Length > 0)
        {
            // One row of the button's height for each entry, right under the button.
            Rect listRect = new Rect(rect.x, rect.y + rect.height, rect.width, rect.height * listContent.Length);
            GUI.Box(listRect, "");
            int picked = GUI.SelectionGrid(listRect, selectedItemIndex, listContent, 1);
            if (picked != selectedItemIndex && picked >= 0 && picked < listContent.Length)
            {
                selectedItemIndex = picked;
                buttonContent = listContent[picked];
                isListOpen = false;
            }
        }

        return selectedItemIndex;
    }
}
