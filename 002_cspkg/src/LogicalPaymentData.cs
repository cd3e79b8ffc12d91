/*
 * Keeps an ordered list of payment offers that AddPayData builds. Callers change an offer's
 * first-pay flag by id, and they read or empty that same list instance in place.
 */
using System.Collections.Generic;

public class Payment
{
	public int Id = 0;
	public int DiamondNum = 0;
	public int Price = 0;
	public string FirstGiftDesc = string.Empty;
	public string PayGiftDesc = string.Empty;
	public bool IsRecommended = false;
	/// <summary>
	/// Starts as true, so an offer counts as first pay until RecordFirstPay sets it false.
	/// </summary>
	public bool IsFirstPay = true;

	public Payment(int id,
	               int diamondNum,
				   int price,
				   string firstGiftDesc,
				   string payGiftDesc,
				   bool isRecommended,
				   bool isFirstPay = true)
	{
		this.Id = id;
		this.DiamondNum = diamondNum;
		this.Price = price;
		this.FirstGiftDesc = firstGiftDesc;
		this.PayGiftDesc = payGiftDesc;
		this.IsRecommended = isRecommended;
		this.IsFirstPay = isFirstPay;
	}
}

public class LogicalPaymentData
{
	private List<Payment> paymentList;
	public LogicalPaymentData()
	{
		
		this.paymentList = new List<Payment>();
	}
	
	//Add the pay
	public void AddPayData(int id,
	                       int diamondNum,
	                       int price,
	                       string firstGiftDesc,
	                       string payGiftDesc,
	                       bool isRecommended,
	                       bool isFirstPay = true)
	{
		Payment payment = new Payment(id, diamondNum, price, firstGiftDesc, payGiftDesc, isRecommended, isFirstPay);
		this.paymentList.Add (payment);
	}
	//record the state of the first pay
	public void RecordFirstPay(int id, bool isFirstPay)
	{
		// Every entry with a matching id is updated, since AddPayData accepts duplicate ids; an
		// unknown id changes nothing.
		for(int nIndex = 0; nIndex < this.paymentList.Count; ++nIndex)
		{
			if(this.paymentList[nIndex].Id == id)
			{
				this.paymentList[nIndex].IsFirstPay = isFirstPay;
			}
		}
	}
	
	public List<Payment> GetPayDataList()
	{
		// Returns the internal list itself, so caller edits change this object.
		return this.paymentList;
	}
	
	public void Clear()
	{
		if(this.paymentList != null)
		{
			this.paymentList.Clear();
		}
	}
}
