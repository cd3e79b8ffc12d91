/*
 * Shows a reward entry that is either an item or a hero. The isProp flag picks which data table
 * gives the icon, name and background. Overlays for book volume and hero soul are switched on to
 * match, and the count label is always set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;




public class PropItem : MonoBehaviour
{
	public UISprite backgroundSprite;
	public UISprite propSprite;
	public UISprite heroSoulSprite;
	public UISprite bookVolumeNumSprite;
	public UILabel propNumLabel;
	public UILabel propNameLabel;
	
	/// <summary>
	/// If the ID has no matching data, the icon and name keep their old values and only the count
	/// changes.
	/// </summary>
	public void Show(bool isProp, int ID, int count)
	{
		if (isProp)
		{
			LogicalPropBaseData prop = LogicalData.GetPropBaseDataByID(ID);
			if (prop != null)
			{
				propSprite.spriteNameWidth = prop.PicStr;
				EPropType propType = LogicalTypes.GetPropTypeByID(ID);
				string propName = string.Copy(L10NUtil.GetText(prop.NameTID));
				switch (propType)
				{
				case EPropType.EP_Book:
					heroSoulSprite.gameObject.SetActive(false);
					bookVolumeNumSprite.gameObject.SetActive(true);
					bookVolumeNumSprite.spriteNameWidth = GUISpriteUtil.GetBookChapterSpriteName(ID);
					// Cuts 3 characters from the first place the localized marker appears, to
					// shorten book names.
					int index = propName.IndexOf(L10NUtil.GetText("TID_SPECIAL_START_CHAR_OF_PROP_NAME"));
					if (index >= 0) {
						propName = propName.Remove(index, 3);
					}
					break;
				case EPropType.EP_Soul:
					heroSoulSprite.gameObject.SetActive(true);
					bookVolumeNumSprite.gameObject.SetActive(false);
					break;
				default:
					heroSoulSprite.gameObject.SetActive(false);
					bookVolumeNumSprite.gameObject.SetActive(false);
					break;
				}
				backgroundSprite.spriteNameWidth = GUISpriteUtil.GetPropSelectedSpriteName(ID);
				propNameLabel.text = propName;
			}
		}
		else
		{
			// Only HeroStarData is checked for null here, not the hero info object it is read
			// from.
			LogicalHeroStarData hero = DataManager.Instance.officerData.GetHeroInfoByID(ID).HeroStarData;
			if (hero != null)
			{
				propSprite.spriteNameWidth = GUISpriteUtil.GetSoldierHeadSpriteName((EUnitTypeID)ID);
				backgroundSprite.spriteNameWidth = "bg_d_soldiers_normal";
				propNameLabel.text = L10NUtil.GetText(hero.GetHeroNameTID());
				heroSoulSprite.gameObject.SetActive(false);
				bookVolumeNumSprite.gameObject.SetActive(false);
			}
		}
		// Set on both paths, even when the lookup found nothing.
		propNumLabel.text = count.ToString();
	}
}
