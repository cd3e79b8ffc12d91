/// <summary>
/// Bag entry for a book: the base records EP_Book, ID and count, while name, price and base data
/// come from the LogicalBookData passed in.
/// </summary>
public class BookProp : PropInfo
{
	private LogicalBookData bookData;

	public BookProp(LogicalBookData _data, int _propID, int _propCount) : base(EPropType.EP_Book, _propID, _propCount)
	{
		this.bookData = _data;
	}

	public override string GetPropName()
	{
		return this.bookData.Name;
	}

	public override int GetPropPrice()
	{
		return this.bookData.SalePrice;
	}

	public override LogicalPropBaseData GetPropBaseData()
	{
		return this.bookData;
	}
}
