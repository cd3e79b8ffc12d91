using UnityEngine;

/// <summary>
/// 文本按钮
/// </summary>
public class TextButton : MonoBehaviour
{
	/// <summary>
	/// 按钮被点击时的响应
	/// </summary>
	/// <param name="button">按钮的引用</param>
	public delegate void TextButtonOnClickHandler(TextButton button);

	/// <summary>
	/// 文本内容类型
	/// </summary>
	public enum ETextButtonTextType
	{
		/// <summary>
		/// 进攻
		/// </summary>
		Attack,

		/// <summary>
		/// 竞赛
		/// </summary>
		Compete,

		/// <summary>
		/// 防御
		/// </summary>
		Defence,

		/// <summary>
		/// 复仇
		/// </summary>
		Revenge,

		/// <summary>
		/// 撤退
		/// </summary>
		Retreat,

		/// <summary>
		/// 加速
		/// </summary>
		Accelerate,

		/// <summary>
		/// 退出
		/// </summary>
		exit,
	}

	/// <summary>
	/// 图标类型
	/// </summary>
	public enum ETextButtonIconType
	{
		/// <summary>
		/// 无
		/// </summary>
		None,

		/// <summary>
		/// X1
		/// </summary>
		IconX1,

		/// <summary>
		/// X2
		/// </summary>
		IconX2,

		/// <summary>
		/// X4
		/// </summary>
		IconX4,

		/// <summary>
		/// 0/2
		/// </summary>
		Icon0Slash2,

		/// <summary>
		/// 1/2
		/// </summary>
		Icon1Slash2,

		/// <summary>
		/// 2/2
		/// </summary>
		Icon2Slash2,
	}

	/// <summary>
	/// 按钮
	/// </summary>
	public UIButton ThisButton;

	/// <summary>
	/// 文字贴图
	/// </summary>
	public UISprite TextSpirte;

	/// <summary>
	/// 图标
	/// </summary>
	public UISprite IconSprite;

	/// <summary>
	/// 图标数值
	/// </summary>
	public UILabel IconNumberLabel;

	/// <summary>
	/// 资源类型
	/// </summary>
	public EResourceType resourceType = EResourceType.Diamond;

	/// <summary>
	/// 文字类型
	/// </summary>
	public ETextButtonTextType textType = ETextButtonTextType.Attack;

	/// <summary>
	/// 图标类型
	/// </summary>
	public ETextButtonIconType iconType = ETextButtonIconType.IconX1;

	/// <summary>
	/// 图标数值
	/// </summary>
	public string iconNumber;

	/// <summary>
	/// Button被点击时的响应
	/// </summary>
	public TextButtonOnClickHandler OnClickCallback;

	/// <summary>
	/// 初次加载时刷新自己的视图状态
	/// </summary>
	void Start()
	{
		UpdateViews();
	}

	void OnEnable()
	{
		EventDelegate.Add(ThisButton.onClick, OnButtonClick);
	}

	void OnDisable()
	{
		EventDelegate.Remove(ThisButton.onClick, OnButtonClick);
	}

	// 这一块代码是为了防止回调事件在invocationList最后一个，所有被其他脚本间接修改撤销掉，
	public void SetClickOneShot()
	{
		EventDelegate.Remove(ThisButton.onClick, OnButtonClick);
		EventDelegate.Add(ThisButton.onClick, OnButtonClick, true);
	}

	/// <summary>
	/// 设置资源类型
	/// </summary>
	/// <param name="resourceType">资源类型</param>
	public void SetResourceType(EResourceType resourceType)
	{
		this.resourceType = resourceType;
		UpdateViews();
	}

	/// <summary>
	/// 设置文本类型
	/// </summary>
	/// <param name="textType">文本类型</param>
	public void SetTextType(ETextButtonTextType textType)
	{
		this.textType = textType;
		UpdateViews();
	}

	/// <summary>
	/// 设置显示数字
	/// </summary>
	/// <param name="iconNumber">显示数字</param>
	public void SetIconNumber(string iconNumber)
	{
		this.iconNumber = iconNumber;
		UpdateViews();
	}

	/// <summary>
	/// 设置图标类型
	/// </summary>
	/// <param name="iconType">图标类型</param>
	public void SetIconType(ETextButtonIconType iconType)
	{
		this.iconType = iconType;
		UpdateViews();
	}

	/// <summary>
	/// 根据内在数据刷新视图
	/// </summary>
	protected void UpdateViews()
	{
		string iconSpriteName = null;
		if (TextSpirte != null)
		{
			// Reuses the same local, so if IconSprite is null the number-label alignment below
			// checks the text sprite name instead.
			iconSpriteName = GUISpriteUtil.GetTextButtonTextSprite(textType);
			TextSpirte.spriteNameWidth = iconSpriteName;
		}
		if (IconSprite != null)
		{
			// A button with a number label shows a resource icon; a button without one shows the
			// multiplier or progress icon from iconType.
			if (IconNumberLabel != null)
			{
				iconSpriteName = GUISpriteUtil.GetResourceIconByType(resourceType);
			}
			else
			{
				iconSpriteName = GUISpriteUtil.GetTextButtonIconSprite(iconType);
			}
			if (string.IsNullOrEmpty(iconSpriteName))
			{
				// An empty icon name hides the icon; a later valid icon shows it again.
				IconSprite.gameObject.SetActive(false);
			}
			else
			{
				IconSprite.gameObject.SetActive(true);
				IconSprite.spriteNameWidth = iconSpriteName;
			}
		}
		if (IconNumberLabel != null)
		{
			IconNumberLabel.text = StringUtil.FormatNumber(iconNumber);
			// With no icon, the number moves to x = 0 to fill the icon's space; the old position
			// is not restored afterwards.
			if (string.IsNullOrEmpty(iconSpriteName))
			{
				// 向左对齐
				Vector3 pos = IconNumberLabel.transform.localPosition;
				pos.x = 0;
				IconNumberLabel.transform.localPosition = pos;
			}
		}
	}

	/// <summary>
	/// 按钮点击时的回调
	/// </summary>
	protected void OnButtonClick()
	{
		if (OnClickCallback != null)
		{
			OnClickCallback(this);
		}
	}
}
