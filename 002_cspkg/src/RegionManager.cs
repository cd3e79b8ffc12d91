/// <summary>
/// Names for the region table's island types.
/// </summary>
public class RegionManager
{
    public enum TypeIsland
    {
        /// <summary>
        /// An enemy player's base shown with the player-base layout (WorldMapObject.TYPE_ATTACKPLAYER).
        /// </summary>
        BaseLevel = WorldMapObject.TYPE_ATTACKPLAYER,
    }
}
