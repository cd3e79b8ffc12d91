using UnityEngine;

/// <summary>
/// A building button on the world map (WorldMapBuilding), as the levels panels, the in-game world
/// map GUI and WorldMapBuildingButtonController use it.
/// </summary>
public interface IWorldMapBuildingButton
{
    bool IsActive();

    void SetActive(bool isActive);

    WorldMapObject GetWorldMapObject();

    void SetWorldMapObject(WorldMapObject worldMapObject, bool isGUIMap = false);

    GameObject GetSocketFlag();

    Collider GetCollider();

    void ProcessClickEvent();

    void AutoFitScaleWithFOV(float lastFOV, float currentFOV, float minFov, float maxFov);

    void BeginScalingUp(float duration = 1f);

    void EnableDisplayFlag(bool ifEnable);

    void DisplaySuccessAnimation();
}
