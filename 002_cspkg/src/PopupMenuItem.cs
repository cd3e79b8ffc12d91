/*
 * Drives one icon button of a popup menu. Awake finds the child renderers and widgets by name.
 * SetSpriteByType then picks the icon for a menu item type, reads an extra integer whose meaning
 * depends on that type, and ties the item to a unit. The unit and the type decide whether the icon
 * is grey. A grey icon blocks clicks, except on the spade item. A timed Invoke can turn a grey
 * resource icon back to normal colour, and OnDisable cancels it. The free speed-up type also shows
 * a time widget and a tooltip whose background is rebuilt from five side pieces to fit the text.
 */
using System;
using UnityEngine;


public class PopupMenuItem : MonoBehaviour
{
	public Sprite spriteUpgrade;
	public Sprite spriteCheck;
	public Sprite spriteInfo;
	public Sprite spriteSpade;
	public Sprite spriteInstant;
	public Sprite spriteCancel;
	public Sprite spriteTroop;
	public Sprite spriteConfirm;
	public Sprite spriteGold;
	public Sprite spriteWood;
	public Sprite spriteStone;
	public Sprite spriteMetal;
	public Sprite spriteRecruit;
	public Sprite spriteFreeSpeedUpTime;
	public Sprite spriteCurrency;
	public Sprite spriteStrengthen;
	
	/// <summary>
	/// Set on every SetSpriteByType call; null clears it.
	/// </summary>
	private Unit target = null;
	
	public Unit Target
	{
		get
		{
			return target;
		}
	}
	
	private static string NAME_MenuItemSprite = "MenuItemSprite";
	private static string NAME_DiamondNumText = "DiamondNumText";
	private static string NAME_MenuItemBg = "MenuItemBG";
	private static string NAME_DiamondWidget = "DiamondWidget";
	private static string NAME_FreeSpeedUpTimeWidget = "FreeSpeedUpTimeWidget";
	private static string NAME_TimeText = "TimeText";
	/// <summary>
	/// Stays at None until the first SetSpriteByType call.
	/// </summary>
	private EPopupMenuItemType _MenuItemType = EPopupMenuItemType.EPMIT_None;
	private SpriteRenderer MenuItemSprite = null;
	private SpriteRenderer MenuItemBg = null;
	
	public EPopupMenuItemType MenuItemType
	{
		get
		{
			return _MenuItemType;
		}
	}
	
	/// <summary>
	/// Looks up each child by name. A missing child leaves its field null, and later code checks
	/// for null before use.
	/// </summary>
	private void Awake()
	{
		if (this.gameObject != null)
		{
			GameObject childGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_MenuItemSprite, true);
			
			if (childGameObject != null)
			{
				MenuItemSprite = childGameObject.GetComponent<SpriteRenderer>();
			}
			
			childGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_DiamondNumText, true);
			
			if (childGameObject != null)
			{
				DiamondNumText = childGameObject.GetComponent<TextMesh>();
			}
			
			childGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_MenuItemBg, true);

			if (childGameObject != null)
			{
				MenuItemBg = childGameObject.GetComponent<SpriteRenderer>();
				
				MenuItemBg.material.SetInt("_ColorMode", 2);
			}
			
			DiamondWidget = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_DiamondWidget, true);
			FreeSpeedUpTimeWidget = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_FreeSpeedUpTimeWidget, true);
			
			childGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, NAME_TimeText, true);

			if (childGameObject != null)
			{
				TimeText = childGameObject.GetComponent<TextMesh>();
			}
		}
	}
	
	/// <summary>
	/// The data argument means different things for different types: the diamond count for Instant,
	/// a flag that tints the background when it equals 1 for the four resource types, and a number
	/// of seconds for FreeSpeedUpTime. If the icon or background renderer was not found, the call
	/// does nothing at all.
	/// </summary>
	public void SetSpriteByType(EPopupMenuItemType type, int data = 0, Unit inTarget = null)
	{
		if (MenuItemSprite != null && MenuItemBg != null)
		{
			// Both widgets are hidden and the tint is reset first, so an item reused with a new
			// type keeps nothing from its last one.
			if (DiamondWidget != null)
			{
				DiamondWidget.SetActive(false);
			}
			
			if (FreeSpeedUpTimeWidget != null)
			{
				FreeSpeedUpTimeWidget.SetActive(false);
			}
			
			MenuItemBg.material.SetColor("_Color", Color.white);
			
			// The type must be stored before SetRelatedTarget runs, because its grey checks read
			// _MenuItemType.
			_MenuItemType = type;
			
			SetRelatedTarget(inTarget);
		
			// Resets any scale left by the ping-pong click animation.
			MenuItemSprite.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			switch (type)
			{
			case EPopupMenuItemType.EPMIT_Check:
			{
				MenuItemSprite.sprite = spriteCheck;
				break;
			}
			case EPopupMenuItemType.EPMIT_Info:
			{
				MenuItemSprite.sprite = spriteInfo;
				break;
			}
			case EPopupMenuItemType.EPMIT_Spade:
			{
				MenuItemSprite.sprite = spriteSpade;
				break;
			}
			case EPopupMenuItemType.EPMIT_Upgrade:
			{
				MenuItemSprite.sprite = spriteUpgrade;
				break;
			}
			case EPopupMenuItemType.EPMIT_Instant:
			{
				MenuItemSprite.sprite = spriteInstant;
				
				if (DiamondNumText != null)
				{
					// The count only appears when both the text and its widget exist.
					DiamondNumText.text = data.ToString();
					if (DiamondWidget != null)
					{
						DiamondWidget.SetActive(true);
					}
				}
				
				break;
			}
			case EPopupMenuItemType.EPMIT_Cancel:
			{
				MenuItemSprite.sprite = spriteCancel;
				break;
			}
			case EPopupMenuItemType.EPMIT_Troop:
			{
				MenuItemSprite.sprite = spriteTroop;
				break;
			}
			case EPopupMenuItemType.EPMIT_Confirm:
			{
				MenuItemSprite.sprite = spriteConfirm;
				break;
			}
			case EPopupMenuItemType.EPMIT_Gold:
			{
				MenuItemSprite.sprite = spriteGold;
				
				if (data == 1)
				{
					MenuItemBg.material.SetColor("_Color", tintColor);
				}
				
				break;
			}
			case EPopupMenuItemType.EPMIT_Wood:
			{
				MenuItemSprite.sprite = spriteWood;
				
				if (data == 1)
				{
					MenuItemBg.material.SetColor("_Color", tintColor);
				}
				
				break;
			}
			case EPopupMenuItemType.EPMIT_Stone:
			{
				MenuItemSprite.sprite = spriteStone;
				
				if (data == 1)
				{
					MenuItemBg.material.SetColor("_Color", tintColor);
				}
				
				break;
			}
			case EPopupMenuItemType.EPMIT_Metal:
			{
				MenuItemSprite.sprite = spriteMetal;
				
				if (data == 1)
				{
					MenuItemBg.material.SetColor("_Color", tintColor);
				}
				
				break;
			}
			case EPopupMenuItemType.EPMIT_Recruit:
			{
				MenuItemSprite.sprite = spriteRecruit;
				break;
			}
			case EPopupMenuItemType.EPMIT_FreeSpeedUpTime:
			{
				MenuItemSprite.sprite = spriteFreeSpeedUpTime;
				
				if (FreeSpeedUpTimeWidget != null && TimeText != null)
				{
					// Example: 3700 seconds gives hour 1 and min (3700-3600)/60 = 1, so the text
					// is "1" plus the hours text, then "1" plus the minutes text. 3600 seconds
					// gives hours only, because min is 0.
					if (data >= 60)
					{
						int hour = data / 3600;
						int min = ((data - hour * 3600) / 60);
						string timeStr = string.Empty;
						if (hour > 0)
						{
							timeStr += hour.ToString() + L10NUtil.GetText("TID_TIME_HOURS");
						}
						if (min > 0)
						{
							timeStr += min.ToString() + L10NUtil.GetText("TID_TIME_MINS");
						}
						
						TimeText.text = timeStr;
					}
					else
					{
						// Anything under a minute, including zero or a negative value, shows as
						// one minute.
						TimeText.text = "1" + L10NUtil.GetText("TID_TIME_MINS");
					}
					
					FreeSpeedUpTimeWidget.SetActive(true);
				}
							
				// The tip shows only while the main base level is below the configured level,
				// which defaults to 6.
				bool showTip = LogicalWorld.Instance.Game.MainBase.lvl < WIConfig.GetConfig().GetPropertyInt("do_not_show_free_speed_up_time_tip_level", 6);

				if (showTip)
				{
					string msg = L10NUtil.GetText("TID_FREE_SPEED_UP_TIME_TIP");
					// The general tip is replaced when the target is busy researching or training
					// troops.
					if (target != null)
					{
						if (target is ResearchCenter)
						{
							ResearchCenter rc = target as ResearchCenter;
							
							if (rc.IsResearchItemUpgrading)
							{
								msg = L10NUtil.GetText("TID_FREE_SPEED_UP_TIME_TIP_FOR_RESEARCH");
							}
						}
						else if (target is Transporter)
						{
							Transporter tr = target as Transporter;
							
							if (tr.IsTraining)
							{
								msg = L10NUtil.GetText("TID_FREE_SPEED_UP_TIME_TIP_FOR_TROOP");
							}
						}
						
					}
					
					SetFreeSpeedUpTimeTooltipText(msg);
				}
				
				// This runs even when showTip is false, so the tooltip is hidden for types that
				// had shown it before.
				SetFreeSpeedUpTimeTooltipVisiable(showTip);
				
				break;
			}
			case EPopupMenuItemType.EPMIT_Currency:
			{
				MenuItemSprite.sprite = spriteCurrency;
				break;
			}
			case EPopupMenuItemType.EPMIT_Strengthen:
			{
				MenuItemSprite.sprite = spriteStrengthen;
				
				break;
			}
			
			default:
			{
				break;
			}
			}
		}
	}
	
	/// <summary>
	/// Scales the whole item with a ping-pong animation; the icon scale is reset on the next
	/// SetSpriteByType.
	/// </summary>
	public void PlayOnClickAnim()
	{
		if (this.gameObject != null)
		{
			GameObjectUtil.PlayPingPongScaleAnimOnGameObject(this.gameObject, 0.2f, 1.3f);
		}
	}
	
	/// <summary>
	/// Resource icons turn grey while there is nothing to collect and a wait remains. After
	/// leftMinTime seconds, SetNormalColor restores the colour.
	/// </summary>
	private void SetRelatedTarget(Unit unit)
	{
		target = unit;
		
		if (target != null && IsResourceIcon())
		{
			int leftMinTime = target.GetCollectResourceMinTime();
			bool hasResourceToCollect = target.HasResourceToCollect();
			
			bool shouldSetGrayScale = (leftMinTime > 0) && !hasResourceToCollect;
			
			if (shouldSetGrayScale && MenuItemSprite != null)
			{
				SetGrayScale(true);
				
				// Called by name through Invoke, so renaming SetNormalColor breaks this timer
				// without a compile error.
				base.Invoke("SetNormalColor", (float)leftMinTime);
			}
			else
			{
				SetGrayScale(false);
			}
		}
		else
		{
			SetGrayScale(false);
		}
		
		// For the spade item, the town hall level overrides any grey state set above.
		if (target != null && target.logicalUnit != null && _MenuItemType == EPopupMenuItemType.EPMIT_Spade)
		{
			SetGrayScale(target.logicalUnit.requiredTownHallLevel > DataManager.Instance.GetTownHallLevel());
		}
	}
	
	private void SetNormalColor()
	{
		SetGrayScale(false);
	}
	
	/// <summary>
	/// Cancels a pending SetNormalColor, so a disabled item does not change colour later.
	/// </summary>
	private void OnDisable()
	{
		this.CancelInvoke();
	}
	
	/// <summary>
	/// isGrayScale only changes when the icon renderer exists, so without one, CanBeClicked stays
	/// true.
	/// </summary>
	public void SetGrayScale(bool grayScale)
	{
		if (MenuItemSprite != null)
		{
			MenuItemSprite.material.SetInt("_GrayScale", grayScale ? 1 : 0);
			isGrayScale = grayScale;
		}
	}
	
	private bool IsResourceIcon()
	{
		return _MenuItemType == EPopupMenuItemType.EPMIT_Gold ||
			_MenuItemType == EPopupMenuItemType.EPMIT_Wood ||
			_MenuItemType == EPopupMenuItemType.EPMIT_Stone ||
			_MenuItemType == EPopupMenuItemType.EPMIT_Metal ||
			_MenuItemType == EPopupMenuItemType.EPMIT_Currency;
	}
	
	private bool isGrayScale = false;
	
	/// <summary>
	/// The spade item stays clickable even when grey.
	/// </summary>
	public bool CanBeClicked()
	{
		if (_MenuItemType == EPopupMenuItemType.EPMIT_Spade)
		{
			return true;
		}
		else
		{
			return !isGrayScale;
		}
	}
	
	private TextMesh DiamondNumText = null;
	private GameObject DiamondWidget = null;
	private TextMesh TimeText = null;
	private GameObject FreeSpeedUpTimeWidget = null;
	public TextMesh TipText = null;
	public SpriteRenderer Left = null;
	public SpriteRenderer LeftMid = null;
	public SpriteRenderer Middle = null;
	public SpriteRenderer RightMid = null;
	public SpriteRenderer Right = null;
	/// <summary>
	/// Orange tint used for the resource backgrounds when data is 1.
	/// </summary>
	private Color tintColor = new Color(1.0f, 127.0f / 255.0f, 39.0f / 255.0f, 1.0f);
	
	/// <summary>
	/// Stretches the two middle pieces by scale and mirrors the right half. Positions are negated
	/// on x, so the pieces are laid out symmetrically about x = 0 of the parent.
	/// </summary>
	private void SetFreeSpeedUpTimeTooltipBgScale(float scale)
	{
		if (Left != null && LeftMid != null && Middle != null && RightMid != null && Right != null)
		{
			LeftMid.transform.localScale = new Vector3(scale, 1, 1);
			// The negative x scale flips the right piece so it mirrors the left one.
			RightMid.transform.localScale = new Vector3(scale * (-1.0f), 1, 1);
			
			Vector3 pos = Middle.transform.localPosition;
			// Moves LeftMid left of Middle by half of each width, so their edges meet.
			pos.x -= (Middle.sprite.bounds.size.x + LeftMid.sprite.bounds.size.x * scale) / 2.0f;
			LeftMid.transform.localPosition = pos;
			
			pos.x *= (-1.0f);
			
			RightMid.transform.localPosition = pos;
			
			pos = LeftMid.transform.localPosition;
			// Left goes beside LeftMid the same way, using LeftMid's scaled width.
			pos.x -= (LeftMid.sprite.bounds.size.x * scale + Left.sprite.bounds.size.x) / 2.0f;
			Left.transform.localPosition = pos;
			
			pos.x *= (-1.0f);
			
			Right.transform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// The background width follows the longest line of the text.
	/// </summary>
	private void SetFreeSpeedUpTimeTooltipText(string text)
	{
		int length = 0;
		string[] textArray = text.Split('\n');
		foreach (string tempText in textArray)
		{
			if (tempText.Length > length)
			{
				length = tempText.Length;
			}
		}
		
		if (TipText != null)
		{
			TipText.text = text;
		}
		
		// Integer division: a longest line of 10 characters gives a scale of 3, and lines under 3
		// characters give 0.
		SetFreeSpeedUpTimeTooltipBgScale(length / 3);
	}
	
	private void SetFreeSpeedUpTimeTooltipVisiable(bool visiable)
	{
		if (TipText != null)
		{
			TipText.gameObject.SetActive(visiable);
		}
		
		if (Left != null)
		{
			Left.gameObject.SetActive(visiable);
		}
		
		if (LeftMid != null)
		{
			LeftMid.gameObject.SetActive(visiable);
		}
		
		if (Middle != null)
		{
			Middle.gameObject.SetActive(visiable);
		}
		
		if (RightMid != null)
		{
			RightMid.gameObject.SetActive(visiable);
		}
		
		if (Right != null)
		{
			Right.gameObject.SetActive(visiable);
		}
	}
}
