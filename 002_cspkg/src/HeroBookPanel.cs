/*
 * Drives a hero book window with two views that share one hero/talent state: a learn view
 * (BookInfoPanel) and a composition view (BookCompositionPanel). Each Show method looks up the
 * hero, takes the talent at the given slot and reads the LogicalData entry for that talent's next
 * level (BookLevel + 1) to fill its labels. The composition view also lays out one grid row per
 * ingredient, shows a connector line matching the ingredient count and rewires the compose button
 * depending on whether ingredients are lacking. Button handlers send learn or assemble requests
 * through OnlineClient, notify the hero info window and move the BookCombine tutorial indicator
 * along.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HeroBookPanel : GUIWindow
{
	public GUIPropItem bookInfoItem;

	public GUIPropItem bookTitleItem;

	public GUIPropItem bookCombineItem;

	public GameObject BookInfoPanel;

	public UILabel BookName;

	public UILabel BookNum;

	public UILabel RequiredHeroLevelTips;

	public UILabel RequiredHeroLevel;

	public UILabel BookDescription;

	public UIButton BtnLearnBook;

	public UIButton BtnReturn;

	public GameObject BookCompositionPanel;

	public UIButton BtnComposition;

	public UISprite btnCompositionSprite;

	public UILabel BookNameForComposition;

	public UILabel CompositionCostLabel;

	public UIGrid CompositionSourceGrid;

	public UIButton BtnReturnForComposition;

	public GameObject CompositionLine1;

	public GameObject CompositionLine2;

	public GameObject CompositionLine3;

	public UILabel CompostionBookDescriptionLab;

	/// <summary>
	/// Kept so UpdateLearnBookNeedLevelInfo can re-fetch the hero and the learn request can name
	/// it.
	/// </summary>
	private int CurHeroID;

	/// <summary>
	/// Zero-based talent slot; the learn request sends it as CurBookIndex + 1, while
	/// ShowTalentItemLearnPanel receives it unchanged.
	/// </summary>
	private int CurBookIndex;

	private HeroInfo heroInfo;

	/// <summary>
	/// Stays null when the slot index is out of range; the click handlers check it before acting.
	/// </summary>
	private HeroTalentInfo talent;

	/// <summary>
	/// Hero level needed for the talent's next book level. Only ShowHeroBookInfoPanel sets it, and
	/// only when a talent is found; otherwise it keeps its previous value.
	/// </summary>
	private int requiredHeroLevelForEquip;

	/// <summary>
	/// Both return buttons share one handler, and every button is null-checked so a prefab may
	/// leave any of them out.
	/// </summary>
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		if (this.BtnComposition != null)
		{
			EventDelegate.Add(this.BtnComposition.onClick, new EventDelegate.Callback(this.OnCompositionBtnClick));
		}
		if (this.BtnLearnBook != null)
		{
			EventDelegate.Add(this.BtnLearnBook.onClick, new EventDelegate.Callback(this.OnLearnBookBtnClick));
		}
		if (this.BtnReturn != null)
		{
			EventDelegate.Add(this.BtnReturn.onClick, new EventDelegate.Callback(this.OnBtnReturnClicked));
		}
		if (this.BtnReturnForComposition != null)
		{
			EventDelegate.Add(this.BtnReturnForComposition.onClick, new EventDelegate.Callback(this.OnBtnReturnClicked));
		}
	}

	/// <summary>
	/// Mirrors RegisterDelegates, removing each handler that was added there.
	/// </summary>
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		if (this.BtnComposition != null)
		{
			EventDelegate.Remove(this.BtnComposition.onClick, new EventDelegate.Callback(this.OnCompositionBtnClick));
		}
		if (this.BtnLearnBook != null)
		{
			EventDelegate.Remove(this.BtnLearnBook.onClick, new EventDelegate.Callback(this.OnLearnBookBtnClick));
		}
		if (this.BtnReturn != null)
		{
			EventDelegate.Remove(this.BtnReturn.onClick, new EventDelegate.Callback(this.OnBtnReturnClicked));
		}
		if (this.BtnReturnForComposition != null)
		{
			EventDelegate.Remove(this.BtnReturnForComposition.onClick, new EventDelegate.Callback(this.OnBtnReturnClicked));
		}
	}

	/// <summary>
	/// The Show override in this class only activates the GameObject, so the priority and mode
	/// passed here have no effect.
	/// </summary>
	public void ShowHeroBookInfoPanel(int heroId, int bookIndex)
	{
		this.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
		this.CurHeroID = heroId;
		this.CurBookIndex = bookIndex;
		this.heroInfo = DataManager.Instance.GetHeroInfoByID(this.CurHeroID);
		this.talent = null;
		// Out-of-range or missing data leaves talent null and requiredHeroLevelForEquip unchanged.
		if (this.heroInfo != null && this.heroInfo.TalentList != null && bookIndex >= 0 && bookIndex < this.heroInfo.TalentList.Count)
		{
			this.talent = this.heroInfo.TalentList[bookIndex];
			if (this.talent != null)
			{
				// Asks for the level of the next book, e.g. a talent at BookLevel 2 looks up level
				// 3.
				this.requiredHeroLevelForEquip = this.heroInfo.GetRequiredHeroLevelForTalent(this.talent.BookType, this.talent.BookLevel + 1);
			}
		}
		if (this.BookCompositionPanel != null)
		{
			this.BookCompositionPanel.SetActive(false);
		}
		if (this.BookInfoPanel != null)
		{
			this.BookInfoPanel.SetActive(true);
		}
		LogicalBookData bookDataByTypeAndLevel = LogicalData.GetBookDataByTypeAndLevel(this.talent.BookType, this.talent.BookLevel + 1);
		if (bookDataByTypeAndLevel != null)
		{
			if (this.BookName != null)
			{
				this.BookName.text = L10NUtil.GetText(bookDataByTypeAndLevel.NameTID);
			}
			if (this.bookInfoItem != null)
			{
				this.bookInfoItem.Show(bookDataByTypeAndLevel.ID);
			}
			if (this.BookNum != null)
			{
				// Shows how many copies of that next-level book the player's bag holds.
				this.BookNum.text = DataManager.Instance.PlayerBagData.GetPropCount(bookDataByTypeAndLevel.ID).ToString();
			}
			// Runs after requiredHeroLevelForEquip is set above, because it displays and compares
			// that value.
			this.UpdateLearnBookNeedLevelInfo();
			this.ShowBookDescription(bookDataByTypeAndLevel);
		}
	}

	/// <summary>
	/// Re-fetches the hero so the colour reflects the current level. For example, a hero at level 9
	/// with a requirement of 10 turns both labels red, and at level 10 they turn white.
	/// </summary>
	public void UpdateLearnBookNeedLevelInfo()
	{
		this.heroInfo = DataManager.Instance.GetHeroInfoByID(this.CurHeroID);
		if (this.heroInfo != null && this.RequiredHeroLevel != null)
		{
			this.RequiredHeroLevel.text = this.requiredHeroLevelForEquip.ToString();
			if (this.heroInfo.Level < this.requiredHeroLevelForEquip)
			{
				this.RequiredHeroLevel.color = Color.red;
				this.RequiredHeroLevelTips.color = Color.red;
			}
			else
			{
				this.RequiredHeroLevel.color = Color.white;
				this.RequiredHeroLevelTips.color = Color.white;
			}
		}
	}

	/// <summary>
	/// Same hero and slot lookup as the learn view, but it does not update
	/// requiredHeroLevelForEquip.
	/// </summary>
	public void ShowHeroBookCompositionPanel(int heroId, int bookIndex)
	{
		this.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Exclusive);
		this.CurHeroID = heroId;
		this.CurBookIndex = bookIndex;
		this.heroInfo = DataManager.Instance.GetHeroInfoByID(this.CurHeroID);
		this.talent = null;
		if (this.heroInfo != null && this.heroInfo.TalentList != null && bookIndex >= 0 && bookIndex < this.heroInfo.TalentList.Count)
		{
			this.talent = this.heroInfo.TalentList[bookIndex];
		}
		if (this.BookCompositionPanel != null)
		{
			this.BookCompositionPanel.SetActive(true);
		}
		if (this.BookInfoPanel != null)
		{
			this.BookInfoPanel.SetActive(false);
		}
		LogicalBookData bookDataByTypeAndLevel = LogicalData.GetBookDataByTypeAndLevel(this.talent.BookType, this.talent.BookLevel + 1);
		if (bookDataByTypeAndLevel != null)
		{
			if (this.BookNameForComposition != null)
			{
				this.BookNameForComposition.text = L10NUtil.GetText(bookDataByTypeAndLevel.NameTID);
			}
			if (this.CompostionBookDescriptionLab != null)
			{
				this.CompostionBookDescriptionLab.text = L10NUtil.GetText(bookDataByTypeAndLevel.Description);
			}
			if (this.bookTitleItem != null)
			{
				this.bookTitleItem.Show(bookDataByTypeAndLevel.ID);
			}
			if (this.bookCombineItem != null)
			{
				this.bookCombineItem.Show(bookDataByTypeAndLevel.ID);
			}
			if (this.CompositionCostLabel != null)
			{
				this.CompositionCostLabel.text = bookDataByTypeAndLevel.CombineCost.ToString();
				// The cost turns red when it exceeds the player's Currency.
				if (bookDataByTypeAndLevel.CombineCost > DataManager.Instance.PlayerBagData.Currency)
				{
					this.CompositionCostLabel.color = Color.red;
				}
			}
			if (bookDataByTypeAndLevel.CombineSourceList != null)
			{
				// All three lines are hidden first, and then only the one matching a count of 1, 2
				// or 3 is shown. Any other count leaves all three hidden.
				if (this.CompositionLine1 != null)
				{
					this.CompositionLine1.SetActive(false);
				}
				if (this.CompositionLine2 != null)
				{
					this.CompositionLine2.SetActive(false);
				}
				if (this.CompositionLine3 != null)
				{
					this.CompositionLine3.SetActive(false);
				}
				switch (bookDataByTypeAndLevel.CombineSourceList.Count)
				{
				case 1:
					if (this.CompositionLine1 != null)
					{
						this.CompositionLine1.SetActive(true);
					}
					break;
				case 2:
					if (this.CompositionLine2 != null)
					{
						this.CompositionLine2.SetActive(true);
					}
					break;
				case 3:
					if (this.CompositionLine3 != null)
					{
						this.CompositionLine3.SetActive(true);
					}
					break;
				}
				if (this.CompositionSourceGrid != null)
				{
					// Grows the grid by cloning child 0 until there is one child per source, so
					// the grid needs at least one template child. Surplus children are never
					// removed; they stay inactive after SetActiveChildren.
					while (this.CompositionSourceGrid.transform.childCount < bookDataByTypeAndLevel.CombineSourceList.Count)
					{
						NGUITools.AddChild(this.CompositionSourceGrid.transform.gameObject, this.CompositionSourceGrid.transform.GetChild(0).gameObject);
					}
					NGUITools.SetActiveChildren(this.CompositionSourceGrid.transform.gameObject, false);
				}
				for (int i = 0; i < bookDataByTypeAndLevel.CombineSourceList.Count; i++)
				{
					CombineSource combineSource = bookDataByTypeAndLevel.CombineSourceList[i];
					GameObject gameObject = this.CompositionSourceGrid.transform.GetChild(i).gameObject;
					HeroBookCombineSourceItem compoentInChildren = gameObject.GetComponent<HeroBookCombineSourceItem>();
					// The source's name gives both the prop ID for the row and, through
					// GetCombineSourceInfo, the owned count. ShowCombineSourceInfo re-activates
					// each row that is used.
					int inPropID = (int)LogicalTypes.PropNameToPropID(combineSource.name);
					int neededNum = combineSource.count;
					int currentNum = 0;
					string text = string.Empty;
					OperationUtil.GetCombineSourceInfo(combineSource.name, ref currentNum, ref text);
					compoentInChildren.ShowCombineSourceInfo(inPropID, currentNum, neededNum);
				}
				Vector3 localPosition = this.CompositionSourceGrid.transform.localPosition;
				// Raises the grid by half a cell per extra source plus 18. With cellHeight 80: one
				// source gives 18, three give (3-1)/2*80+18 = 98.
				localPosition.y = ((float)bookDataByTypeAndLevel.CombineSourceList.Count - 1f) / 2f * this.CompositionSourceGrid.cellHeight + 18f;
				this.CompositionSourceGrid.transform.localPosition = localPosition;
				// Lays out the active children after the rows were activated and the grid was
				// moved.
				this.CompositionSourceGrid.Reposition();
			}
		}
		// Must run after the grid is filled, because CheckBookCombineBtnSprite reads grid child 0.
		this.CheckBookCombineBtnSprite();
		this.ShowHeroBookCompositionPanel_CheckTutorial(heroId, bookIndex);
	}

	/// <summary>
	/// When CanBookCombined reports SourceLimt, the button shows the huoqu sprite and its click
	/// goes to the first ingredient row's gain-approach handler, whichever ingredient is short.
	/// Otherwise it shows hecheng and runs OnCompositionBtnClick. Removing one handler before
	/// adding the other keeps only one of the two handlers on the button.
	/// </summary>
	private void CheckBookCombineBtnSprite()
	{
		int num = 0;
		EBookCombineLimt eBookCombineLimt = EBookCombineLimt.None;
		OperationUtil.CanBookCombined(this.heroInfo, this.talent, ref num, ref eBookCombineLimt);
		if (eBookCombineLimt == EBookCombineLimt.SourceLimt)
		{
			this.btnCompositionSprite.spriteName = "text_blue_huoqu";
			if (this.BtnComposition != null)
			{
				EventDelegate.Remove(this.BtnComposition.onClick, new EventDelegate.Callback(this.OnCompositionBtnClick));
				HeroBookCombineSourceItem componentInChildren = this.CompositionSourceGrid.transform.GetChild(0).gameObject.GetComponent<HeroBookCombineSourceItem>();
				EventDelegate.Add(this.BtnComposition.onClick, new EventDelegate.Callback(componentInChildren.OnGainApproachBtnClick));
			}
		}
		else
		{
			this.btnCompositionSprite.spriteName = "text_blue_hecheng";
			if (this.BtnComposition != null)
			{
				HeroBookCombineSourceItem componentInChildren2 = this.CompositionSourceGrid.transform.GetChild(0).gameObject.GetComponent<HeroBookCombineSourceItem>();
				EventDelegate.Remove(this.BtnComposition.onClick, new EventDelegate.Callback(componentInChildren2.OnGainApproachBtnClick));
				EventDelegate.Add(this.BtnComposition.onClick, new EventDelegate.Callback(this.OnCompositionBtnClick));
			}
		}
	}

	/// <summary>
	/// Ignores target, priority and mode, and only activates the GameObject.
	/// </summary>
	public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal, EGUIWindowShowMode mode = EGUIWindowShowMode.Float)
	{
		base.gameObject.SetActive(true);
	}

	/// <summary>
	/// Ignores closeType and only deactivates the GameObject.
	/// </summary>
	public override void Hide(EWindowCloseType closeType = EWindowCloseType.Close)
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Re-checks CanBookCombined at click time. On success it sends the assemble request with the
	/// sys book id that the check returned, then opens the learn panel for the same slot. A message
	/// follows in both outcomes.
	/// </summary>
	private void OnCompositionBtnClick()
	{
		if (this.talent != null)
		{
			EBookCombineLimt eBookCombineLimt = EBookCombineLimt.None;
			int sysBookId = 0;
			if (OperationUtil.CanBookCombined(this.heroInfo, this.talent, ref sysBookId, ref eBookCombineLimt))
			{
				OnlineClient.Instance.OnlineRequest_Home_AssembleBook(sysBookId);
				if (GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow != null)
				{
					GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow.ShowTalentItemLearnPanel(this.CurBookIndex);
				}
			}
			this.ShowBookCombineMessage(eBookCombineLimt);
		}
		this.OnCompositionBtnClick_CheckTutorial();
	}

	/// <summary>
	/// None maps to the success text. Any limit value without a case leaves tid null, so no message
	/// is shown.
	/// </summary>
	private void ShowBookCombineMessage(EBookCombineLimt combineLimit)
	{
		string tid = null;
		switch (combineLimit)
		{
		case EBookCombineLimt.None:
			tid = "TID_BOOK_COMBINE_SUCCESS";
			break;
		case EBookCombineLimt.MoneyLimit:
			tid = "TID_BOOK_COMBINE_MONEY_LIMIT";
			break;
		case EBookCombineLimt.SourceLimt:
			tid = "TID_BOOK_COMBINE_SOURCE_LIMIT";
			break;
		case EBookCombineLimt.HeroLevelLimit:
			tid = "TID_BOOK_COMBINE_HERO_LEVEL_LIMIT";
			break;
		case EBookCombineLimt.AlreadyCominbed:
			tid = "TID_BOOK_COMBINE_ALREADY";
			break;
		}
		if (!string.IsNullOrEmpty(tid))
		{
			GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText(tid), true, 3f);
		}
	}

	private void OnLearnBookBtnClick()
	{
		if (this.talent != null && this.heroInfo != null)
		{
			// A non-positive required level is rejected the same way as a hero level that is too
			// low. The message replaces "<level>" with the number, and the early return skips the
			// tutorial check.
			if (this.requiredHeroLevelForEquip <= 0 || this.heroInfo.Level < this.requiredHeroLevelForEquip)
			{
				string text = L10NUtil.GetText("TID_HERO_BOOK_LEVEL_REQUIRED").Replace("<level>", this.requiredHeroLevelForEquip.ToString());
				GUIManager.Instance.GUICommonController.DisplayMessage(text, true, 3f);
				return;
			}
			// Sends the slot one-based and asks for the next book level, BookLevel + 1.
			OnlineClient.Instance.OnlineRequest_Home_LearnBook(this.CurHeroID, this.CurBookIndex + 1, this.talent.BookType, this.talent.BookLevel + 1);
			if (GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow != null)
			{
				GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow.NotifyBookPanelClosed();
			}
		}
		this.OnLearnBookBtnClick_CheckTutorial();
	}

	private void ShowBookDescription(LogicalBookData bookData)
	{
		this.BookDescription.text = L10NUtil.GetText(bookData.Description);
	}

	private void OnBtnReturnClicked()
	{
		if (GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow != null)
		{
			GUIManager.Instance.GUIPlayerBaseController.HeroInfoWindow.NotifyBookPanelClosed();
		}
		this.OnBtnReturnClicked_CheckTutorial();
	}

	/// <summary>
	/// In the BookCombine tutorial, opening the composition view points the indicator at the
	/// compose button.
	/// </summary>
	private void ShowHeroBookCompositionPanel_CheckTutorial(int heroId, int bookIndex)
	{
		ETutorialOp targetOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if (targetOp == ETutorialOp.BookCombine)
		{
			Transform target = (!(this.BtnComposition != null)) ? null : this.BtnComposition.transform;
			if (target != null)
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(target);
			}
		}
	}

	/// <summary>
	/// After a compose click, the tutorial indicator moves on to the learn button.
	/// </summary>
	private void OnCompositionBtnClick_CheckTutorial()
	{
		ETutorialOp targetOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if (targetOp == ETutorialOp.BookCombine)
		{
			Transform target = (!(this.BtnLearnBook != null)) ? null : this.BtnLearnBook.transform;
			if (target != null)
			{
				MonoBehaviourSingleton<TutorialManager>.Instance.UpdateTutorialTarget(target);
			}
		}
	}

	/// <summary>
	/// A learn click ends the forced indicator for the BookCombine tutorial.
	/// </summary>
	private void OnLearnBookBtnClick_CheckTutorial()
	{
		ETutorialOp targetOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if (targetOp == ETutorialOp.BookCombine)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.EventForceIndicatorFinish();
		}
	}

	/// <summary>
	/// Returning from either view marks the BookCombine tutorial branch as accomplished.
	/// </summary>
	private void OnBtnReturnClicked_CheckTutorial()
	{
		ETutorialOp targetOp = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if (targetOp == ETutorialOp.BookCombine)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.ForceBranchTutorialAccomplished(ETutorialOp.BookCombine);
		}
	}
}
