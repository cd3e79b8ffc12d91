/*
 * A tab button for an outer navigation panel. It draws icon and text sprites chosen by its
 * ENavButtonType and swaps the background and text sprites when selected. It also shows a tips
 * badge as either a number or a dot. A new type registers the button with the navigation
 * controller. Clicks go to OnClickCallback and then notify the tutorial manager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 外TabPanel按钮
/// </summary>
public class NavButton : MonoBehaviour
{
	public delegate void NavButtonOnClickHandler(NavButton button);

	public UISprite IconSprite;
	public UISprite TextSprite;
	public UILabel TipsNumberLabel;
	public UIButton ThisButton;
	public UISprite BackgroundSprite;
	public NavButtonOnClickHandler OnClickCallback;

	protected GameObject TipsNode;
	protected string BackGroundNormalSpriteName;
	protected bool IsSelected;

	protected ENavButtonType buttonType;
	public ENavButtonType ButtonType { get { return buttonType; } }

	public string BackGroundSelectedSpriteName;

	void Awake()
	{
		// The badge node is the label's parent, and the inspector's background name is kept so
		// SetSelected can restore it.
		TipsNode = TipsNumberLabel.cachedTransform.parent.gameObject;
		if (BackgroundSprite != null)
		{
			BackGroundNormalSpriteName = BackgroundSprite.spriteName;
		}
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
		TipsNumberLabel.text = number.ToString();
		bool isNodeVisiable = number > 0;
		// A positive number shows the badge and zero or less hides it; the label's own active
		// state is not touched here.
		if (isNodeVisiable && !TipsNode.activeSelf)
		{
			TipsNode.SetActive(true);
		}
		else if (!isNodeVisiable && TipsNode.activeSelf)
		{
			TipsNode.SetActive(false);
		}
	}

	/// <summary>
	/// 设置提示圆点是否可见
	/// </summary>
	/// <param name="visiable">true时可见,false时不可见</param>
	public void SetTipsVisiable(bool visiable)
	{
		// 这里不需要更新LabelText
		TipsNumberLabel.gameObject.SetActive(false);
		if (visiable && !TipsNode.activeSelf)
		{
			TipsNode.SetActive(true);
		}
		else if (!visiable && TipsNode.activeSelf)
		{
			TipsNode.SetActive(false);
		}
	}

	public void SetButtonType(ENavButtonType moduleType)
	{
		// An unchanged type skips both registration and redrawing.
		if (moduleType == buttonType)
		{
			return;
		}

		buttonType = moduleType;


		// Registration happens on every type change, and only when a navigation controller exists.
		if (GUIManager.Instance.GUINavigationController != null)
		{
			GUIManager.Instance.GUINavigationController.RegisterButton(this);
		}

		UpdateViews();
	}

	public void SetSelected(bool isSelected)
	{
		// Only a real change swaps the background and redraws.
		if (IsSelected != isSelected)
		{
			IsSelected = isSelected;
			if (BackgroundSprite != null)
			{
				BackgroundSprite.spriteName = IsSelected ?
					BackGroundSelectedSpriteName : BackGroundNormalSpriteName;
			}
			UpdateViews();
		}
	}

	protected void UpdateViews()
	{
		if (IconSprite != null)
		{
			string buttonIconSprite = null;
			string buttonTextSprite0 = null;
			string buttonTextSprite = null;
			GUISpriteUtil.GetNavButtonSprite(buttonType, out buttonIconSprite, out buttonTextSprite0, out buttonTextSprite);
			IconSprite.spriteNameWidth = buttonIconSprite;
			// Selected buttons use the third sprite from GetNavButtonSprite, and unselected ones
			// use the second.
			TextSprite.spriteNameWidth = IsSelected ? buttonTextSprite : buttonTextSprite0;
		}
	}

	protected void OnButtonClick()
	{
		if (OnClickCallback != null)
		{
			OnClickCallback(this);
			// The tutorial is notified only when a click callback is assigned.
			MonoBehaviourSingleton<TutorialManager>.Instance.EventNaviButtonClicked(buttonType, transform);

		}
	}
}
