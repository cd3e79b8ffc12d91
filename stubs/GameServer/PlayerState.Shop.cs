// Game server stand-in (not the real server): the shop part of the player's state. The bag and its
// currency, selling and using props, the mall's refreshes (paid, and hourly by itself), buying bag
// currency, stamina and its refill, and the lottery, each by the client's own rules and tables
// (LogicalData, LotteryDataStorage, CostDiamondBuyStaminaData). Payment is not here: the platform
// stand-in answers unpaid.
using System;
using System.Collections.Generic;

namespace GameServer
{
    using cspkg;
    using msg;

    public partial class PlayerState
    {
        /// <summary>Seconds for one stamina point to come back (StaminaDataStorage's interval).</summary>
        public const uint StaminaInterval = 300;
        /// <summary>Stamina a purchase gives (the 120 that the purchase windows offer, GUIWindow_PVELevelsPanel).</summary>
        public const int StaminaPerPurchase = 120;
        /// <summary>Free draws: the currency one comes back after ten minutes, the diamond one daily.</summary>
        public const uint CurrencyLotteryWait = 600;
        public const uint DiamondLotteryWait = 86400;

        public int BuyCurrencyTimes;
        public uint StaminaCountTime;
        public int StaminaBuyTimes;
        public int LotteryCount;
        public uint CurrencyLotteryEndTime;
        public uint DiamondLotteryEndTime;
        /// <summary>When the mall renews its goods by itself: hourly, on the hour (its window shows the hour alone).</summary>
        public uint MallAutoRefreshTime = (Now() / MallAutoRefreshInterval + 1) * MallAutoRefreshInterval;
        public const uint MallAutoRefreshInterval = 3600;
        private readonly Random lotteryRandom = new Random();

        partial void RegisterShop()
        {
            // A player who has played a while: diamonds saved up, a few props, stamina below its cap,
            // the day's first free draws taken and their timers running.
            Resources[(int)EResourceType.Diamond] = 5000;
            Bag.Add(new BagItem { data = (int)EPropID.DiamondFirework, num = 2 });
            Bag.Add(new BagItem { data = (int)EPropID.CurrencyFirework, num = 3 });
            Bag.Add(new BagItem { data = (int)EPropID.SweepingTicket, num = 5 });
            Stamina = 30;
            StaminaCountTime = Now();
            LotteryCount = 1;
            CurrencyLotteryEndTime = Now() + CurrencyLotteryWait;
            DiamondLotteryEndTime = Now() + DiamondLotteryWait;

            On<CSBagInfoReq>(EMessageCmd.CSMSG_CMD_GET_BAG_INFO_REQ, req =>
            {
                CSBagInfoRes res = new CSBagInfoRes { currency = (int)Resources[(int)EResourceType.Currency], buy_currency_times_today = BuyCurrencyTimes };
                res.items.AddRange(Bag);
                return new Answer(EMessageCmd.CSMSG_CMD_GET_BAG_INFO_RES, res);
            });
            On<CSSalePropReq>(EMessageCmd.CSMSG_CMD_SALE_PROP_REQ, req =>
            {
                // The answer carries the balances after the sale: the prop's count left and the currency.
                CSSalePropRes res = new CSSalePropRes { propid = req.propid };
                LogicalPropBaseData data = LogicalData.GetPropBaseDataByID(req.propid);
                if (data == null || req.num <= 0 || PropCount(req.propid) < req.num)
                {
                    res.result = (int)ECSErrCodes.kCSErr_InsufficientResource;
                }
                else
                {
                    ChangeProp(req.propid, -req.num);
                    res.currency_delta = data.SalePrice * req.num;
                    Change((int)EResourceType.Currency, res.currency_delta);
                }
                res.num = PropCount(req.propid);
                res.currency = (int)Resources[(int)EResourceType.Currency];
                return new Answer(EMessageCmd.CSMSG_CMD_SALE_PROP_RES, res);
            });
            On<CSDeductPropReq>(EMessageCmd.CSMSG_CMD_USE_PROP_REQ, req =>
            {
                CSDeductPropRes res = new CSDeductPropRes();
                if (req.num <= 0 || PropCount(req.propid) < req.num)
                {
                    res.result = (int)ECSErrCodes.kCSErr_InsufficientResource;
                }
                else
                {
                    ChangeProp(req.propid, -req.num);
                }
                return new Answer(EMessageCmd.CSMSG_CMD_USE_PROP_RES, res);
            });
            On<CSMallRefreshReq>(EMessageCmd.CSMSG_CMD_MALL_REFRESH_REQ, req =>
            {
                // The day's next refresh costs what Data/MallRefresh says (-1: no more today); each
                // commodity then offers the next basic resource, for sale again.
                CSMallRefreshRes res = MallAnswer<CSMallRefreshRes>();
                int price = LogicalData.GetRefreshDiamond(MallRefreshTimes + 1);
                List<CSTxResDelta> cost = new List<CSTxResDelta>();
                cost.Add(new CSTxResDelta { res_type = (int)EResourceType.Diamond, res_delta = -price });
                res.result = price < 0 ? (int)MallErrCode.MALL_ERR_COMMODITY_NOT_EXIST_FAIL : Pay(cost, false, res.res_update_list);
                if (res.result != 0)
                {
                    return new Answer(EMessageCmd.CSMSG_CMD_MALL_REFRESH_RES, res);
                }
                MallRefreshTimes++;
                RenewCommodities();
                CSMallRefreshRes refreshed = MallAnswer<CSMallRefreshRes>();
                refreshed.res_update_list.AddRange(res.res_update_list);
                return new Answer(EMessageCmd.CSMSG_CMD_MALL_REFRESH_RES, refreshed);
            });
            On<CSBagCurrencyBuyReq>(EMessageCmd.CSMSG_CMD_BUY_CURRENCY_REQ, req =>
            {
                // The day's next purchase: its diamonds for its ratio of what the town hall's level buys.
                CSBagCurrencyBuyRes res = new CSBagCurrencyBuyRes { multiple = 1 };
                LogicalBuyCurrencyData offer = LogicalData.GetBuyCurrencyData(BuyCurrencyTimes + 1);
                if (offer == null || Resources[(int)EResourceType.Diamond] < offer.diamond)
                {
                    res.result = (int)ECSErrCodes.kCSErr_InsufficientResource;
                }
                else
                {
                    Change((int)EResourceType.Diamond, -offer.diamond);
                    Change((int)EResourceType.Currency, offer.ratio * res.multiple * LogicalData.GetNeedCurrencyInHQLevel(TownHallLevel()) / 100);
                    BuyCurrencyTimes++;
                }
                res.currency = (int)Resources[(int)EResourceType.Currency];
                res.diamond_balance = (int)Resources[(int)EResourceType.Diamond];
                res.buy_currency_times_today = BuyCurrencyTimes;
                return new Answer(EMessageCmd.CSMSG_CMD_BUY_CURRENCY_RES, res);
            });
            On<GetStaminaReq>(EMessageCmd.CSMSG_CMD_GET_STAMINA_REQ, req =>
            {
                RefillStamina();
                return new Answer(EMessageCmd.CSMSG_CMD_GET_STAMINA_RES, new GetStaminaRes { stamina = Stamina, last_count_time = StaminaCountTime, buy_times_cur_day = StaminaBuyTimes });
            });
            On<BuyStaminaReq>(EMessageCmd.CSMSG_CMD_BUY_STAMINA_REQ, req =>
            {
                RefillStamina();
                BuyStaminaRes res = new BuyStaminaRes();
                int price = new CostDiamondBuyStaminaData().GetDiamondPriceByBuyStaminaTimes(StaminaBuyTimes);
                if (Stamina > new StaminaDataStorage().GetStaminaCanBuyMaxValue())
                {
                    res.result = (int)StaminaErrCode.STAMINA_ERR_STAMINA_FULL;
                }
                else if (Resources[(int)EResourceType.Diamond] < price)
                {
                    res.result = (int)StaminaErrCode.STAMINA_ERR_DIAMOND_NOT_ENOUGH;
                }
                else
                {
                    Change((int)EResourceType.Diamond, -price);
                    Stamina += StaminaPerPurchase;
                    StaminaBuyTimes++;
                }
                res.stamina = Stamina;
                res.last_count_time = StaminaCountTime;
                res.buy_times_cur_day = StaminaBuyTimes;
                return new Answer(EMessageCmd.CSMSG_CMD_BUY_STAMINA_RES, res);
            });
            On<CSLotteryInfoReq>(EMessageCmd.CSMSG_CMD_LOTTERY_INFO_REQ, req =>
            {
                CSLotteryInfoRes res = new CSLotteryInfoRes { LotteryCount = LotteryCount, CurrencyEndTime = CurrencyLotteryEndTime, DiamondEndTime = DiamondLotteryEndTime };
                return new Answer(EMessageCmd.CSMSG_CMD_LOTTERY_INFO_RES, res);
            });
            On<CSLotteryReq>(EMessageCmd.CSMSG_CMD_LOTTERY_REQ, Draw);
        }

        /// <summary>Each commodity offers the next basic resource, for sale again.</summary>
        private void RenewCommodities()
        {
            foreach (Commodity commodity in Commodities)
            {
                commodity.id = (commodity.id + 1) % 4;
                commodity.has_sold_out = false;
            }
        }

        /// <summary>The mall's goods renewed once their time has passed, and the next time after now.</summary>
        private uint AutoRefreshMall()
        {
            uint now = Now();
            if (now >= MallAutoRefreshTime)
            {
                RenewCommodities();
                MallAutoRefreshTime = (now / MallAutoRefreshInterval + 1) * MallAutoRefreshInterval;
            }
            return MallAutoRefreshTime;
        }

        private int PropCount(int propID)
        {
            BagItem item = Bag.Find(b => b.data == propID);
            return item == null ? 0 : item.num;
        }

        /// <summary>One stamina point for each interval gone by since the last count, up to the level's cap.</summary>
        private void RefillStamina()
        {
            uint now = Now();
            int limit = 0;
            LogicalExperienceLevelsData level = LogicalData.GetExperienceLevelsData(OperationUtil.GetPlayerLevelByExperience(Exp));
            if (level != null)
            {
                level.GetIntValue("Physical", ref limit);
            }
            if (Stamina >= limit)
            {
                StaminaCountTime = now;
                return;
            }
            uint points = (now - StaminaCountTime) / StaminaInterval;
            Stamina = (int)Math.Min(limit, Stamina + points);
            StaminaCountTime = Stamina >= limit ? now : StaminaCountTime + points * StaminaInterval;
        }

        /// <summary>
        /// A draw: free once its timer has run out (the currency one a few times a day, the day's first at
        /// once, as the client's lottery window has it), else paid in
        /// bag currency or diamonds at the client's prices. Each prize is a prop whose picture the
        /// lottery's table shows, put in the bag; the bag's change is pushed before the answer.
        /// </summary>
        private Answer Draw(CSLotteryReq req)
        {
            uint now = Now();
            bool currency = req.CurrencyOrDiamond == LotteryDataStorage.CURRENCY_LOTTERY;
            bool once = req.OneOrTen == LotteryDataStorage.TRY_ONCE;
            CSLotteryRes res = new CSLotteryRes();
            int cost = 0;
            if (req.IsFree == LotteryDataStorage.IS_FREE)
            {
                bool due = currency ? LotteryCount == 0 || (LotteryCount < LotteryDataStorage.MAX_CURRENCY_FREE_LOTTERY_TIMES && now + 1 >= CurrencyLotteryEndTime) : now + 1 >= DiamondLotteryEndTime;
                res.Result = once && due ? 0 : (int)ECSErrCodes.kCSErr_InsufficientResource;
            }
            else
            {
                cost = currency ? (once ? LotteryDataStorage.CURRENCY_TRY_ONCE_COST : LotteryDataStorage.CURRENCY_TRY_TEN_TIMES_COST)
                    : (once ? LotteryDataStorage.DIAMOND_TRY_ONCE_COST : LotteryDataStorage.DIAMOND_TRY_TEN_TIMES_COST);
                long balance = Resources[currency ? (int)EResourceType.Currency : (int)EResourceType.Diamond];
                res.Result = balance < cost ? (int)ECSErrCodes.kCSErr_InsufficientResource : 0;
            }
            List<string> pictures = currency ? LogicalData.GlobalCurrencyTenTimesLotteryDatabase : LogicalData.GlobalDiamondTenTimesLotteryDatabase;
            List<int> prizes = new List<int>();
            foreach (string picture in pictures)
            {
                foreach (EPropID id in Enum.GetValues(typeof(EPropID)))
                {
                    LogicalPropBaseData prop = LogicalData.GetPropBaseDataByID((int)id);
                    if (prop != null && prop.PicStr == picture)
                    {
                        prizes.Add((int)id);
                    }
                }
            }
            if (prizes.Count == 0)
            {
                res.Result = (int)ECSErrCodes.kCSErr_InsufficientResource;
            }
            Answer answer = new Answer(EMessageCmd.CSMSG_CMD_LOTTERY_RES, res);
            if (res.Result == 0)
            {
                if (req.IsFree == LotteryDataStorage.IS_FREE && currency)
                {
                    LotteryCount++;
                    CurrencyLotteryEndTime = now + CurrencyLotteryWait;
                }
                else if (req.IsFree == LotteryDataStorage.IS_FREE)
                {
                    DiamondLotteryEndTime = now + DiamondLotteryWait;
                }
                Change(currency ? (int)EResourceType.Currency : (int)EResourceType.Diamond, -cost);
                CSBagUpdate change = new CSBagUpdate();
                if (currency && cost > 0)
                {
                    change.currency_delta = -cost;
                    change.currency = (int)Resources[(int)EResourceType.Currency];
                }
                Dictionary<int, int> counts = new Dictionary<int, int>();
                for (int i = once ? 1 : 10; i > 0; i--)
                {
                    int prize = prizes[lotteryRandom.Next(prizes.Count)];
                    res.props.Add(new msg.PropItem { PropId = prize, PropNum = 1 });
                    counts[prize] = ChangeProp(prize, 1).num;
                }
                foreach (KeyValuePair<int, int> count in counts)
                {
                    change.item_deltas.Add(new BagItemDelta { data = count.Key, num = count.Value });
                }
                answer.notices.Add(new Answer(EMessageCmd.CSMSG_CMD_BAG_UPDATE_NTF, new CSUpdateBagNtf { bagchange = change }));
            }
            res.LotteryCount = LotteryCount;
            res.CurrencyEndTime = CurrencyLotteryEndTime;
            res.DiamondEndTime = DiamondLotteryEndTime;
            return answer;
        }
    }
}
