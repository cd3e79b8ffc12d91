/// <summary>
/// Bag entry for a soul: the base records EP_Soul, ID and count, while name, price and base data
/// come from the LogicalSoulData passed in.
/// </summary>
public class SoulProp : PropInfo
{
	private LogicalSoulData soulData;

	public SoulProp(LogicalSoulData _data, int _propID, int _propCount) : base(EPropType.EP_Soul, _propID, _propCount)
	{
		this.soulData = _data;
	}

	public override string GetPropName()
	{
		return this.soulData.Name;
	}

	public override int GetPropPrice()
	{
		return this.soulData.SalePrice;
	}

	public override LogicalPropBaseData GetPropBaseData()
	{
		return this.soulData;
	}
}
