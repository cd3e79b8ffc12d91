/// <summary>
/// Root of the window store JSON, holding the Windows array.
/// </summary>
public class GUIWindowStoreData
{
	public GUIWindowData[] Windows;
}
