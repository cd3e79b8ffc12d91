/// <summary>
/// The marker popped above a world map building. Only Recommend, New and Lost have a sprite
/// (WorldmapBuildingBase.GetPopupMarkerSprite); the others hide the marker.
/// </summary>
public enum WorldmapBuildingPopMarkerType
{
    None,
    Recommend,
    New,
    Lost,
    GrabObj,
    CaveObj
}
