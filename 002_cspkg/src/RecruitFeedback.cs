/*
 * Shows the result panel after a hero is recruited. ShowFeedBackPanel activates it, plays a button
 * sound and a hero-specific sound, and fills in the hero's name, portrait and initial star row.
 * Closing through OK or share hides the panel and, if the lottery window exists and is active,
 * tells that window the panel closed. Share is ignored while the tutorial's target op is the
 * lottery. ShowTransformedTip shows or hides an extra tip line on its own.
 */
using UnityEngine;

public class RecruitFeedback : MonoBehaviour {

    public UIButton OKBtn;
    public UIButton shareBtn;
    public UILabel characterNameLab;
    public UISprite characterSprite;
    public CommonStarGrid starControl;

	public UILabel transformedTipLabel;

    void Awake()
    {
        // OKBtn and shareBtn must be assigned, since both are dereferenced here without a check.
        EventDelegate.Add(OKBtn.onClick, OnOkButtonClick);
        EventDelegate.Add(shareBtn.onClick, OnShareButtonClick);
    }

    void Disable()
    {
        EventDelegate.Remove(OKBtn.onClick, OnOkButtonClick);
        EventDelegate.Remove(shareBtn.onClick, OnShareButtonClick);
    } 

	private void OnOkButtonClick()
    {
        gameObject.SetActive(false);

        // The lottery window is notified only when it exists and is active in the hierarchy;
        // otherwise OK just hides the panel.
        if (GUIManager.Instance.GUIModulesController.windowLottery != null
            && GUIManager.Instance.GUIModulesController.windowLottery.gameObject.activeInHierarchy)
        {
            GUIManager.Instance.GUIModulesController.windowLottery.OnRecruitFeedBackClosed();
        }
    }

    private void OnShareButtonClick()
    {
        // While the tutorial's target op is the lottery, the click returns early and the panel
        // stays open.
        if (OnShareButtonClick_CheckTutorial())
        {
            return;
        }

        // Otherwise share acts like OK: it hides the panel, then notifies an active lottery
        // window.
        gameObject.SetActive(false);

        if (GUIManager.Instance.GUIModulesController.windowLottery != null 
            && GUIManager.Instance.GUIModulesController.windowLottery.gameObject.activeInHierarchy)
        {
            GUIManager.Instance.GUIModulesController.windowLottery.OnRecruitFeedBackClosed();
        }
    }

    public void ShowFeedBackPanel(int officerID)
    {
        gameObject.SetActive(true);

        if (null != GameClient.Instance.ClientMusicManager)
        {
            GameClient.Instance.ClientMusicManager.PlayHeroRecruitedButtonSound();
        }

        // officerInfo must be non-null because its fields are read directly. Name and portrait are
        // set only when star data exists, and otherwise keep their previous values.
        HeroInfo officerInfo = DataManager.Instance.officerData.GetHeroInfoByID(officerID);
        if (officerInfo.HeroStarData != null)
        {
            characterNameLab.text = L10NUtil.GetText(officerInfo.HeroStarData.GetHeroNameTID());

            characterSprite.spriteNameHeight = officerInfo.HeroStarData.GetHeroIcon();
        }
        // The offset table is keyed by officerInfo.ID, while the sound below uses the officerID
        // argument.
        AdjustOfficerSpritePosition(characterSprite, (EUnitTypeID)officerInfo.ID);

        if (officerInfo.HeroStarData != null)
        {
            // Shows the initial star level from star data, not the hero's stored StarLevel.
            starControl.ShowStars(officerInfo.HeroStarData.GetInitialStarLevel());
        }

        if (null != GameClient.Instance.ClientMusicManager)
        {
            GameClient.Instance.ClientMusicManager.PlayHeroRecruitedSound((EUnitTypeID)officerID);
        }
    }

	public void ShowTransformedTip(string tip)
	{
		if (transformedTipLabel != null)
		{
			// An empty tip hides the label, and any other value replaces its text and shows it.
			// Nothing happens when no label is assigned.
			if (tip != string.Empty)
			{
				transformedTipLabel.text = tip;
				transformedTipLabel.gameObject.SetActive(true);
			}
			else
			{
				transformedTipLabel.gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// 武将头像展示位置校准
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="heroID"></param>
    private void AdjustOfficerSpritePosition(UISprite sprite, EUnitTypeID heroID)
    {
        if (null == sprite)
        {
            return;
        }
        // Uses the same eight hero IDs as the list entry, with offsets for this panel. Most sit at
        // y 23, other IDs fall back to (0, 38), and scale is reset to 1.
        switch (heroID)
        {
            case EUnitTypeID.GuanYu:
                {
                    sprite.transform.localPosition = new Vector3(-41, 23, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1,1,1);

                    break;
                }
            case EUnitTypeID.LiuBei:
                {
                    sprite.transform.localPosition = new Vector3(20, 23, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.ZhangJiao:
                {
                    sprite.transform.localPosition = new Vector3(0, 23, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.SunCe:
                {
                    sprite.transform.localPosition = new Vector3(0, 23, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.SunSX:
                {
                    sprite.transform.localPosition = new Vector3(0, 23, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.ZhouYu:
                {
                    sprite.transform.localPosition = new Vector3(0, 23, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.LuSu:
                {
                    sprite.transform.localPosition = new Vector3(23, 23, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.ChenGong:
                {
                    sprite.transform.localPosition = new Vector3(8, 23, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            default:
                {
                    sprite.transform.localPosition = new Vector3(0, 38, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
        }
        return;
    }

    private bool OnShareButtonClick_CheckTutorial()
    {
       // True when the tutorial's current target op is Lottery, which makes OnShareButtonClick
       // ignore the click.
       return MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp() ==
           ETutorialOp.Lottery;
    }

}
