/// <summary>
/// Bag entry for a disposable prop: the base records EP_DisposableProp, ID and count, while name,
/// price and base data all come from the LogicalDisposablePropData passed in.
/// </summary>
public class DisposableProp : PropInfo
{
	private LogicalDisposablePropData DisposablePropData;

	public DisposableProp(LogicalDisposablePropData _data, int _propID, int _propCount) : base(EPropType.EP_DisposableProp, _propID, _propCount)
	{
		this.DisposablePropData = _data;
	}

	public override string GetPropName()
	{
		return this.DisposablePropData.Name;
	}

	public override int GetPropPrice()
	{
		return this.DisposablePropData.SalePrice;
	}

	public override LogicalPropBaseData GetPropBaseData()
	{
		return this.DisposablePropData;
	}
}
