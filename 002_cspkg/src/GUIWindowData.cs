/// <summary>
/// One window's config entry: ID, name, preload flag, destroy-on-close flag.
/// </summary>
public class GUIWindowData
{
	public EGUIWindowTypeID ID;

	public string Name;

	public bool PreLoad;

	public bool DestroyOnClose = true;
}
