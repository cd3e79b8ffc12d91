/*
 * Plain data holders for world-map training levels and island attacks. Normal and elite training
 * levels each carry their island, chapter and level, stamina cost, drop list and a MiniIsland
 * record. ItemListGetByAttackIsland groups the currency and items dropped by one island attack
 * with that island's attack counters.
 */
using UnityEngine;
using System.Collections.Generic;
using msg;


public class NormalTrainingLevelInfo
{
    public ETrainingType trainingType;              //修行地点的类型
    /// <summary>
    /// Stays at -1 until a real island type is assigned.
    /// </summary>
    public int islandType = -1;                    //修行地点类型
    public int islandID;
    public int normalChapter;                       //当前修行章节
    /// <summary>
    /// Levels start at 1 by default, not 0.
    /// </summary>
    public int normalLevel = 1;
    public string name = string.Empty;
    public string nameCode = string.Empty;
    public bool enableTraining;                      //是否可立刻开始修行
    public int physicalCost;//消耗体力
    public List<DropItemsData> dropNormalItemsDataList = new List<DropItemsData>(); 			//掉落物集合
    public MiniIsland miniIslandInfo = new MiniIsland();
}
public class EliteTrainingLevelInfo
{
    /// <summary>
    /// Preset to the elite training type.
    /// </summary>
    public ETrainingType traningType = ETrainingType.ELITE;
    public int islandType = -1;             //修行地点类型
    public int islandID;
    public int eliteChapter;
    public int eliteLevel = 1;
    public string name = string.Empty;
    public bool enableTraining;             //是否可立刻开始修行
    public int physicalCost;                //消耗体力
    public List<DropItemsData> dropEliteItemsDataList = new List<DropItemsData>();      //掉落物集合
    public MiniIsland miniIslandInfo = new MiniIsland();
}
public class MiniIsland
{
    /// <summary>
    /// Attack counters for one island: how many times it was attacked today, and the time of the
    /// last attack.
    /// </summary>
    public int island_id;          	    //岛屿编号
    public int attack_count_today;  	//岛屿今日被攻打的次数
    public uint last_attack_time;     	//岛屿最后一次被攻打的时间
}
public class ItemListGetByAttackIsland
{
    /// <summary>
    /// Currency and item drops from one island attack, together with the island's updated attack
    /// counters.
    /// </summary>
    public int dropCurrency;
    public List<DropItemInfo> DropItemInfoList = new List<DropItemInfo>();
    public MiniIsland miniIsland = new MiniIsland();
}
