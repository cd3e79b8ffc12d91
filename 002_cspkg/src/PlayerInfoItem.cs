/*
 * Drives one HUD stat entry, such as a resource count or the player level with its experience bar.
 * SetType picks the icon and the resource mapping. SetValue records a target and an animation
 * length, and Update then moves the label and bar from the old value toward that target. Decreases
 * start animating at once, while increases wait until SetEffectStarted(true) or
 * StartgraduallyChange is called; SetEffectStarted can also play popup and sound effects. Clicking
 * the button shows a tooltip or a purchase window chosen by type in ShowTip.
 */
using UnityEngine;
using System.Collections;

public class PlayerInfoItem : MonoBehaviour
{
	public UIButton button;

	public UILabel text;

	public UISprite icon;

	public UIProgressBar progessBar;

	public Transform tipAnchor;

	private GameObject uiRoot;

	/// <summary>
	/// True while Update is interpolating; ImmediatelySetValue with stopAnim clears it.
	/// </summary>
	private bool graduallyChangeStarted = false;

	/// <summary>
	/// Update advances this by a fixed 0.01 per frame, not by elapsed seconds, so a lerpTime of 1
	/// spans 100 frames.
	/// </summary>
	private float timeSinceChangeStarted = 0f;

	public EPlayerInfoType type;

	private int startValue;

	private int targetValue;

	private int currentValue;

	private float startProgress;

	private float targetProgress;

	private float currentProgress;

	/// <summary>
	/// Stays -1 until SetType maps a type that has a resource equivalent.
	/// </summary>
	private int resourceType = -1;

	// 资源添加效果参数
	private float iconPopupEffectDuration = 0.1f;

	private float iconPopupEffectScale = 1.3f;

	/// <summary>
	/// With the 0.1 s step, the looping popup plays 30 times over about 3 seconds.
	/// </summary>
	private int maxPopupEffectCount = 30;

	/// <summary>
	/// Animation length in Update's 0.01 steps; each animated SetValue recomputes it, so 2 applies
	/// only until the first one.
	/// </summary>
	private float lerpTime = 2f;

	public int ResourceType
	{
		get { return this.resourceType; }
	}

	void Awake()
	{
		if(null != button)
		{
			uiRoot = NGUITools.GetRoot(button.gameObject);
		}

		// Shows 0 and an empty bar before any real value arrives; stopAnim is false, so the
		// targets keep their default of 0.
		ImmediatelySetValue(0, 0);
	}

	void Start()
	{
		RegisterDelegates();
	}

	void OnDestroy()
	{
		UnRegisterDelegates();
	}

	public void RegisterDelegates()
	{
		if(null != button)
		{
			EventDelegate.Add(button.onClick, OnButtonClick);
		}
	}

	// 资源增加效果是否开启
	bool IconPopupEffectEnabled()
	{
		// Only these types get the popup and sound, and they are the same set that
		// GetResourceTypeByInfoType maps to a resource.
		return 
			EPlayerInfoType.Gold == this.type ||
			EPlayerInfoType.Wood == this.type ||
			EPlayerInfoType.Stone == this.type ||
			EPlayerInfoType.Iron == this.type ||
			EPlayerInfoType.Diamond == this.type ||
			EPlayerInfoType.Level == this.type;
	}

	/// <summary>
	/// Popups apply only to the types in IconPopupEffectEnabled, but any start request also begins
	/// the value animation. Stopping halts every coroutine on this component, which includes a
	/// running PlayIconPopupEffect, while the value animation keeps going in Update.
	/// </summary>
	public void SetEffectStarted(bool started, bool oneShot = false)
	{
		if(this.IconPopupEffectEnabled())
		{
			if(started)
			{
				if(oneShot)
				{
					this.PlayIconPopupEffectOnceShot();
				}
				else
				{
					StartCoroutine(this.PlayIconPopupEffect());
				}
			}
			else
			{
				StopAllCoroutines();
			}
		}

		// 渐变效果
		if(started)
			this.StartgraduallyChange();
	}

	public void StartgraduallyChange()
	{
		// There is nothing to animate when the display already matches the target. A run already
		// in progress keeps its timer instead of restarting.
		if(this.targetValue == this.currentValue && this.targetProgress == this.currentProgress)
			return;
		
		if(!this.graduallyChangeStarted)
		{
			this.graduallyChangeStarted = true;
			this.timeSinceChangeStarted = 0f;
		}
	}

	IEnumerator PlayIconPopupEffect()
	{
		for(int i = 0; i < maxPopupEffectCount; ++ i)
		{
			PlayIconPopupEffectOnceShot();
			yield return new WaitForSeconds(iconPopupEffectDuration);
		}
	}

	void PlayIconPopupEffectOnceShot()
	{
		// Level pops its text and other types pop their icon; the sound is looked up by the mapped
		// resource type.
		GameObjectUtil.PlayPopupEffect(GetPopupEffectObjTransform(), Vector3.zero, iconPopupEffectDuration, iconPopupEffectScale);
		FMODAsset resAddSound = GameClient.Instance.ClientMusicManager.GetResourceAddSound(GetResourceTypeByInfoType(type));
		GameObjectUtil.PlayUISound(resAddSound);
	}

	Transform GetPopupEffectObjTransform()
	{
		if(EPlayerInfoType.Level != this.type)
		{
			return this.icon.transform;
		}
		else
		{
			return this.text.transform;
		}
	}

	public void UnRegisterDelegates()
	{
		if(null != button)
		{
			EventDelegate.Remove(button.onClick, OnButtonClick);
		}
	}

	private void OnButtonClick()
	{
		ShowTip(this, uiRoot);
	}

	public void SetType(EPlayerInfoType infoType)
	{
		type = infoType;

		resourceType = GetResourceTypeByInfoType(type);

		// An empty icon name leaves the current sprite unchanged.
		string iconName = GUISpriteUtil.GetResourceIconByType(resourceType);
		if(null != this.icon && !string.IsNullOrEmpty(iconName))
		{
			this.icon.spriteNameWidth = iconName;
		}
	}

	public void SetValue(int value, float progress = 0, bool changeImmediately = false)
	{
		// Setting the value already shown still ends any running animation and pins the target to
		// that value.
		if(value == this.currentValue && progress == this.currentProgress)
		{
			ImmediatelySetValue(value, progress, true);
			return;
		}

		// While an animation runs, an immediate set is not applied directly; the new value becomes
		// the animation's target instead.
		if(changeImmediately && !this.graduallyChangeStarted)
		{
			ImmediatelySetValue(value, progress, true);
		}
		else
		{
			// The animation starts from whatever is on screen now, which may be partway through an
			// earlier run.
			this.startValue = this.currentValue;
			this.startProgress = this.currentProgress;
			this.targetValue = value;
			this.targetProgress = progress;

			float factorBase = 400f;
			float eva = 0;
			if(this.type == EPlayerInfoType.Level)
			{
				// For Level, whole levels and bar progress are combined and scaled by 100. For
				// example, level 3 at 0.5 to level 4 at 0.25 gives |1 - 0.25| * 100 = 75.
				eva = Mathf.Abs(this.targetValue - this.startValue + this.targetProgress - this.startProgress) * 100f;
			}
			else
			{
				eva = Mathf.Abs(this.targetValue - this.startValue);
			}
			// Duration grows logarithmically with the size of the change. A gold change of 400
			// gives log400(400) = 1, which is 100 frames, and a change of 160000 gives 2.
			this.lerpTime = Mathf.Log(eva, factorBase);
			// A change of 1 gives a log of 0 and a change of 0 gives negative infinity; both are
			// replaced by 0.1, which is 10 frames.
			if(this.lerpTime == 0f || this.lerpTime == float.NegativeInfinity)
			{
				this.lerpTime = 0.1f;
			}

			// Only decreases animate straight away; an increase is held until
			// SetEffectStarted(true) or StartgraduallyChange starts it.
			if(this.targetValue < this.startValue)
			{
				this.StartgraduallyChange();
			}

			// 换UI界面后数值显示错误
			if(this.graduallyChangeStarted)
			{
				// Restarting the clock makes a run already in progress interpolate from the new
				// start instead of jumping toward its end.
				timeSinceChangeStarted = 0;
			}
		}
	}

	private void ImmediatelySetValue(int value, float progress, bool stopAnim = false)
	{
		this.currentValue = value;
		this.currentProgress = progress;
		
		if(null != this.text)
		{
			text.text = StringUtil.FormatNumber(value);
		}
		
		// A progress bar shows the progress when one is present; otherwise the icon's fill amount
		// does.
		if(null != progessBar)
		{
			this.progessBar.value = progress;
		}
		else if(null != this.icon)
		{
			this.icon.fillAmount = progress;
		}

		// Clearing the flag and aligning the targets makes StartgraduallyChange return early until
		// SetValue sets a new target.
		if(stopAnim)
		{
			this.graduallyChangeStarted = false;
			this.targetValue = value;
			this.targetProgress = progress;
		}
	}
	
	void Update()
	{
		if(this.graduallyChangeStarted)
		{
			timeSinceChangeStarted += 0.01f;
			
			float percentage = Mathf.Clamp01( timeSinceChangeStarted / lerpTime );
			
			float value = Mathf.Lerp(this.startValue, this.targetValue, percentage);
			float progress = 0f;
			// For Level, the bar is lerped across the whole levels gained and only the fractional
			// part is shown, so it wraps once per level. From level 3 at 0.8 to level 4 at 0.2,
			// progress runs from 0.8 to 1.2 and displays 0.8 up to 0.99, then 0 up to 0.2.
			if(this.type == EPlayerInfoType.Level)
			{
				int tempCalcInt = Mathf.Abs(this.targetValue - this.startValue);
				progress = Mathf.Lerp(this.startProgress, this.targetProgress + tempCalcInt, percentage);
				progress = Mathf.Clamp01(progress - (int)progress);
			}
			else
			{
				progress = Mathf.Lerp(this.startProgress, this.targetProgress, percentage);
			}
			
			// 更新
			ImmediatelySetValue((int) value, progress, false);
			// On the last step, the exact targets replace the truncated interpolated value.
			if(percentage >= 1.0f)
			{
				this.graduallyChangeStarted = false;
				ImmediatelySetValue(this.targetValue, this.targetProgress, false);
			}
		}
	}

	// 获取图标的视口坐标
	public Vector3 GetIconViewportPoint()
	{
		// Returns Vector3.zero when there is no UI camera or no icon.
		if(null != UICamera.mainCamera && null != this.icon)
		{
			return UICamera.mainCamera.WorldToViewportPoint(this.icon.transform.position);
		}

		return Vector3.zero;
	}
	
	/// <summary>
	/// Types without a resource, including None, Medal and Coin, give -1; Iron maps to Metal.
	/// </summary>
	public static int GetResourceTypeByInfoType(EPlayerInfoType infoType)
	{
		int resType = -1;
		switch(infoType)
		{
			case EPlayerInfoType.Gold:
				resType = (int)EResourceType.Gold;
				break;
			case EPlayerInfoType.Wood:
				resType = (int)EResourceType.Wood;
				break;
			case EPlayerInfoType.Stone:
				resType = (int)EResourceType.Stone;
				break;
			case EPlayerInfoType.Iron:
				resType = (int)EResourceType.Metal;
				break;
		case EPlayerInfoType.Diamond:
			resType = (int)EResourceType.Diamond;
			break;
		case EPlayerInfoType.Level:
			resType = (int)EResourceType.Level;
			break;
		}

		return resType;
	}
	
	public static EPlayerInfoType GetInfoTypeByResourceType(int resType)
	{
		// This includes Coin (Currency), which has no reverse mapping in
		// GetResourceTypeByInfoType.
		EPlayerInfoType infoType = EPlayerInfoType.None;
		// Any resource type not listed gives None.
		switch(resType)
		{
			case (int)EResourceType.Gold:
				infoType = EPlayerInfoType.Gold;
				break;
			case (int)EResourceType.Wood:
				infoType = EPlayerInfoType.Wood;
				break;
			case (int)EResourceType.Stone:
				infoType = EPlayerInfoType.Stone;
				break;
			case (int)EResourceType.Metal:
				infoType = EPlayerInfoType.Iron;
				break;
		case (int)EResourceType.Diamond:
			infoType = EPlayerInfoType.Diamond;
			break;
		case (int)EResourceType.Level:
			infoType = EPlayerInfoType.Level;
			break;
		case (int)EResourceType.Currency:
			infoType = EPlayerInfoType.Coin;
			break;

		}
		
		return infoType;
	}
	
	public void ShowTip(PlayerInfoItem item, GameObject uiRoot)
	{
		// Does nothing without an item or a UI root.
		if(null == item || null == uiRoot)
			return;
		
		string tooltip = string.Empty;
		// Only these four producible resources get the production, capacity and protection
		// tooltip.
		if(item.type == EPlayerInfoType.Gold || item.type == EPlayerInfoType.Wood ||
		   item.type == EPlayerInfoType.Stone || item.type == EPlayerInfoType.Iron)
		{
			int resType = GetResourceTypeByInfoType(item.type);
			// 生产速率
			int generatePerHour = 0;
			int freeGenPerHour = 0;
			int techGenPerHour = 0;
			int generalGenPerHour = OperationUtil.GetPlayerResourceProduction(resType, ref generatePerHour, ref freeGenPerHour, ref techGenPerHour);
			// 资源容量
			int max = OperationUtil.GetPlayerResourceStorageCapacity(resType);
			// 资源保护
			int protectedCount = OperationUtil.GetPlayerResourceProtectedCount(resType);
			// When OperationUtil reports no capacity, the stored resource record supplies both the
			// capacity and the protected count.
			if(max <= 0)
			{
				Resource r = DataManager.Instance.resourceData.GetResource(resType, false);
				if(null != r)
				{
					max = r.StorageCapacity;
					protectedCount = r.ProtectedCount;
				}
			}
			
			tooltip = L10NUtil.GetResourceTip(resType, techGenPerHour, generalGenPerHour, generatePerHour, freeGenPerHour, max, protectedCount);
		}
		else if(item.type == EPlayerInfoType.Medal)
		{
			// 勋章
			tooltip = L10NUtil.GetVictoryPointTip();
		}
		else if(item.type == EPlayerInfoType.Level)
		{
			// 玩家等级
			int playerLV = DataManager.Instance.playerProfile.Level;
			int curexpdelta =DataManager.Instance.playerProfile.CurrentExpDelta;
			int curexppoints =DataManager.Instance.playerProfile.CurrentExpPoints;
			tooltip = L10NUtil.GetLevelTip(playerLV, curexpdelta, curexppoints);
		}
		else if(item.type == EPlayerInfoType.Diamond)
		{
			// Diamond opens the pay panel instead of a tooltip and returns before any tooltip is
			// shown.
			if(null != GUIManager.Instance.GUIPlayerBaseController)
			{
				GUIManager.Instance.GUIPlayerBaseController.ShowPayPanel();
			}

			return;
		}
		else if(item.type == EPlayerInfoType.Coin)
		{
			// Coin leaves the tooltip empty, so only the buy-currency window appears.
			GUIManager.Instance.GUIPlayerBaseController.ShowBuyCurrencyWindow();
		}

		if(!string.IsNullOrEmpty(tooltip))
		{
			// The tooltip is anchored at tipAnchor's screen position with a left pivot.
			Vector3 showPoint = UICamera.mainCamera.WorldToScreenPoint(item.tipAnchor.position);
			GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(tooltip, showPoint, UIWidget.Pivot.Left);
		}
	}
}
