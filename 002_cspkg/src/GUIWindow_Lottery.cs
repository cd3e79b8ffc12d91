/*
 * Runs a lottery window with two pools, one paid from the Currency in the player's bag and one
 * paid in diamonds, each offering a single draw that can be free and a paid ten-draw. A draw
 * button checks the free flag or the balance, sends the request through OnlineClient, hides both
 * prize-pool animations, locks the draw buttons and starts a spinning reward animation. The result
 * appears only after both a 3-second wait and DataManager's EventTryLotterySuccess have happened,
 * in either order. Single-draw items are laid out by one coroutine, while ten-draw items are
 * revealed one by one and pause whenever a hero panel opens, resuming from shared index fields
 * when OnRecruitFeedBackClosed is called. Four mode flags record which pool and size are running
 * and steer the result panel, the repeat button and the animation until the confirm button clears
 * them, while tutorial hooks move an indicator and block some buttons during the lottery tutorial
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class GUIWindow_Lottery : GUIWindow
{
    /// <summary>
    /// Daily cap on free currency draws: UpdateCurrencyLotteryArea shows the remaining free draws
    /// as MAX_LOTTERY_TIMES minus the tried count, so 2 tried gives 3/5, and any count of 5 or more
    /// shows no free draw left.
    /// </summary>
    private const int MAX_LOTTERY_TIMES = 5;

    #region Currency Lottery Info
    public UIPanel currencyMainPanel;
    public GameObject currencyPageOneGameObject;
    public UISprite currencyPageOnePropOrHeroSprite;
    public GameObject currencyPageOnePrizePoolAnimation;
    public UILabel currencyPageOneFreeTimeTextLabel;
    public UILabel currencyPageOneFreeHintLabel;
    public GameObject currencyPageOneCostInfo;
    public UIButton currencyCheckButton; // GUILotteryWindowPageOne: open the Currency GUILotteryWindowPageTwo
    public GameObject currencyPageTwoGameObject;
    public UIButton currencySlideDownButton; // GUILotteryWindowPageTwo: close the Currency GUILotteryWindowPageTwo
    public UILabel currencyPageTwoTryOnceFreeInfo;
    public UILabel currencyPageTwoTryOnceCostInfo;
    public UIButton currencyTryOnceButton;
    public UIButton currencyTryTenTimesButton;
    /// <summary>
    /// Created by OnCurrencyCheckButton and played in reverse by OnCurrencySlideDownButton; they
    /// are null until the check button has run once, and isCurrencyPageOneVisible only becomes
    /// false after that handler has stored them.
    /// </summary>
    private TweenPosition currencyPageOneTween;
    private TweenPosition currencyPageTwoTween;
    /// <summary>
    /// Seconds until the next free currency draw, taken as lotteryData's end time minus server
    /// time; refreshed each second by CurrencyWaitForNextLotteryChance while a cooldown runs.
    /// </summary>
    private long currencyWaitTime;
    /// <summary>
    /// Read fresh from lotteryData on every UpdateCurrencyLotteryArea call and compared with
    /// MAX_LOTTERY_TIMES to pick the free, countdown or exhausted state.
    /// </summary>
    private int currencyTriedTimes;
    /// <summary>
    /// True when the next currency single draw costs nothing; set by UpdateCurrencyLotteryArea and
    /// by the countdown reaching zero, and read by OnCurrencyTryOnceButton to send IS_FREE instead
    /// of checking the balance.
    /// </summary>
    private bool isCurrencyLotteryFree;
    /// <summary>
    /// Each draw handler sets one of the four mode flags; they stay set while the result panel is
    /// open so ShowLotteryResult, the repeat button and NextRewardSprite know which pool and size
    /// were used, and OnConfirmLotteryResultButton clears all four.
    /// </summary>
    private bool isCurrencyLotteryOnce;
    private bool isCurrencyLotteryTenTimes;
    /// <summary>
    /// Sprite names cycled by the page-one carousel and by the draw animation; Start takes both
    /// lists from LogicalData.
    /// </summary>
    private List<string> currencyTenTimesPossibleReward;
    /// <summary>
    /// Three points of the page-one carousel path: the sprite is snapped to the bottom point,
    /// tweened to the center, then to the top; Start fills them from the sprite's position in the
    /// scene.
    /// </summary>
    private Vector3 currencyPropOrHeroSpriteBottomPos;
    private Vector3 currencyPropOrHeroSpriteCenterPos;
    private Vector3 currencyPropOrHeroSpriteTopPos;
    #endregion

    #region Diamond Lottery Info
    public UIPanel diamondMainPanel;
    public GameObject diamondPageOneGameObject;
    public UISprite diamondPageOnePropOrHeroSprite;
    public GameObject diamondPageOnePrizePoolAnimation;
    public UILabel diamondPageOneFreeTimeTextLabel;
    public UISprite diamondPageOneEverydayFirstTimeFreeSprite;
    public UILabel diamondPageOneFreeHintLabel;
    public GameObject diamondPageOneCostInfo;
    public UIButton diamondCheckButton; // GUILotteryWindowPageOne: open the Diamond GUILotteryWindowPageTwo
    public GameObject diamondPageTwoGameObject;
    public UIButton diamondSlideDownButton; // GUILotteryWindowPageTwo: close the Diamond GUILotteryWindowPageTwo
    public UILabel diamondPageTwoTryOnceFreeInfo;
    public UILabel diamondPageTwoTryOnceCostInfo;
    public UILabel diamondPageTwoTryOnceFreeHintLabel;
    public UIButton diamondTryOnceButton;
    public UIButton diamondTryTenTimesButton;
    /// <summary>
    /// Same role as the currency page tweens: stored by OnDiamondCheckButton and reversed by
    /// OnDiamondSlideDownButton.
    /// </summary>
    private TweenPosition diamondPageOneTween;
    private TweenPosition diamondPageTwoTween;
    /// <summary>
    /// Seconds until the diamond single draw is free again, refreshed each second by
    /// DiamondWaitForNextLotteryChance.
    /// </summary>
    private long diamondWaitTime;
    /// <summary>
    /// Unlike the currency pool there is no count limit here; the flag depends only on
    /// lotteryData's diamond end time against server time.
    /// </summary>
    private bool isDiamondLotteryFree;
    private bool isDiamondLotteryOnce;
    private bool isDiamondLotteryTenTimes;
    private List<string> diamondTenTimesPossibleReward;
    private Vector3 diamondPropOrHeroSpriteBottomPos;
    private Vector3 diamondPropOrHeroSpriteCenterPos;
    private Vector3 diamondPropOrHeroSpriteTopPos;
    /// <summary>
    /// Overlay shown from BeginToLottery until ShowLotteryResult; while it is active in the
    /// hierarchy each NextRewardSprite tick plays the process sound.
    /// </summary>
    public GameObject lotteryProcessPanel;
    public UISprite rewardSprite;
    /// <summary>
    /// Shown by NextRewardSprite during currency draws and hidden during any other draw.
    /// </summary>
    public UISprite rewardHeroSoulSprite;
    public FMODAsset lotteryProcessAsset;
    /// <summary>
    /// Draw-animation path for rewardSprite: Start sets the bottom and top points 80 units below
    /// and above the sprite's scene position.
    /// </summary>
    private Vector3 rewardSpriteBottomPos;
    private Vector3 rewardSpriteCenterPos;
    private Vector3 rewardSpriteTopPos;
    /// <summary>
    /// Created in Start from lotteryProcessAsset and released in OnDestroy; null when its asset is
    /// unassigned, in which case PlayOneSound does nothing with it.
    /// </summary>
    public FMOD.Studio.EventInstance lotteryProcessEventInstance;
    #endregion

    #region Lottery Result Panel Info
    public GameObject lotteryResultPanel;
    public GameObject onePropContainerGameObject;
    public GameObject tenPropsPanelGameObject;
    public UIGrid propsGrid;
    public GameObject propItemPrefab;
    public UIButton tryLotteryOnceMoreButton;
    public UISprite tryLotteryOnceMoreCostTypeSprite;
    public UILabel tryLotteryOnceMoreCostInfoLabel;
    public UIButton confirmLotteryResultButton;
    public UILabel presentPropsInfo;
    public RecruitFeedback recruitFeedBack;
    public FMODAsset lotteryResultAsset;
    /// <summary>
    /// Plays once per revealed result item, from the single-draw and ten-draw coroutines.
    /// </summary>
    private FMOD.Studio.EventInstance lotteryResultEventInstance;
    /// <summary>
    /// Handshake between the timed wait and the server reply: each side sets its own flag and calls
    /// ShowLotteryResult only if the other has already finished, and hasShownLotteryResult keeps
    /// the result from being shown twice.
    /// </summary>
    private bool hasWaitedLotteryResultForEnoughTime;
    private bool hasGotLotteryResultFromServer;
    private bool hasShownLotteryResult;
    /// <summary>
    /// Progress through a ten-draw result kept in fields, so ShowLotteryTenTimesResult can be
    /// restarted after a hero panel closes and continue where it stopped; ShowLotteryResult resets
    /// all three to 0.
    /// </summary>
    private int propIndex;
    private int heroIndex;
    private int randomNumListIndex;
    /// <summary>
    /// Sorted, distinct prop positions after which each ten-draw hero is inserted; built only when
    /// the result contains heroes.
    /// </summary>
    private List<int> randomPositionList;
    /// <summary>
    /// Set by ShowWinOneHeroPanel and cleared by OnRecruitFeedBackClosed; while true, the ten-draw
    /// coroutine leaves the result-panel buttons hidden.
    /// </summary>
    private bool isShowingHeroPanel;
    #endregion

    #region Global Info
    /// <summary>
    /// Current positions in the two carousel name lists; the diamond carousel starts at entry 2
    /// while Start has already shown entry 1, and the currency carousel starts at 0 after Start
    /// showed entry 0.
    /// </summary>
    private int currencySpriteIndex;
    /// <summary>
    /// Latest carousel tweens; only currencyTP carries an onFinished handler, and that handler
    /// moves both carousels on to the top.
    /// </summary>
    private TweenPosition currencyTP;
    private TweenAlpha currencyTA;
    private TweenAlpha diamondTA;
    /// <summary>
    /// False while that pool's page two is open; OnDisable reads these to slide open pages back
    /// down.
    /// </summary>
    private bool isCurrencyPageOneVisible = true;
    private bool isDiamondPageOneVisible = true;
    private int diamondSpriteIndex = 2;
    /// <summary>
    /// Shared index into whichever name list NextRewardSprite is currently using, plus the latest
    /// draw-animation tweens.
    /// </summary>
    private int rewardSpriteIndex;
    private TweenPosition rewardTP;
    private TweenAlpha rewardTA;
    /// <summary>
    /// Set when the diamond single draw succeeds during the tutorial step;
    /// OnWindowClosed_CheckTutorial uses it to choose between confirming the step and pointing back
    /// at the lottery button.
    /// </summary>
    private bool tryOnceClicked;
    #endregion

    /// <summary>
    /// Logs a warning for each unassigned inspector reference and carries on; the code after the
    /// checks dereferences several of these fields directly.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // The two sound instances are created once per window here and released in OnDestroy.
        GetEventInstances();

        // check the Currency-Related
        if (currencyMainPanel == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyMainPanel has not been related to a GameObject");
        }
        if (currencyPageOneGameObject == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyPageOneGameObject has not been related to a GameObject");
        }
        if (currencyPageOnePropOrHeroSprite == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyPageOnePropOrHeroSprite has not been related to a GameObject");
        }
        if (currencyPageOneFreeTimeTextLabel == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyPageOneFreeTimeTextLabel has not been related to a GameObject");
        }
        if (currencyPageOneFreeHintLabel == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyPageOneFreeHintLabel has not been related to a GameObject");
        }
        if (currencyPageOneCostInfo == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyPageOneCostInfo has not been related to a GameObject");
        }
        if (currencyCheckButton == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyCheckButton has not been related to a GameObject");
        }
        if (currencyPageTwoGameObject == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyPageTwoGameObject has not been related to a GameObject");
        }
        if (currencySlideDownButton == null)
        {
            WICore.GeneralWarning("Ixtalia---currencySlideDownButton has not been related to a GameObject");
        }
        if (currencyPageTwoTryOnceFreeInfo == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyPageTwoTryOnceFreeInfo has not been related to a GameObject");
        }
        if (currencyPageTwoTryOnceCostInfo == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyPageTwoTryOnceCostInfo has not been related to a GameObject");
        }
        if (currencyTryOnceButton == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyTryOnceButton has not been related to a GameObject");
        }
        if (currencyTryTenTimesButton == null)
        {
            WICore.GeneralWarning("Ixtalia---currencyTryTenTimesButton has not been related to a GameObject");
        }

        // check the Diamond-Related
        if (diamondMainPanel == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondMainPanel has not been related to a GameObject");
        }
        if (diamondPageOneGameObject == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageOneGameObject has not been related to a GameObject");
        }
        if (diamondPageOnePropOrHeroSprite == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageOnePropOrHeroSprite has not been related to a GameObject");
        }
        if (diamondPageOneFreeTimeTextLabel == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageOneFreeTimeTextLabel has not been related to a GameObject");
        }
        if (diamondPageOneEverydayFirstTimeFreeSprite == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageOneEverydayFirstTimeFreeSprite has not been related to a GameObject");
        }
        if (diamondPageOneFreeHintLabel == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageOneFreeHintLabel has not been related to a GameObject");
        }
        if (diamondPageOneCostInfo == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageOneCostInfo has not been related to a GameObject");
        }
        if (diamondCheckButton == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondCheckButton has not been related to a GameObject");
        }
        if (diamondPageTwoGameObject == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageTwoGameObject has not been related to a GameObject");
        }
        if (diamondSlideDownButton == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondSlideDownButton has not been related to a GameObject");
        }
        if (diamondPageTwoTryOnceFreeInfo == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageTwoTryOnceFreeInfo has not been related to a GameObject");
        }
        if (diamondPageTwoTryOnceCostInfo == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondPageTwoTryOnceCostInfo has not been related to a GameObject");
        }
        if (diamondTryOnceButton == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondTryOnceButton has not been related to a GameObject");
        }
        if (diamondTryTenTimesButton == null)
        {
            WICore.GeneralWarning("Ixtalia---diamondTryTenTimesButton has not been related to a GameObject");
        }

        // check the LotteryResultPanel-Related
        if (lotteryResultPanel == null)
        {
            WICore.GeneralWarning("Ixtalia---lotteryResultPanel has not been related to a GameObject");
        }
        if (onePropContainerGameObject == null)
        {
            WICore.GeneralWarning("Ixtalia---onePropContainerGameObject has not been related to a GameObject");
        }
        if (tenPropsPanelGameObject == null)
        {
            WICore.GeneralWarning("Ixtalia---tenPropsPanelGameObject has not been related to a GameObject");
        }
        if (propsGrid == null)
        {
            WICore.GeneralWarning("Ixtalia---propsGrid has not been related to a GameObject");
        }
        if (propItemPrefab == null)
        {
            WICore.GeneralWarning("Ixtalia---propItemPrefab has not been related to a GameObject");
        }
        if (tryLotteryOnceMoreButton == null)
        {
            WICore.GeneralWarning("Ixtalia---tryLotteryOnceMoreButton has not been related to a GameObject");
        }
        if (confirmLotteryResultButton == null)
        {
            WICore.GeneralWarning("Ixtalia---confirmLotteryResultButton has not been related to a GameObject");
        }
        if (presentPropsInfo == null)
        {
            WICore.GeneralWarning("Ixtalia---presentPropsInfo has not been related to a GameObject");
        }
        if (recruitFeedBack == null)
        {
            WICore.GeneralWarning("Ixtalia---recruitFeedBack has not been related to a GameObject");
        }

        // Indexing [0] and [1] below requires the currency list to hold at least one name and the
        // diamond list at least two.
        currencyTenTimesPossibleReward = LogicalData.GlobalCurrencyTenTimesLotteryDatabase;
        diamondTenTimesPossibleReward = LogicalData.GlobalDiamondTenTimesLotteryDatabase;
        currencyPageOnePropOrHeroSprite.spriteNameWidth = currencyTenTimesPossibleReward[0];
        diamondPageOnePropOrHeroSprite.spriteNameWidth = diamondTenTimesPossibleReward[1];
        #region Initialize Global UI
        // Fills both pools' free or cost labels and flags, and starts any countdown, before a draw
        // button can be pressed.
        UpdateCurrencyLotteryArea();
        UpdateDiamondLotteryArea();
        // this is a little hacky, to me ~_~
        // in the future, you may need to use BeginPosition & EndPosition of a GameObject to do this
        currencyPropOrHeroSpriteBottomPos = new Vector3(currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.x,
            currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.y - 55f,
            currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.z);
        // The sprite's scene y is the center; the bottom point is 55 units below it and the top 35
        // above, so a center at y 100 gives 45 and 135; this relies on the sprite not having been
        // moved by a carousel tween yet.
        currencyPropOrHeroSpriteCenterPos = new Vector3(currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.x,
            currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.y,
            currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.z);
        currencyPropOrHeroSpriteTopPos = new Vector3(currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.x,
            currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.y + 35f,
            currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition.z);

        diamondPropOrHeroSpriteBottomPos = new Vector3(diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.x,
            diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.y - 55f,
            diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.z);
        diamondPropOrHeroSpriteCenterPos = new Vector3(diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.x,
            diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.y,
            diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.z);
        diamondPropOrHeroSpriteTopPos = new Vector3(diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.x,
            diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.y + 35f,
            diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition.z);

        // The draw animation uses a symmetric path, 80 units below and above the reward sprite's
        // scene position.
        rewardSpriteBottomPos = new Vector3(rewardSprite.gameObject.transform.localPosition.x,
            rewardSprite.gameObject.transform.localPosition.y - 80f,
            rewardSprite.gameObject.transform.localPosition.z);
        rewardSpriteCenterPos = new Vector3(rewardSprite.gameObject.transform.localPosition.x,
            rewardSprite.gameObject.transform.localPosition.y,
            rewardSprite.gameObject.transform.localPosition.z);
        rewardSpriteTopPos = new Vector3(rewardSprite.gameObject.transform.localPosition.x,
            rewardSprite.gameObject.transform.localPosition.y + 80f,
            rewardSprite.gameObject.transform.localPosition.z);
        #endregion
    }

    /// <summary>
    /// Releasing here stops any sound still playing at once, without a fade.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ReleaseEventInstances();
    }

    /// <summary>
    /// On each showing, both pools go back to page one with their prize-pool animations running,
    /// the result panel is hidden and the labels are recomputed from current lotteryData.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        currencyPageOneGameObject.SetActive(true);
        currencyPageOnePrizePoolAnimation.SetActive(true);
        diamondPageOneGameObject.SetActive(true);
        diamondPageOnePrizePoolAnimation.SetActive(true);
        UpdateCurrencyLotteryArea();
        UpdateDiamondLotteryArea();
        lotteryResultPanel.SetActive(false);

        // The IsInvoking check keeps a second one-second carousel timer from being stacked on a
        // running one; OnDisable cancels it.
        if (!IsInvoking("NextPropOrHeroSprite"))
        {
            InvokeRepeating("NextPropOrHeroSprite", 0f, 1f);
        }
    }

    /// <summary>
    /// Slides any open page two back down through its slide-down handler, which also recomputes
    /// that pool's labels; during the lottery tutorial step OnDiamondSlideDownButton returns first,
    /// so the diamond page two stays open then.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        if (!isCurrencyPageOneVisible)
        {
            OnCurrencySlideDownButton();
        }
        if (!isDiamondPageOneVisible)
        {
            OnDiamondSlideDownButton();
        }

        if (IsInvoking("NextPropOrHeroSprite"))
        {
            CancelInvoke("NextPropOrHeroSprite");
        }
    }

    private void GetEventInstances()
    {
        lotteryProcessEventInstance = GetEventInstance(lotteryProcessAsset);
        lotteryResultEventInstance = GetEventInstance(lotteryResultAsset);
    }

    private void ReleaseEventInstances()
    {
        ReleaseEventInstance(lotteryProcessEventInstance);
        ReleaseEventInstance(lotteryResultEventInstance);
    }

    /// <summary>
    /// Returns null when no asset is assigned, which both PlayOneSound and ReleaseEventInstance
    /// accept.
    /// </summary>
    private FMOD.Studio.EventInstance GetEventInstance(FMODAsset asset)
    {
        if (asset != null)
        {
            return FMOD_StudioSystem.instance.GetEvent(asset.id);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Does nothing for a null instance or when FMOD_StudioSystem.IsValid() is false; otherwise
    /// stops without fade-out and then releases, passing each FMOD result through ERRCHECK.
    /// </summary>
    private void ReleaseEventInstance(FMOD.Studio.EventInstance eventInstance)
    {
        if (eventInstance != null && FMOD_StudioSystem.IsValid())
        {
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.release());
            eventInstance = null;
        }
    }

    /// <summary>
    /// Places the instance at the given world position, sets its volume and starts it; each sound
    /// keeps a single instance that is started again on every call.
    /// </summary>
    private void PlayOneSound(FMOD.Studio.EventInstance eventInstance, Vector3 position, float volume)
    {
        if (eventInstance != null)
        {
            FMOD.Studio._3D_ATTRIBUTES _3dAttributes = 
                FMOD.Studio.UnityUtil.to3DAttributes(position);
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.set3DAttributes(_3dAttributes));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.setVolume(volume));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.start());
        }
    }

    /// <summary>
    /// After the base show, points the tutorial indicator at the diamond check button when the
    /// lottery tutorial step is current.
    /// </summary>
    public override void Show(GameObject target, EGUIWindowPriority priority = EGUIWindowPriority.Normal,
        EGUIWindowShowMode mode = EGUIWindowShowMode.Exclusive)
    {
        base.Show(target, priority, mode);
        Show_CheckTutorial();
    }

    protected override void OnWindowClosed(EWindowCloseType closeType)
    {
        base.OnWindowClosed(closeType);
        OnWindowClosed_CheckTutorial();
    }

    /// <summary>
    /// Blocked during the lottery tutorial step. Otherwise page one is tweened to (-45, 475, 0) and
    /// page two to (-45, 0, 0), both over 0.3 s, and the tweens are stored so the slide-down
    /// handler can play them back.
    /// </summary>
    private void OnCurrencyCheckButton()
    {
        if(OnCurrencyCheckButton_CheckTutorial())
        {
            return;
        }
        //Page One
        currencyPageOneTween = TweenPosition.Begin(currencyPageOneGameObject, 0.3f, new Vector3(-45, 475, 0));
        // play forward (FROM the starting point TO ending point)
        currencyPageOneTween.PlayForward();
        currencyPageOneGameObject.SetActive(false);
        currencyPageOnePrizePoolAnimation.SetActive(false);

        // Page Two
        currencyPageTwoGameObject.SetActive(true);
        currencyPageTwoTween = TweenPosition.Begin(currencyPageTwoGameObject, 0.3f, new Vector3(-45, 0, 0));
        currencyPageTwoTween.PlayForward();

        // Marks page two as open so OnDisable will close it.
        isCurrencyPageOneVisible = false;

        // Re-run so page two's free and cost labels, which this update also fills, match current
        // data.
        UpdateCurrencyLotteryArea();

        // Runs every Update method found on components under the panel, with no error when there
        // are none, then refreshes the panel after the pages were toggled.
        currencyMainPanel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
        currencyMainPanel.Refresh();
    }

    /// <summary>
    /// Plays back the tweens stored by OnCurrencyCheckButton; this button sits on page two, which
    /// that handler activates, and OnDisable calls this only while isCurrencyPageOneVisible is
    /// false.
    /// </summary>
    private void OnCurrencySlideDownButton()
    {
        currencyPageOneTween.PlayReverse();
        currencyPageOneGameObject.SetActive(true);
        currencyPageOnePrizePoolAnimation.SetActive(true);

        currencyPageTwoTween.PlayReverse();
        currencyPageTwoGameObject.SetActive(false);

        isCurrencyPageOneVisible = true;

        UpdateCurrencyLotteryArea();

        currencyMainPanel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
        currencyMainPanel.Refresh();
    }

    /// <summary>
    /// Free draws skip the balance check; paid ones compare the bag's Currency with
    /// CURRENCY_TRY_ONCE_COST. The request goes out before the local animation starts, and no
    /// balance is changed here. When funds are short, a message box offers recharge, with its
    /// &lt;num&gt; placeholder filled by 10, and no draw starts.
    /// </summary>
    private void OnCurrencyTryOnceButton()
    {
        bool hasSufficientCurrency = false;
        if (isCurrencyLotteryFree)
        {
            hasSufficientCurrency = true;
            OnlineClient.Instance.OnlineRequest_Home_GetLotteryResult(LotteryDataStorage.IS_FREE,
                LotteryDataStorage.TRY_ONCE, LotteryDataStorage.CURRENCY_LOTTERY);
        }
        else
        {
            if (DataManager.Instance.PlayerBagData.Currency >= LotteryDataStorage.CURRENCY_TRY_ONCE_COST)
            {
                hasSufficientCurrency = true;
                OnlineClient.Instance.OnlineRequest_Home_GetLotteryResult(LotteryDataStorage.NOT_FREE,
                    LotteryDataStorage.TRY_ONCE, LotteryDataStorage.CURRENCY_LOTTERY);
            }
            else
            {
                hasSufficientCurrency = false;
                string btnOKText = L10NUtil.GetText("TID_RECHARGE");
                int n = 10;
                string msg = L10NUtil.GetText("TID_INSUFFICENT_CURRENCY").Replace("<num>", n.ToString());
                GUIManager.Instance.GUICommonController.ShowMessageBox(
                        msg,
                        OnRechargeCurrencyRequest,
                        btnOKText,
                        MessageBoxButtonsType.OKCancel,
                        true);
            }
        }

        // Common start of a draw: stop both prize-pool animations, record the mode, lock the four
        // draw buttons and start the timed animation; OnConfirmLotteryResultButton undoes each of
        // these.
        if (hasSufficientCurrency)
        {
            currencyPageOnePrizePoolAnimation.SetActive(false);
            diamondPageOnePrizePoolAnimation.SetActive(false);
            isCurrencyLotteryOnce = true;
            SetLotteryButtonsState(false);
            BeginToLottery();
        }
    }

    /// <summary>
    /// Ten-draws are never free here: only the balance against CURRENCY_TRY_TEN_TIMES_COST decides,
    /// and a short balance gives the same recharge prompt as the single draw.
    /// </summary>
    private void OnCurrencyTryTenTimesButton()
    {
        bool hasSufficientCurrency = false;

        if (DataManager.Instance.PlayerBagData.Currency >= LotteryDataStorage.CURRENCY_TRY_TEN_TIMES_COST)
        {
            hasSufficientCurrency = true;
            OnlineClient.Instance.OnlineRequest_Home_GetLotteryResult(LotteryDataStorage.NOT_FREE,
                LotteryDataStorage.TRY_TEN_TIMES, LotteryDataStorage.CURRENCY_LOTTERY);
        }
        else
        {
            hasSufficientCurrency = false;
            string btnOKText = L10NUtil.GetText("TID_RECHARGE");
            int n = 10;
            string msg = L10NUtil.GetText("TID_INSUFFICENT_CURRENCY").Replace("<num>", n.ToString());
            GUIManager.Instance.GUICommonController.ShowMessageBox(
                        msg,
                        OnRechargeCurrencyRequest,
                        btnOKText,
                        MessageBoxButtonsType.OKCancel,
                        true);
        }

        if (hasSufficientCurrency)
        {
            currencyPageOnePrizePoolAnimation.SetActive(false);
            diamondPageOnePrizePoolAnimation.SetActive(false);
            isCurrencyLotteryTenTimes = true;
            SetLotteryButtonsState(false);
            BeginToLottery();
        }
    }

    /// <summary>
    /// Same slide as the currency check but not blocked by the tutorial; afterwards the tutorial
    /// indicator moves on to the diamond single-draw button.
    /// </summary>
    private void OnDiamondCheckButton()
    {
        diamondPageOneTween = TweenPosition.Begin(diamondPageOneGameObject, 0.3f, new Vector3(-45, 475, 0));
        diamondPageOneTween.PlayForward();
        diamondPageOneGameObject.SetActive(false);
        diamondPageOnePrizePoolAnimation.SetActive(false);

        // Page Two
        diamondPageTwoGameObject.SetActive(true);
        diamondPageTwoTween = TweenPosition.Begin(diamondPageTwoGameObject, 0.3f, new Vector3(-45, 0, 0));
        diamondPageTwoTween.PlayForward();

        isDiamondPageOneVisible = false;

        UpdateDiamondLotteryArea();

        diamondMainPanel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
        diamondMainPanel.Refresh();
        OnDiamondCheckButton_CheckTutorial();
    }

    /// <summary>
    /// Blocked during the lottery tutorial step, which keeps page two open while the tutorial
    /// guides the single draw.
    /// </summary>
    private void OnDiamondSlideDownButton()
    {
        if(OnDiamondSlideDownButton_CheckTutorial())
        {
            return;
        }
        diamondPageOneTween.PlayReverse();
        diamondPageOneGameObject.SetActive(true);
        diamondPageOnePrizePoolAnimation.SetActive(true);

        diamondPageTwoTween.PlayReverse();
        diamondPageTwoGameObject.SetActive(false);

        isDiamondPageOneVisible = true;

        UpdateDiamondLotteryArea();

        diamondMainPanel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
        diamondMainPanel.Refresh();
    }

    /// <summary>
    /// The diamond balance comes from resourceData instead of the bag. The tutorial hook runs only
    /// after a draw has actually started, and it sets tryOnceClicked during the tutorial step.
    /// </summary>
    private void OnDiamondTryOnceButton()
    {
        bool hasSufficientDiamond = false;
        if (isDiamondLotteryFree)
        {
            hasSufficientDiamond = true;
            OnlineClient.Instance.OnlineRequest_Home_GetLotteryResult(LotteryDataStorage.IS_FREE,
                LotteryDataStorage.TRY_ONCE, LotteryDataStorage.DIAMOND_LOTTERY);
        }
        else
        {
            if (DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Diamond) >= LotteryDataStorage.DIAMOND_TRY_ONCE_COST)
            {
                hasSufficientDiamond = true;
                OnlineClient.Instance.OnlineRequest_Home_GetLotteryResult(LotteryDataStorage.NOT_FREE,
                    LotteryDataStorage.TRY_ONCE, LotteryDataStorage.DIAMOND_LOTTERY);
            }
            else
            {
                hasSufficientDiamond = false;
                string btnOKText = L10NUtil.GetText("TID_RECHARGE");
                var msg = L10NUtil.GetText("TID_INSUFFICENT_DIAMOD");
                GUIManager.Instance.GUICommonController.ShowMessageBox(
                        msg,
                        OnRechargeDiamondRequest,
                        btnOKText,
                        MessageBoxButtonsType.OKCancel,
                        true);
            }
        }

        if (hasSufficientDiamond)
        {
            currencyPageOnePrizePoolAnimation.SetActive(false);
            diamondPageOnePrizePoolAnimation.SetActive(false);
            isDiamondLotteryOnce = true;
            SetLotteryButtonsState(false);
            BeginToLottery();

            OnDiamondTryOnceButton_CheckTutorial();
        }
    }

    /// <summary>
    /// Blocked during the lottery tutorial step; otherwise a paid ten-draw checked against
    /// DIAMOND_TRY_TEN_TIMES_COST, with a recharge prompt when diamonds are short.
    /// </summary>
    private void OnDiamondTryTenTimesButton()
    {
        if(OnDiamondTryTenTimesButton_CheckTutorial())
        {
            return;
        }
        bool hasSufficientDiamond = false;

        if (DataManager.Instance.resourceData.GetResourceCount((int)EResourceType.Diamond) >= LotteryDataStorage.DIAMOND_TRY_TEN_TIMES_COST)
        {
            hasSufficientDiamond = true;
            OnlineClient.Instance.OnlineRequest_Home_GetLotteryResult(LotteryDataStorage.NOT_FREE,
                LotteryDataStorage.TRY_TEN_TIMES, LotteryDataStorage.DIAMOND_LOTTERY);
        }
        else
        {
            hasSufficientDiamond = false;
            string btnOKText = L10NUtil.GetText("TID_RECHARGE");
            var msg = L10NUtil.GetText("TID_INSUFFICENT_DIAMOD");
            GUIManager.Instance.GUICommonController.ShowMessageBox(
                    msg,
                    OnRechargeDiamondRequest,
                    btnOKText,
                    MessageBoxButtonsType.OKCancel,
                    true);
        }

        if (hasSufficientDiamond)
        {
            currencyPageOnePrizePoolAnimation.SetActive(false);
            diamondPageOnePrizePoolAnimation.SetActive(false);
            isDiamondLotteryTenTimes = true;
            SetLotteryButtonsState(false);
            BeginToLottery();
        }
    }

    /// <summary>
    /// Repeats the mode that produced the shown result; blocked during the tutorial step. The ifs
    /// are not chained, but after the first match the other three flags are cleared, so only one
    /// handler runs, and that handler sets its own flag again when the draw starts. The result
    /// panel is hidden even when the handler stops for lack of funds.
    /// </summary>
    private void OnTryLotteryOnceMoreButton()
    {
        if(OnTryLotteryOnceMoreButton_CheckTutoral())
        {
            return;
        }
        if (isCurrencyLotteryOnce)
        {
            OnCurrencyTryOnceButton();
            isCurrencyLotteryTenTimes = false;
            isDiamondLotteryOnce = false;
            isDiamondLotteryTenTimes = false;
        }
        if (isCurrencyLotteryTenTimes)
        {
            OnCurrencyTryTenTimesButton();
            isCurrencyLotteryOnce = false;
            isDiamondLotteryOnce = false;
            isDiamondLotteryTenTimes = false;
        }
        if (isDiamondLotteryOnce)
        {
            OnDiamondTryOnceButton();
            isCurrencyLotteryOnce = false;
            isCurrencyLotteryTenTimes = false;
            isDiamondLotteryTenTimes = false;
        }
        if (isDiamondLotteryTenTimes)
        {
            OnDiamondTryTenTimesButton();
            isCurrencyLotteryOnce = false;
            isCurrencyLotteryTenTimes = false;
            isDiamondLotteryOnce = false;
        }

        lotteryResultPanel.SetActive(false);
    }

    /// <summary>
    /// Toggles the UIButton components of the four draw buttons and leaves their objects visible,
    /// whereas SetLotteryResultPanelButtonsState hides or shows whole objects.
    /// </summary>
    private void SetLotteryButtonsState(bool isEnable)
    {
        currencyTryOnceButton.enabled = isEnable;
        currencyTryTenTimesButton.enabled = isEnable;
        diamondTryOnceButton.enabled = isEnable;
        diamondTryTenTimesButton.enabled = isEnable;
    }

    private void SetLotteryResultPanelButtonsState(bool isEnable)
    {
        tryLotteryOnceMoreButton.gameObject.SetActive(isEnable);
        confirmLotteryResultButton.gameObject.SetActive(isEnable);
    }

    /// <summary>
    /// Ends a draw session: hides the result, clears all four mode flags, restarts the prize-pool
    /// animations, recomputes both pools' labels and unlocks the draw buttons before the tutorial
    /// is told.
    /// </summary>
    private void OnConfirmLotteryResultButton()
    {
        lotteryResultPanel.SetActive(false);
        isCurrencyLotteryOnce = false;
        isCurrencyLotteryTenTimes = false;
        isDiamondLotteryOnce = false;
        isDiamondLotteryTenTimes = false;
        currencyPageOnePrizePoolAnimation.SetActive(true);
        diamondPageOnePrizePoolAnimation.SetActive(true);
        UpdateCurrencyLotteryArea();
        UpdateDiamondLotteryArea();
        SetLotteryButtonsState(true);

        OnConfirmLotteryResultButton_CheckTutorial();
    }

    /// <summary>
    /// Binds the ten buttons and subscribes GetLotteryResultFromServer to EventTryLotterySuccess,
    /// which is the path by which a server reply reaches this window.
    /// </summary>
    protected override void RegisterDelegates()
    {
        base.RegisterDelegates();
        EventDelegate.Add(currencyCheckButton.onClick, OnCurrencyCheckButton);
        EventDelegate.Add(currencySlideDownButton.onClick, OnCurrencySlideDownButton);
        EventDelegate.Add(currencyTryOnceButton.onClick, OnCurrencyTryOnceButton);
        EventDelegate.Add(currencyTryTenTimesButton.onClick, OnCurrencyTryTenTimesButton);
        EventDelegate.Add(diamondCheckButton.onClick, OnDiamondCheckButton);
        EventDelegate.Add(diamondSlideDownButton.onClick, OnDiamondSlideDownButton);
        EventDelegate.Add(diamondTryOnceButton.onClick, OnDiamondTryOnceButton);
        EventDelegate.Add(diamondTryTenTimesButton.onClick, OnDiamondTryTenTimesButton);
        EventDelegate.Add(tryLotteryOnceMoreButton.onClick, OnTryLotteryOnceMoreButton);
        EventDelegate.Add(confirmLotteryResultButton.onClick, OnConfirmLotteryResultButton);
        DataManager.Instance.EventTryLotterySuccess += GetLotteryResultFromServer;
    }

    /// <summary>
    /// Removes the handlers and the server subscription that RegisterDelegates added.
    /// </summary>
    protected override void UnRegisterDelegates()
    {
        base.UnRegisterDelegates();
        EventDelegate.Remove(currencyCheckButton.onClick, OnCurrencyCheckButton);
        EventDelegate.Remove(currencyTryOnceButton.onClick, OnCurrencyTryOnceButton);
        EventDelegate.Remove(currencyTryTenTimesButton.onClick, OnCurrencyTryTenTimesButton);
        EventDelegate.Remove(diamondCheckButton.onClick, OnDiamondCheckButton);
        EventDelegate.Remove(diamondTryOnceButton.onClick, OnDiamondTryOnceButton);
        EventDelegate.Remove(diamondTryTenTimesButton.onClick, OnDiamondTryTenTimesButton);
        EventDelegate.Remove(tryLotteryOnceMoreButton.onClick, OnTryLotteryOnceMoreButton);
        EventDelegate.Remove(confirmLotteryResultButton.onClick, OnConfirmLotteryResultButton);
        DataManager.Instance.EventTryLotterySuccess -= GetLotteryResultFromServer;
    }

    /// <summary>
    /// Runs once per second via InvokeRepeating from UpdateCurrencyLotteryArea. When the wait is
    /// zero or less, the draw becomes free, the area is redrawn and the repeat is cancelled.
    /// Otherwise the seconds are split into parts: 3725 s gives 3725 / 3600 = 1 h, 125 / 60 = 2 min
    /// and 3725 % 60 = 5 s, shown as 01:02:05.
    /// </summary>
    private void CurrencyWaitForNextLotteryChance()
    {
        long currentTime = OnlineClient.Instance.GetServerTime();
        currencyWaitTime = (long)DataManager.Instance.lotteryData.currencyLotteryEndTime - currentTime;
        if (currencyWaitTime <= 0L)
        {
            isCurrencyLotteryFree = true;
            UpdateCurrencyLotteryArea();
            CancelInvoke("CurrencyWaitForNextLotteryChance");
            return;
        }
        long hourLeft = currencyWaitTime / 3600L;
        long minuteLeft = currencyWaitTime % 3600L / 60L;
        long secondLeft = currencyWaitTime % 60L;
        // The localized text has its <time> placeholder removed and the formatted time is put in
        // front, separated by a tab; the same text goes to both pages.
        string displayText = string.Format("{0:D2}:{1:D2}:{2:D2}\t" + L10NUtil.GetText("TID_TIME_LATER_FREE").Replace("<time>", string.Empty),
            hourLeft, minuteLeft, secondLeft);
        currencyPageOneFreeTimeTextLabel.text = displayText;
        currencyPageTwoTryOnceFreeInfo.text = displayText;
    }

    /// <summary>
    /// Diamond counterpart of the currency countdown; when the end time passes it sets the free
    /// flag, redraws the diamond area and cancels its own repeat.
    /// </summary>
    private void DiamondWaitForNextLotteryChance()
    {
        long currentTime = OnlineClient.Instance.GetServerTime();
        diamondWaitTime = (long)DataManager.Instance.lotteryData.diamondLotteryEndTime - currentTime;
        if (diamondWaitTime <= 0L)
        {
            isDiamondLotteryFree = true;
            UpdateDiamondLotteryArea();
            CancelInvoke("DiamondWaitForNextLotteryChance");
            return;
        }
        long hourLeft = diamondWaitTime / 3600L;
        long minuteLeft = diamondWaitTime % 3600L / 60L;
        long secondLeft = diamondWaitTime % 60L;
        string displayText = string.Format("{0:D2}:{1:D2}:{2:D2}\t" + L10NUtil.GetText("TID_TIME_LATER_FREE").Replace("<time>", string.Empty),
            hourLeft, minuteLeft, secondLeft);
        diamondPageOneFreeTimeTextLabel.text = displayText;
        diamondPageTwoTryOnceFreeInfo.text = displayText;
    }

    /// <summary>
    /// Picks one of three states from the draw count: with none tried, 5/5 free is shown; with 1 to
    /// 4 tried the draw is free once server time reaches the end time minus one second, otherwise a
    /// countdown starts and the cost shows; any other count shows the no-free-chance text with the
    /// cost.
    /// </summary>
    private void UpdateCurrencyLotteryArea()
    {
        currencyTriedTimes = DataManager.Instance.lotteryData.currencyLotteryTimes;
        if (currencyTriedTimes == 0)
        {
            string leftFreeTimes = string.Format(L10NUtil.GetText("TID_FREE_TIMES") + " : {0}/{1}",
                MAX_LOTTERY_TIMES, MAX_LOTTERY_TIMES);
            currencyPageOneFreeTimeTextLabel.text = leftFreeTimes;
            currencyPageOneFreeHintLabel.gameObject.SetActive(true);
            // The cost block is switched through its parent, so the whole parent object appears or
            // disappears with it.
            currencyPageOneCostInfo.transform.parent.gameObject.SetActive(false);
            currencyPageTwoTryOnceFreeInfo.text = leftFreeTimes;
            currencyPageTwoTryOnceCostInfo.text = L10NUtil.GetText("TID_FREE");
            isCurrencyLotteryFree = true;
        }
        else if (currencyTriedTimes > 0 && currencyTriedTimes < MAX_LOTTERY_TIMES)
        {
            long currentTime = OnlineClient.Instance.GetServerTime();
            // The end time is compared less one second: with an end time of 1000, server time 999
            // already counts as free.
            if (currentTime >= (long)(DataManager.Instance.lotteryData.currencyLotteryEndTime - 1))
            {
                string leftFreeTimes = string.Format(L10NUtil.GetText("TID_FREE_TIMES") + " : {0}/{1}",
                    MAX_LOTTERY_TIMES - currencyTriedTimes, MAX_LOTTERY_TIMES);
                currencyPageOneFreeTimeTextLabel.text = leftFreeTimes;
                currencyPageOneFreeHintLabel.gameObject.SetActive(true);
                currencyPageOneCostInfo.transform.parent.gameObject.SetActive(false);
                currencyPageTwoTryOnceFreeInfo.text = leftFreeTimes;
                currencyPageTwoTryOnceCostInfo.text = L10NUtil.GetText("TID_FREE");
                isCurrencyLotteryFree = true;
            }
            else
            {
                // The countdown is started only when not already running, so repeated calls don't
                // stack timers; it fills the time labels, which this branch leaves unset.
                currencyWaitTime = (long)DataManager.Instance.lotteryData.currencyLotteryEndTime - currentTime;
                if (!IsInvoking("CurrencyWaitForNextLotteryChance"))
                {
                    InvokeRepeating("CurrencyWaitForNextLotteryChance", 0f, 1f);
                }
                currencyPageOneFreeHintLabel.gameObject.SetActive(false);
                currencyPageOneCostInfo.transform.parent.gameObject.SetActive(true);
                currencyPageTwoTryOnceCostInfo.text = LotteryDataStorage.CURRENCY_TRY_ONCE_COST.ToString();
                isCurrencyLotteryFree = false;
            }
        }
        else
        {
            // Reached for counts of MAX_LOTTERY_TIMES and above and for negative counts.
            string freeTimesOut = L10NUtil.GetText("TID_NO_FREE_CHANCE_TADAY");
            currencyPageOneFreeTimeTextLabel.text = freeTimesOut;
            currencyPageOneFreeHintLabel.gameObject.SetActive(false);
            currencyPageOneCostInfo.transform.parent.gameObject.SetActive(true);
            currencyPageTwoTryOnceFreeInfo.text = freeTimesOut;
            currencyPageTwoTryOnceCostInfo.text = LotteryDataStorage.CURRENCY_TRY_ONCE_COST.ToString();
            isCurrencyLotteryFree = false;
        }
    }

    /// <summary>
    /// The diamond single draw is free whenever server time reaches the stored end time minus one
    /// second; otherwise the countdown starts, page one shows the time label and cost block, and
    /// page two shows the cost where the free hint was.
    /// </summary>
    private void UpdateDiamondLotteryArea()
    {
        long currentTime = OnlineClient.Instance.GetServerTime();
        if (currentTime >= (long)(DataManager.Instance.lotteryData.diamondLotteryEndTime - 1))
        {
            diamondPageOneFreeTimeTextLabel.gameObject.SetActive(false);
            diamondPageOneEverydayFirstTimeFreeSprite.gameObject.SetActive(true);
            diamondPageOneFreeHintLabel.gameObject.SetActive(true);
            diamondPageOneCostInfo.transform.parent.gameObject.SetActive(false);

            diamondPageTwoTryOnceFreeInfo.gameObject.SetActive(false);
            diamondPageTwoTryOnceCostInfo.transform.parent.gameObject.SetActive(false);
            diamondPageTwoTryOnceFreeHintLabel.gameObject.SetActive(true);

            isDiamondLotteryFree = true;
        }
        else
        {
            diamondWaitTime = (long)DataManager.Instance.lotteryData.diamondLotteryEndTime - currentTime;
            if (!IsInvoking("DiamondWaitForNextLotteryChance"))
            {
                InvokeRepeating("DiamondWaitForNextLotteryChance", 0f, 1f);
            }

            diamondPageOneFreeTimeTextLabel.gameObject.SetActive(true);
            diamondPageOneEverydayFirstTimeFreeSprite.gameObject.SetActive(false);
            diamondPageOneFreeHintLabel.gameObject.SetActive(false);
            diamondPageOneCostInfo.transform.parent.gameObject.SetActive(true);

            diamondPageTwoTryOnceFreeInfo.gameObject.SetActive(true);
            diamondPageTwoTryOnceCostInfo.text = LotteryDataStorage.DIAMOND_TRY_ONCE_COST.ToString();
            diamondPageTwoTryOnceCostInfo.transform.parent.gameObject.SetActive(true);
            diamondPageTwoTryOnceFreeHintLabel.gameObject.SetActive(false);

            isDiamondLotteryFree = false;
        }
    }

    /// <summary>
    /// On OK this window deactivates itself, which runs OnDisable and closes any open page two,
    /// then opens the currency purchase window if the player base controller exists; any other
    /// result changes nothing.
    /// </summary>
    private void OnRechargeCurrencyRequest(MessageBoxResult res)
    {
        if (res == MessageBoxResult.OK)
        {
            gameObject.SetActive(false);
            if (GUIManager.Instance.GUIPlayerBaseController != null)
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowBuyCurrencyWindow();
            }
        }
    }

    /// <summary>
    /// Same as the currency recharge, but OK opens the pay panel.
    /// </summary>
    private void OnRechargeDiamondRequest(MessageBoxResult res)
    {
        if (res == MessageBoxResult.OK)
        {
            gameObject.SetActive(false);
            if (GUIManager.Instance.GUIPlayerBaseController != null)
            {
                GUIManager.Instance.GUIPlayerBaseController.ShowPayPanel();
            }
        }
    }

    /// <summary>
    /// Starts the spinning reward at 0.16 s intervals and resets the handshake flags before the
    /// 3-second timer, so a reply that arrives before the timer ends is held until then.
    /// </summary>
    private void BeginToLottery()
    {
        lotteryProcessPanel.gameObject.SetActive(true);
        if (!IsInvoking("NextRewardSprite"))
        {
            InvokeRepeating("NextRewardSprite", 0f, 0.16f);
        }

        hasWaitedLotteryResultForEnoughTime = false;
        hasGotLotteryResultFromServer = false;
        hasShownLotteryResult = false;
        StartCoroutine(DelayAndShowLotteryResult(3.0f));
    }

    /// <summary>
    /// Keeps the draw animation up for at least the given time: ShowLotteryResult is called here
    /// only if the reply has arrived and nothing has been shown yet.
    /// </summary>
    private IEnumerator DelayAndShowLotteryResult(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        hasWaitedLotteryResultForEnoughTime = true;
        if (hasGotLotteryResultFromServer && !hasShownLotteryResult)
        {
            ShowLotteryResult();
        }
    }

    /// <summary>
    /// Handler for EventTryLotterySuccess: shows the result at once if the wait is over, otherwise
    /// leaves that to DelayAndShowLotteryResult; it also asks the modules controller, when one
    /// exists, to refresh its free-lottery tips.
    /// </summary>
    private void GetLotteryResultFromServer()
    {
        {
            hasGotLotteryResultFromServer = true;
            if (hasWaitedLotteryResultForEnoughTime && !hasShownLotteryResult)
            {
                ShowLotteryResult();
            }

            if (GUIManager.Instance.GUIModulesController != null)
            {
                GUIManager.Instance.GUIModulesController.UpdateFreeLotteryTipsVisibility();
            }
        }
    }

    /// <summary>
    /// Waits the given seconds and does nothing else.
    /// </summary>
    private IEnumerator WaitForSomeTime(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }

    /// <summary>
    /// Fills the single-draw view from lotteryData: a line for the first present prop, then one
    /// item per prop and per hero, each with the result sound. A transformed prop or any hero waits
    /// 1 s and opens the hero panel, and the coroutine goes on without waiting for that panel to
    /// close. Last it sets the repeat cost and reveals the result-panel buttons.
    /// </summary>
    private IEnumerator ShowLotteryOnceResult()
    {
        #region present prop info
            // Only the first present entry is described: its count replaces <num> and the prop's
            // localized name is appended after the text.
            if (DataManager.Instance.lotteryData.presentProps.Count > 0)
            {
                LogicalPropBaseData propBaseData = LogicalData.GetPropBaseDataByID(DataManager.Instance.lotteryData.presentProps[0].propID);
                var propCount = DataManager.Instance.lotteryData.presentProps[0].propNum;
                presentPropsInfo.text = L10NUtil.GetText("TID_RECEIVE_SOME_AWARD").Replace("<num>", propCount.ToString())
                    + L10NUtil.GetText(propBaseData.NameTID);
            }
        #endregion

        if (onePropContainerGameObject != null)
        {
            #region prop(s) info
                if (DataManager.Instance.lotteryData.props.Count > 0)
                {
                    foreach (LotteryPropItem prop in DataManager.Instance.lotteryData.props)
                    {
                        GameObject item = NGUITools.AddChild(onePropContainerGameObject, propItemPrefab);
                        if (item != null)
                        {
                            PropItem component = item.transform.GetComponent<PropItem>();
                            if (component != null)
                            {
                                component.Show(true, prop.propID, prop.propNum);
                                PlayOneSound(lotteryResultEventInstance, this.transform.position, FMOD_StudioSystem.SoundEffectsVolume);
                            }
                        }

                        if (prop.isTransformed)
                        {
                            yield return new WaitForSeconds(1.0f);
                            // A transformed prop is mapped back to the hero whose recruit soul has
                            // the prop's name.
                            int heroID = GetHeroID(prop.propID);
                            ShowWinOneHeroPanel(heroID, prop);
                        }
                    }
                }
            #endregion

            #region hero(s) info
                if (DataManager.Instance.lotteryData.heroes.Count > 0)
                {
                    foreach (LotteryHeroItem hero in DataManager.Instance.lotteryData.heroes)
                    {
                        GameObject item = NGUITools.AddChild(onePropContainerGameObject, propItemPrefab);
                        if (item != null)
                        {
                            PropItem component = item.transform.GetComponent<PropItem>();
                            if (component != null)
                            {
                                component.Show(false, hero.heroID, hero.heroNum);
                                PlayOneSound(lotteryResultEventInstance, this.transform.position, FMOD_StudioSystem.SoundEffectsVolume);
                            }
                        }
                        yield return new WaitForSeconds(1.0f);
                        ShowWinOneHeroPanel(hero.heroID);
                    }
                }
            #endregion

            // The single-draw container and the ten-draw panel share the result panel; only the
            // container is left visible here.
            onePropContainerGameObject.SetActive(true);
            tenPropsPanelGameObject.SetActive(false);
        }

        // The repeat cost follows the single-draw pool just used; ShowLotteryResult already set
        // the matching cost icon.
        if (isCurrencyLotteryOnce)
        {
            tryLotteryOnceMoreCostInfoLabel.text = LotteryDataStorage.CURRENCY_TRY_ONCE_COST.ToString();
        }
        else if (isDiamondLotteryOnce)
        {
            tryLotteryOnceMoreCostInfoLabel.text = LotteryDataStorage.DIAMOND_TRY_ONCE_COST.ToString();
        }

        SetLotteryResultPanelButtonsState(true);
    }

    /// <summary>
    /// Collects count distinct random ints; System.Random.Next excludes upperBound, so values fall
    /// from lowerBound to upperBound - 1. The loop finishes only when that range holds at least
    /// count values, e.g. count 2 from 0 to 7 inclusive.
    /// </summary>
    private List<int> GetRandomNumList(int count, int lowerBound, int upperBound)
    {
        List<int> numList = new List<int>();
        numList.Clear();
        System.Random random = new System.Random();
        while (numList.Count < count)
        {
            int num = random.Next(lowerBound, upperBound);
            if (!numList.Contains(num))
            {
                numList.Add(num);
            }
        }
        return numList;
    }

    /// <summary>
    /// Marks the hero panel as showing, then, when recruitFeedBack is set, opens it for the hero
    /// and sets its tip. For a transformed prop the tip is the transformed-hero text with
    /// &lt;num&gt; and &lt;name&gt; filled from the prop; for a plain hero it is empty. The flag
    /// stays true until OnRecruitFeedBackClosed, even when recruitFeedBack is missing.
    /// </summary>
    private void ShowWinOneHeroPanel(int heroID, LotteryPropItem propItem = null)
    {
        isShowingHeroPanel = true;

        if (recruitFeedBack != null)
        {
            recruitFeedBack.ShowFeedBackPanel(heroID);

            string str = string.Empty;                

            if (propItem != null)
            {
                str = L10NUtil.GetText("TID_TRANSFORMED_HERO_INFO");
                str = str.Replace("<num>", propItem.propNum.ToString());
                LogicalPropBaseData basedata = LogicalData.GetPropBaseDataByID(propItem.propID);
                if (basedata != null)
                {
                    // The name is filled only when the prop's base data exists; otherwise <name>
                    // stays in the text.
                    str = str.Replace("<name>", L10NUtil.GetText(basedata.NameTID));
                }
            }

            recruitFeedBack.ShowTransformedTip(str);
        }
        ShowWinOneHeroPanel_CheckTutorial();
    }

    /// <summary>
    /// Called from outside when the hero panel closes; clearing the flag before restarting lets the
    /// ten-draw coroutine reveal the result buttons at its end, and single draws ignore the
    /// continue call.
    /// </summary>
    public void OnRecruitFeedBackClosed()
    {
        SetHeroPanelShowingState(false);
        ContinueToShowLotteryTenTimesResult();
        OnRecruitFeedBackClosed_CheckTutorial();
    }

    /// <summary>
    /// Compares the prop's Name with each officerData hero's recruit soul name; with several
    /// matches the last one wins. Returns -1 and logs an error when the prop is unknown or nothing
    /// matches, and that -1 is passed on to the hero panel.
    /// </summary>
    private int GetHeroID(int propID)
    {
        int heroID = -1;
        var currentPropInfo = LogicalData.GetPropBaseDataByID(propID);
        if (currentPropInfo != null)
        {
            List<HeroInfo> heroInfoList = DataManager.Instance.officerData.HeroInfoList;
            for (int i = 0, size = heroInfoList.Count; i < size; ++i)
            {
                if (currentPropInfo.Name == heroInfoList[i].HeroStarData.GetRecruitCostSoulName())
                {
                    heroID = heroInfoList[i].ID;
                }
            }
        }

        if (heroID == -1)
        {
            WICore.GeneralError("By Ixtalia---Failed to find the hero ID!");
        }

        return heroID;
    }

    public void SetHeroPanelShowingState(bool showingState)
    {
        isShowingHeroPanel = showingState;
    }

    /// <summary>
    /// Reveals ten-draw items 0.25 s apart, starting from propIndex and heroIndex. After each prop,
    /// if its position equals the next entry of randomPositionList, the next hero is added right
    /// after it. Each pass breaks when a hero panel opens, for a transformed prop or an inserted
    /// hero, and OnRecruitFeedBackClosed restarts this coroutine to go on; the result buttons
    /// appear only on a pass that ends with no hero panel showing.
    /// </summary>
    private IEnumerator ShowLotteryTenTimesResult()
    {
        // Waits a single frame when a hero panel is flagged as open.
        if (isShowingHeroPanel)
        {
            yield return null;
        }

        onePropContainerGameObject.SetActive(false);

    	#region Set cost info of "Try Once More" button
            if (isCurrencyLotteryTenTimes)
            {
                tryLotteryOnceMoreCostInfoLabel.text = LotteryDataStorage.CURRENCY_TRY_TEN_TIMES_COST.ToString();
            }
            else if (isDiamondLotteryTenTimes)
            {
                tryLotteryOnceMoreCostInfoLabel.text = LotteryDataStorage.DIAMOND_TRY_TEN_TIMES_COST.ToString();
            }
        #endregion
        
        #region present prop info
            // Rewritten on each restart of the coroutine from the same first present entry.
            if (DataManager.Instance.lotteryData.presentProps.Count > 0)
            {
                LogicalPropBaseData propBaseData = 
                    LogicalData.GetPropBaseDataByID(DataManager.Instance.lotteryData.presentProps[0].propID);
                var presentPropCount = DataManager.Instance.lotteryData.presentProps[0].propNum;
                presentPropsInfo.text = L10NUtil.GetText("TID_RECEIVE_SOME_AWARD").Replace("<num>", presentPropCount.ToString())
                    + L10NUtil.GetText(propBaseData.NameTID);
            }
        #endregion

        #region prop(s) info
            int propCount = DataManager.Instance.lotteryData.props.Count;
            int heroCount = DataManager.Instance.lotteryData.heroes.Count;
            if(propCount > 0)
            {
                // Example with 9 props and one hero at position 3: props 0 to 3 appear, propIndex
                // is then 4, so propIndex - 1 matches 3, the hero is added and its panel opens;
                // after it closes the loop resumes with prop 4.
                while (propIndex < propCount)
                {
                    LotteryPropItem prop = DataManager.Instance.lotteryData.props[propIndex];
                    GameObject item = NGUITools.AddChild(propsGrid.gameObject, propItemPrefab);
                    if (item != null)
                    {
                        PropItem component = item.transform.GetComponent<PropItem>();
                        if (component != null)
                        {
                            component.Show(true, prop.propID, prop.propNum);
                            PlayOneSound(lotteryResultEventInstance, this.transform.position, FMOD_StudioSystem.SoundEffectsVolume);
                        }
                    }
                    tenPropsPanelGameObject.SetActive(true);
                    propsGrid.Reposition();
                    ++propIndex;

                    // A transformed prop opens its hero panel at once, without the 0.25 s pause,
                    // and ends this pass.
                    if (prop.isTransformed)
                    {
                        int heroID = GetHeroID(prop.propID);
                        ShowWinOneHeroPanel(heroID, prop);
                        break;
                    }

                    yield return new WaitForSeconds(0.25f);

                    if (heroCount > 0 && heroIndex < heroCount)
                    {
                        // heroIndex and randomNumListIndex always advance together, and the sorted
                        // list keeps heroes in the order of their positions.
                        if (randomPositionList != null && randomPositionList[randomNumListIndex] == propIndex - 1)
                        {
                            LotteryHeroItem hero = DataManager.Instance.lotteryData.heroes[heroIndex];
                            item = NGUITools.AddChild(propsGrid.gameObject, propItemPrefab);
                            if (item != null)
                            {
                                PropItem component = item.transform.GetComponent<PropItem>();
                                if (component != null)
                                {
                                    component.Show(false, hero.heroID, hero.heroNum);
                                    PlayOneSound(lotteryResultEventInstance, this.transform.position, FMOD_StudioSystem.SoundEffectsVolume);
                                }
                            }
                            tenPropsPanelGameObject.SetActive(true);
                            propsGrid.Reposition();

                            ++heroIndex;
                            ++randomNumListIndex;

                            ShowWinOneHeroPanel(hero.heroID);
                            break;
                        }
                    }
                }                
            }
        #endregion

        // Left hidden when the pass broke for a hero panel; a later pass reveals them.
        if (!isShowingHeroPanel)
        {
            SetLotteryResultPanelButtonsState(true);
        }
    }

    /// <summary>
    /// Restarts the reveal only in ten-draw mode; because the index fields are not reset here, it
    /// continues instead of starting over.
    /// </summary>
    public void ContinueToShowLotteryTenTimesResult()
    {
        if (isCurrencyLotteryTenTimes || isDiamondLotteryTenTimes)
        {
            StartCoroutine(ShowLotteryTenTimesResult());
        }
    }

    /// <summary>
    /// Switches from the spinning animation to the result panel with its buttons hidden, then
    /// starts the reveal for the active mode after destroying earlier result items. For ten draws
    /// the indices are reset and hero positions drawn: with 9 props the bounds 0 and 8 give
    /// positions 0 to 7. The repeat cost icon follows the pool, and both areas are recomputed from
    /// lotteryData.
    /// </summary>
    private void ShowLotteryResult()
    {
        hasShownLotteryResult = true;

        lotteryProcessPanel.gameObject.SetActive(false);
        if (IsInvoking("NextRewardSprite"))
        {
            CancelInvoke("NextRewardSprite");
        }

        lotteryResultPanel.SetActive(true);

        SetLotteryResultPanelButtonsState(false);

        if (isCurrencyLotteryOnce || isDiamondLotteryOnce)
        {
            GameObjectUtil.DestroyChildren(onePropContainerGameObject);
            StartCoroutine(ShowLotteryOnceResult());
        }
        if (isCurrencyLotteryTenTimes || isDiamondLotteryTenTimes)
        {
            
            propIndex = 0;
            heroIndex = 0;
            randomNumListIndex = 0;
            int propCount = DataManager.Instance.lotteryData.props.Count;
            int heroCount = DataManager.Instance.lotteryData.heroes.Count;
            if (heroCount > 0)
            {
                randomPositionList = GetRandomNumList(heroCount, 0, propCount - 1);
                randomPositionList.Sort();
            }

            GameObjectUtil.DestroyChildren(propsGrid.gameObject);
            StartCoroutine(ShowLotteryTenTimesResult());
        }
        if(isCurrencyLotteryOnce ||  isCurrencyLotteryTenTimes) 
        {
            tryLotteryOnceMoreCostTypeSprite.spriteNameWidth = "icon_res_coppercoin";
        }
        if (isDiamondLotteryOnce || isDiamondLotteryTenTimes)
        {
            tryLotteryOnceMoreCostTypeSprite.spriteNameWidth = "icon_res_diamond";
        }

        UpdateCurrencyLotteryArea();
        UpdateDiamondLotteryArea();
    }

    /// <summary>
    /// Called every second while the window is enabled, advancing both carousels. Each index goes
    /// back to 0 once it reaches Count - 1, so with 5 names the currency carousel shows entries 0
    /// to 3 in turn.
    /// </summary>
    private void NextPropOrHeroSprite()
    {
        currencyPageOnePropOrHeroSprite.spriteNameWidth = currencyTenTimesPossibleReward[currencySpriteIndex];
        ++currencySpriteIndex;
        if (currencySpriteIndex == currencyTenTimesPossibleReward.Count - 1)
        {
            currencySpriteIndex = 0;
        }
        // One tween pass per tick: 0.25 s rise, 0.5 s hold and 0.25 s exit add up to the 1 s
        // repeat.
        TweenFromBottomToCenter();

        diamondPageOnePropOrHeroSprite.spriteNameWidth = diamondTenTimesPossibleReward[diamondSpriteIndex];
        ++diamondSpriteIndex;
        if (diamondSpriteIndex == diamondTenTimesPossibleReward.Count - 1)
        {
            diamondSpriteIndex = 0;
        }
    }

    /// <summary>
    /// Snaps each sprite to its bottom point, moves it to the center in 0.25 s and fades it in over
    /// 0.45 s with ease-in-out. Only the currency tween has an onFinished handler, which moves both
    /// sprites on; clearing first leaves one handler on the tween across ticks.
    /// </summary>
    private void TweenFromBottomToCenter()
    {
        // currency
        currencyPageOnePropOrHeroSprite.gameObject.transform.localPosition = currencyPropOrHeroSpriteBottomPos;
        currencyTP = TweenPosition.Begin(currencyPageOnePropOrHeroSprite.gameObject, 0.25f, currencyPropOrHeroSpriteCenterPos);
        currencyTP.onFinished.Clear();
        EventDelegate.Add(currencyTP.onFinished, TweenFromCenterToTop);
        if (currencyTA != null)
        {
            currencyTA.from = 0f;
        }
        currencyTA = TweenAlpha.Begin(currencyPageOnePropOrHeroSprite.gameObject, 0.45f, 1f);
        currencyTA.method = UITweener.Method.EaseInOut;

        // diamond
        diamondPageOnePropOrHeroSprite.gameObject.transform.localPosition = diamondPropOrHeroSpriteBottomPos;
        TweenPosition.Begin(diamondPageOnePropOrHeroSprite.gameObject, 0.25f, diamondPropOrHeroSpriteCenterPos);
        if (diamondTA != null)
        {
            diamondTA.from = 0f;
        }
        diamondTA = TweenAlpha.Begin(diamondPageOnePropOrHeroSprite.gameObject, 0.45f, 1f);
        diamondTA.method = UITweener.Method.EaseInOut;
    }

    private void TweenFromCenterToTop()
    {
        StartCoroutine(DelayAndTweenFromCenterToTop(0.5f));
    }

    /// <summary>
    /// After holding at the center for the given time, both carousel sprites rise to their top
    /// points and fade to 0 over 0.25 s.
    /// </summary>
    private IEnumerator DelayAndTweenFromCenterToTop(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        TweenPosition.Begin(currencyPageOnePropOrHeroSprite.gameObject, 0.25f, currencyPropOrHeroSpriteTopPos);
        TweenAlpha.Begin(currencyPageOnePropOrHeroSprite.gameObject, 0.25f, 0f);

        TweenPosition.Begin(diamondPageOnePropOrHeroSprite.gameObject, 0.25f, diamondPropOrHeroSpriteTopPos);
        TweenAlpha.Begin(diamondPageOnePropOrHeroSprite.gameObject, 0.25f, 0f);
    }

    /// <summary>
    /// Ticks every 0.16 s during a draw: currency modes use the currency list and show the
    /// hero-soul overlay, any other state uses the diamond list and hides it. The one
    /// rewardSpriteIndex serves both lists and wraps at Count - 1 of the list in use.
    /// </summary>
    private void NextRewardSprite()
    {
        if (isCurrencyLotteryOnce || isCurrencyLotteryTenTimes)
        {
            rewardSprite.spriteNameWidth = currencyTenTimesPossibleReward[rewardSpriteIndex];
            rewardHeroSoulSprite.gameObject.SetActive(true);
            ++rewardSpriteIndex;
            if (rewardSpriteIndex == currencyTenTimesPossibleReward.Count - 1)
            {
                rewardSpriteIndex = 0;
            }
        }
        else
        {
            rewardSprite.spriteNameWidth = diamondTenTimesPossibleReward[rewardSpriteIndex];
            rewardHeroSoulSprite.gameObject.SetActive(false);
            ++rewardSpriteIndex;
            if (rewardSpriteIndex == diamondTenTimesPossibleReward.Count - 1)
            {
                rewardSpriteIndex = 0;
            }
        }
        
        TweenRewardSpriteFromBottomToCenter();

        if (lotteryProcessPanel.activeInHierarchy)
        {
            PlayOneSound(lotteryProcessEventInstance, this.transform.position, FMOD_StudioSystem.SoundEffectsVolume);
        }
    }

    /// <summary>
    /// Same shape as the carousel but faster: 0.025 s rise, 0.05 s hold and 0.085 s exit make 0.16
    /// s, the NextRewardSprite interval, with the fade-in taking 0.045 s.
    /// </summary>
    private void TweenRewardSpriteFromBottomToCenter()
    {
        rewardSprite.gameObject.transform.localPosition = rewardSpriteBottomPos;
        rewardTP = TweenPosition.Begin(rewardSprite.gameObject, 0.025f, rewardSpriteCenterPos);
        rewardTP.onFinished.Clear();
        EventDelegate.Add(rewardTP.onFinished, TweenRewardSpriteFromCenterToTop);
        if (rewardTA != null)
        {
            rewardTA.from = 0f;
        }
        rewardTA = TweenAlpha.Begin(rewardSprite.gameObject, 0.045f, 1f);
        rewardTA.method = UITweener.Method.EaseInOut;
    }

    private void TweenRewardSpriteFromCenterToTop()
    {
        StartCoroutine(DelayAndTweenRewardSpriteFromCenterToTop(0.05f));
    }

    private IEnumerator DelayAndTweenRewardSpriteFromCenterToTop(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        TweenPosition.Begin(rewardSprite.gameObject, 0.085f, rewardSpriteTopPos);
        TweenAlpha.Begin(rewardSprite.gameObject, 0.085f, 0f);
    }

    /// <summary>
    /// Tutorial hooks below act only when the lottery step is the current tutorial target; they
    /// point the indicator at the next button to press or report progress.
    /// </summary>
    private void Show_CheckTutorial()
    {
        ETutorialOp op = TutorialManager.Instance.GetTargetOp();
        if(op == ETutorialOp.Lottery)
        {
            Transform diamondButton = diamondCheckButton != null ?  diamondCheckButton.transform : null;
            if(diamondButton != null)
            {
                TutorialManager.Instance.IndicatorPointTo(diamondButton);
            }
        }
    }

    /// <summary>
    /// On closing during the tutorial step: if the diamond single draw was made, the step is
    /// reported as confirmed; otherwise the indicator goes back to the lottery button of the slide
    /// menu.
    /// </summary>
    private void OnWindowClosed_CheckTutorial()
    {
        ETutorialOp op = TutorialManager.Instance.GetTargetOp();
        if(op == ETutorialOp.Lottery)
        {
            if(tryOnceClicked)
            {
                TutorialManager.Instance.EventLotteryResultConfirmed();
            }
            else
            {
                Transform target = GetTargetTransform();
                if(target != null)
                {
                    TutorialManager.Instance.IndicatorPointTo(target);
                }
            }
        }
    }

    /// <summary>
    /// Activates the slide menu and returns its lottery button; returns null when there is no slide
    /// menu.
    /// </summary>
    private Transform GetTargetTransform()
    {
        Transform target = null;       
        if(TutorialUtil.SlideMenu != null)
        {
            TutorialUtil.SlideMenu.gameObject.SetActive(true);
            target = TutorialUtil.SlideMenu.GetLotteryButton();
        }
        return target;
    }

    private void OnDiamondCheckButton_CheckTutorial()
    {
        ETutorialOp op = TutorialManager.Instance.GetTargetOp();
        if(op == ETutorialOp.Lottery)
        {
            Transform diamondOnceButton = diamondTryOnceButton != null ? diamondTryOnceButton.transform : null;
            if(diamondOnceButton != null)
            {
                TutorialManager.Instance.IndicatorPointTo(diamondOnceButton);
            }
        }
    }

    /// <summary>
    /// Reports the click to the tutorial and sets tryOnceClicked for OnWindowClosed_CheckTutorial.
    /// </summary>
    private void OnDiamondTryOnceButton_CheckTutorial()
    {
        ETutorialOp op = TutorialManager.Instance.GetTargetOp();
        if(op == ETutorialOp.Lottery)
        {
            TutorialManager.Instance.EventLotteryTryOnceClicked();
            tryOnceClicked = true;
        }
    }

    private void OnConfirmLotteryResultButton_CheckTutorial()
    {
        ETutorialOp op = TutorialManager.Instance.GetTargetOp();
        if(op == ETutorialOp.Lottery)
        {
            TutorialManager.Instance.EventLotteryResultConfirmed();
        }
    }

    /// <summary>
    /// Points at the hero panel's OK button; after that panel closes,
    /// OnRecruitFeedBackClosed_CheckTutorial moves the indicator to the confirm button.
    /// </summary>
    private void ShowWinOneHeroPanel_CheckTutorial()
    {
        ETutorialOp op = TutorialManager.Instance.GetTargetOp();
        if(op == ETutorialOp.Lottery)
        {
            Transform target = recruitFeedBack != null && recruitFeedBack.OKBtn != null ? recruitFeedBack.OKBtn.transform : null;
            if(target != null)
            {
                TutorialManager.Instance.IndicatorPointTo(target);
            }
        }
    }

    private void OnRecruitFeedBackClosed_CheckTutorial()
    {
        ETutorialOp op = TutorialManager.Instance.GetTargetOp();
        if(op == ETutorialOp.Lottery)
        {
            Transform target = confirmLotteryResultButton != null ? confirmLotteryResultButton.transform : null;
            if(target != null)
            {
                TutorialManager.Instance.IndicatorPointTo(target);
            }
        }
    }

    /// <summary>
    /// Returns false when no TutorialManager exists, letting the slide-down run; otherwise blocks
    /// it during the lottery step.
    /// </summary>
    private bool OnDiamondSlideDownButton_CheckTutorial()
    {
        if(TutorialManager.Instance == null)
        {
            return false;
        }
        return TutorialManager.Instance.GetTargetOp() == ETutorialOp.Lottery;
    }

    /// <summary>
    /// These return true during the lottery step, and the calling handler then returns without
    /// acting, which blocks the currency check button, the diamond ten-draw and the repeat button.
    /// </summary>
    private bool OnCurrencyCheckButton_CheckTutorial()
    {
        return TutorialManager.Instance.GetTargetOp() == ETutorialOp.Lottery;
    }

    private bool OnDiamondTryTenTimesButton_CheckTutorial()
    {
        return TutorialManager.Instance.GetTargetOp() == ETutorialOp.Lottery;
    }
    
    private bool OnTryLotteryOnceMoreButton_CheckTutoral()
    {
        return TutorialManager.Instance.GetTargetOp() == ETutorialOp.Lottery;
    }
    

}
