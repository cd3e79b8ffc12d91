/*
 * Fills one result row of the buy-currency window with the diamonds spent, the currency gained and
 * the reward multiplier.
 */
using UnityEngine;

public class BuyCurrencyItem : MonoBehaviour
{
	public UILabel diamondlab;

	public UILabel currencyLab;

	public UILabel rewardLab;

	public void ShowBuyCurrencyItem(LogicalBuyCurrencyData data, int buyCurrencyInSpecialHQLevel, int resultMultiple)
	{
		base.gameObject.SetActive(true);
		this.diamondlab.text = data.diamond.ToString();
		// The multiplications happen before the integer divide by 100, and the result truncates.
		// Example: ratio 50, multiple 2, level amount 1000 gives 50*2*1000/100 = 1000.
		int num = data.ratio * resultMultiple * buyCurrencyInSpecialHQLevel / 100;
		this.currencyLab.text = num.ToString();
		this.rewardLab.text = L10NUtil.GetText("TID_BUYCURRENCY_TIMES") + resultMultiple.ToString();
		// The "times" label is visible only for multipliers above 1.
		this.rewardLab.gameObject.SetActive(resultMultiple > 1);
	}
}
