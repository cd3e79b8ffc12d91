/*
 * Fills the training-finished panel. Each dropped item becomes a prefab instance under the grid
 * that shows the item's localized name and icon, and the currency label shows the dropped amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingFinishController : MonoBehaviour
{
	public UILabel finishTitle_Label;
	public UILabel getCurrencyNum_Label;
	public UIGrid getProp_Grid;
	public GameObject getProp_Prefab;

    public void SetGetProp_Grid(List<DropItemInfo> getItemList)
    {
        foreach (var item in getItemList)
        {
            //物品ID-物品名称
            LogicalPropBaseData basePropData = LogicalData.GetPropBaseDataByID(item.ItemID);
			string nameTID = basePropData.NameTID;
			string picStr = basePropData.PicStr;

			// Each call appends new instances to the grid, and any existing children stay in
			// place.
			GameObject PropInstance = NGUITools.AddChild(getProp_Grid.gameObject, getProp_Prefab);
			string prop_name = L10NUtil.GetText(nameTID);
			PropInstance.GetComponent<GetPropController>().SetGetPropName(prop_name);
			PropInstance.GetComponent<GetPropController>().SetGetPropIcon(picStr);
        }
    }

    public void SetDropCurrency(int currency)
    {
        getCurrencyNum_Label.text = currency.ToString();
    }
}
