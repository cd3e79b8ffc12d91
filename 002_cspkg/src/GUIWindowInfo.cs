/*
 * Holds a window reference, a related GameObject and the window's display priority and show mode;
 * SetInfo overwrites all four fields in one call.
 */
using UnityEngine;

public class GUIWindowInfo
{
	public GUIWindow window;
	public GameObject relatedGameObject;
	
	// Display properties
	public EGUIWindowPriority priority;
	public EGUIWindowShowMode mode;
	
	/// <summary>
	/// Starts with no window, Normal priority and Exclusive mode until SetInfo is called.
	/// </summary>
	public GUIWindowInfo()
	{
		window = null;
		relatedGameObject = null;
		
		priority = EGUIWindowPriority.Normal;
		mode = EGUIWindowShowMode.Exclusive;
	}
	
	public void SetInfo(GUIWindow inWindow, GameObject inPara, EGUIWindowPriority inPriority, EGUIWindowShowMode inMode)
	{
		window = inWindow;
		relatedGameObject = inPara;
		priority = inPriority;
		mode = inMode;
	}
}
