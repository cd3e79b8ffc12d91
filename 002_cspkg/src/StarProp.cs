/// <summary>
/// Bag entry for a star: the base records EP_Star, ID and count, while name, price and base data
/// come from the LogicalStarData passed in.
/// </summary>
public class StarProp : PropInfo
{
	private LogicalStarData starData;

	public StarProp(LogicalStarData _data, int _propID, int _propCount) : base(EPropType.EP_Star, _propID, _propCount)
	{
		this.starData = _data;
	}

	public override string GetPropName()
	{
		return this.starData.Name;
	}

	public override int GetPropPrice()
	{
		return this.starData.SalePrice;
	}

	public override LogicalPropBaseData GetPropBaseData()
	{
		return this.starData;
	}
}
