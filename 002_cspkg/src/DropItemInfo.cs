/// <summary>
/// Holds one dropped item's ID, count, icon, name TID, sale price and description. ID and count can
/// be changed after construction; the other four are read-only, so with the parameterless
/// constructor they stay empty strings or zero for good.
/// </summary>
public class DropItemInfo
{
	private int itemID;
	private int itemNum;
	private string itemIcon = string.Empty;
	private string itemNameTID = string.Empty;
	private int salePrice;
	private string itemDescribe = string.Empty;

	public DropItemInfo()
	{
	}

	public DropItemInfo(int id, int num, string icon, string nameTID, int price, string describe)
	{
		this.itemID = id;
		this.itemNum = num;
		this.itemIcon = icon;
		this.itemNameTID = nameTID;
		this.salePrice = price;
		this.itemDescribe = describe;
	}

	public int ItemID
	{
		get
		{
			return this.itemID;
		}
		set
		{
			this.itemID = value;
		}
	}

	public int ItemNum
	{
		get
		{
			return this.itemNum;
		}
		set
		{
			this.itemNum = value;
		}
	}

	public string ItemIcon
	{
		get
		{
			return this.itemIcon;
		}
	}

	public string ItemNameTID
	{
		get
		{
			return this.itemNameTID;
		}
	}

	public int SalePrice
	{
		get
		{
			return this.salePrice;
		}
	}

	public string ItemDescribe
	{
		get
		{
			return this.itemDescribe;
		}
	}
}
