/// <summary>
/// The button a message box was closed with. OK and Cancel reach the callback; None closes the box
/// without calling it (see MessageBox.Hide).
/// </summary>
public enum MessageBoxResult
{
    None,
    OK,
    Cancel
}
