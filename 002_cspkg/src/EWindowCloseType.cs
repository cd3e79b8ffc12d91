/// <summary>
/// Close is 0 and the default; Confirm is 1 and Cancel is 2.
/// </summary>
public enum EWindowCloseType
{
    Close,
    Confirm,
    Cancel
}
