/*
 * Fills in and sizes a world-map info widget for one map object, choosing what to show from the
 * object's kind. SetWorldMapObject stores the object and runs UpdateViews. UpdateViews recomputes
 * _width and _height, shows or collapses the rewards and production nodes, and writes the height
 * to this GameObject's UIWidget. UpdateResources and UpdateResourceCount fill the four resource
 * labels from the object's reward. GetWidth and GetHeight let callers lay the widget out with the
 * sizes from the last update.
 */
using UnityEngine;

public class WorldMapRewards : MonoBehaviour
{
    protected const int RewardWidgetWidth = 180;
    protected const int RewardContentHeight = 140;
    protected const int ProductionContentHeight = 40;

    /// <summary>
    /// The 180 default only lasts until the first UpdateViews, which zeroes both sizes before
    /// choosing a branch.
    /// </summary>
    protected int _width = RewardWidgetWidth;
    protected int _height;
    protected WorldMapObject _worldMapObject;

    public UIWidget RewardsNode;
    public UIWidget ProductionNode;
    public UILabel ProductionLabel;

    public UILabel RewardsGoldLabel;
    public UILabel RewardsWoodLabel;
    public UILabel RewardsStoneLabel;
    public UILabel RewardsIronLabel;

    public void SetWorldMapObject(WorldMapObject worldMapObject)
    {
        _worldMapObject = worldMapObject;
        UpdateViews();
    }

    protected void UpdateViews()
    {
        // Each branch then sets only the sizes it shows. A null object returns before the widget
        // height is written, so the widget keeps its old height while the getters report 0.
        _width = 0;
        _height = 0;

        if (_worldMapObject == null)
            return;

        if (_worldMapObject.IsHomeBase())
        {
            RewardsNode.gameObject.SetActive(false);
            ProductionNode.gameObject.SetActive(false);
            _height = 0;
        }
        else if (_worldMapObject.IsOutPost())
        {
            _width = RewardWidgetWidth;
            int npcId = _worldMapObject.npcID;
            // The production text is only replaced for a known positive NPC id; otherwise the
            // label keeps whatever text it had.
            if (npcId > 0 && LogicalData.NPCDatabase.ContainsKey(npcId))
            {
                ProductionLabel.text = LogicalData.NPCDatabase[npcId].OutpostProduction.ToString();
            }

            if (_worldMapObject.IsMyOutPost())
            {
                // For the player's own outpost, reward rows are hidden and the production row is
                // anchored from 0 to -40 at the top, giving a height of 40.
                NGUITools.SetActiveChildren(RewardsNode.gameObject, false);
                _height = ProductionContentHeight;
                ProductionNode.bottomAnchor.absolute = -(ProductionContentHeight);
                ProductionNode.topAnchor.absolute = 0;
            }
            else
            {
                if (UpdateResources(_worldMapObject.mapID))
                {
                    // Rewards plus production: 140 + 40 = 180 high.
                    _height = RewardContentHeight + ProductionContentHeight;
                }
                else
                {
                    // With no rewards to show, the widget collapses to the production row exactly
                    // as for an own outpost.
                    ProductionNode.bottomAnchor.absolute = -(ProductionContentHeight);
                    ProductionNode.topAnchor.absolute = 0;
                    _height = ProductionContentHeight;
                }
            }
            ProductionNode.gameObject.SetActive(true);

        }
        else if (!_worldMapObject.IsIslandFree())
        {
            // Other non-free islands show rewards only, and collapse to 0 by 0 when there are
            // none. Free islands fall through with 0 by 0 and leave the nodes' active state
            // unchanged.
            _width = RewardWidgetWidth;
            ProductionNode.gameObject.SetActive(false);
            if (UpdateResources(_worldMapObject.mapID))
            {
                _height = RewardContentHeight;
            }
            else
            {
                _width = 0;
                _height = 0;
            }
        }

        UIWidget widget = GetComponent<UIWidget>();

        if (widget != null)
        {
            widget.height = _height;
        }
    }

    protected bool UpdateResources(int mapId)
    {
        LogicalIslandReward reward = _worldMapObject.reward;

        // A missing reward or a total of zero hides every child of the rewards node and returns
        // false so the caller shrinks the widget.
        if (reward == null || reward.GetTotal() == 0)
        {
            NGUITools.SetActiveChildren(RewardsNode.gameObject, false);
            return false;
        }

        UpdateResourceCount(RewardsGoldLabel, reward.gold, EResourceType.Gold);
        UpdateResourceCount(RewardsWoodLabel, reward.wood, EResourceType.Wood);
        UpdateResourceCount(RewardsStoneLabel, reward.stone, EResourceType.Stone);
        UpdateResourceCount(RewardsIronLabel, reward.iron, EResourceType.Metal);

        return true;
    }

    /// <summary>
    /// Updates the label which shows the quantity of some resource.
    /// </summary>
    /// <param name="targetRewardLabel">Label to be updated.</param>
    /// <param name="count">Quantity of resource.</param>
    /// <param name="resourceType">Resource type.</param>
    protected void UpdateResourceCount(UILabel targetRewardLabel, int count, EResourceType resourceType)
    {
        // A locked resource hides the label's parent row instead of showing a count.
        if (DataManager.Instance.resourceData.IsResourceUnlocked(resourceType))
        {
            targetRewardLabel.text = count.ToString();
        }
        else
        {
            targetRewardLabel.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both getters return values from the most recent UpdateViews.
    /// </summary>
    public int GetWidth()
    {
        return _width;
    }

    public int GetHeight()
    {
        return _height;
    }
}
