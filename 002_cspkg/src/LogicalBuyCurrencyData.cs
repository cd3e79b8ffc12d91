/*
 * Plain public-field rows for currency purchases and HQ-level currency needs.
 */
using UnityEngine;

public class LogicalBuyCurrencyData {

    public int buyNums;
    public int diamond;
    public int ratio;

}

public class LogicalBuyCurrencyHQData
{
    public int hqLevel;
    public int needCurrency;

}
