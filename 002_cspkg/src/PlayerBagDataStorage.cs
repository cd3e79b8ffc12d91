/*
 * Keeps the player's bag: the list of held props, the currency and today's currency buy count.
 * InitializePropInfo rebuilds everything from a full server reply, and UpdatePropInfo applies
 * server deltas. UseProp, ModifyPropCount and AddCurrency change counts locally. New entries are
 * made by AddProp, which picks the PropInfo subclass by type and loads its data from LogicalData.
 * The typed list properties filter the same shared list on every read.
 */
using System.Collections.Generic;

public class PlayerBagDataStorage : IDataStore
{
	private List<PropInfo> propList = new List<PropInfo>();

	private int currency;

	private int buyTimes;

	/// <summary>
	/// Upper limit ModifyPropCount applies to a prop's count, and to the start count of a prop it
	/// adds.
	/// </summary>
	private const int MAX_PROP_COUNT = 999;

	public PlayerBagDataStorage()
	{
	}

	public List<PropInfo> PropList
	{
		get
		{
			return this.propList;
		}
		set
		{
			this.propList = value;
		}
	}

	public int Currency
	{
		get
		{
			return this.currency;
		}
		set
		{
			this.currency = value;
		}
	}

	public int BuyTimes
	{
		get
		{
			return this.buyTimes;
		}
		set
		{
			this.buyTimes = value;
		}
	}

	/// <summary>
	/// FindAll builds a new list on every read, but the PropInfo objects in it are the ones held in
	/// the bag, so changing their counts changes the bag.
	/// </summary>
	public List<PropInfo> SoulPropList
	{
		get
		{
			return this.propList.FindAll((PropInfo prop) => prop.propType == EPropType.EP_Soul);
		}
	}

	public List<PropInfo> StarPropList
	{
		get
		{
			return this.propList.FindAll((PropInfo prop) => prop.propType == EPropType.EP_Star);
		}
	}

	public List<PropInfo> BookPropList
	{
		get
		{
			return this.propList.FindAll((PropInfo prop) => prop.propType == EPropType.EP_Book);
		}
	}

	public List<PropInfo> DisposablePropList
	{
		get
		{
			return this.propList.FindAll((PropInfo prop) => prop.propType == EPropType.EP_DisposableProp);
		}
	}

	/// <summary>
	/// Returns false when the prop is missing or held in too small a number. Using the exact count
	/// removes the entry. With 5 held, using 5 removes it, using 3 leaves 2, and using 6 changes
	/// nothing.
	/// </summary>
	public bool UseProp(int propID, int propNum)
	{
		PropInfo propInfo = this.propList.Find((PropInfo prop) => prop.propID == propID);
		bool result;
		if (propInfo != null)
		{
			if (propNum > propInfo.propCount)
			{
				result = false;
			}
			else
			{
				if (propNum == propInfo.propCount)
				{
					this.propList.Remove(propInfo);
				}
				else
				{
					propInfo.propCount -= propNum;
				}
				result = true;
			}
		}
		else
		{
			result = false;
		}
		return result;
	}

	public bool RomoveProp(int propID)
	{
		PropInfo propInfo = this.propList.Find((PropInfo prop) => prop.propID == propID);
		bool result;
		if (propInfo != null)
		{
			this.propList.Remove(propInfo);
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public void UpdateBagCurrency(int currency)
	{
		this.Currency = currency;
	}

	public void AddCurrencyBuyTimes()
	{
		this.BuyTimes++;
	}

	/// <summary>
	/// Currency is replaced by the absolute bagInfo.currency, and only when currency_delta is
	/// nonzero. Each item's num is taken as its new total, not as a difference: 0 removes a held
	/// prop, any other value overwrites its count, and a prop not yet held is added only when num
	/// is nonzero.
	/// </summary>
	public void UpdatePropInfo(msg.CSBagUpdate bagInfo)
	{
		if (bagInfo.currency_delta != 0)
		{
			this.Currency = bagInfo.currency;
		}
		foreach (msg.BagItemDelta current in bagInfo.item_deltas)
		{
			EPropType propTypeByID = LogicalTypes.GetPropTypeByID(current.data);
			PropInfo propInfo = this.propList.Find((PropInfo prop) => prop.propID == current.data);
			if (propInfo != null)
			{
				if (current.num == 0)
				{
					this.propList.Remove(propInfo);
				}
				else
				{
					propInfo.propCount = current.num;
				}
			}
			else
			{
				if (current.num != 0)
				{
					this.AddProp(propTypeByID, current.data, current.num);
				}
			}
		}
	}

	/// <summary>
	/// Types other than soul, book, star and disposable are dropped without any entry. No duplicate
	/// check is made here; every caller shown adds only after Find has failed or after clearing the
	/// list.
	/// </summary>
	private void AddProp(EPropType propType, int propID, int propNum)
	{
		if (propType == EPropType.EP_Soul)
		{
			LogicalSoulData souleDataByID = LogicalData.GetSouleDataByID(propID);
			SoulProp item = new SoulProp(souleDataByID, propID, propNum);
			this.propList.Add(item);
		}
		else
		{
			if (propType == EPropType.EP_Book)
			{
				LogicalBookData bookDataByID = LogicalData.GetBookDataByID(propID);
				BookProp item2 = new BookProp(bookDataByID, propID, propNum);
				this.propList.Add(item2);
			}
			else
			{
				if (propType == EPropType.EP_Star)
				{
					LogicalStarData starDataByID = LogicalData.GetStarDataByID(propID);
					StarProp item3 = new StarProp(starDataByID, propID, propNum);
					this.propList.Add(item3);
				}
				else
				{
					if (propType == EPropType.EP_DisposableProp)
					{
						LogicalDisposablePropData disposablePropDataByID = LogicalData.GetDisposablePropDataByID(propID);
						DisposableProp item4 = new DisposableProp(disposablePropDataByID, propID, propNum);
						this.propList.Add(item4);
					}
				}
			}
		}
	}

	/// <summary>
	/// The list is cleared first, so props missing from the reply don't survive. Items with num 0
	/// are skipped.
	/// </summary>
	public void InitializePropInfo(msg.CSBagInfoRes bagInfo)
	{
		this.propList.Clear();
		this.Currency = bagInfo.currency;
		this.BuyTimes = bagInfo.buy_currency_times_today;
		foreach (msg.BagItem current in bagInfo.items)
		{
			EPropType propTypeByID = LogicalTypes.GetPropTypeByID(current.data);
			if (current.num != 0)
			{
				this.AddProp(propTypeByID, current.data, current.num);
			}
		}
	}

	public LogicalPropBaseData GetPropBaseData(int id)
	{
		PropInfo propInfo = this.propList.Find((PropInfo prop) => prop.propID == id);
		LogicalPropBaseData result;
		if (propInfo == null)
		{
			result = null;
		}
		else
		{
			result = propInfo.GetPropBaseData();
		}
		return result;
	}

	public PropInfo GetPropInfo(int id)
	{
		PropInfo result = null;
		result = this.propList.Find((PropInfo prop) => prop.propID == id);
		return result;
	}

	public int GetPropCount(int id)
	{
		PropInfo propInfo = this.GetPropInfo(id);
		int result;
		if (propInfo != null)
		{
			result = propInfo.propCount;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// The delta is added to the held count, which is then capped at 999 and removed when it
	/// reaches 0 or below. With 995 held, +10 gives 999; with 3 held, -5 gives -2, so the entry is
	/// removed. A missing prop is created only for a positive delta, capped the same way (1500
	/// becomes 999), and a negative delta for a missing prop does nothing.
	/// </summary>
	public void ModifyPropCount(int propID, int deltaCount)
	{
		if (deltaCount != 0)
		{
			PropInfo propInfo = this.GetPropInfo(propID);
			if (propInfo != null)
			{
				propInfo.propCount += deltaCount;
				propInfo.propCount = ((propInfo.propCount >= MAX_PROP_COUNT) ? MAX_PROP_COUNT : propInfo.propCount);
				if (propInfo.propCount <= 0)
				{
					this.propList.Remove(propInfo);
				}
			}
			else
			{
				if (deltaCount > 0)
				{
					deltaCount = ((deltaCount >= MAX_PROP_COUNT) ? MAX_PROP_COUNT : deltaCount);
					EPropType propTypeByID = LogicalTypes.GetPropTypeByID(propID);
					this.AddProp(propTypeByID, propID, deltaCount);
				}
			}
		}
	}

	/// <summary>
	/// The result is floored at zero: with 10 currency, a delta of -15 leaves 0 and returns it.
	/// </summary>
	public int AddCurrency(int deltaCurrency)
	{
		this.currency += deltaCurrency;
		this.currency = ((this.currency <= 0) ? 0 : this.currency);
		return this.currency;
	}

	public void Init()
	{
	}

	public void Reset()
	{
	}

	public void Shutdown()
	{
	}
}
