using System.Collections.Generic;
using UnityEngine;
using msg;

/// <summary>
/// Holds one HeroInfo for every hero with a positive id in the star database, whether or not the
/// player has recruited it.
/// </summary>
public class OfficersDataStorage : IDataStore
{
    protected List<HeroInfo> _HeroInfoList = new List<HeroInfo>();

    public OfficersDataStorage() { }
	
	public List<HeroInfo> HeroInfoList { get { return _HeroInfoList; } }

	/// <summary>
	/// A null list is treated as empty, so every hero is built as not recruited. Heroes the player
	/// has keep their server level, star and talents. Others start at level 1 with their initial
	/// star level, and are left out entirely if they have no star data.
	/// </summary>
	public void InitAllHeroData(List<HeroGrowthInfo> herosList)
	{
		if (herosList == null)
			herosList = new List<HeroGrowthInfo>();

		_HeroInfoList.Clear();

		var heroIDCollection = LogicalData.GlobalHeroStarDatabase.Keys;

		foreach(var heroID in heroIDCollection)
		{
			if(heroID > 0)
			{
				var heroGrowthInfo = herosList.Find((HeroGrowthInfo info) => { return info.data == heroID; });
				if (heroGrowthInfo != null)//如果玩家有该英雄的数据，那么HasBeenRecruited该项是true
				{
					var heroInfo = new HeroInfo(heroGrowthInfo.data, heroGrowthInfo.lvl, heroGrowthInfo.star, true);
					heroInfo.UpdateHeroTalents(heroGrowthInfo.books);
					_HeroInfoList.Add(heroInfo);
				}
				else//如果玩家尚未拥有该英雄，那么HasBeenRecruited该项是false
				{
					var starData = LogicalData.GetHeroStarDataByHeroID(heroID);
					if(starData != null)
					{
						var heroInfo = new HeroInfo(heroID, 1, starData.GetInitialStarLevel(), false);
						_HeroInfoList.Add(heroInfo);
					}
				}
			}
		}

		//update which is needed
		GUIManager.Instance.GUIPlayerBaseController.UpdateRecruitData();
		
		//decide whether the bubble (the small red icon on the right-top corner  of gui window) should be visible
		DecideBubbleVisibility();
	}
	
	/// <summary>
	/// Marks the hero as recruited and refreshes the bag. An id not already in the list is ignored
	/// rather than added.
	/// </summary>
	public void UpdateOneRecruitOfficerData(CSRecruitHeroRes hero)
	{
		if (hero != null)
		{
			HeroInfo heroinfo = _HeroInfoList.Find((HeroInfo info) => { return info.ID == hero.data; });
			if (heroinfo != null)
			{
				heroinfo.HasBeenRecruited = true;
			}
		
			//init prop list
			DataManager.Instance.UpdatePropInfoList(hero.bag, true);
		      
			//decide whether the bubble (the small red icon on the right-top corner  of gui window) should be visible
			DecideBubbleVisibility();
		}
	}
	
	/// <summary>
	/// For replay
	/// </summary>
	/// <param name="heroID"></param>
	public void UpdateOneRecruitOfficerData (int heroID)
	{
		if (heroID > 0) 
		{
			var heroinfo = _HeroInfoList.Find ((HeroInfo info) => {
				return info.ID == heroID;
			});
			if (heroinfo != null) {
				heroinfo.HasBeenRecruited = true;
			}

			//decide whether the bubble (the small red icon on the right-top corner  of gui window) should be visible
			DecideBubbleVisibility ();
		}
	}

	public void UpdateSoulList()
	{
		DecideBubbleVisibility();
	}
			
	/// <summary>
	/// Updates every entry with a matching id, then always fires the hero-level refresh, even when
	/// no entry matched.
	/// </summary>
	public void UpdateOfficerRank(int officerID, int officerLevel)
	{
		foreach(HeroInfo info in _HeroInfoList)
		{
			if(info.ID == officerID)
				info.Level = officerLevel;
		}
		
		DataManager.Instance.UpdateHeroInfo(DataManager.CultivateUpdateType.heroLevel);
	}
	
	public void UpdateOfficerStarLevel(int officerID, int officerStarLevel)
	{
		foreach(HeroInfo info in _HeroInfoList)
		{
			if(info.ID == officerID)
				info.StarLevel = officerStarLevel;
		}
		      
		DataManager.Instance.UpdateHeroInfo(DataManager.CultivateUpdateType.heroStar);
	}
	
	#region Hero Bubble Icon Visibility
	public delegate void RecruitBubbleVisibilityDelegate(bool isBubbleVisible);
	public static event RecruitBubbleVisibilityDelegate EventRecruitBubbleVisibility;

	private bool shouldRecruitBubbleVisible;
	/// <summary>
	/// Caches the result for GetRecruitBubbleState and raises the static event only when it has
	/// subscribers.
	/// </summary>
	private void DecideBubbleVisibility()
	{
		shouldRecruitBubbleVisible = OperationUtil.HeroCanBeRecuitedExists(true, true);
		
		if(EventRecruitBubbleVisibility != null)
			EventRecruitBubbleVisibility(shouldRecruitBubbleVisible);
	}
	
	public bool GetRecruitBubbleState()//used by beginner guide system
	{
		return shouldRecruitBubbleVisible;
	}
	#endregion
	
	#region helper function

	/// <summary>
	/// This function is used to get some hero basic info by ID
	/// </summary>
	/// <returns>
	/// null if cannot find it.bad practice
	/// </returns>
	public HeroInfo GetHeroInfoByID(int id)
	{
		if (_HeroInfoList != null)
		{
			return _HeroInfoList.Find((HeroInfo info) => { return info.ID == id; });
		}
		return null;
	}

    /// <param name="isGeneral">传入将领的时候参数填true，猛将军师传入false</param>
    public bool HasBeenRecruited(bool isGeneral)
    {
        bool hasBeenRecruited = false;

        if (_HeroInfoList != null)
        {
            for (int i = 0; i < _HeroInfoList.Count; i++)
            {
                var iter = _HeroInfoList[i];
                if (iter != null && iter.IsGeneral() == isGeneral && iter.HasBeenRecruited == true)
                {
                    hasBeenRecruited = true;
                    break;
                }
            }
        }
        return hasBeenRecruited;
    }
	
	#endregion
	
	#region IDataStore implementation
	public void Init ()
	{
	}
	
	public void Reset ()
	{
	}
	
	public void Shutdown ()
	{
	}
	#endregion
}
