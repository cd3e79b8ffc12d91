/*
 * Snapshots the state needed to verify a battle from its start: random seed, island, transporters,
 * research and hero lists, version, and in defence battles the placed home buildings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 校验器：开始战斗
/// </summary>
public class LogicalStartBattleVerifier : LogicalVerifier {
    public int RandomSeed;

    public WorldMapObject IslandInfo;

    public List<LogicalTransporter> Transporters;

    public List<ResearchInfo> Researches;

    public List<HeroResearchInfo> Heroes;

    public int Version;
    public string VersionString;

    public List<MapObjectDataBase> HomeBuildings;

    public LogicalStartBattleVerifier(int frameIndex, int randomSeed, int version, string versionString) : base(frameIndex) {
        RandomSeed = randomSeed;

		LogicalBattleInfo bi = BattleData.GetCurrentBattleInfo();
		// IslandInfo stays null when there is no current battle info.
		if(bi!=null)
			IslandInfo = bi.IslandInfo;


		// Capacity is sized to the soldier group count, while the contents are every transporter
		// in the game's list order.
		Transporters = new List<LogicalTransporter>(LogicalWorld.Instance.Game.LogicalSoldierGroups.Count);
		foreach (var transporter in LogicalWorld.Instance.Game.LogicalTransporters) {
			Transporters.Add(transporter);
		}
        
		Researches = DataManager.Instance.GetResearchInfoList();
		
		Heroes = DataManager.Instance.GetHeroInfoList();

        Version = version;
        VersionString = versionString;

       GUIBattleDefenceController dcontroller = GUIManager.Instance.GUIBattleController as GUIBattleDefenceController;
       // HomeBuildings is set only when the battle GUI is the defence controller; otherwise it
       // stays null.
       if (dcontroller != null)
       {
           HomeBuildings = dcontroller.placedDefencingBuildingList;
       }
    }
	
	public override string ToString() {
		return string.Format("[LogicalStartBattleVerifier: FrameIndex={0}, RandomSeed={1}]", FrameIndex, RandomSeed);
	}
}
