/// <summary>
/// One item an island can drop, as listed in its region row: the prop's name (resolved through
/// LogicalTypes.PropNameToPropID) and whether the drop is shown to the player.
/// </summary>
public class DropItemsData
{
    public string dropName;
    public bool isItemShow;
}
