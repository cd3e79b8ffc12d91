/*
 * An NGUI entry button for one game module. It shows the module's icon and text sprites, a tips
 * badge drawn either as a number or as a plain dot, and tweens that pop the button in or dim its
 * background. Both badge setters raise OnTipsChangedCallback. Clicks are forwarded to
 * OnClickCallback unless the tutorial is targeting the lottery and this button is for another
 * module. SetWaitTipsToBeVisible schedules the dot to appear once server time reaches a given
 * value, which Update checks every 30th frame.
 */
using UnityEngine;

/// <summary>
/// 模块入口按钮
/// </summary>
public class ModuleIconButton : MonoBehaviour
{
	/// <summary>
	/// 模块类型
	/// </summary>
	public enum ModuleType
	{
		/// <summary>
		/// 空类型
		/// </summary>
		None = 0,

		/// <summary>
		/// 好友
		/// </summary>
		Friends = 1,

		/// <summary>
		/// 设置
		/// </summary>
		Setup = 2,

		/// <summary>
		/// 邮件
		/// </summary>
		Mail = 3,

		/// <summary>
		/// 任务
		/// </summary>
		Task = 4,

		/// <summary>
		/// 兵种训练
		/// </summary>
		TroopTraining = 5,

		/// <summary>
		/// 背包
		/// </summary>
		Bag = 6,

		/// <summary>
		/// 抽奖
		/// </summary>
		Lottery = 7,

		/// <summary>
		/// 玩家帮助
		/// </summary>
		PlayerHelp = 8,

		/// <summary>
		/// 我的好友
		/// </summary>
		MyFriends = 9,

		/// <summary>
		/// 集市
		/// </summary>
		Mall = 10,

		/// <summary>
		/// 活动
		/// </summary>
		Announcement = 11,

		/// <summary>
		/// 玩家反馈
		/// </summary>
		Feedback = 12,

		/// <summary>
		/// 军团招募
		/// </summary>
		Registration = 13
	}

	/// <summary>
	/// Button被点击时的响应
	/// </summary>
	/// <param name="button">按钮的引用</param>
	public delegate void ModuleIconButtonOnClickHandler(ModuleIconButton button);

	/// <summary>
	/// TipsNumber变化时的响应
	/// </summary>
	/// <param name="button">按钮的引用</param>
	public delegate void ModuleIconButtonOnTipsChangedHandler(ModuleIconButton button);

	/// <summary>
	/// Peak of the pop-in tween; OnScaleUpFinish then snaps the scale back to 1.
	/// </summary>
	private const float SCALE_MAX = 1.1f;

	/// <summary>
	/// Background alpha when dimmed, and the start alpha of a pop-in from full brightness.
	/// </summary>
	private const float ALPHA_MIN = 0.2f;

	public UISprite IconSprite;

	public UISprite TextSprite;

	public UILabel TipsNumberLabel;

	public UIButton ThisButton;

	public ModuleIconButtonOnClickHandler OnClickCallback;

	public ModuleIconButtonOnTipsChangedHandler OnTipsChangedCallback;

	/// <summary>
	/// Awake takes this as the parent of TipsNumberLabel, and reads its UISprite as the badge
	/// backdrop.
	/// </summary>
	protected GameObject TipsNode;

	protected UISprite TipsDropSprite;

	protected UISprite ThisButtonBackgroundSprite;

	public ModuleType moduleType;

	protected int tipsNumber;

	protected bool tipsVisiable;

	private TweenScale tweenScale;

	private TweenAlpha tweenAlpha;

	void Awake()
	{
		TipsNode = TipsNumberLabel.cachedTransform.parent.gameObject;
		TipsDropSprite = TipsNode.GetComponent<UISprite>();
		ThisButtonBackgroundSprite = GetComponent<UISprite>();
		// Starts with the badge hidden.
		SetTipsNumber(0);
	}

	void OnEnable()
	{
		EventDelegate.Add(ThisButton.onClick, OnButtonClick);
	}

	void OnDisable()
	{
		EventDelegate.Remove(ThisButton.onClick, OnButtonClick);
	}

	/// <summary>
	/// 设置提示数字
	/// </summary>
	/// <param name="number">数字值</param>
	public void SetTipsNumber(int number)
	{
		tipsNumber = number;
		TipsNumberLabel.text = number.ToString();
		bool isNodeVisiable = number > 0;
		// Number mode turns the label back on after SetTipsVisiable has hidden it.
		TipsNumberLabel.gameObject.SetActive(true);
		// A positive number shows the badge and zero or less hides it; the node is toggled only
		// when its state differs.
		if (isNodeVisiable && !TipsNode.activeSelf)
		{
			// The number backdrop is applied only when the node goes from hidden to shown.
			SetTipsDropSprite("tips_common_backdrop");
			TipsNode.SetActive(true);
		}
		else if (!isNodeVisiable && TipsNode.activeSelf)
		{
			TipsNode.SetActive(false);
		}
		if (OnTipsChangedCallback != null)
		{
			OnTipsChangedCallback(this);
		}
	}

	/// <summary>
	/// 取得提示数字
	/// </summary>
	/// <returns>数字值</returns>
	public int GetTipsNumber()
	{
		return tipsNumber;
	}

	/// <summary>
	/// 设置提示圆点是否可见
	/// </summary>
	/// <param name="visiable">true时可见,false时不可见</param>
	public void SetTipsVisiable(bool visiable)
	{
		tipsVisiable = visiable;

		// 这里不需要更新LabelText
		TipsNumberLabel.gameObject.SetActive(false);
		if (visiable && !TipsNode.activeSelf)
		{
			SetTipsDropSprite("tips_common_backdrop1");
			TipsNode.SetActive(true);
		}
		else if (!visiable && TipsNode.activeSelf)
		{
			TipsNode.SetActive(false);
		}
		if (OnTipsChangedCallback != null)
		{
			OnTipsChangedCallback(this);
		}
	}

	/// <summary>
	/// 取得提示圆点是否可见
	/// </summary>
	/// <returns>true时可见,false时不可见</returns>
	public bool GetTipsVisiable()
	{
		return tipsVisiable;
	}

	protected void SetTipsDropSprite(string spriteName)
	{
		// Assigns only when the name differs.
		if (TipsDropSprite.spriteName != spriteName)
		{
			TipsDropSprite.spriteNameOriginalSize = spriteName;
		}
	}

	/// <summary>
	/// 设定模块类型
	/// </summary>
	/// <param name="moduleType">模块类型</param>
	public void SetModuleType(ModuleType moduleType)
	{
		// Setting the current type again returns before UpdateViews, so the sprites are redrawn
		// only when the type changes.
		if (moduleType == this.moduleType)
		{
			return;
		}
		this.moduleType = moduleType;
		UpdateViews();
	}

	/// <summary>
	/// 开始放大动画
	/// </summary>
	/// <param name="delaySeconds">延迟秒数</param>
	/// <param name="duration">动画时长</param>
	public void BeginScaleUp(float delaySeconds, float duration = 1)
	{
		EnsureScaleComponents();
		Vector3 startScale = transform.localScale;
		// A scale of exactly one is the resting state, so the button pops from zero; otherwise it
		// grows from where it is, for example from 0.5 to 1.1.
		if (startScale == Vector3.one)
		{
			transform.localScale = Vector3.zero;
			startScale = Vector3.zero;
		}
		tweenScale.ResetToBeginning();
		tweenScale.from = startScale;
		tweenScale.to = SCALE_MAX * Vector3.one;
		tweenScale.delay = delaySeconds;
		tweenScale.duration = duration;

		// Registered as one-shot, so each BeginScaleUp adds a single finish handler that snaps the
		// scale to 1.
		EventDelegate.Add(tweenScale.onFinished, OnScaleUpFinish, true);
		tweenScale.enabled = true;

		// 由于有背景Button层，这里让背景变亮
		if (ThisButtonBackgroundSprite != null)
		{
			Color startColor = ThisButtonBackgroundSprite.color;
			// A fully bright background is dropped to ALPHA_MIN first, so the fade has somewhere
			// to rise from.
			if (startColor.a == 1)
			{
				startColor.a = ALPHA_MIN;
				ThisButtonBackgroundSprite.color = startColor;
			}
			
			tweenAlpha.ResetToBeginning();
			tweenAlpha.from = startColor.a;
			tweenAlpha.to = 1;
			tweenAlpha.delay = delaySeconds;
			tweenAlpha.duration = duration;
			tweenAlpha.enabled = true;
		}
	}

	/// <summary>
	/// 开始变暗动画
	/// </summary>
	/// <param name="delaySeconds">延迟秒数</param>
	/// <param name="duration">动画时长</param>
	public void BeginScaleDown(float delaySeconds, float duration = 1)
	{
		EnsureScaleComponents();

		// 由于有背景Button层，这里让背景变暗
		if (ThisButtonBackgroundSprite != null)
		{
			Color startColor = ThisButtonBackgroundSprite.color;
			tweenAlpha.ResetToBeginning();
			// ResetToBeginning samples the tween's old start value, so the saved color is written
			// back to make the fade start from the current alpha.
			ThisButtonBackgroundSprite.color = startColor;
			tweenAlpha.from = startColor.a;
			tweenAlpha.to = ALPHA_MIN;
			tweenAlpha.delay = delaySeconds;
			tweenAlpha.duration = duration;
			tweenAlpha.enabled = true;
		}
	}

	public void ResetScaleUp()
	{
		// Restores the resting state: scale 1 and full background alpha.
		transform.localScale = Vector3.one;
		if (ThisButtonBackgroundSprite != null)
		{
			Color originColor = ThisButtonBackgroundSprite.color;
			originColor.a = 1;
			ThisButtonBackgroundSprite.color = originColor;
		}
	}

	protected void EnsureScaleComponents()
	{
		if (tweenScale == null)
		{
			tweenScale = GetComponent<TweenScale>();
			if (tweenScale == null)
			{
				tweenScale = gameObject.AddComponent<TweenScale>();
			}
		}
		if (tweenAlpha == null)
		{
			tweenAlpha = GetComponent<TweenAlpha>();
			// A TweenAlpha is added only when there is a background sprite; every alpha path
			// checks for that same sprite first.
			if (tweenAlpha == null && ThisButtonBackgroundSprite != null)
			{
				tweenAlpha = gameObject.AddComponent<TweenAlpha>();
			}
		}
	}

	protected void OnScaleUpFinish()
	{
		transform.localScale = Vector3.one;
	}

	protected void UpdateViews()
	{
		string moduleIconSprite = null;
		string moduleTextSprite = null;
		GUISpriteUtil.GetModuleIconSprite(moduleType, out moduleIconSprite, out moduleTextSprite);
		IconSprite.spriteName = moduleIconSprite;
        TextSprite.spriteNameOriginalSize = moduleTextSprite;
	}

	protected void OnButtonClick()
	{
		if (OnButtonClick_CheckTutorial())
		{
			return;
		}
		if (OnClickCallback != null)
		{
			OnClickCallback(this);
		}
	}

	/// <summary>
	/// long.MaxValue means no wait is pending.
	/// </summary>
	private long waitTipsToBeVisibleTime = long.MaxValue;
	/// <summary>
	/// 当服务器时间>twt时, show red dot.
	/// </summary>
	/// <param name="waitTime">Wait time.</param>
	public void SetWaitTipsToBeVisible(long waitTime)
	{
		waitTipsToBeVisibleTime = waitTime;
	}

	void Update()
	{
		if (waitTipsToBeVisibleTime == long.MaxValue)
			return;

		// Server time is read only on every 30th frame, so the dot can appear up to 29 frames
		// after the time is reached.
		if(Time.frameCount % 30 != 0)
			return;

		long approachTime = OnlineClient.Instance.GetServerTime();

		if(approachTime >= waitTipsToBeVisibleTime)
		{
			// Clearing the wait makes the dot appear once per SetWaitTipsToBeVisible call.
			SetTipsVisiable(true);
			waitTipsToBeVisibleTime = long.MaxValue;
		}
	}

	private bool OnButtonClick_CheckTutorial()
	{
		// Returning true swallows the click: while the tutorial targets Lottery, every other
		// module button ignores clicks.
		ETutorialOp cur_op = MonoBehaviourSingleton<TutorialManager>.Instance.GetTargetOp();
		if (cur_op == ETutorialOp.Lottery)
		{
			return (moduleType != ModuleIconButton.ModuleType.Lottery);
		}
		return false;
	}
}
