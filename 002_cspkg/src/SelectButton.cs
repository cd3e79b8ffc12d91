/*
 * Battle-screen selection buttons. A serializable property record holds what one button shows:
 * sprite names, texts and a cooldown fraction. Soldier and skill variants add the data needed to
 * issue commands. The SelectButton component finds its child widgets in Awake, then copies the
 * property's texts, selected border, pulse tween and cooldown display onto them in every Update. A
 * press passes a tutorial gate, may push a hero-skill cast command, and selects the button so
 * SelectButtonController marks it as the only active one. The controller turns a camera ground
 * click into a deployment, a targeted cast or a scout selection, depending on the active button's
 * property type.
 */
using System;
using UnityEngine;

/// <summary>
/// Plain data polled by SelectButton. Changes to textValueSkillNum, textValueLeftTopText,
/// textSkillCoolDownTime and coolDownPercent reach the widgets on the next Update without any
/// notification call.
/// </summary>
[Serializable]
public class SelectButtonProperty
{
    public string spriteNameBackGround;
    public string spriteNameBackGroundDisable;
    public string spriteNameIcon;
    public string spriteNameIconDisable;
    public string textValueLeftTopText;
    public string spriteNameSelectedMask;
    public string spriteNameSelectedBorder;
    public string textValueSkillNum;
    /// <summary>
    /// The constructors leave this null, and while it is null UpdateCoolDownStatus keeps whatever
    /// the cooldown label already shows.
    /// </summary>
    public string textSkillCoolDownTime;
    /// <summary>
    /// Init assigns this default to the skill sprite through spriteNameWidth.
    /// </summary>
    public string spriteNameSkill = "ingame_icon_fire";
    public string spriteNameSkillDisable = "SkillPointDisable";
    /// <summary>
    /// Written to the cooldown sprite's fillAmount. Exactly 0 hides the cooldown label's parent
    /// object, and any other value shows it. The starting value of 1 holds until
    /// SwitchSkillButtonStatus reads the soldier's skill.
    /// </summary>
    public float coolDownPercent = 1;
    /// <summary>
    /// Init copies this to the hero skill icon. The base constructor leaves it empty, and only the
    /// soldier subclass sets it.
    /// </summary>
    public string heroSkillIcon = string.Empty;

    /// <summary>
    /// _textValueSkillNum defaults to an empty string. Update treats that as no skill count, so the
    /// skill sprite stays hidden.
    /// </summary>
    public SelectButtonProperty(string _spriteNameBackGround, string _spriteNameBackGroundDisable, string  _spriteNameIcon,
        string _spriteNameIconDisable, string _textValueLeftTopText, string _spriteNameSelectedMask, string _spriteNameSelectedBorder, string _textValueSkillNum = "")
    {
        spriteNameBackGround = _spriteNameBackGround;
        spriteNameBackGroundDisable = _spriteNameBackGroundDisable;
        spriteNameIcon = _spriteNameIcon;
        spriteNameIconDisable = _spriteNameIconDisable;
        textValueLeftTopText = _textValueLeftTopText;
        spriteNameSelectedMask = _spriteNameSelectedMask;
        spriteNameSelectedBorder = _spriteNameSelectedBorder;
        textValueSkillNum = _textValueSkillNum;
    }
}


#region Subclasses
/// <summary>
/// Property for a troop button. soldierGroupId and transporterIndex are passed into deployment and
/// hero cast commands, and GetSoldierButton matches on soldierType.
/// </summary>
[Serializable]
public class SelectButtonPropertySoldier : SelectButtonProperty
{
    public EUnitTypeID soldierType;
    public int soldierGroupId;
    public int transporterIndex;
    /// <summary>
    /// When true, a successful deployment in ProcessClickEvent switches the button into skill mode
    /// through SwitchSkillButtonStatus(false).
    /// </summary>
    public bool enableSkill;

    public SelectButtonPropertySoldier(string _spriteNameBackGround, string _spriteNameBackGroundDisable, string _spriteNameIcon,
        string _spriteNameIconDisable, string _textValueLeftTopText, string _spriteNameSelectedMask, string _spriteNameSelectedBorder, string _textValueSkillNum, 
        EUnitTypeID soldierType, int soldierGroupId, int transporterIndex, string inHeroSkillIcon,bool inEnableSkill = false) :
        base(_spriteNameBackGround, _spriteNameBackGroundDisable, _spriteNameIcon, _spriteNameIconDisable, _textValueLeftTopText, _spriteNameSelectedMask, _spriteNameSelectedBorder, _textValueSkillNum)
    {
        this.soldierType = soldierType;
        this.soldierGroupId = soldierGroupId;
        this.transporterIndex = transporterIndex;
        this.enableSkill = inEnableSkill;
        // Set after the base constructor runs, because the base constructor takes no icon
        // parameter.
        this.heroSkillIcon = inHeroSkillIcon;

    }
}

/// <summary>
/// Property for an ability button. ProcessClickEvent hands skillType to DeploymentSkill, and
/// GetSkillButton maps it to a type ID for lookup.
/// </summary>
[Serializable]
public class SelectButtonPropertySkill : SelectButtonProperty
{
    public ESkillType skillType;

    public SelectButtonPropertySkill(string _spriteNameBackGround, string _spriteNameBackGroundDisable, string _spriteNameIcon,
        string _spriteNameIconDisable, string _textValueLeftTopText, string _spriteNameSelectedMask, string _spriteNameSelectedBorder, string _textValueSkillNum, ESkillType _skillType) :
        base(_spriteNameBackGround, _spriteNameBackGroundDisable, _spriteNameIcon, _spriteNameIconDisable, _textValueLeftTopText, _spriteNameSelectedMask, _spriteNameSelectedBorder, _textValueSkillNum)
    {
        this.skillType = _skillType;
    }
}


#endregion

public class SelectButton : MonoBehaviour
{
    /// <summary>
    /// Widget references found by child name in Awake. _labelCoolDown and _spriteCoolDownPercent
    /// are looked up only in SwitchSkillButtonStatus, so the cooldown path needs that call first.
    /// </summary>
    UISprite _spriteBackGround;
    UISprite _spriteIcon;
    UILabel _labeLeftTopText;
    UISprite _spriteSelectedBorder;
    UISprite _spriteSkill;
    UILabel _labelSkillNum;
    UILabel _labelCoolDown;
    UISprite _spriteCoolDownPercent;
    UISprite _heroSkillIcon;

    /// <summary>
    /// Child object names used for the widget lookups. If a child is renamed, the lookup only logs
    /// a warning and the field stays null.
    /// </summary>
    static string OBJECTNAME_BackGround = "Z0BackGround";
    static string OBJECTNAME_ICON = "Z1Icon";
    static string OBJECTNAME_LeftTopText = "Z4LeftTopText";
    static string OBJECTNAME_SelectedBorder = "Z5SelectedBorder";
    static string OBJECTNAME_SkillSprite = "Z6SkillSprite";
    static string OBJECTNAME_SkillNumText = "Z7SkillNumText";
    /// <summary>
    /// SwitchSkillButtonStatus toggles the common and unitskill roots opposite to each other.
    /// </summary>
    static string OBJECTNAME_Common = "common";
    static string OBJECTNAME_UnitSkill = "unitskill";
    static string OBJECTNAME_CoolDownLabel = "CoolDownLabel";
    static string OBJECTNAME_CoolDownPercent = "CoolDownPercent";
    static string OBJECTNAME_HeroSkill = "HeroSkillIcon";

    void Awake()
    {
        _spriteBackGround = FindChildUISprite(OBJECTNAME_BackGround);
        _spriteIcon = FindChildUISprite(OBJECTNAME_ICON);
        _labeLeftTopText = FindChildUILabel(OBJECTNAME_LeftTopText);

        _spriteSelectedBorder = FindChildUISprite(OBJECTNAME_SelectedBorder);
        _spriteSkill = FindChildUISprite(OBJECTNAME_SkillSprite);
        // Hidden until Update sees a non-empty skill count.
        _spriteSkill.gameObject.SetActive(false);
        _labelSkillNum = FindChildUILabel(OBJECTNAME_SkillNumText);
        // The found object is used directly, and its UISprite component is checked only
        // afterwards. The error below reports a missing component.
        GameObject heroSkillIconGameObj = GameObjectUtil.GetChildGameObject(gameObject, OBJECTNAME_HeroSkill);
        _heroSkillIcon = heroSkillIconGameObj.GetComponent<UISprite>();
        if (_heroSkillIcon == null)
        {
            WICore.GeneralError("In SelectButton Awake,can't find heroSkillIcon!");
        }
    }

    /// <summary>
    /// Looks only at direct children through transform.FindChild and returns null when nothing
    /// matches.
    /// </summary>
    GameObject FindChildGameObject(string objectName)
    {
        GameObject childGameObject = null;
        Transform childTransform = transform.FindChild(objectName);
        if (childTransform != null)
        {
            childGameObject = childTransform.gameObject;
        }

        return childGameObject;
    }

    /// <summary>
    /// Finds the named child through GameObjectUtil, then takes the first UISprite on it or its
    /// descendants. Failures only log and return null. A missing object logs two warnings: one for
    /// the object and one for the component, because childComponent is still null.
    /// </summary>
    UISprite FindChildUISprite(string gameObjectName)
    {
        GameObject childGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, gameObjectName);
        UISprite childComponent = null;
        if (childGameObject != null)
        {    childComponent = childGameObject.GetComponentInChildren<UISprite>();
        }
        else
        {
            WICore.InternalWarning(string.Format("no gameobject name {0} found in {1}", gameObjectName, this.ToString()));
        }
            
        if (childComponent == null)
            WICore.InternalWarning(string.Format("no UISprite found in gameObject name {0} in {1}", gameObjectName, this.ToString()));

        return childComponent;
    }

    /// <summary>
    /// Same lookup as FindChildUISprite, but for a UILabel, with the same double warning when the
    /// object is missing.
    /// </summary>
    UILabel FindChildUILabel(string gameObjectName)
    {
        GameObject childGameObject = GameObjectUtil.GetChildGameObject(this.gameObject, gameObjectName);
        UILabel childComponent = null;
        if (childGameObject != null)
        {    childComponent = childGameObject.GetComponentInChildren<UILabel>();
        }
            else
        {
            WICore.InternalWarning(string.Format("no gameobject name {0} found in {1}", gameObjectName, this.ToString()));
        }
        if (childComponent == null)
            WICore.InternalWarning(string.Format("no UILabel found in gameObject name {0} in {1}", gameObjectName, this.ToString()));

        return childComponent;
    }

    /// <summary>
    /// Pushes the property onto the widgets once. Awake must have run and selectButtonProperty must
    /// be set, since neither is checked here. The border is cleared, and Update then restores it
    /// from isActive.
    /// </summary>
    public void Init()
    {
        _spriteBackGround.spriteName = selectButtonProperty.spriteNameBackGround;
        // The icon, skill and hero-skill sprites are set through spriteNameWidth, while the
        // background and border are set through spriteName.
        _spriteIcon.spriteNameWidth = selectButtonProperty.spriteNameIcon;
        _labeLeftTopText.text = selectButtonProperty.textValueLeftTopText;
        _spriteSelectedBorder.spriteName = null;
        _labelSkillNum.text = selectButtonProperty.textValueSkillNum;
        _spriteSkill.spriteNameWidth = selectButtonProperty.spriteNameSkill;
        _heroSkillIcon.spriteNameWidth = selectButtonProperty.heroSkillIcon;
    }

    /// <summary>
    /// Each frame this mirrors the property into the widgets, reconciles the pulse tween with
    /// isDispalyAnimation, and refreshes the cooldown in skill mode. The controller writes isActive
    /// and isDispalyAnimation directly, and this loop is what makes those writes visible.
    /// </summary>
    void Update()
    {
        if (selectButtonProperty != null)
        {
            // The border shows only while isActive is set, and a null name clears it.
            _spriteSelectedBorder.spriteName = (isActive ? selectButtonProperty.spriteNameSelectedBorder : null);
            _labelSkillNum.text = selectButtonProperty.textValueSkillNum;
            _labeLeftTopText.text = selectButtonProperty.textValueLeftTopText;

            // This only switches the skill sprite on. If the count later becomes empty, the sprite
            // stays visible.
            if (selectButtonProperty.textValueSkillNum != string.Empty && _spriteSkill.gameObject.activeInHierarchy != true)
            {
                _spriteSkill.gameObject.SetActive(true);
            }
        }


        // Acts only when the wanted state differs from _scaleStarted, so the tween is not
        // restarted every frame. Example: isDispalyAnimation true with _scaleStarted false calls
        // StartTweenScale once, and StartTweenScale sets _scaleStarted so later frames skip this
        // block.
        if (isDispalyAnimation != _scaleStarted)
        {
            if (isDispalyAnimation)
            {
                StartTweenScale();
            }
            else
            {
                StopTweenScale();
            }
        }

        // The cooldown display only runs in skill mode, after SwitchSkillButtonStatus has found
        // its widgets.
        if(isSkillButtonStatus)
        {
            UpdateCoolDownStatus();
        }
    }

    /// <summary>
    /// Shows or hides the label's parent object, so the whole cooldown group moves with it, not
    /// just the label.
    /// </summary>
    protected void UpdateCoolDownStatus()
    {
        _spriteCoolDownPercent.fillAmount = selectButtonProperty.coolDownPercent;

        // The text is assigned only when it differs from what the label shows. A null value leaves
        // the label unchanged.
        if (selectButtonProperty.textSkillCoolDownTime != null && !string.Equals(_labelCoolDown.text, selectButtonProperty.textSkillCoolDownTime))
        {
            _labelCoolDown.text = selectButtonProperty.textSkillCoolDownTime;
        }

        // This is an exact comparison with 0, so a fraction like 0.001 still shows the group. The
        // activeInHierarchy checks skip SetActive calls when the group is already in the wanted
        // state.
        if (selectButtonProperty.coolDownPercent == 0)
        {
            if (_labelCoolDown.gameObject.transform.parent.gameObject.activeInHierarchy == true)
            {
                _labelCoolDown.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            if (_labelCoolDown.gameObject.transform.parent.gameObject.activeInHierarchy != true)
            {
                _labelCoolDown.gameObject.transform.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// NGUI press callback: isPressed is true on press and false on release. Presses on disabled
    /// buttons, and presses the tutorial swallows, are ignored. On release, a skill-mode button
    /// whose skill is enabled and not targeted casts at once. A targeted skill waits for a ground
    /// click in ProcessClickEvent instead.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (isButtonEnable == false) return;

        if (OnPress_CheckTutorial(isPressed))
        {
            return;
        }

        if (isSkillButtonStatus && isEnableSkill && !isTargetingSkill && !isPressed)
        {
            // In the code here, skill mode is entered only through SwitchSkillButtonStatus, which
            // itself treats the property as a soldier property. This command carries no target
            // position.
            int groupId = ((SelectButtonPropertySoldier)selectButtonProperty).soldierGroupId;
            int transporterIndex = ((SelectButtonPropertySoldier)selectButtonProperty).transporterIndex;
            LogicalHeroCastSkillCommand heroCastSkillCommand = new LogicalHeroCastSkillCommand(groupId, transporterIndex);
            LogicalWorld.Instance.Game.SyncManager.PushCommand(heroCastSkillCommand);
        }

        // Selection happens on release, and pressing down first clears this button's own
        // selection. The release then goes through ActiveButton, which tells the controller to
        // deactivate every other button.
        if (!isPressed)
        {
            ActiveButton(true);
        }
        else
        {
            ActiveButton(false);
        }
    }

    /// <summary>
    /// Sets the selected, pulse and border flags together. Only selecting notifies the controller,
    /// and the controller then clears isActive on all other buttons. Deselecting changes only this
    /// button.
    /// </summary>
    public void ActiveButton(bool isSelect)
    {
        _isSelected = isSelect;
        isDispalyAnimation = _isSelected;
        isActive = _isSelected;
        if (_isSelected)
        {
            SelectButtonController selectButtonController = GUIManager.Instance.GetGUIBattleAttackController().selectBtnController;
            if (selectButtonController != null)
            {
                selectButtonController.NotifySelectButtonStateChanged(this, true);
            }
        }
    }

    /// <summary>
    /// Update tolerates null here, but Init, OnPress and the cooldown path read the property
    /// directly.
    /// </summary>
    public SelectButtonProperty selectButtonProperty;
    bool _isSelected;
    /// <summary>
    /// Drives the selected border. The controller treats the first button with this flag set as the
    /// current selection.
    /// </summary>
    public bool isActive;
    public bool isDispalyAnimation;
    /// <summary>
    /// Set to true when SwitchSkillButtonStatus is called with false. The button then fires the
    /// soldier's hero skill instead of deploying.
    /// </summary>
    public bool isSkillButtonStatus;

    /// <summary>
    /// Falls back to this button's own transform on the first start.
    /// </summary>
    Transform tweenTarget;
    Vector3 _scaleSizeDefault;
    /// <summary>
    /// The tween targets the component-wise product of scaleSizeMin and scaleSizeMax, not a range
    /// between them. With the defaults, each axis goes to 0.9 × 1.05 = 0.945 and ping-pongs over
    /// scaleDuration seconds.
    /// </summary>
    public Vector3 scaleSizeMax = new Vector3(1.05f, 1.05f, 1.05f);
    public Vector3 scaleSizeMin = new Vector3(0.9f, 0.9f, 0.9f);
    public float scaleDuration = 0.4f;
    bool _scaleStarted;

    void StartTweenScale()
    {
        if (!_scaleStarted)
        {
            _scaleStarted = true;
            if (tweenTarget == null)
                tweenTarget = transform;
            // The scale before tweening is saved so StopTweenScale can restore it.
            _scaleSizeDefault = tweenTarget.localScale;
            TweenScale tweenScale = TweenScale.Begin(tweenTarget.gameObject, scaleDuration, Vector3.Scale(scaleSizeMin, scaleSizeMax));
            tweenScale.method = UITweener.Method.EaseInOut;
            tweenScale.style = UITweener.Style.PingPong;
        }
    }

    /// <summary>
    /// Restores the saved scale through the tween's value and disables the tween. If no TweenScale
    /// is found, the flag is still cleared, so a later start can run again.
    /// </summary>
    void StopTweenScale()
    {
        if (_scaleStarted && tweenTarget != null)
        {
            var target = tweenTarget.GetComponent<TweenScale>();
            if (target != null)
            {
                target.value = _scaleSizeDefault;
                target.enabled = false;
            }
            _scaleStarted = false;
        }
    }

    /// <summary>
    /// Set for skills that need a ground target. OnPress does not cast these, ProcessClickEvent
    /// does, and the controller toggles the soldier's skill-selected state for them.
    /// </summary>
    public bool isTargetingSkill = false;
    /// <summary>
    /// Cleared by UpdateBtnStatus. While it is false, presses are ignored and a ground click is
    /// handled as if no button were selected.
    /// </summary>
    public bool isButtonEnable = true;

    /// <summary>
    /// The argument is inverted. Passing false, the default, enters skill mode, shows unitskill and
    /// hides common; passing true does the opposite. The property must be a soldier property,
    /// because the soldier is looked up by its group ID.
    /// </summary>
    public void SwitchSkillButtonStatus(bool useSkillStatus = false)
    {
        isSkillButtonStatus = ! useSkillStatus;

        GameObject unitSkillRootNode = GameObjectUtil.GetChildGameObject(gameObject, OBJECTNAME_UnitSkill);
        if(unitSkillRootNode != null)
        {
            unitSkillRootNode.SetActive(!useSkillStatus);
        }
        GameObject commons = GameObjectUtil.GetChildGameObject(gameObject, OBJECTNAME_Common);
        if (commons != null)
        {
            commons.SetActive(useSkillStatus);
        }

        // Update SkillPoint value
        LogicalSoldier soldier = LogicalWorld.Instance.Game.GetSoldierByGroupID(((SelectButtonPropertySoldier)selectButtonProperty).soldierGroupId);
        if (soldier != null)
        {
            // The skill is reset before its cooldown fraction is read, so the display starts from
            // the reset value.
            soldier.ResetSkill();

            if (soldier.Skill != null)
            {
                selectButtonProperty.coolDownPercent = soldier.Skill.GetCoolDownPercent();
            }
        }
        // Looked up on every call instead of in Awake. Both the refresh below and later Update
        // frames depend on these being set here.
        _spriteCoolDownPercent = FindChildUISprite(OBJECTNAME_CoolDownPercent);
        _labelCoolDown = FindChildUILabel(OBJECTNAME_CoolDownLabel);

        if(isSkillButtonStatus)
        {
            UpdateCoolDownStatus();
        }
    }

    public bool isEnableSkill = true;
    /// <summary>
    /// isTargetingSkill changes only when the skill is enabled, so a disabled skill keeps its last
    /// targeting mode. Example: calling with (false, true) sets isEnableSkill to false and leaves
    /// isTargetingSkill unchanged.
    /// </summary>
    public void SetSkillCoolDownStatus(bool isEnable,bool inIsTargetingSkill)
    {
        isEnableSkill = isEnable;
        if(isEnableSkill)
        {
            isTargetingSkill = inIsTargetingSkill;
        }
    }

    /// <summary>
    /// Gray scale is reapplied only when the enabled state really changes. Disabling a skill-mode
    /// button also deselects it, which ends any targeting in progress.
    /// </summary>
    public void UpdateBtnStatus(bool isEnabled)
    {
        if (isButtonEnable != isEnabled)
        {
            WIProfiler.BeginSample("NormalModelattackcontroller NGUIUtils.SetGrayScale");
            NGUIUtils.SetGrayScale(this.gameObject, !isEnabled, true);
            WIProfiler.EndSample();
        }

        // Activated in both cases, so a disabled button stays visible in gray.
        this.gameObject.SetActive(true);
        isButtonEnable = isEnabled;

        // End skill targeting when button disabled
        if (isSkillButtonStatus && !isEnabled)
        {
            ActiveButton(false);
        }
    }

    /// <summary>
    /// Returns true when the press must be swallowed. Outside the mainline tutorial nothing is
    /// blocked. Inside it, FrameUI and Dialogue steps block, and a click step blocks unless it
    /// matches the button's kind: troop steps for soldier buttons, skill steps for skill buttons.
    /// Example: a skill button during Battle_TroopDeploy returns true.
    /// </summary>
    bool OnPress_CheckTutorial(bool isPressed)
    {
        ETutorialOp op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();

        bool isOpTroopClick = (op == ETutorialOp.Battle_TroopSelect || op == ETutorialOp.Battle_TroopDeploy);
        bool isOpSkillClick = (op == ETutorialOp.Battle_SkillSelect || op == ETutorialOp.Battle_SkillFire);

        bool isOpButtonClick = isOpTroopClick || isOpSkillClick;


        if (selectButtonProperty is SelectButtonPropertySoldier)
        {
            // In tutorial stage deploying troops
            if(isOpTroopClick)
            {
                return false;
            }

        }else if (selectButtonProperty is SelectButtonPropertySkill)
        {
            // In tutorial stage deploying skills
            if (isOpSkillClick)
            {
                return false;
            }
        }


        // Forbid operations under some cases
        if (MonoBehaviourSingleton<TutorialManager>.Instance.InMainlineTutorial())
        {
            if(op == ETutorialOp.FrameUI || op == ETutorialOp.Dialogue)
            {
                return true;
            }

            return isOpButtonClick;
        }

        return false;
    }
}

/// <summary>
/// Coordinates every SelectButton in the scene. It keeps a single selection and turns ground clicks
/// from the camera into commands.
/// </summary>
public class SelectButtonController: IGUISubsystem
{
    protected CameraController camCon;
    /// <summary>
    /// Cached result of FindObjectsOfType. It is filled on first use and cleared by Reset, so
    /// buttons that appear after the first lookup are missing until then.
    /// </summary>
    protected SelectButton[] selectButtonList;

    /// <summary>
    /// Subscribes only when the new UI is in use. camCon is kept so Reset can unsubscribe from the
    /// same controller.
    /// </summary>
    public void Init()
    {
        if (LogicalWorld.Instance.Game.IsUsingNewUI)
        {
            camCon = GUIManager.Instance.GetCurrentCameraController();
            if (camCon != null)
            {
                camCon.OnClickForSelectButtonController += ProcessClickEvent;
            }
        }
    }

    /// <summary>
    /// Drops the button cache so the next lookup rescans the scene, then unhooks the click handler
    /// that Init added.
    /// </summary>
    public void Reset()
    {
        selectButtonList = null;
        if (LogicalWorld.Instance.Game.IsUsingNewUI)
        {
            if (camCon != null)
            {
                camCon.OnClickForSelectButtonController -= ProcessClickEvent;
            }
        }
    }

    public void Shutdown()
    {

    }

    public void DispatchEvent(GUISystemEventObject e)
    {

    }

    /// <summary>
    /// Only a selection does work here. A deselect falls through to the tutorial hook, which
    /// ignores it too. On a selection, every other button loses isActive and its pulse. Before
    /// that, for targeting soldier skills, the soldier of a previously active other button is told
    /// its skill is deselected, and the new button's soldier is told its skill is selected. This
    /// happens only if that soldier is a valid target and has a skill with AttackRange above 0.
    /// </summary>
    public void NotifySelectButtonStateChanged(SelectButton button, bool selected)
    {
        if (button != null)
        {
            SelectButton[] buttons = GetSelectButtons();
            int buttonCount = buttons.Length;
            if (selected)
            {
                for (int i = 0; i < buttonCount; i++)
                {
                    if (buttons[i].isSkillButtonStatus && buttons[i].selectButtonProperty is SelectButtonPropertySoldier &&
                        buttons[i].isTargetingSkill)
                    {
                        // True for the selected button itself, or for another button that was
                        // active before this call. isActive is overwritten only later in the same
                        // iteration.
                        if ((buttons[i] != button && buttons[i].isActive) || buttons[i] == button)
                        {
                            SelectButtonPropertySoldier skillButtonProperty = (SelectButtonPropertySoldier)buttons[i].selectButtonProperty;
                            LogicalSoldier soldier = LogicalWorld.Instance.Game.GetSoldierByGroupID(skillButtonProperty.soldierGroupId);
                            if (soldier != null && soldier.IsValidTarget() && soldier.Skill != null && soldier.Skill.AttackRange > 0)
                            {
                                if (buttons[i] != button && buttons[i].isActive)
                                {
                                    soldier.OnSkillSelectedStateChanged(false);
                                }
                                else if (buttons[i] == button)
                                {
                                    soldier.OnSkillSelectedStateChanged(true);
                                }
                            }
                        }
                    }

                    // Runs for every button, skill or not, so selecting any button clears all the
                    // others.
                    buttons[i].isActive = (buttons[i] == button);
                    buttons[i].isDispalyAnimation = (buttons[i] == button);
                }
            }
        }

        NotifySelectButtonStateChanged_CheckTutorial(button, selected);
    }

    /// <summary>
    /// If several buttons are active, the first one in cache order wins.
    /// </summary>
    SelectButton GetSeletedSelectButton() //not for multi-unit
    {
        SelectButton[] buttons = GetSelectButtons();
        int buttonCount = buttons.Length;
        for (int i = 0; i < buttonCount; i++)
        {
            if (buttons[i].isActive)
            {
                return buttons[i];
            }
        }

        return null;
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so buttons inactive at the first call stay
    /// out of the cache until Reset.
    /// </summary>
    SelectButton[] GetSelectButtons()
    {
        if (selectButtonList == null)
        {
            selectButtonList = UnityEngine.Object.FindObjectsOfType<SelectButton>();
        }
        return selectButtonList;
    }

    /// <summary>
    /// Toggles selection: clicking the selected unit deselects it, and any other click selects. The
    /// result is whether targetUnit ended non-null, which is also true after a deselect.
    /// </summary>
    public bool ScoutTarget(Unit targetUnit)
    {
        if (targetUnit != null && targetUnit == UnitManager.Instance.SelectedUnit)
        {
            UnitManager.Instance.DeSelectUnit(targetUnit);
        }
        else
        {
            // In Scout mode, when there is no current island world map object, plain soldiers (not
            // hero generals) become null. The click then passes null to SelectUnit and returns
            // false.
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout &&
                LogicalWorld.Instance.GetCurrentIslandWorldMapObject() == null && targetUnit != null && targetUnit.logicalUnit != null &&
                targetUnit.logicalUnit is LogicalSoldier && !(targetUnit.logicalUnit is LogicalHeroGeneral))
            {
                targetUnit = null;
            }

            UnitManager.Instance.SelectUnit(targetUnit);
            if (targetUnit != null)
            {
                targetUnit.ShowUnitInfo(true);
            }
        }
        return targetUnit != null;
    }
    #region Events
    /// <summary>
    /// Camera click handler. Checks run in this order: retreat, battle ended, no usable selection,
    /// then dispatch by property type. Only a scout pick of a soldier returns true.
    /// </summary>
    private bool ProcessClickEvent(Vector3 groundPosition)
    {
        SelectButton selectedButton = GetSeletedSelectButton();
        SelectButtonProperty selecteButtonProperty = null;
        System.Type selectedButtonType = null;
        if (selectedButton != null)
        {
            selecteButtonProperty = selectedButton.selectButtonProperty;
            // When there is no button or no property, the type stays null. Every IsAssignableFrom
            // check below then returns false.
            selectedButtonType = selecteButtonProperty == null ? null : selecteButtonProperty.GetType();
        }

        // The retreat message depends on the property type. With no selection, nothing is shown,
        // but the click is still refused.
        if(LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.Retreating)
        {
            if (selecteButtonProperty is SelectButtonPropertySoldier)
                GUIManager.Instance.GUICommonController.DisplayMessage( L10NUtil.GetText("TID_NO_DEPLOYING_DURING_RETREAT") );

            else if (selecteButtonProperty is SelectButtonPropertySkill)
                GUIManager.Instance.GUICommonController.DisplayMessage( L10NUtil.GetText("TID_NO_SKILL_DURING_RETREAT") );
            
            return false;
        }

        if (LogicalWorld.Instance.Game.MatchStatus == EMatchStatus.BattleEnded)
        {
            return false;
        }

        // No selected button or selected button is disabled
        if (selectedButton == null || selectedButton.isButtonEnable == false)
        {
            // With no usable selection, scout mode picks a unit. Otherwise a disabled skill button
            // reports not enough energy, and a disabled soldier button does nothing.
            if (LogicalWorld.Instance.Game.IsScout())
            {
                Unit targetUnit = UnitManager.GetUnitAtEx(groundPosition, true, false, false);
                bool ret = ScoutTarget(targetUnit);
                if (ret)
                {
                    GUIManager.Instance.MatchBattleController.PlayCommonButtonClickedSound();
                    // Only soldiers claim the click. Other picked units still play the sound but
                    // return false.
                    if (targetUnit.logicalUnit is LogicalSoldier)
                    {
                        return true;
                    }
                }
            }
            else if (typeof(SelectButtonPropertySkill).IsAssignableFrom(selectedButtonType))  //for skill, if point get 0
            {
                GUIManager.Instance.matchGUIEvents.DisplayNotEnoughSkillPointEffect();
                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetText("TID_NOT_ENOUGH_ENERGY"));
                GameClient.Instance.ClientMusicManager.PlayNotEnoughtEnergyClip();
            }
            return false;
        }


        //Soldiers to be deployed or soldier skill
        if (typeof(SelectButtonPropertySoldier).IsAssignableFrom(selectedButtonType))
        {
            // A soldier button serves two roles. In skill mode with a targeting skill, the click
            // is the cast target. In every other case, including skill mode without targeting, the
            // click is a deployment spot.
            int groupId = ((SelectButtonPropertySoldier)selecteButtonProperty).soldierGroupId;
            int transporterIndex = ((SelectButtonPropertySoldier)selecteButtonProperty).transporterIndex;

            // Soldier Skill system
            if (selectedButton.isSkillButtonStatus && selectedButton.isTargetingSkill)
            {
                if (selectedButton.isEnableSkill)
                {
                    // The same converted coordinate is range-checked and sent with the command. An
                    // out-of-range click only shows a message and leaves the button selected.
                    HundredfoldIntPosition instCoord = WICore.UnityCoordToHundredfoldIntCoord(groundPosition);
                    LogicalSoldier theSpecificSoldier =  LogicalWorld.Instance.Game.GetSoldierByGroupID(groupId);
                    if (theSpecificSoldier.Skill.IsInCastRange(instCoord))
                    {
                        // send skill command
                        LogicalHeroCastSkillCommand heroCastSkillCommand = new LogicalHeroCastSkillCommand(groupId, transporterIndex, instCoord);
                        LogicalWorld.Instance.Game.SyncManager.PushCommand(heroCastSkillCommand);
                    }
                    else
                    {
                        GUIManager.Instance.GUICommonController.DisplayMessage( L10NUtil.GetText("TID_SKILLNOTINCASTRANGE"), false );
                    }
                }
            }
            else
            {
                // Send deployment command
                if (GenerateSoldierCommand(groundPosition, groupId, transporterIndex))
                {
                    // The button is deselected directly instead of through ActiveButton, and the
                    // next soldier button is then selected.
                    selectedButton.isActive = false;
                    selectedButton.isDispalyAnimation = false;

                    if (((SelectButtonPropertySoldier)selecteButtonProperty).enableSkill)
                    {   selectedButton.SwitchSkillButtonStatus(false);    }

                    GameObject clickEffectPrefab = AssetStore.Instance.FindAsset(100000007);
                    GUIManager.Instance.matchGUIEvents.DisplayClickEffect(clickEffectPrefab, groundPosition,true);

                    // Find next available soldier
                    SelectNextSoliderButton(groupId);
                }
            }
        }
        else if (typeof(SelectButtonPropertySkill).IsAssignableFrom(selectedButtonType))
        {
            ESkillType skillType = ((SelectButtonPropertySkill)selecteButtonProperty).skillType;
            GenerateSkillCommand(skillType, groundPosition);
        }
        else
        {
            GUIManager.Instance.GUICommonController.DisplayMessage( string.Format("What should I do when button {0} with property {1} click!", selectedButton, selecteButtonProperty));
        }

        // Every path that reaches the type dispatch ends here with false.
        return false;
    }
    #endregion

    /// <summary>
    /// Rejects, in order: a group ID outside LogicalSoldierGroups, a group already deployed (order
    /// index 0 or more), a blocked grid cell, and a spot outside every landing area. Only the last
    /// one shows a message. The tutorial event fires before DeploymentSoldier, so it is sent even
    /// if that call returns false.
    /// </summary>
    private bool GenerateSoldierCommand(Vector3 position, int groupId, int transporterIndex)
    {
        if (groupId < 0 || groupId >= LogicalWorld.Instance.Game.LogicalSoldierGroups.Count) return false;

        LogicalCore.DoubledGridPosition chosenPosition = WICore.UnityCoordToDoubledGrid(position);

        int deployedSoldierIndex = LogicalWorld.Instance.Game.GetGroupSoldierDeployedOrder(groupId);
        if (deployedSoldierIndex >= 0 || LogicalNaviGrid.Instance.IsBlockedAt(chosenPosition))
        {
            return false;
        }

        // The int casts truncate toward zero: 3.7 becomes 3 and -0.5 becomes 0.
        if (LogicalMapLoader.Instance.GetLandingAreaIndex((int)position.x, (int) position.z) < 0 )
        {
            GUIManager.Instance.GUICommonController.DisplayMessage( L10NUtil.GetText("TID_INVALID_PLACEMENT") );
            return false;
        }

        GenerateSoldierCommand_CheckTutorial(groupId);
        return GUIManager.Instance.matchGUIEvents.DeploymentSoldier(groupId, transporterIndex, position);
    }

    /// <summary>
    /// Only tiles whose area type is AREATYPE_BLOCKING are refused. The ripple and the tutorial
    /// event happen only when DeploymentSkill accepts.
    /// </summary>
    bool GenerateSkillCommand(ESkillType skillTyp, Vector3 position)
    {
        if(LogicalMapLoader.Instance.GetAreaTypeAt((int) position.x, (int) position.z) == LogicalMapLoader.AREATYPE_BLOCKING)
        {
            GUIManager.Instance.GUICommonController.DisplayMessage( L10NUtil.GetText("TID_CAN_NOT_USE_ABILITY_ON_TILE") );
            return false;
        }

        if(GUIManager.Instance.matchGUIEvents.DeploymentSkill(skillTyp, position))
        {
            DisplayClickRippleEfect(position);

            GenerateSkillCommand_CheckTutorial(skillTyp);
            return true;
        }

        return false;
    }

    void DisplayClickRippleEfect(Vector3 pos)
    {
        GameObject clickEffectPrefab = AssetStore.Instance.FindAsset(100000006);
        GUIManager.Instance.matchGUIEvents.DisplayClickEffect(clickEffectPrefab, pos, true);
    }

    /// <summary>
    /// Walks the buttons from last to first. After the current group's button is passed, the first
    /// later soldier button that is enabled and not yet deployed becomes active. If none is found,
    /// a second pass accepts any such button, which wraps around. Example with groups [0,1,2] in
    /// array order and current group 1: the first pass skips 2, matches 1, then tries 0. The second
    /// pass tries 2, then 0. If the current group is absent, no second pass runs.
    /// </summary>
    bool SelectNextSoliderButton(int currentGroupId, bool isFindSecondTime = false)
    {
        bool passFlag = false;
        SelectButton[] buttons = GetSelectButtons();
        int buttonCount = buttons.Length;
        for (int i = buttonCount - 1; i >= 0; i--)
        {
            SelectButton button = buttons[i];

            // Unity's bool conversion skips buttons that were destroyed but are still in the
            // cache.
            if ( ! button)
                continue;

            SelectButtonProperty property = button.selectButtonProperty;
            if (property == null || ! typeof(SelectButtonPropertySoldier).IsAssignableFrom(property.GetType()))
                continue;

            int groupId = ((SelectButtonPropertySoldier)property).soldierGroupId;
            if (groupId == currentGroupId)
            {
                // Current button is to be deactivated
                button.isActive = false;
                // On the second pass passFlag stays false, so no third pass follows.
                if (! isFindSecondTime)
                    passFlag = true;

            }else if (isFindSecondTime || passFlag)
            {
                if (button.isButtonEnable && LogicalWorld.Instance.Game.GetGroupSoldierDeployedOrder(groupId) < 0)
                {
                    button.isActive = true;
                    button.isDispalyAnimation = true;

                    return true;
                }
            }
        }

        // Roll back to the beginning!
        if (passFlag && ! isFindSecondTime)
            return SelectNextSoliderButton(currentGroupId, true);

        return false;
    }

    /// <summary>
    /// Matches when the button's property type is the given type or one of its base types. Passing
    /// SelectButtonPropertySoldier therefore also matches a button holding a plain
    /// SelectButtonProperty. Returns the first match in cache order.
    /// </summary>
    public Transform GetButtonByProperty( Type type )
    {
        SelectButton[] buttons = GetSelectButtons();
        for( int i = 0; buttons != null && i < buttons.Length; ++i )
        {
            if( buttons[i].selectButtonProperty.GetType().IsAssignableFrom( type ) )
            {
                return buttons[i].gameObject.transform;
            }
        }
        return null;
    }

    #region Tutorial

    /// <summary>
    /// Forwards only selections to the tutorial manager.
    /// </summary>
    void NotifySelectButtonStateChanged_CheckTutorial(SelectButton button, bool selected)
    {
        if (button == null || ! selected)
            return;

        MonoBehaviourSingleton<TutorialManager>.Instance.EventBattleButtonSelected(button.selectButtonProperty);
    }

    void GenerateSkillCommand_CheckTutorial(ESkillType skillTyp)
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventSkillCommand(skillTyp);
    }

    void GenerateSoldierCommand_CheckTutorial(int groupId)
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventDeploySoldierCommand(groupId);
    }

    /// <summary>
    /// IDs of zero or below never match. The comparison uses the skill type converted by
    /// LogicalTypes.SkillTypeToTypeID.
    /// </summary>
    public Transform GetSkillButton(int unitTypeID)
    {
        SelectButton[] buttons = GetSelectButtons();
        for( int i = 0; buttons != null && i < buttons.Length; ++i )
        {
            SelectButtonPropertySkill property = buttons[i].selectButtonProperty as SelectButtonPropertySkill;
            if( unitTypeID > 0 && property != null &&
                (int)LogicalTypes.SkillTypeToTypeID( property.skillType ) == unitTypeID )
            {
                return buttons[i].gameObject.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Compares the soldier's EUnitTypeID as an int. Skill buttons are skipped because the as-cast
    /// yields null for them.
    /// </summary>
    public Transform GetSoldierButton(int unitTypeID)
    {
        SelectButton[] buttons = GetSelectButtons();
        for (int i = 0; buttons != null && i < buttons.Length; ++i)
        {
            SelectButtonPropertySoldier property = buttons[i].selectButtonProperty as SelectButtonPropertySoldier;
            if (property != null && (int)property.soldierType == unitTypeID)
            {
                return buttons[i].gameObject.transform;
            }
        }
        return null;
    }

    #endregion
}
