/*
 * Fills one reward row with a localized rank name and the diamond and currency amounts, taken
 * either from a FriendsRankRewardData entry or from raw values.
 */
using UnityEngine;


public class FriendsRankRewardListItem : MonoBehaviour
{
	public UILabel ordinalLabel;
	public UILabel diamondLabel;
	public UILabel currencyLabel;

	public void SetData(int ordinal, FriendsRankRewardData data)
	{
		ordinalLabel.text = L10NUtil.GetWorldRankingName(ordinal);
		diamondLabel.text = data.diamond.ToString();
		currencyLabel.text = data.currency.ToString();
	}

	public void SetData(int ordinal, int diamond, int currency, int secondOrdinal = 0)
	{
		// Only a positive secondOrdinal uses the two-argument rank name; the default of 0 falls
		// back to the single-ordinal name.
		if (secondOrdinal > 0)
		{
			ordinalLabel.text = L10NUtil.GetWorldRankingName(ordinal, secondOrdinal);
		}
		else
		{
			ordinalLabel.text = L10NUtil.GetWorldRankingName(ordinal);
		}
		
		diamondLabel.text = diamond.ToString();
		currencyLabel.text = currency.ToString();
	}
}
