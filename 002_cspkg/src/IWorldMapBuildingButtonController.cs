/// <summary>
/// The world map scene's controller of its building buttons (WorldMapBuildingButtonController), as
/// WorldMapSceneGUILoader holds it.
/// </summary>
public interface IWorldMapBuildingButtonController : IGUISubsystem
{
    void ResetWorldMapBuildingButtons();

    void OnToggleToWorldMap(bool isShowWorldmap);

    void NotifyWorldMapBuildingButtonStateChanged(int mapId, bool selected, float delay = 0);

    void NotifyWorldMapBuildingButtonStateChanged(IWorldMapBuildingButton button, bool selected, float delay = 0);

    void StopNotifyPopupButtons();

    void OnFixedUpdate();

    void MoveCameraToCurrentIsland(int mapId, EGameMode mode, EGameplayMode playerMode = EGameplayMode.Normal);
}
