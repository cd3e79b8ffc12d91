/// <summary>
/// Which buttons a message box shows: only OK, OK and Cancel, or none (a box closed by code).
/// </summary>
public enum MessageBoxButtonsType
{
    None,
    OK,
    OKCancel
}
