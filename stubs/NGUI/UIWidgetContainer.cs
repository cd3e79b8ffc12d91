// Stand-in of the NGUI widget kit: UIWidgetContainer, the base of the behaviours that lay out or react for widgets.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
