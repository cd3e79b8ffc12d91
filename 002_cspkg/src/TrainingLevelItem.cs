/*
 * One clickable level entry in the troop-training list. It holds the island ID and type that its
 * owner sets. On click it hands both to the level-info window, picks the normal or the elite view
 * by the type, and then hides the troop-training window.
 */
using UnityEngine;

public class TrainingLevelItem : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel nameCode;

    public GUIWindow_TrainingLevelInfo trainingLevelInfoPanel;
    public GUIWindow_TroopTraining troopTrainingPanelManager;

    private int islandID;
    /// <summary>
    /// Stays -1 until SetIslandType is called. A type that is neither a main-pass ID nor an elite
    /// ID makes the click show neither view.
    /// </summary>
    private int islandType = -1;
    public MiniIsland miniIslandInfo = new MiniIsland();

    private void OnClick()
    {
        GUIManager.Instance.GUIModulesController.GetGUIWindow_TrainingLevelInfo().SetIslandID(islandID);
        GUIManager.Instance.GUIModulesController.GetGUIWindow_TrainingLevelInfo().levelItemInstance = this;

        if (WorldMapObject.IsMainPassLevelDataID(islandType))
        {
            GUIManager.Instance.GUIModulesController.GetGUIWindow_TrainingLevelInfo().ShowNormalLevelInfo();
        }
        else if (WorldMapObject.IsEliteBaseDataID(islandType))
        {
            GUIManager.Instance.GUIModulesController.GetGUIWindow_TrainingLevelInfo().ShowEliteLevelInfo();
        }

        // The field is used only as a presence check; the window that gets hidden is the one
        // GUIModulesController returns.
        if (troopTrainingPanelManager != null)
        {
            GUIManager.Instance.GUIModulesController.GetGUIWindow_TroopTraining().gameObject.SetActive(false);
        }
    }

    public void SetLevelInfo(string levelname)
    {
        levelLabel.text = levelname;
    }

    public void SetLevelNameCode(string code)
    {
        nameCode.text = code;
    }

    public void SetEnableToClick(bool isFree)
    {
        // Requires a UIButton on the same GameObject.
        GetComponent<UIButton>().isEnabled = isFree;
    }

    public void SetIslandID(int islandIDFromNet)
    {
        islandID = islandIDFromNet;
    }

    public void SetIslandType(int islandTypeData)
    {
        islandType = islandTypeData;
    }

    public int GetIslandType()
    {
        return islandType;
    }

    public int GetIslandID()
    {
        return islandID;
    }
}
