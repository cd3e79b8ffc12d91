/*
 * Small icon-with-number widget. NumberIconWidgetProperty bundles the display text, icon sprite
 * name, an optional background sprite and an optional PVE drop ID, and assigning it to
 * dataProperty immediately calls UpdateData to push those values into the labels and sprites.
 * SetAwardCount separately stores normal, lottery and addition counts, which the icon button shows
 * as a three-line tooltip when clicked.
 */
using UnityEngine;
using System;

[System.Serializable]
public class NumberIconWidgetProperty
{
    public string text = null;
    public string spriteNameIcon = null;
    public string bgSpriteName = null;

    /// <summary>
    /// A value of 0 means no drop, and UpdateData then leaves the drop badges alone.
    /// </summary>
    public int pveDropID = 0; // 仅在PVE掉落中会用到

    /// <summary>
    /// The count overloads turn the number into text here; the string overload takes text that is
    /// already formatted.
    /// </summary>
    public NumberIconWidgetProperty(string spriteName, int itemCount)
    {
        text = itemCount.ToString();
        spriteNameIcon = spriteName;
    }

    public NumberIconWidgetProperty(string spriteName, int itemCount, string bgName)
    {
        text = itemCount.ToString();
        spriteNameIcon = spriteName;
        bgSpriteName = bgName;
    }

    public NumberIconWidgetProperty(string spriteName, int itemCount, int dropID)
    {
        text = itemCount.ToString();
        spriteNameIcon = spriteName;
        pveDropID = dropID;
    }

    public NumberIconWidgetProperty(string spriteName, string str)
    {
        text = str;
        spriteNameIcon = spriteName;
    }
}

public class NumberIconWidget : MonoBehaviour 
{
    #region inspector members
    public UILabel textLabel;
    public UISprite iconSprite;
    public UIButton iconBtn;
    public UISprite bgSprite;
    public GameObject pveDropSpriteManager; // 用于PVE掉卡时的书本图标
    public UISprite chapterSprite;
    public UISprite soulSprite;
    #endregion

    private int normalAwardCount;
    private long lotteryAwardCount;
    private int additionAwardCount;
    /// <summary>
    /// The counts are only stored here and read when the icon is clicked, so they can be set before
    /// or after dataProperty.
    /// </summary>
    public void SetAwardCount(int inNormalCount, long inLotteryCount = 0, int inAdditionCount = 0)
    {
        this.normalAwardCount = inNormalCount;
        this.lotteryAwardCount = inLotteryCount;
        this.additionAwardCount = inAdditionCount;
    }

	#region data property
	private NumberIconWidgetProperty _dataProperty;
	public NumberIconWidgetProperty dataProperty
	{
		get
		{
			return this._dataProperty;
		}
		// Only reassigning the property refreshes the widget; changing fields on the object that
		// is already assigned does not call UpdateData.
		set
		{
			this._dataProperty = value;
			this.UpdateData();
		}
	}
	#endregion
	private void Awake()
	{
		// Cleared on Awake so no placeholder text or icon shows before the first dataProperty
		// assignment.
		textLabel.text = string.Empty;
		iconSprite.spriteName = string.Empty;
	}

    void OnEnable()
    {
        if (iconBtn != null)
        {
            // The handler is added on enable and removed on disable, so clicks are handled only
            // while the widget is active; the false argument registers it as a persistent
            // delegate, not a one-shot.
            EventDelegate.Add(iconBtn.onClick, OnIconButtonClick, false);
        }
    }

    void OnDisable()
    {
        if (iconBtn != null)
        {
            EventDelegate.Remove(iconBtn.onClick, OnIconButtonClick);
        }
    }

    void OnIconButtonClick()
    {
        // The tooltip is placed at the icon button's screen position, converted from world space
        // through the UI camera.
        Vector3 vipLevelButtonPosition = UICamera.mainCamera.WorldToScreenPoint(iconBtn.transform.position);
        string normalString = L10NUtil.GetText("TID_AWARD_DETAIL_NORMAL") + normalAwardCount.ToString();
        string lotteryString = L10NUtil.GetText("TID_AWARD_DETAIL_LOTTERY") + lotteryAwardCount.ToString();
        string additionString = L10NUtil.GetText("TID_AWARD_DETAIL_ADDITION") + additionAwardCount.ToString();
        // Each line is a localized prefix followed by its count; for example, counts of 5, 0 and 2
        // give three lines ending in 5, 0 and 2.
        string str = normalString + "\n" + lotteryString + "\n" + additionString;
        GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(str, vipLevelButtonPosition);
    }

	#region private methods
	private void UpdateData()
	{
		if (dataProperty != null)
		{
            if (textLabel)
            {
                textLabel.text = dataProperty.text;
            }

			if (iconSprite)
			{
				iconSprite.spriteNameHeight = dataProperty.spriteNameIcon;
				iconSprite.KeepAspectRatioBasedOnWidth();
			}

            // An empty background name leaves the current background sprite unchanged.
            if (bgSprite != null && !string.IsNullOrEmpty(dataProperty.bgSpriteName))
		    {
				bgSprite.spriteName = dataProperty.bgSpriteName;
		    }

            // The drop badges need all three references and a non-zero pveDropID; otherwise this
            // block changes nothing and any badges keep their previous state.
            if(pveDropSpriteManager != null && chapterSprite != null && soulSprite != null && dataProperty.pveDropID != 0)
            {
                pveDropSpriteManager.SetActive(true);
                // For books the chapter sprite is set and shown.
                if (LogicalTypes.GetPropTypeByID(dataProperty.pveDropID) == EPropType.EP_Book)
                {
                    chapterSprite.spriteNameHeight = GUISpriteUtil.GetBookChapterSpriteName(dataProperty.pveDropID);
                    chapterSprite.gameObject.SetActive(true);
                    soulSprite.gameObject.SetActive(false);
                }
                else if (LogicalTypes.GetPropTypeByID(dataProperty.pveDropID) == EPropType.EP_Soul)
                {
                    // Souls show only the soul marker; other prop types hide both badges while
                    // their container stays active.
                    soulSprite.gameObject.SetActive(true);
                    chapterSprite.gameObject.SetActive(false);
                }
                else
                {
                    soulSprite.gameObject.SetActive(false);
                    chapterSprite.gameObject.SetActive(false);
                }
                
            }
		}
	}
	#endregion	
}
