/*
 * Drives one hero entry in the recruit list. SetOfficerItemInfo looks the hero up by ID and stores
 * it in currentOfficerID. It then fills the portrait, name and star row, plus either a soul
 * progress bar with a recruit button or a level label with a strengthen button. Every click
 * handler re-reads the hero through currentOfficerID, so SetOfficerItemInfo must run first for
 * clicks to act on a real hero. Recruiting sends an online request and opens the feedback panel at
 * once; when DataManager raises EventRecruitOfficerSuccess, UpdateOfficerItem rebuilds the entry
 * from the refreshed data.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfficerItem : MonoBehaviourBase
{
    public UIButton officerInfoButton;
    public UISprite officerPhoto;
    public UILabel officerNameLabel;
    public UIButton recruitButton;
    public UIButton strengthenButton;
    public UISprite progressBar;
    public UILabel completeRatio;

    public UILabel officerRank;
    public UIGrid starGrid;
    public UISprite solidStarSprite;
    public UISprite hollowStarSprite;

    public UIButton lackSoulBtn;
    /// <summary>
    /// Prop ID of the soul this hero needs for recruiting. ShowLackSoulInfo sets it and
    /// OnLackSoulBtnClick passes it on. It stays -1 until an unrecruited hero is shown with
    /// lackSoulItem assigned.
    /// </summary>
    private int lackSoulID = -1;

    private Vector3 starGridPos;

    public GUIWindow_HeroInfoLvUp heroInfoLvUpManager;
    public GUIWindow_Recruit heroRecruitManager;
    public GUIPropItem lackSoulItem;

    /// <summary>
    /// Hero shown by this entry, -1 until SetOfficerItemInfo finds one. A failed lookup leaves it
    /// unchanged, so handlers keep using the last valid hero.
    /// </summary>
    private int currentOfficerID = -1;

    // Use this for initialization
    void Start()
    {
        if (officerInfoButton != null)
        {
            EventDelegate.Add(officerInfoButton.onClick, OnOfficerInfoButton);
        }
        if (recruitButton != null)
        {
            EventDelegate.Add(recruitButton.onClick, OnRecruitButton);
        }
        if (strengthenButton != null)
        {
            EventDelegate.Add(strengthenButton.onClick, OnStrengthenButton);
        }

        // Every entry subscribes, so one successful recruit makes each entry refresh against its
        // own currentOfficerID.
        DataManager.Instance.EventRecruitOfficerSuccess += UpdateOfficerItem;

        // Sets the recruit window as the info window's panelToReturn. heroInfoLvUpManager is used
        // without a null check here, so it must be assigned in the scene.
        heroInfoLvUpManager.panelToReturn = heroRecruitManager;
    }

    private void OnDestroy()
    {
        if (officerInfoButton != null)
        {
            EventDelegate.Remove(officerInfoButton.onClick, OnOfficerInfoButton);
        }
        if (recruitButton != null)
        {
            EventDelegate.Remove(recruitButton.onClick, OnRecruitButton);
        }
        if (strengthenButton != null)
        {
            EventDelegate.Remove(strengthenButton.onClick, OnStrengthenButton);
        }

        // lackSoulBtn gets its listener in ShowLackSoulInfo rather than Start, so that listener is
        // removed here alongside the others.
        if (lackSoulBtn != null)
        {
            EventDelegate.Remove(lackSoulBtn.onClick, OnLackSoulBtnClick);
        }

        // Without this, the event would keep a reference to this destroyed entry and still call
        // UpdateOfficerItem on the next recruit.
        DataManager.Instance.EventRecruitOfficerSuccess -= UpdateOfficerItem;
    }

    private void OnOfficerInfoButton()
    {
        // If the lookup returns null, the info window is skipped, but the log and tutorial check
        // below still run.
        HeroInfo heroInfo = DataManager.Instance.officerData.GetHeroInfoByID(currentOfficerID);

        if (heroInfo != null)
        {
            // An unrecruited hero is previewed at level 1 instead of heroInfo.Level. A recruited
            // hero uses its real level; both use the hero's star level.
            if (!heroInfo.HasBeenRecruited)
            {
                heroInfoLvUpManager.JustShowInfo(heroInfo.ID, 1, heroInfo.StarLevel);
                if ((heroRecruitManager != null))
                {
                    heroRecruitManager.Hide(EWindowCloseType.Close);
                }
            }
            else
            {
                heroInfoLvUpManager.JustShowInfo(heroInfo.ID, heroInfo.Level, heroInfo.StarLevel);
                if ((heroRecruitManager != null))
                {
                    heroRecruitManager.Hide(EWindowCloseType.Close);
                }
            }

        }
        string temp = string.Format("Kevan: {0}", currentOfficerID);
        WICore.GeneralLog(temp);

        //检测是否进入新手引导
        OnOfficerInfoButton_CheckTutorial();
    }

    //显示所缺魂魄的信息
    private void ShowLackSoulInfo()
    {
        if (lackSoulItem != null)
        {
            HeroInfo heroInfo = DataManager.Instance.officerData.GetHeroInfoByID(currentOfficerID);
            // Maps the soul name from the hero's star data to a numeric prop ID. Both the item
            // icon and OnLackSoulBtnClick use that ID.
            lackSoulID = (int)LogicalTypes.PropNameToPropID(heroInfo.HeroStarData.GetRecruitCostSoulName());
            lackSoulItem.Show(lackSoulID);
        }

        // Runs on each refresh of an unrecruited hero, so a click always uses the most recently
        // stored lackSoulID.
        EventDelegate.Add(lackSoulBtn.onClick, OnLackSoulBtnClick);
    }

    private void OnLackSoulBtnClick()
    {
        if (GUIManager.Instance.GUIPlayerBaseController.PropApproachWnd != null)
        {
            // Sends the soul's prop ID and the same have/need text shown in completeRatio, e.g.
            // "30/50". Does nothing if the prop-source window is not available.
            GUIManager.Instance.GUIPlayerBaseController.PropApproachWnd.ShowPropGainApproachPanel(lackSoulID, completeRatio.text);
        }
    }

    /// <summary>
    /// Handler for EventRecruitOfficerSuccess. It hides both buttons, then SetOfficerItemInfo
    /// re-activates whichever one the hero's new recruited state needs, so a just-recruited hero
    /// ends with only the strengthen button.
    /// </summary>
    public void UpdateOfficerItem()
    {
        if (recruitButton != null)
        {
            recruitButton.gameObject.SetActive(false);
        }
        if (strengthenButton != null)
        {
            strengthenButton.gameObject.SetActive(false);
        }

        SetOfficerItemInfo(currentOfficerID);
    }

    private void OnRecruitButton()
    {
        HeroInfo heroInfo = DataManager.Instance.officerData.GetHeroInfoByID(currentOfficerID);

        if (heroInfo != null)
        {
            string temp1 = string.Format("Kevan: The recruit officer's ID is : {0}", currentOfficerID);
            WICore.GeneralLog(temp1);

            //在线版
            OnlineClient.Instance.OnlineRequest_Home_OneRecruitOfficerInfo(currentOfficerID);

            // The button is disabled, has mask3 hidden and is grayed as soon as the request is
            // sent, before any reply. UpdateOfficerItem resets it when the success event arrives.
            if (recruitButton != null)
            {
                recruitButton.enabled = false;
                recruitButton.transform.Find("mask3").gameObject.SetActive(false);
                SetButtonGrayScale(recruitButton, true);
                // Opens the recruit result panel right after sending the request, not on the
                // success event.
                heroRecruitManager.recruitFeedBack.ShowFeedBackPanel(currentOfficerID);
                OnRecruitButton_CheckTutorial(recruitButton.transform);
            }
        }

        WICore.GeneralLog("Kevan: Recruit the officer!");
    }

    private void OnStrengthenButton()
    {
        HeroInfo heroInfo = DataManager.Instance.officerData.GetHeroInfoByID(currentOfficerID);
        if (heroInfo != null)
        {
            // Opens the info window in strengthen mode for this hero and closes the recruit
            // window. If the lookup fails, only the log below runs.
            heroInfoLvUpManager.ShowStrengthenManager(heroInfo.ID);
            if ((heroRecruitManager != null))
            {
                heroRecruitManager.Hide(EWindowCloseType.Close);
            }
        }

        WICore.GeneralLog("Kevan: Strengthen button clicked!!!");
    }

    public void RepositionStarGrid()
    {
        if (starGrid != null)
        {
            starGrid.Reposition();
        }
    }

    /// <summary>
    /// 设置英雄基本信息，officerID是HeroID。
    /// </summary>
    /// <param name="officerID"></param>
    public void SetOfficerItemInfo(int officerID)
    {
        HeroInfo heroInfo = DataManager.Instance.officerData.GetHeroInfoByID(officerID);
        if (heroInfo != null)
        {
            // The ID is stored only after the lookup succeeds, so an unknown ID leaves the entry
            // showing its previous hero untouched.
            currentOfficerID = officerID;

            LogicalHeroStarData starData = heroInfo.HeroStarData;
            // maxStarLevel sizes the star row in both branches. initialStarLevel and
            // recruitCostSoulNum are used only while the hero is unrecruited.
            int initialStarLevel = starData.GetInitialStarLevel();
            int maxStarLevel = starData.GetMaxStarLevel();
            int recruitCostSoulNum = starData.GetRecruitCostSoulNum();

            if (officerPhoto != null)
            {
                officerPhoto.spriteNameHeight = starData.GetHeroIcon();
            }
            if (officerNameLabel != null)
            {
                officerNameLabel.text = L10NUtil.GetText(starData.GetHeroNameTID());

                // Places the portrait using a per-hero offset table keyed by the hero ID cast to
                // EUnitTypeID.
                AdjustOfficerSpritePosition(officerPhoto, (EUnitTypeID)officerID);
            }

            if (!heroInfo.HasBeenRecruited)
            {
                // Stays 0 when the bag holds none of the needed soul. The recruit button then
                // stays disabled unless the cost is also 0.
                int haveSoulNum = 0;

                List<PropInfo> soulList = DataManager.Instance.GetBagPropInfoList(EPropType.EP_Soul);
                foreach (PropInfo info in soulList)
                {
                    // The needed soul ID is recomputed for each bag entry. If several entries
                    // match, the last one's count is kept rather than summed.
                    int needSoulID = (int)LogicalTypes.PropNameToPropID(heroInfo.HeroStarData.GetRecruitCostSoulName());

                    if (needSoulID == info.propID)
                    {
                        haveSoulNum = info.propCount;
                    }
                }

                if (starGrid != null && solidStarSprite != null)
                {
                    int solidStarCount = initialStarLevel;

                    // Old stars are destroyed first so a refresh does not stack a second row. For
                    // example, initial 2 of max 5 builds 2 solid stars, then 3 hollow ones.
                    GameObjectUtil.DestroyChildren(starGrid.gameObject);

                    for (int i = 0; i < solidStarCount; i++)
                    {
                        NGUITools.AddChild(starGrid.gameObject, solidStarSprite.gameObject);
                    }

                    // If initialStarLevel exceeds maxStarLevel, this count is negative and the
                    // loop adds nothing.
                    int hollowStarCount = maxStarLevel - initialStarLevel;
                    for (int i = 0; i < hollowStarCount; i++)
                    {
                        NGUITools.AddChild(starGrid.gameObject, hollowStarSprite.gameObject);
                    }
                    starGrid.gameObject.SetActive(true);
                    starGrid.Reposition();
                }

                if (recruitButton != null)
                {
                    recruitButton.gameObject.SetActive(true);

                    // Disables and grays the button without enough souls; otherwise restores it.
                    if(haveSoulNum < recruitCostSoulNum)
                    {
                        recruitButton.enabled = false;
                        // mask3 is hidden when the button is disabled and shown when it is
                        // enabled. The recruit button must have a child with that name, or Find
                        // returns null and the next call fails.
                        recruitButton.transform.Find("mask3").gameObject.SetActive(false);
                        SetButtonGrayScale(recruitButton, true);
                    }
                    else
                    {
                        recruitButton.enabled = true;
                        recruitButton.transform.Find("mask3").gameObject.SetActive(true);
                        SetButtonGrayScale(recruitButton, false);
                    }
                }

                //显示所缺魂魄的信息
                ShowLackSoulInfo();

                if (strengthenButton != null)
                {
                    strengthenButton.gameObject.SetActive(false);
                }
                // Skipped when the cost is 0, which avoids dividing by zero and leaves the bar and
                // rank label in their previous state.
                if (progressBar != null && recruitCostSoulNum > 0)
                {
                    // Example: 30 of 50 souls gives 0.6 and the label "30/50". 80 of 50 gives 1.6,
                    // which is clamped to a full bar while the label still reads "80/50".
                    float progress = haveSoulNum / (float)recruitCostSoulNum;

                    //做个安全保障
                    progress = Mathf.Clamp(progress, 0.0f, 1.0f);

                    progressBar.fillAmount = progress;
                    if (completeRatio != null)
                    {
                        completeRatio.text = string.Format("{0}/{1}", haveSoulNum, recruitCostSoulNum);
                    }
                    // Toggles the bar's parent, not the bar, so everything under that parent shows
                    // or hides together. The level label is hidden while progress is shown.
                    progressBar.transform.parent.gameObject.SetActive(true);

                    if (officerRank != null)
                    {
                        officerRank.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Recruited heroes use their current star level; for example, 3 of max 5 gives 3
                // solid and 2 hollow stars.
                int currentStarLevel = heroInfo.StarLevel;
                int heroLevel = heroInfo.Level;

                if (starGrid != null && solidStarSprite != null)
                {
                    int solidStarCount = currentStarLevel;

                    GameObjectUtil.DestroyChildren(starGrid.gameObject);

                    for (int i = 0; i < solidStarCount; i++)
                    {
                        NGUITools.AddChild(starGrid.gameObject, solidStarSprite.gameObject);
                    }

                    int hollowStarCount = maxStarLevel - currentStarLevel;
                    for (int i = 0; i < hollowStarCount; i++)
                    {
                        NGUITools.AddChild(starGrid.gameObject, hollowStarSprite.gameObject);
                    }
                    starGrid.gameObject.SetActive(true);
                    starGrid.Reposition();
                }

                if (recruitButton != null)
                {
                    recruitButton.gameObject.SetActive(false);
                }

                if (strengthenButton != null)
                {
                    strengthenButton.gameObject.SetActive(true);
                }

                if (progressBar != null)
                {
                    // Hiding the progress parent and showing "Lv.N" below switches the footer from
                    // recruit progress to hero level.
                    progressBar.transform.parent.gameObject.SetActive(false);
                }

                if (officerRank != null)
                {
                    officerRank.text = string.Format("Lv.{0}", heroLevel);
                    officerRank.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 设置按钮中的灰度
    /// </summary>
    /// <param name="button"></param>
    /// <param name="grayScale"></param>
    private void SetButtonGrayScale(UIButton button, bool grayScale)
    {
        if (button != null)
        {
            // Passing true includes inactive children, so a hidden mask3 is grayed too and matches
            // the button when it is later shown.
            UISprite[] sprites = button.transform.GetComponentsInChildren<UISprite>(true);

            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null)
                {
                    sprites[i].SetGrayScale(grayScale);
                }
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
        // Eight hero IDs have hand-set local positions for this list entry, and any other ID gets
        // (21, 38). Scale is reset to 1 in every case.
        switch (heroID)
        {
            case EUnitTypeID.GuanYu:
                {
                    sprite.transform.localPosition = new Vector3(-25, 54, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.LiuBei:
                {
                    sprite.transform.localPosition = new Vector3(40, 38, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.ZhangJiao:
                {
                    sprite.transform.localPosition = new Vector3(12, 56, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.SunCe:
                {
                    sprite.transform.localPosition = new Vector3(10, 38, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.SunSX:
                {
                    sprite.transform.localPosition = new Vector3(15, 38, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.ZhouYu:
                {
                    sprite.transform.localPosition = new Vector3(21, 50, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.LuSu:
                {
                    sprite.transform.localPosition = new Vector3(30, 50, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            case EUnitTypeID.ChenGong:
                {
                    sprite.transform.localPosition = new Vector3(10, 45, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
            default:
                {
                    sprite.transform.localPosition = new Vector3(21, 38, 0);
                    sprite.transform.localRotation = new Quaternion(0, 0, 0, 0);
                    sprite.transform.localScale = new Vector3(1, 1, 1);

                    break;
                }
        }
        return;
    }

    //点击英雄招募按钮的时候检测新手引导界面
    private void OnRecruitButton_CheckTutorial(Transform target)
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventHeroRecruitClicked(target);
    }

    //点击英雄信息按钮的时候检测新手引导界面
    private void OnOfficerInfoButton_CheckTutorial()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventOfficerInfoButtonClicked();
    }
}
