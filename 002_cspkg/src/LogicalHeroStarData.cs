using System;
using System.Collections.Generic;
using StringBuilder = System.Text.StringBuilder;

/// <summary>
/// Logical Hero Star Data.
/// </summary>
public class LogicalHeroStarData
{
	public int HeroID
	{
		get
		{
			return this.heroID;
		}
	}

	public string HeroName
	{
		get
		{
			return this.heroName;
		}
	}

	/// <summary>
	/// Counts the star levels of this hero. Throws if the list is empty, because entry 0 is read
	/// without a check.
	/// </summary>
	public int GetStarCount()
	{
		// 防止1星不存在的情况
		if(dataPerStarList[0].star != 1)
		{
			return dataPerStarList[dataPerStarList.Count - 1].star;
		}

		return dataPerStarList.Count;
	}
	/// <summary>
	/// Gets the data per star when getting.
	/// null if no such the star.
	/// </summary>
	/// <returns>The data per star when getting.</returns>
	/// <param name="star">Star.</param>
	/// <param name="functionName">Function name. Only for put error message.</param>
	private LogicalHeroDataPerStar GetDataPerStarWhenGetting(int star, string functionName)
	{
		for (int i = 0; i < dataPerStarList.Count; i++)
		{
			if (dataPerStarList[i].star == star)
			{
				return dataPerStarList[i];
			}
		}

		//Don't print error here. Otherwise, this program will run error.
		WICore.InternalLog(String.Format("AlexSmith: In {0} , level = {1} is invalid", functionName, star));
		return null;
	}

	/// <summary>
	/// Gets the data per star when setting. If "star" in this Hero has not exist,
	/// the data is added automatically.
	/// </summary>
	/// <returns>The data per star when setting.</returns>
	/// <param name="star">Star.</param>
	/// <param name="functionName">Function name. Only for put error message.</param>
	private LogicalHeroDataPerStar GetDataPerStarWhenSetting(int star, string functionName)
	{
		// Star 0 and negative stars would index before the list, so they are rejected and the
		// public setter does nothing.
		if (star < 1)
		{
			WICore.InternalLog(String.Format("AlexSmith: In {0} , level = {1} is invalid", functionName, star));
			return null;
		}

		if (star > dataPerStarList.Count)
		{
			// Pads with blank entries whose star field is 0. For example, calling
			// SetDamageBoost(3, 10) on an empty list creates three entries. GetDamageBoost(3)
			// still returns 0 until SetHeroStar(3, 3) stores 3 in the star field of the third
			// entry.
			while (star > dataPerStarList.Count)
			{
				dataPerStarList.Add(new LogicalHeroDataPerStar());
			}
		}

		return dataPerStarList[star - 1];
	}

	/// <summary>
	/// Gets the initial star level of the hero.
	/// could not get the initial star level, it will return -1
	/// </summary>
	/// <returns>The initial star level.</returns>
	public int GetInitialStarLevel()
	{
		if (this.dataPerStarList != null)
		{
			for (int i = 0; i < this.dataPerStarList.Count; ++i)
			{
				if (this.dataPerStarList[i].star > 0)
				{
					return this.dataPerStarList[i].star;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Gets the max star of the hero.
	/// </summary>
	/// <returns>The max star level.</returns>
	public int GetMaxStarLevel()
	{
		int star = 0;
		if (this.dataPerStarList != null)
		{
			for (int i = 0; i < this.dataPerStarList.Count; ++i)
			{
				if (this.dataPerStarList[i].star > star)
				{
					star = this.dataPerStarList[i].star;
				}
			}
		}
		return star;
	}

	/// <summary>
	/// Gets the name of the hero.
	/// </summary>
	/// <returns>The hero name.</returns>
	public string GetHeroName()
	{
		return this.heroName;
	}
		
	/// <summary>
	/// Sets the name of the hero.
	/// </summary>
	/// <param name="name">Name.</param>
	public void SetHeroName(string name)
	{
		this.heroName = name;
	}
	/// <summary>
	/// Gets the nameTID of the hero.
	/// </summary>
	/// <returns>The hero name TID.</returns>
	public string GetHeroNameTID()
	{
		return this.heroNameTID;
	}

	/// <summary>
	/// Sets the nameTID of the hero.
	/// </summary>
	/// <param name="nameTID">Name TID.</param>
	public void SetHeroNameTID(string nameTID)
	{
		this.heroNameTID = nameTID;
	}
	/// <summary>
	/// Gets the icon of the hero.
	/// </summary>
	/// <returns>The hero icon.</returns>
	public string GetHeroIcon()
	{
		return this.heroIcon;
	}

	/// <summary>
	/// Sets the icon of the hero.
	/// </summary>
	/// <param name="icon">Icon.</param>
	public void SetHeroIcon(string icon)
	{
		this.heroIcon = icon;
	}

	/// <summary>
	/// Gets the hero class of the hero.
	/// </summary>
	/// <returns>The hero class.</returns>
	public string GetHeroClass()
	{
		return this.heroClass;
	}

	/// <summary>
	/// set the hero class of the hero.
	/// </summary>
	/// <param name="heroClass">Hero class.</param>
	public void SetHeroClass(string heroClass)
	{
		this.heroClass = heroClass;
	}
	/// <summary>
	/// Gets RecruitCostSoulName 
	/// </summary>
	/// <returns></returns>
	public string GetRecruitCostSoulName()
	{
		return recruitCostSoulName;
	}
	/// <summary>
	/// Set RecruitCostSoulName
	/// </summary>
	/// <param name="recruitCostSoulName"></param>
	public void SetRecruitCostSoulName (string recruitCostSoulName){
		this.recruitCostSoulName = recruitCostSoulName;
	}
	/// <summary>
	/// Gets RecruitCostSoulNum
	/// </summary>
	/// <returns></returns>
	public int GetRecruitCostSoulNum()
	{
		return recruitCostSoulNum;
	}
	/// <summary>
	/// Set RecruitCostSoulNum
	/// </summary>
	/// <param name="recruitCostSoulNum"></param>
	public void SetRecruitCostSoulNum (int recruitCostSoulNum){
		this.recruitCostSoulNum = recruitCostSoulNum;
	}
	/// <summary>
	/// Gets the name of the upgrade cost soul.
	/// </summary>
	/// <returns>The upgrade cost soul name.</returns>
	public string GetUpgradeCostSoulName()
	{
		return upgradeCostSoulName;
	}
	
	/// <summary>
	/// Sets the name of the upgrade cost soul.
	/// </summary>
	/// <param name="upgradeCostSoulName">Upgrade cost soul name.</param>
	public void SetUpgradeCostSoulName(string upgradeCostSoulName)
	{
		this.upgradeCostSoulName = upgradeCostSoulName;
	}

	/// <summary>
	/// Gets the name of the star upgrade cost star equip.
	/// </summary>
	/// <returns>The star upgrade cost star equip name.</returns>
	/// <param name="star">Star.</param>
	public string GetUpgradeCostStarEquipName(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetUpgradeCostStarEquipName");

		if (data == null) {
			return string.Empty;
		}
		return data.upgradeCostStarEquipName;
	}
	
	/// <summary>
	/// Sets the name of the star upgrade cost star equip.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetUpgradeCostStarEquipName(int star, string value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetUpgradeCostStarEquipName");
		if (data == null) {
			return;
		}
		data.upgradeCostStarEquipName = value;
		// The entry is a class, so it was already changed in place. This assignment stores the
		// same reference again.
		dataPerStarList[star - 1] = data;
	}

	/// <summary>
	/// Gets the star.
	/// </summary>
	/// <returns>The star.</returns>
	/// <param name="star">Star.</param>
	public int GetStar(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetStar");
		if(data == null){
			return 0;
		}
		return data.star;
	}
	
	/// <summary>
	/// Sets the star.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetHeroStar(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetHeroStar");
		if (data == null) {
			return;
		}
		data.star = value;
		// The same reference is written back, as in the other setters.
		dataPerStarList[star-1]= data;
	}

	/// <summary>
	/// Gets the cost hero soul quenity for the star upgrade.
	/// </summary>
	/// <returns>The upgrade cost soul number.</returns>
	/// <param name="star">Star.</param>
	public int GetUpgradeCostSoulNum(int star)
	{
		// The name passed here is only used in the log text, so a log from this getter reads as
		// coming from "Get".
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.Get");
		if (data == null) {
			return 0;
		}
		return data.upgradeCostSoulNum;
	}

	/// <summary>
	/// Sets the cost hero soul quenity for the star upgrade.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetUpgradeCostSoulNum(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetUpgradeCostSoulNum");
		if (data == null) {
			return;
		}
		data.upgradeCostSoulNum = value;
		dataPerStarList[star - 1] = data;
	}

	/// <summary>
	/// Gets the cost hero star equipment quenity for the star upgrade.
	/// </summary>
	/// <returns>The upgrade cost star equip number.</returns>
	/// <param name="star">Star.</param>
	public int GetUpgradeCostStarEquipNum(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetUpgradeCostStarEquipNum");
		if (data == null) {
			return 0;
		}
		return data.upgradeCostStarEquipNum;
	}
	
	/// <summary>
	/// Sets the cost hero star equipment quenity for the star upgrade.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetUpgradeCostStarEquipNum(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetUpgradeCostStarEquipNum");
		if (data == null) {
			return ;
		}
		data.upgradeCostStarEquipNum = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero damage boost of star up.
	/// </summary>
	/// <returns>The hero damage boost.</returns>
	/// <param name="star">Star.</param>
	public int GetDamageBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetDamageBoost");
		if (data == null) {
			return 0;
		}
		return data.damageBoost;
	}
	
	/// <summary>
	/// Sets the hero damage boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetDamageBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetDamageBoost");
		if (data == null) {
			return ;
		}
		data.damageBoost = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero hitpoints boost of star up.
	/// </summary>
	/// <returns>The hero hitpoints boost.</returns>
	/// <param name="star">Star.</param>
	public int GetHitpointsBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetHitpointBoost");
		if (data == null) {
			return 0;
		}
		return data.hitpointsBoost;
	}
	
	/// <summary>
	/// Sets the hero hitpoints boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetHitpointsBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetHitpointBoost");
		if (data == null) {
			return ;
		}
		data.hitpointsBoost = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero soldier damage boost of star up.
	/// </summary>
	/// <returns>The hero soldier damage boost.</returns>
	/// <param name="star">Star.</param>
	public int GetTroopDamageBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetTroopDamageBoost");
		if (data == null) {
			return 0;
		}
		return data.troopDamageBoost;
	}
	
	/// <summary>
	/// Sets the hero soldier damage boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetTroopDamageBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetTroopDamageBoost");
		if (data == null) {
			return ;
		}
		data.troopDamageBoost = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero soldier hitpoints boost of star up.
	/// </summary>
	/// <returns>The hero soldier hitpoints boost.</returns>
	/// <param name="star">Star.</param>
	public int GetTroopHPBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetTroopHPBoost");
		if (data == null) {
			return 0;
		}
		return data.troopHPBoost;
	}
	
	/// <summary>
	/// Sets the hero soldier hitpoints boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetTroopHPBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetTroopHPBoost");
		if (data == null) {
			return ;
		}
		data.troopHPBoost = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero building hitpoints boost of star up.
	/// </summary>
	/// <returns>The hero building hitpoints boost.</returns>
	/// <param name="star">Star.</param>
	public int GetBuildingHPBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetBuildingHPBoost");
		if (data == null) {
			return 0;
		}
		return data.buildingHPBoost;
	}
	
	/// <summary>
	/// Sets the hero building hitpoints boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetBuildingHPBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetBuildingHPBoost");
		if (data == null) {
			return ;
		}
		data.buildingHPBoost = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero building damage boost of star up.
	/// </summary>
	/// <returns>The hero building damage boost.</returns>
	/// <param name="star">Star.</param>
	public int GetBuildingDamageBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetBuildingDamageBoost");
		if (data == null) {
			return 0;
		}
		return data.buildingDamageBoost;
	}
	
	/// <summary>
	/// Sets the hero building damage boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetBuildingDamageBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetBuildingDamageBoost");
		if (data == null) {
			return ;
		}
		data.buildingDamageBoost = value;
		dataPerStarList[star - 1] = data;
	}

	/// <summary>
	/// Gets the hero gold boost of star up.
	/// </summary>
	/// <returns>The hero gold boost.</returns>
	/// <param name="star">Star.</param>
	public int GetGoldBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetGoldBoost");
		if (data == null) {
			return 0;
		}
		return data.goldBoost;
	}
	
	/// <summary>
	/// Sets the hero gold boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetGoldBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetGoldBoost");
		if (data == null) {
			return ;
		}
		data.goldBoost = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero wood boost of star up.
	/// </summary>
	/// <returns>The hero wood boost.</returns>
	/// <param name="star">Star.</param>
	public int GetWoodBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetWoodBoost");
		if (data == null) {
			return 0;
		}
		return data.woodBoost;
	}
	
	/// <summary>
	/// Sets the hero wood boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetWoodBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetWoodBoost");
		if (data == null) {
			return ;
		}
		data.woodBoost = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero stone boost of star up.
	/// </summary>
	/// <returns>The hero stone boost.</returns>
	/// <param name="star">Star.</param>
	public int GetStoneBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetStoneBoost");
		if (data == null) {
			return 0;
		}
		return data.stoneBoost;
	}
	
	/// <summary>
	/// Sets the hero stone boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetStoneBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetStoneBoost");
		if (data == null) {
			return ;
		}
		data.stoneBoost = value;
		dataPerStarList[star - 1] = data;
	}

	/// <summary>
	/// Gets the hero metal boost of star up.
	/// </summary>
	/// <returns>The hero metal boost.</returns>
	/// <param name="star">Star.</param>
	public int GetMetalBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetMetalBoost");
		if (data == null) {
			return 0;
		}
		return data.metalBoost;
	}
	
	/// <summary>
	/// Sets the hero metal boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetMetalBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetMetalBoost");
		if (data == null) {
			return ;
		}
		data.metalBoost = value;
		dataPerStarList[star - 1] = data;
	}
	
	/// <summary>
	/// Gets the hero gun ship energy boost of star up.
	/// </summary>
	/// <returns>The hero gun ship energy boost.</returns>
	/// <param name="star">Star.</param>
	public int GetGunShipEnergyBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetGunShipEnergyBoost");
		if (data == null) {
			return 0;
		}
		return data.gunShipEnergyBoost;
	}
	
	/// <summary>
	/// Sets the hero gun ship energy boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetGunShipEnergyBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetGunShipEnergyBoost");
		if (data == null) {
			return ;
		}
		data.gunShipEnergyBoost = value;
		dataPerStarList[star - 1] = data;
	}

	/// <summary>
	/// Gets the hero loot boost of star up.
	/// </summary>
	/// <returns>The hero loot boost.</returns>
	/// <param name="star">Star.</param>
	public int GetLootBoost(int star)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetLootBoost");
		if (data == null) {
			return 0;
		}
		return data.lootBoost;
	}
	
	/// <summary>
	/// Sets the hero loot boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetLootBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetLootBoost");
		if (data == null) {
			return ;
		}
		data.lootBoost = value;
		dataPerStarList[star - 1] = data;
	}

	/// <summary>
	/// Returns 0 for a missing star, the same as the other boost getters.
	/// </summary>
	public int GetCurrencyBoost(int star)
	{
		LogicalHeroDataPerStar data = this.GetDataPerStarWhenGetting(star,"LogicalHeroDataPerStar.GetCurrencyBoost");
		if(data != null)
			return data.currencyBoost;
		else
			return 0;
	}
	
	/// <summary>
	/// Sets the hero currency boost of star up.
	/// </summary>
	/// <param name="star">Star.</param>
	/// <param name="value">Value.</param>
	public void SetCurrencyBoost(int star, int value)
	{
		LogicalHeroDataPerStar data = this.GetDataPerStarWhenSetting(star,"LogicalHeroDataPerStar.SetCurrencyBoost");
		// Does nothing when the star is below 1, which matches the early returns in the other
		// setters.
		if (data != null) {
			data.currencyBoost = value;
			dataPerStarList[star - 1] = data;
		}
	}

	/// <summary>
	/// Data per star of the hero.
	/// </summary>
	public class LogicalHeroDataPerStar
	{
		/// <summary>
		/// The star.
		/// </summary>
		public int star;
		
		/// <summary>
		/// The cost hero soul quenity for the star upgrade.
		/// </summary>
		public int upgradeCostSoulNum;

		/// <summary>
		/// The name of the  star upgrade cost star equip.
		/// </summary>
		public string upgradeCostStarEquipName;
		
		/// <summary>
		/// The cost hero star equipment quenity for the star upgrade.
		/// </summary>
		public int upgradeCostStarEquipNum;

		/// <summary>
		/// The damage boost of the star up.
		/// </summary>
		public int damageBoost;

		/// <summary>
		/// The hitpoints boost of the star up
		/// </summary>
		public int hitpointsBoost;

		/// <summary>
		/// The hero soldier damage boost of star up.
		/// </summary>
		public int troopDamageBoost;

		/// <summary>
		/// The hero soldier hitpoints boost of star up.
		/// </summary>
		public int troopHPBoost;

		/// <summary>
		/// The hero building hitpoints boost of star up.
		/// </summary>
		public int buildingHPBoost;

		/// <summary>
		/// The hero building damage boost of star up.
		/// </summary>
		public int buildingDamageBoost;

		/// <summary>
		/// The hero gold boost of star up.
		/// </summary>
		public int goldBoost;

		/// <summary>
		/// The hero wood boost of star up.
		/// </summary>
		public int woodBoost;

		/// <summary>
		/// The hero stone boost of star up.
		/// </summary>
		public int stoneBoost;

		/// <summary>
		/// The metal boost of star up.
		/// </summary>
		public int metalBoost;

		/// <summary>
		/// The gun ship energy boost of star up.
		/// </summary>
		public int gunShipEnergyBoost;

		/// <summary>
		/// The loot boost of star up.
		/// </summary>
		public int lootBoost;

		/// <summary>
		/// The currency boost of star up.
		/// </summary>
		public int currencyBoost;
	}

	private int heroID;

	private string heroName;

	private string heroNameTID;

	private string heroIcon;

	private string heroClass;

	private string recruitCostSoulName;

	private int recruitCostSoulNum;

	private string upgradeCostSoulName;

	/// <summary>
	/// Created empty by the constructor and never null afterwards. The null checks in the star
	/// queries therefore never trigger for instances built here.
	/// </summary>
	private List<LogicalHeroDataPerStar> dataPerStarList;

	/// <summary>
	/// Initializes a new instance of the <see cref="LogicalHeroStarData"/> class.
	/// </summary>
	public LogicalHeroStarData(int heroID)
	{
		dataPerStarList = new List<LogicalHeroDataPerStar>();
		this.heroID = heroID;
	}
}
