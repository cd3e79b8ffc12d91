/// <summary>
/// One loading-screen hint (Data/Hints): the text id and the town hall levels it is shown at.
/// </summary>
public class HintData
{
    public string tid;
    public int minLevel;
    public int maxLevel;
}
