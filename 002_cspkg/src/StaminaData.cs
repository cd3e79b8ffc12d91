/// <summary>
/// Stamina 数据存储
/// </summary>
public class StaminaDataStorage : IDataStore
{
    /// <summary>
    /// The number of seconds needed to regain one stamina point.
    /// </summary>
    const uint STAMINA_GET_TIME_INTERVAL = 300;
    /// <summary>
    /// GetCountDownTime returns this as a marker meaning no countdown. A real countdown is at most
    /// STAMINA_GET_TIME_INTERVAL, so the two values cannot collide.
    /// </summary>
    const uint STAMINA_FULL = 999;
    const uint STMAINA_CANBUY_MAX_VALUE = 879;

    const uint SECOND_PER_MIN = 60;

    /// <summary>
    /// Stays at -1 until the first update message is applied.
    /// </summary>
    int stamina = -1;
    uint lastCountTime = 0;
    int buyTimesCurDay = 0;

    public StaminaDataStorage()
    {
    }

    /// <summary>
    /// 更新stamina数据
    /// </summary>
    /// <param name="data"></param>
    public void UpdateStaminaData(msg.GetStaminaRes data)
    { 
        // A null message only logs an error and leaves all three fields as they were.
        if (data != null)
        {
            stamina = data.stamina;
            lastCountTime = data.last_count_time;
            buyTimesCurDay = data.buy_times_cur_day;
        }
        else
        {
            WICore.GeneralError("In UpdateStaminaData, msg.GetStaminaRes data is Null");
        }
    }

    /// <summary>
    /// 更新stamina数据
    /// </summary>
    /// <param name="data"></param>
    public void UpdateStaminaData(msg.BuyStaminaRes data)
    {
        if (data != null)
        {
            stamina = data.stamina;
            lastCountTime = data.last_count_time;
            buyTimesCurDay = data.buy_times_cur_day;
        }
        else
        {
            WICore.GeneralError("In UpdateStaminaData, msg.BuyStaminaRes data is Null");
        }
    }

    /// <summary>
    /// 更新stamina数据
    /// </summary>
    /// <param name="data"></param>
    public void UpdateStaminaData(msg.StaminaLevelUpNotifyReq data)
    {
        if (data != null)
        {
            stamina = data.stamina;
            lastCountTime = (uint)data.last_count_time;
            buyTimesCurDay = data.buy_times_cur_day;
        }
        else
        {
            WICore.GeneralError("In UpdateStaminaData, msg.StaminaLevelUpNotifyReq data is Null");
        }
    }

    /// <summary>
    /// 更新stamina数据
    /// </summary>
    /// <param name="data"></param>
    public void UpdateStaminaData(msg.CSStaminaUpdate data)
    {
        // This message carries no last count time, so the regeneration timer keeps running from
        // its current value.
        if (data != null)
        {
            stamina = data.stamina;
            buyTimesCurDay = data.buy_times_cur_day;
        }
        else
        {
            WICore.GeneralError("In UpdateStaminaData, msg.CSStaminaUpdate data is Null");
        }
    }

    /// <summary>
    /// Optimistic local update after a purchase; it assumes each purchase grants the 120 stamina
    /// that the purchase windows offer until the server data arrives.
    /// </summary>
    public void LocalRespose_UpdateStaminaData()
    {
        stamina += 120;
        buyTimesCurDay++;
    }

    /// <summary>
    /// 计算当前耐力值
    /// </summary>
    public void CalculateStamina()
    {
        if (stamina >= MiniworldUtil.GetPlayerStaminaPointSuperiorLimit())
        {
            return;
        }

        // Each call grants at most one point and restarts the interval from the current server
        // time. After 900 seconds without a call, one call adds 1, not 3. At or above the upper
        // limit nothing is added and the timer does not advance.
        if (OnlineClient.Instance.GetServerTime() - lastCountTime >= STAMINA_GET_TIME_INTERVAL)
        {
            lastCountTime = OnlineClient.Instance.GetServerTime();
            stamina += 1;
        }
    }

    /// <summary>
    /// 得到当前耐力值
    /// </summary>
    /// <returns></returns>
    public int GetStamina()
    {
        return stamina;
    }

    /// <summary>
    /// 得到耐力满值
    /// </summary>
    /// <returns></returns>
    public uint GetStaminaFullValue()
    {
        return STAMINA_FULL;
    }

    /// <summary>
    /// 得到耐力买满所需花费的值
    /// </summary>
    /// <returns></returns>
    public uint GetStaminaCanBuyMaxValue()
    {
        return STMAINA_CANBUY_MAX_VALUE;
    }

    /// <summary>
    /// 消耗体力
    /// </summary>
    /// <param name="costNum"></param>
    public void CostStamina(int costNum)
    {
        stamina -= costNum;
    }

    /// <summary>
    /// 得到上次统计体力的时间
    /// </summary>
    /// <returns></returns>
    public uint GetStaminaLastCountTime()
    {
        return lastCountTime;
    }

    /// <summary>
    /// 得到今日购买耐力的次数
    /// </summary>
    /// <returns></returns>
    public int GetStaminaBuyTimesCurDay()
    {
        return buyTimesCurDay;
    }

    /// <summary>
    /// 得到下个体力回复的倒计时时间
    /// </summary>
    /// <returns></returns>
    public uint GetCountDownTime()
    {
        // Returns the marker when the interval has already passed without a tick, or when stamina
        // is at the limit. Otherwise it returns the seconds left: 100 seconds after the last count
        // gives 200.
        if (OnlineClient.Instance.GetServerTime() - lastCountTime > STAMINA_GET_TIME_INTERVAL || stamina >= MiniworldUtil.GetPlayerStaminaPointSuperiorLimit())
        {
            return STAMINA_FULL;
        }

        return STAMINA_GET_TIME_INTERVAL - (OnlineClient.Instance.GetServerTime() - lastCountTime);
    }

    /// <summary>
    /// 为主界面倒计时显示得到下个体力回复的倒计时时间文本
    /// </summary>
    /// <returns></returns>
    public string GetCountDownTimeString()
    {
        uint Minute = 0;
        uint Second = 0;

        // A full or overdue state shows the full-stamina text instead of a time.
        if (GetCountDownTime() == STAMINA_FULL)
        {
            return L10NUtil.GetText("TID_STAMINAISFULL");
        }

        // Splits the remaining seconds into minutes and seconds: 65 gives 1 and 5, which the zero
        // pad below shows as 1:05.
        Minute = GetCountDownTime() / SECOND_PER_MIN;
        Second = GetCountDownTime() % SECOND_PER_MIN;

        //秒数小于10秒的话，要用两位数字表示
        if (Second < 10)
        {
            return Minute.ToString() + ":0" + Second.ToString() + L10NUtil.GetText("TID_GETSTAMINA_AFTERSECOND");
        }
        else
        {
            return Minute.ToString() + ":" + Second.ToString() + L10NUtil.GetText("TID_GETSTAMINA_AFTERSECOND");
        }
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
};

/// <summary>
/// 买耐力（所需花费的铀值）
/// </summary>
public class CostDiamondBuyStaminaData : IDataStore
{
    /// <summary>
    /// One table row: the purchase ordinal it applies to and the diamond price for that purchase.
    /// </summary>
    int purchaseTimesPerDay;
    int costDiamondNum;

    public CostDiamondBuyStaminaData() { }

    public int PurchaseTimesPerDay
    {
        get { return purchaseTimesPerDay; }
        set { purchaseTimesPerDay = value; }
    }

    public int CostDiamondNum
    {
        get { return costDiamondNum; }
        set { costDiamondNum = value; }
    }

    /// <summary>
    /// times is the number of purchases already made today, so the next price comes from the row
    /// whose PurchaseTimesPerDay equals times + 1. Past the end of the table, the last row's price
    /// applies: with rows for 1 to 5, times 7 uses row 5. The table must not be empty.
    /// </summary>
    public int GetDiamondPriceByBuyStaminaTimes(int times)
    {
        for (int i = 0; i < LogicalData.GlobalCostDiamondBuyStaminaDataBase.Count; i++)
        {
            if (times + 1 == LogicalData.GlobalCostDiamondBuyStaminaDataBase[i].PurchaseTimesPerDay)
            {
                return LogicalData.GlobalCostDiamondBuyStaminaDataBase[i].CostDiamondNum;
            }
        }

        int count = LogicalData.GlobalCostDiamondBuyStaminaDataBase.Count;
        return LogicalData.GlobalCostDiamondBuyStaminaDataBase[count - 1].CostDiamondNum;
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
