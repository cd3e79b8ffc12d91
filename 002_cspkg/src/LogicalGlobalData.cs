/// <summary>
/// Stores one named global setting that can carry a number, a boolean and a text value side by
/// side, each read and written independently through its own getter and setter. Unset values stay
/// at 0, false and null. The key constants are only names and are not used by the class itself.
/// </summary>
public class LogicalGlobalData
{
    public const string NumberValueKey = "NumberValue";
    public const string BooleanValueKey = "BooleanValue";
    public const string TextValueKey = "TextValue";
    public const string OUTPOST_COLLECT_INTERVAL_SECS = "OUTPOST_COLLECT_INTERVAL_SECS";
    public const string PERCENT_XP_NEEDED_TO_UPGRADE_HQ = "PERCENT_XP_NEEDED_TO_UPGRADE_HQ";

    private string internalName;
    private int numberValue = 0;
    private bool booleanValue = false;
    private string textValue = null;

    public LogicalGlobalData(string internalName)
    {
        this.internalName = internalName;
    }

    public string InternalName
    {
        get { return internalName; }
    }

    public int GetNumberValue()
    {
        return numberValue;
    }

    public void SetNumberValue(int value)
    {
        numberValue = value;
    }

    public bool GetBooleanValue()
    {
        return booleanValue;
    }

    public void SetBooleanValue(bool value)
    {
        booleanValue = value;
    }

    public string GetTextValue()
    {
        return textValue;
    }

    public void SetTextValue(string value)
    {
        textValue = value;
    }
}
