/*
 * Keeps only the most recent debug string and copies it into the assigned label every frame while
 * the label is set.
 */
using UnityEngine;

public class DebugLabelController : MonoBehaviour
{
    public UILabel debugTextLabel;

    private string debugContent = string.Empty;

    public void SetDebugContent(string addContent)
    {
        debugContent = addContent;
    }

    void Update()
    {
        if (debugTextLabel != null)
        {
            debugTextLabel.text = debugContent;
        }
    }
}
