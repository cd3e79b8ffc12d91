/// <summary>
/// Data holder for one building-list entry, read by BuildingItemButton.SetButtonProperty. It
/// carries display strings, three cost counts kept as text, the type id and whether the entry is
/// unlocked. It offers three constructors: one for defaults, one taking positional strings, and one
/// copying another instance field by field.
/// </summary>
public class BuildingItemButtonProperty
{
    public string spriteBuildingIcon;
    public string textBuildingDesc;
    public string spriteBuildingCostResIcon1;
    /// <summary>
    /// Cost counts stay strings; the button parses each with int.TryParse and lists only positive
    /// values, so blank or non-numeric text adds no cost entry.
    /// </summary>
    public string textBuildingCostResCount1;
    public string spriteBuildingCostResIcon2;
    public string textBuildingCostResCount2;
    public string spriteBuildingCostResIcon3;
    public string textBuildingCostResCount3;
    public string textBuildingCostTime;
    public string textBuildingCostTimeCount;
    public string textBuildingCountInfo;
    public string textBuildingCount;
    /// <summary>
    /// Written to the unlock label for locked entries and shown as the message when such an entry
    /// is clicked.
    /// </summary>
    public string textBuildUnlockDesc;
    public EUnitGroup buildGroupType;
    /// <summary>
    /// Looked up as building data first and as trap data when no building data exists; also
    /// compared with tutorial targets.
    /// </summary>
    public int typeID;
    /// <summary>
    /// Selects the unlocked or locked layout and what a click does.
    /// </summary>
    public bool bEnabled;
    public bool bAnimation;

    /// <summary>
    /// Cost and label strings start empty, so cost parsing adds nothing and labels show blank text.
    /// bEnabled starts true, so a default entry is unlocked.
    /// </summary>
    public BuildingItemButtonProperty()
    {
        spriteBuildingIcon = string.Empty;
        textBuildingDesc = string.Empty;
        spriteBuildingCostResIcon1 = string.Empty;
        textBuildingCostResCount1 = string.Empty;
        spriteBuildingCostResIcon2 = string.Empty;
        textBuildingCostResCount2 = string.Empty;
        spriteBuildingCostResIcon3 = string.Empty;
        textBuildingCostResCount3 = string.Empty;
        textBuildingCostTime = string.Empty;
        textBuildingCostTimeCount = string.Empty;
        textBuildingCountInfo = string.Empty;
        textBuildingCount = string.Empty;
        textBuildingCount = string.Empty;
        buildGroupType = EUnitGroup.None;
        typeID = 0;
        bEnabled = true;
        bAnimation = false;
    }

    /// <summary>
    /// Assigns only the string fields. typeID, bEnabled, bAnimation and buildGroupType keep their
    /// type defaults (0, false, false and the enum's zero value), so an entry built this way is
    /// locked with type 0 until those fields are set.
    /// </summary>
    public BuildingItemButtonProperty(string _spriteIcon, string _textBuildingName, string _textBuildingDesc, string _spriteBuildingCostResIcon1, string _textBuildingCostResCount1, string _spriteBuildingCostResIcon2,
                                      string _textBuildingCostResCount2, string _spriteBuildingCostResIcon3, string _textBuildingCostResCount3, string _textBuildingCostTime, string _textBuildingCostTimeCount,
                                      string _textBuildingCountInfo, string _textBuildingCount, string _textBuildUnlockDesc = "")
    {
        spriteBuildingIcon = _spriteIcon;
        textBuildingDesc = _textBuildingDesc;
        spriteBuildingCostResIcon1 = _spriteBuildingCostResIcon1;
        textBuildingCostResCount1 = _textBuildingCostResCount1;
        spriteBuildingCostResIcon2 = _spriteBuildingCostResIcon2;
        textBuildingCostResCount2 = _textBuildingCostResCount2;
        spriteBuildingCostResIcon3 = _spriteBuildingCostResIcon3;
        textBuildingCostResCount3 = _textBuildingCostResCount3;
        textBuildingCostTime = _textBuildingCostTime;
        textBuildingCostTimeCount = _textBuildingCostTimeCount;
        textBuildingCountInfo = _textBuildingCountInfo;
        textBuildingCount = _textBuildingCount;
        textBuildUnlockDesc = _textBuildUnlockDesc;
    }

    public BuildingItemButtonProperty(BuildingItemButtonProperty other)
    {
        spriteBuildingIcon = other.spriteBuildingIcon;
        textBuildingDesc = other.textBuildingDesc;
        spriteBuildingCostResIcon1 = other.spriteBuildingCostResIcon1;
        textBuildingCostResCount1 = other.textBuildingCostResCount1;
        spriteBuildingCostResIcon2 = other.spriteBuildingCostResIcon2;
        textBuildingCostResCount2 = other.textBuildingCostResCount2;
        spriteBuildingCostResIcon3 = other.spriteBuildingCostResIcon3;
        textBuildingCostResCount3 = other.textBuildingCostResCount3;
        textBuildingCostTime = other.textBuildingCostTime;
        textBuildingCostTimeCount = other.textBuildingCostTimeCount;
        textBuildingCountInfo = other.textBuildingCountInfo;
        textBuildingCount = other.textBuildingCount;
        textBuildUnlockDesc = other.textBuildUnlockDesc;
        buildGroupType = other.buildGroupType;
        typeID = other.typeID;
        bEnabled = other.bEnabled;
        bAnimation = other.bAnimation;
    }
};
