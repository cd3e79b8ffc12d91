/*
 * Drives a collapsible row of module icon buttons beside a switch button. SetButtonTypeList builds
 * the buttons and must run before the first switch click, because the animation reads ButtonTypes
 * and buttons. A click flips the switch sprites, raises OnSlideMenuStatusChanged and fills a queue
 * of clip offsets. FixedUpdate then plays that queue back one entry per physics step, widening the
 * background in step with the clip window. Each button's tip counter reports through a callback
 * that sums all of them into one red-dot badge.
 */
using UnityEngine;

public class SlideMenu : MonoBehaviour
{
    public UIWidget ButtonsContainer;

    public UISprite ButtonsBackground;

    public UIPanel ClippingPanel;

    public UIButton SwitchButton;

    public UISprite SwitchButtonIcon;

    public UISprite SwitchButtonBg;

    public UISprite SwitchButtonShadow;

    public UILabel TipsNumberLabel;

    protected ModuleIconButton.ModuleType[] ButtonTypes;
    protected ModuleIconButton[] buttons;

    // icon与背景容器到各边的距离
    public int ButtonsPaddingH = 10;

    // ClippingPanel下沿的x轴坐标，离滑动按钮的距离
    public int ButtonsMarginH = 10;

    // 按钮的宽度
    public int ButtonWidth = 90;

    public string SpriteNameToClose = string.Empty;
    public string SpriteNameToOpen = string.Empty;

    public string SpriteBgNameToClose = string.Empty;
    public string SpriteBgNameToOpen = string.Empty;

    public string SpriteShadowNameToClose = string.Empty;
    public string SpriteShadowNameToOpen = string.Empty;

    // 动画周期
    public int AnimationFrames = 20;

    // ClippingPanel的宽度
    protected float panelWidth;

    /// <summary>
    /// ClippingPanel的宽度置位动画计算结果队列
    /// </summary>
    protected Vector2[] animationOffsetQueue;
    protected int animationQueueIndex;

    /// <summary>
    /// 提示红点，显示容器
    /// </summary>
    protected GameObject TipsNode;
    /// <summary>
    /// 提示红点底图
    /// </summary>
    protected UISprite TipsDropSprite;

    public delegate void SlideMenuOnStatusChangedHandler(SlideMenu slideMenu, bool isOpen);
    public SlideMenuOnStatusChangedHandler OnSlideMenuStatusChanged;

    /// <summary>
    /// Set from the switch icon on every click, before the tutorial check can cancel the rest of
    /// the click.
    /// </summary>
    protected bool isOpened = false;

    private void Awake()
    {
        // The icon's sprite name holds the open or closed state: while it shows SpriteNameToOpen
        // the menu is closed and the next click opens it.
        SwitchButtonIcon.spriteName = SpriteNameToOpen;

        Vector4 finalClipRegion = ClippingPanel.finalClipRegion;
        panelWidth = finalClipRegion.z/*宽度*/; // x,y,宽度,高度

        Vector2 clipOffset = ClippingPanel.clipOffset;
        // Starts in the closed position, half the panel width plus the margin to the left; for
        // example, width 400 and margin 10 give x = -210.
        clipOffset.x = panelWidth / -2 - ButtonsMarginH;
        ClippingPanel.clipOffset = clipOffset;

        TipsNode = TipsNumberLabel.cachedTransform.parent.gameObject;
        TipsDropSprite = TipsNode.GetComponent<UISprite>();

        // A count of 0 hides the badge until a button reports tips.
        SetTipsNumber(0);
    }

    private void FixedUpdate()
    {
        if (animationOffsetQueue != null)
        {
            UpdatePanelOffset();
        }
    }

    private void OnEnable()
    {
        // Registered only while enabled and paired with the removal in OnDisable, so re-enabling
        // does not add a second handler.
        EventDelegate.Add(SwitchButton.onClick, OnSwitchButtonClick);
    }

    private void OnDisable()
    {
        EventDelegate.Remove(SwitchButton.onClick, OnSwitchButtonClick);
    }

    public ModuleIconButton[] SetButtonTypeList(ModuleIconButton.ModuleType[] moduleIconButtonTypeList, ModuleIconButton.ModuleIconButtonOnClickHandler clickHandler)
    {
        this.ButtonTypes = moduleIconButtonTypeList;
        int buttonCount = ButtonTypes.Length;

        // buttons数量改变，ButtonsBackground长度为0，然后展开动画
        ButtonsBackground.width = 0;

        buttons = new ModuleIconButton[ButtonTypes.Length];
        int buttonPositionX = ButtonsPaddingH;

        GameObject parent = ButtonsContainer.gameObject;
        for (int i = 0; i < buttonCount; i++)
        {
            ModuleIconButton.ModuleType moduleType = ButtonTypes[i];

            Vector3 pos = Vector3.zero;
            // Buttons are centred in equal slots after the left padding: with padding 10 and width
            // 90, button 0 sits at x = 55 and button 1 at x = 145.
            pos.x = (float)(buttonPositionX + (int)((i + 0.5) * ButtonWidth));

            // Each call attaches new buttons under the container and replaces the array; the
            // returned array is the one the animation and the tip counting use.
            ModuleIconButton button = GUIManager.Instance.GUIFactory.AttachAsset<ModuleIconButton>(EAssetTypeID.UIBtnModuleIconButton, parent, pos);

            button.SetModuleType(moduleType);
            button.OnClickCallback = clickHandler;
            button.OnTipsChangedCallback = OnModuleIconButtonTipsChangedCallback;

            buttons[i] = button;
        }

        return buttons;
    }

    public bool IsOpened()
    {
        return isOpened;
    }

    private void OnSwitchButtonClick()
    {
        string spriteName = SwitchButtonIcon.spriteName;
        // The direction comes from the icon currently shown, not from isOpened.
        bool isToOpen = SpriteNameToOpen.Equals(spriteName);
        isOpened = isToOpen;

        // When the tutorial swallows the click, the sprite swap, the status event and the
        // animation are all skipped.
        if (OnSwitchButtonClick_CheckTutorial(isToOpen))
        {
            return;
        }
        // 切换Icon
        SwitchButtonIcon.spriteName = isToOpen ? SpriteNameToClose : SpriteNameToOpen;
        SwitchButtonBg.spriteName = isToOpen ? SpriteBgNameToClose : SpriteBgNameToOpen;
        SwitchButtonShadow.spriteName = isToOpen ? SpriteShadowNameToClose : SpriteShadowNameToOpen;

        if (OnSlideMenuStatusChanged != null)
        {
            OnSlideMenuStatusChanged(this, isToOpen);
        }

        // 按钮反弹动画
        BeginAnimation(isToOpen);
    }

    private void BeginAnimation(bool isOpen)
    {
        // Restarting discards any queue still playing, so a click mid-animation starts a new path
        // from the current clip offset.
        animationOffsetQueue = null;
        animationQueueIndex = 0;

        // 创建动画偏移队列
        int buttonCount = ButtonTypes.Length;
        // Open target: maxWidth is all slots plus padding on both sides. For example, 3 buttons
        // give 3*90+20 = 290, so with width 400 and margin 10 the target x is -200+290+10 = 100.
        // The closed target is -210, as in Awake.
        int maxWidth = buttonCount * ButtonWidth + ButtonsPaddingH * 2;
        Vector2 startOffset = ClippingPanel.clipOffset;
        Vector2 endOffset = startOffset;
        endOffset.x = isOpen ? panelWidth / -2 + maxWidth + ButtonsMarginH : panelWidth / -2 - ButtonsMarginH;

        int frames = AnimationFrames;
        if (!isOpen) // 逆动画，收回使用更多帧
        {
            // The default of 20 frames to open becomes 25 frames to close.
            frames = (int)(frames * 1.25f);
        }

        float perMove = 1.0f / frames;
        Vector2 moveVector = (endOffset - startOffset);
        animationOffsetQueue = new Vector2[frames];
        for (int i = 0; i < frames; i++)
        {
            // Linear steps from the start offset. Since i never reaches frames, the last step
            // falls short of the end, so the last entry is forced to the exact end offset.
            Vector3 currentVector = startOffset + perMove * i * moveVector;
            if (i == frames - 1)
            {
                currentVector = endOffset;
            }
            animationOffsetQueue[i] = currentVector;
        }

        // 图标的缩放动画
        float delayTime = RealTime.deltaTime * AnimationFrames / buttonCount;

        for (int i = 0; i < buttonCount; i++)
        {
            ModuleIconButton iconBtn = buttons[i];
            if (isOpen)
            {
                // Opening pops the icons left to right: button i waits (i+1) delays.
                iconBtn.BeginScaleUp(delayTime * (i + 1), 0.3f);
            }
            else
            {
                // Closing shrinks them right to left: the last button starts at once, and the
                // first waits (count-1) delays.
                iconBtn.BeginScaleDown(delayTime * (buttonCount - i - 1), 0.4f);
            }
        }
    }

    private void UpdatePanelOffset()
    {
        // Once the index passes the end, the queue stays in place but does nothing until the next
        // BeginAnimation.
        if (animationOffsetQueue == null || animationQueueIndex >= animationOffsetQueue.Length)
        {
            return;
        }

        Vector2 vector = animationOffsetQueue[animationQueueIndex];
        if (vector == Vector2.zero)//Vector2.zero时，清除队列数据，退出
        {
            animationOffsetQueue = null;
            animationQueueIndex = 0;
            return;
        }

        ClippingPanel.clipOffset = vector;
        // The background width follows the visible clip: panelWidth/2 + x - margin. At the open
        // end this equals maxWidth, e.g. 200 + 100 - 10 = 290.
        ButtonsBackground.width = (int)(panelWidth / 2 + vector.x - ButtonsMarginH);

        // Marks the entry as played. Any zero entry stops playback when reached, whether it was
        // already played or was computed as exactly zero.
        animationOffsetQueue[animationQueueIndex] = Vector2.zero;
        animationQueueIndex++;
    }

    #region 更新Tips状态、数量

    /// <summary>
    /// Recounts across all buttons on every change instead of adjusting by one button's change; the
    /// button argument is not read.
    /// </summary>
    private void OnModuleIconButtonTipsChangedCallback(ModuleIconButton button)
    {
        if (buttons == null)
        {
            return;
        }

        int totalNumber = 0;
        bool hasTipsButton = false;
        for (int i = 0, length = buttons.Length; i < length; i++)
        {
            ModuleIconButton iconButton = buttons[i];
            totalNumber += iconButton.GetTipsNumber();
            if (!hasTipsButton)
            {
                hasTipsButton = hasTipsButton || iconButton.GetTipsVisiable();
            }
        }

        // A positive total shows the numbered badge. Otherwise, any button with a visible tip
        // shows a plain dot, and if there is none the badge is hidden.
        if (totalNumber > 0)
        {
            SetTipsNumber(totalNumber);
        }
        else if (hasTipsButton)
        {
            SetTipsVisiable(hasTipsButton);
        }
		else 
		{
			SetTipsVisiable(false);
		}
    }

    /// <summary>
    /// 设置提示红点的数量
    /// </summary>
    /// <param name="number"></param>
    protected void SetTipsNumber(int number)
    {
        // The label text is written even for 0, but only a positive number activates it; 0 hides
        // the whole badge node.
        TipsNumberLabel.text = number.ToString();
        bool visiable = number > 0;
        if (visiable)
        {
            TipsNumberLabel.gameObject.SetActive(true);
            SetTipsDropSprite("tips_common_backdrop");
        }
        if (visiable && !TipsNode.activeSelf)
        {
            TipsNode.SetActive(true);
        }
        else if (!visiable && TipsNode.activeSelf)
        {
            TipsNode.SetActive(false);
        }
    }

    /// <summary>
    /// 切换显示一个红点图标
    /// </summary>
    /// <param name="visiable"></param>
    protected void SetTipsVisiable(bool visiable)
    {
        // Dot mode always hides the number label and uses a different backdrop sprite from the
        // numbered badge.
        TipsNumberLabel.gameObject.SetActive(false);
        if (visiable)
        {
            SetTipsDropSprite("tips_common_backdrop1");
        }
        if (visiable && !TipsNode.activeSelf)
        {
            TipsNode.SetActive(true);
        }
        else if (!visiable && TipsNode.activeSelf)
        {
            TipsNode.SetActive(false);
        }
    }

    /// <summary>
    /// 切换Tips底图
    /// </summary>
    /// <param name="spriteName"></param>
    protected void SetTipsDropSprite(string spriteName)
    {
        // Assigns only when the name differs, so repeated calls with the same sprite leave it
        // untouched.
        if (TipsDropSprite.spriteName != spriteName)
        {
            TipsDropSprite.spriteNameOriginalSize = spriteName;
        }
    }

    #endregion
    #region 教学相关
    /// <summary>
    /// 是否需要打断点击消息
    /// </summary>
    /// <returns></returns>
    private bool OnSwitchButtonClick_CheckTutorial(bool isToOpen)
    {
        // Only the Lottery tutorial step steps in. Closing is blocked outright, while opening
        // points the tutorial indicator at the lottery button, shows all buttons and lets the
        // click go on.
        ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
        if (op == ETutorialOp.Lottery)
        {
            if (isToOpen)
            {
                Transform pointTransform = isToOpen ? GetLotteryButton() : GetSwitchButton();
                if (pointTransform != null)
                {
                    MonoBehaviourSingleton<TutorialManager>.Instance.IndicatorPointTo(pointTransform);
                    SetButtonVisible(true);
                }
                return false;
            }
            return true;
        }
        return false;
    }

    public void SetButtonVisible(bool visible)
    {
        // buttons is null until SetButtonTypeList has run.
        if (buttons == null)
        {
            return;
        }
        for (int i = 0; i < buttons.Length; ++i )
        {
            buttons[i].gameObject.SetActive(visible);
        }
    }

    public Transform GetSwitchButton()
    {
        if (SwitchButton != null)
        {
            return SwitchButton.transform;
        }
        return null;
    }

    public Transform GetLotteryButton()
    {
        if (buttons == null)
        {
            return null;
        }
        // Returns the first Lottery button, or null when there is none or the buttons are not
        // built yet.
        for (int i = 0; i < buttons.Length; ++i)
        {
            if (buttons[i].moduleType == ModuleIconButton.ModuleType.Lottery)
            {
                return buttons[i].transform;
            }
        }
        return null; 
    }
    #endregion
}
