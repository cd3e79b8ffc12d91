/// <summary>
/// Holds one attribute's name, icon name and two value strings, all set together by the constructor
/// and freely reassignable afterwards as public fields.
/// </summary>
public class ItemAttributeInfo
{
    public string AttributeName;
    public string IconName;
    public string FirstValueString;
    public string SecondValueString;
	
    public ItemAttributeInfo(string inAttrName, string inIcon, string inFirst, string inSecond)
    {
        AttributeName = inAttrName;
        IconName = inIcon;
        FirstValueString = inFirst;
        SecondValueString = inSecond;
    }
}
