/// <summary>
/// Item IDs whose first two digits give the category as in EPropType: 20 for souls, 21 for books,
/// 22 for star items and 24 for other items. None is -1, so it cannot match any real ID. Within a
/// category, IDs count up from its base value. For example, ZhangFeiSoul = 20000001 is 20000000 +
/// 1.
/// </summary>
public enum EPropID
{
	None = -1,

	//武魂部分
	GuanYuSoul = 20000000,
	/// <summary>
	/// Soul IDs follow the hero order of EUnitTypeID, so soul ID = 20000000 + (hero ID - 2000008).
	/// For example, ZhangFei 2000009 gives 20000001. XiaoQiao has no soul entry.
	/// </summary>
	ZhangFeiSoul = 20000001,
	LiuBeiSoul = 20000002,
	ZhangJiaoSoul = 20000003,
	HuangGaiSoul = 20000004,
	MengHuoSoul = 20000005,
	ZhuGeliangSoul = 20000006,
	ZhouYuSoul = 20000007,
	LuSuSoul = 20000008,
	ChenGongSoul = 20000009,
	SunSXSoul = 20000010,
	SunCeSoul = 20000011,
	

	//武技书
	Book1_lvl1_shard = 21000000,
	/// <summary>
	/// Shards take even offsets and each full book takes the next odd one, so a book's ID is its
	/// shard's ID + 1.
	/// </summary>
	Book1_lvl1 = 21000001,
	Book1_lvl2_shard = 21000002,
	Book1_lvl2 = 21000003,
	Book1_lvl3_shard = 21000004,
	Book1_lvl3 = 21000005,
	Book1_lvl4_shard = 21000006,
	Book1_lvl4 = 21000007,
	Book1_lvl5_shard = 21000008,
	Book1_lvl5 = 21000009,

	/// <summary>
	/// Each book takes a block of ten IDs. The ID is 21000000 + 10*(book-1) + 2*(level-1), plus 1
	/// for the full book. For example, Book3_lvl2 = 21000000 + 20 + 2 + 1 = 21000023.
	/// </summary>
	Book2_lvl1_shard = 21000010,
	Book2_lvl1 = 21000011,
	Book2_lvl2_shard = 21000012,
	Book2_lvl2 = 21000013,
	Book2_lvl3_shard = 21000014,
	Book2_lvl3 = 21000015,
	Book2_lvl4_shard = 21000016,
	Book2_lvl4 = 21000017,
	Book2_lvl5_shard = 21000018,
	Book2_lvl5 = 21000019,

	Book3_lvl1_shard = 21000020,
	Book3_lvl1 = 21000021,
	Book3_lvl2_shard = 21000022,
	Book3_lvl2 = 21000023,
	Book3_lvl3_shard = 21000024,
	Book3_lvl3 = 21000025,
	Book3_lvl4_shard = 21000026,
	Book3_lvl4 = 21000027,
	Book3_lvl5_shard = 21000028,
	Book3_lvl5 = 21000029,

	Book4_lvl1_shard = 21000030,
	Book4_lvl1 = 21000031,
	Book4_lvl2_shard = 21000032,
	Book4_lvl2 = 21000033,
	Book4_lvl3_shard = 21000034,
	Book4_lvl3 = 21000035,
	Book4_lvl4_shard = 21000036,
	Book4_lvl4 = 21000037,
	Book4_lvl5_shard = 21000038,
	Book4_lvl5 = 21000039,

	Book5_lvl1_shard = 21000040,
	Book5_lvl1 = 21000041,
	Book5_lvl2_shard = 21000042,
	Book5_lvl2 = 21000043,
	Book5_lvl3_shard = 21000044,
	Book5_lvl3 = 21000045,
	Book5_lvl4_shard = 21000046,
	Book5_lvl4 = 21000047,
	Book5_lvl5_shard = 21000048,
	Book5_lvl5 = 21000049,

	Book6_lvl1_shard = 21000050,
	Book6_lvl1 = 21000051,
	Book6_lvl2_shard = 21000052,
	Book6_lvl2 = 21000053,
	Book6_lvl3_shard = 21000054,
	Book6_lvl3 = 21000055,
	Book6_lvl4_shard = 21000056,
	Book6_lvl4 = 21000057,
	Book6_lvl5_shard = 21000058,
	Book6_lvl5 = 21000059,

	Book7_lvl1_shard = 21000060,
	Book7_lvl1 = 21000061,
	Book7_lvl2_shard = 21000062,
	Book7_lvl2 = 21000063,
	Book7_lvl3_shard = 21000064,
	Book7_lvl3 = 21000065,
	Book7_lvl4_shard = 21000066,
	Book7_lvl4 = 21000067,
	Book7_lvl5_shard = 21000068,
	Book7_lvl5 = 21000069,

	Book8_lvl1_shard = 21000070,
	Book8_lvl1 = 21000071,
	Book8_lvl2_shard = 21000072,
	Book8_lvl2 = 21000073,
	Book8_lvl3_shard = 21000074,
	Book8_lvl3 = 21000075,
	Book8_lvl4_shard = 21000076,
	Book8_lvl4 = 21000077,
	Book8_lvl5_shard = 21000078,
	Book8_lvl5 = 21000079,

	Book9_lvl1_shard = 21000080,
	Book9_lvl1 = 21000081,
	Book9_lvl2_shard = 21000082,
	Book9_lvl2 = 21000083,
	Book9_lvl3_shard = 21000084,
	Book9_lvl3 = 21000085,
	Book9_lvl4_shard = 21000086,
	Book9_lvl4 = 21000087,
	Book9_lvl5_shard = 21000088,
	Book9_lvl5 = 21000089,

	Book10_lvl1_shard = 21000090,
	Book10_lvl1 = 21000091,
	Book10_lvl2_shard = 21000092,
	Book10_lvl2 = 21000093,
	Book10_lvl3_shard = 21000094,
	Book10_lvl3 = 21000095,
	Book10_lvl4_shard = 21000096,
	Book10_lvl4 = 21000097,
	Book10_lvl5_shard = 21000098,
	/// <summary>
	/// This is the last of the 100 book IDs that start at 21000000.
	/// </summary>
	Book10_lvl5 = 21000099,
	
	//星魂部分
	StarEquip1 = 22000000,
	StarEquip2 = 22000001,
	StarEquip3 = 22000002,
	StarEquip4 = 22000003,
	
	//其他道具
	DiamondFirework = 24000000,	 //[钻石烟花包]直接加钻石烟花
	CurrencyFirework = 24000001,	 //[金币烟花包]直接加金币烟花
	
	/// <summary>
	/// This entry and the discount items below continue category 24 without gaps, up to 24000007.
	/// </summary>
	SweepingTicket = 24000002,		//扫荡卷

	//折扣券
	Sale_maidebao = 24000003,		// 减肥套餐
	Sale_xiaopingguo = 24000004,	// 小礼包
	Sale_pijiu = 24000005,	// 基础礼包
	Sale_qiegao = 24000006,	// 超值大礼包
	Sale_ludan = 24000007,	// 土豪大礼包
}
