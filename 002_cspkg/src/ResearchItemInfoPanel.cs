/*
 * Fills an exclusive info window from either a research upgrade or a troop: a localized title,
 * level, description and subtitle, one of two icon sprites, a grid of attribute rows, and a boost
 * label. Both ShowInfo overloads run the same steps: show the window, store the close callback,
 * fill the labels, pick the sprite, then rebuild and reposition the grid. The return button, wired
 * in RegisterDelegates, calls OnClosePanel, which hides the window and then calls the stored
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResearchItemInfoPanel : GUIWindow
{
	/// <summary>
	/// Set by each ShowInfo call and invoked once per close from OnClosePanel.
	/// </summary>
	private event PanelCloseHandler OnPanelClosed;
	public delegate void PanelCloseHandler();

	public UILabel labelLevel;
	public UILabel labelBoost;

	public UIButton ReturnButton;
	
	public UISprite SpriteIconForSoldier;

	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		// The null check lets the panel work without a return button; UnRegisterDelegates mirrors
		// it so Remove is never called on a missing button.
		if(null != ReturnButton)
			EventDelegate.Add(ReturnButton.onClick, OnClosePanel);
	}	

	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		if(null != ReturnButton)
			EventDelegate.Remove(ReturnButton.onClick, OnClosePanel);
	}

	public void ShowInfo(ResearchUpgradeInfo upgradeInfo, PanelCloseHandler closeHandler)
	{
		Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);

		// Plain assignment, not +=, so a second ShowInfo before closing replaces the first
		// caller's handler.
		OnPanelClosed = closeHandler;

		if(null != labelTitle)
			labelTitle.text = L10NUtil.GetText(upgradeInfo.GetItemNameTIDKey());

		if(null != labelLevel)
			labelLevel.text = L10NUtil.GetLevelNum(upgradeInfo.researchInfo.CurrentLevel);

		// Both sprites must be assigned; otherwise neither icon is touched and both keep their
		// state from the previous call.
		if(null != spriteIcon && null != SpriteIconForSoldier)
		{
			// Soldier upgrades show the full-body sprite and other upgrades the item icon; each
			// branch leaves exactly one of the two sprites active.
			if(upgradeInfo is SoldierUpgradeInfo)
			{
				SpriteIconForSoldier.gameObject.SetActive(true);
				spriteIcon.gameObject.SetActive(false);
				SpriteIconForSoldier.spriteName = GUISpriteUtil.GetSoldierBodySpriteName(upgradeInfo.id);
				SpriteIconForSoldier.KeepAspectRatioBasedOnWidth(450,true);
				
				AdjustSpriteIconForSoldier(upgradeInfo.id);
				
			}
			else
			{
				SpriteIconForSoldier.gameObject.SetActive(false);
				spriteIcon.gameObject.SetActive(true);
				spriteIcon.spriteName = GUISpriteUtil.GetIconSpriteNameFromResearchItemID(upgradeInfo.id);
				spriteIcon.KeepAspectRatioBasedOnWidth(450, true);
			}
		}

		if(null != labelInfo)
			labelInfo.text = L10NUtil.GetText(upgradeInfo.GetInfoTIDKey());

		if(null != labelSubtitle)
		{
			// An empty flavor key clears the subtitle so text from an earlier call does not
			// remain.
			if(upgradeInfo.GetFlavorTIDKey() != string.Empty)
				labelSubtitle.text = L10NUtil.GetText(upgradeInfo.GetFlavorTIDKey());
			else
				labelSubtitle.text = string.Empty;
		}
		
		// Stays false when the grid is missing, which hides the boost label.
		bool isBoost = false;
		if(null != numericalInfoGrid)
		{
			if(null != numericalInfoGrid)
			{
				// Removes rows created by a previous call so they do not pile up in the reused
				// grid.
				GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
			}

			List<ItemAttributeInfo> attributeList = OperationUtil.GetAttributeListForResearchItemInfo(upgradeInfo, out isBoost);

			foreach(ItemAttributeInfo attInfo in attributeList)
			{
				NumericalInfo ni = CreateNumericalInfo(attInfo.IconName);
				ni.Show(attInfo.AttributeName, attInfo.FirstValueString, attInfo.SecondValueString, true);
			}

			Vector3 localPos = numericalInfoGrid.transform.localPosition;
			// Integer division shifts the grid by half the row count: 5 attributes give 20 + 2 *
			// cellHeight, and 1 attribute gives 20.
			localPos.y = 20 + (attributeList.Count/2 * numericalInfoGrid.cellHeight);
			numericalInfoGrid.transform.localPosition = localPos;
		}

		if(null != labelBoost)
			labelBoost.gameObject.SetActive(isBoost);
	}

	public void ShowInfo(TroopInfo troopInfo, PanelCloseHandler closeHandler)
	{
		Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);

		OnPanelClosed = closeHandler;

		if(null != labelTitle)
			labelTitle.text = L10NUtil.GetText(troopInfo.soldierData.GetNameL10nKey());

		if(null != labelLevel)
			labelLevel.text = L10NUtil.GetLevelNum(troopInfo.GetLevel());

		if(null != spriteIcon && null != SpriteIconForSoldier)
		{
			SpriteIconForSoldier.gameObject.SetActive(true);
			spriteIcon.gameObject.SetActive(false);
			SpriteIconForSoldier.spriteName = GUISpriteUtil.GetSoldierBodySpriteName(troopInfo.GetUnitTypeID());
			SpriteIconForSoldier.KeepAspectRatioBasedOnWidth(450,true);
			
			AdjustSpriteIconForSoldier(troopInfo.GetUnitTypeID());
		}

		if(null != labelInfo)
			labelInfo.text = L10NUtil.GetText(troopInfo.soldierData.GetInfoTID());

		if(null != labelSubtitle)
			labelSubtitle.text =L10NUtil.GetText(troopInfo.soldierData.GetFlavorTID());

		bool isBoost = false;
		if(null != numericalInfoGrid)
		{
			if(null != numericalInfoGrid)
			{
				GameObjectUtil.DestroyChildren(numericalInfoGrid.gameObject);
			}

			List<ItemAttributeInfo> attributeList = OperationUtil.GetAttributeListForTroopInfo(troopInfo, out isBoost);

			foreach(ItemAttributeInfo attInfo in attributeList)
			{
				NumericalInfo ni = CreateNumericalInfo(attInfo.IconName);
				ni.Show(attInfo.AttributeName, attInfo.FirstValueString, attInfo.SecondValueString, true);
			}

			Vector3 localPos = numericalInfoGrid.transform.localPosition;
			localPos.y = 20 + (attributeList.Count/2 * numericalInfoGrid.cellHeight);
			numericalInfoGrid.transform.localPosition = localPos;

		}

		if(null != labelBoost)
			labelBoost.gameObject.SetActive(isBoost);
	}

	private void OnClosePanel()
	{		
		OperationUtil.PlayCommonButtonClickedSound();
		// Hiding comes before the callback, so the handler runs with the panel already hidden.
		Hide(EWindowCloseType.Close);

		if(null != OnPanelClosed)
		{
			OnPanelClosed();
		}
	}

	/// <summary>
	/// Sets a fixed position, rotation and scale for the body sprite per unit type; any type not
	/// listed falls to the default case.
	/// </summary>
	private void AdjustSpriteIconForSoldier(EUnitTypeID id)
	{
		if(null == SpriteIconForSoldier)
		{
			return;
		}
		switch(id)
		{
		case EUnitTypeID.GuanYu:
		case EUnitTypeID.ZhangJiao:
		case EUnitTypeID.ChenGong:
		case EUnitTypeID.SunSX:
		case EUnitTypeID.SunCe:
			SpriteIconForSoldier.transform.localPosition = new Vector3(-83.0f,-202.0f);
			SpriteIconForSoldier.transform.localRotation = new Quaternion(0,0,0,0);
			SpriteIconForSoldier.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			break;
		case EUnitTypeID.LiuBei:
			// LiuBei sits much further left (-456) and gets a rotation that no other case uses.
			SpriteIconForSoldier.transform.localPosition = new Vector3(-456.0f,-202.0f);
			SpriteIconForSoldier.transform.localRotation = new Quaternion(0,180,0,0);
			SpriteIconForSoldier.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			break;
		case EUnitTypeID.ZhouYu:
		case EUnitTypeID.LuSu:
			SpriteIconForSoldier.transform.localPosition = new Vector3(-116.0f,-202.0f);
			SpriteIconForSoldier.transform.localRotation = new Quaternion(0,0,0,0);
			SpriteIconForSoldier.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			break;
		default:
			// Same position as the first group, but scaled to 1.2 on x and y.
			SpriteIconForSoldier.transform.localPosition = new Vector3(-83.0f,-202.0f);
			SpriteIconForSoldier.transform.localRotation = new Quaternion(0,0,0,0);
			SpriteIconForSoldier.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			break;
			
		}
	}
}
