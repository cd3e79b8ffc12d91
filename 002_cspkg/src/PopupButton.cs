/*
 * Displays one popup menu entry built from a PopupButtonProperty and, on press, plays a
 * grow-then-shrink pulse before handing itself to the property's OnClickBack. Assigning property
 * pushes its text, text sprite, tip and tip icon into whichever optional widgets are wired. The
 * owner sets index so it can map the click back to its own list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupButton : MonoBehaviour
{
	private const int IconTipsSpan = 2;
	private PopupButtonProperty _property = null;
	public int index = 0;
	public PopupButtonProperty property{
		get{
			return _property;
		}set{
			_property = value;
			UpdateProperty();
		}
	}
	/// <summary>
	/// 0 while the 1.2x grow tween runs; set to 1 once the shrink back to scale 1 has been started.
	/// </summary>
	private int ScalePhase = 0;

	public UILabel labelText = null;
	public UISprite spriteText = null;
	public UILabel labelTips = null;
	public UISprite spriteIcon = null;
	

	protected UISprite spriteBackground = null;

	void Awake ()
	{
		spriteBackground = GetComponent<UISprite>();
	}

	private void UpdateProperty()
	{
		// A null property leaves every widget as it was.
		if(_property == null)
			return;


		if(labelText)
		{
			labelText.text = _property.text;
		}

		if(spriteText)
		{
			spriteText.spriteNameWidth = _property.textSpriteName;
		}

		if(labelTips)
		{
			labelTips.text = _property.tip;
			// The tip label's text changes its size, so the adjustment runs after the text is set.
			NGUIUtils.AutoAdjustSpritePositionToLabel(labelTips);
		}

		if(spriteIcon != null)
				spriteIcon.spriteName = _property.tipIcon;
		
	}

	void OnPress (bool isPressed)
	{
		if(isPressed)
		{
			ScalePhase = 0;
			TweenScale tweenScale = TweenScale.Begin(gameObject, 0.1f, new Vector3(1.2f,1.2f,1.2f));
			// Removing before adding keeps OnScaleFinished registered once, even when repeated
			// presses reuse the same tween component.
			EventDelegate.Remove(tweenScale.onFinished, this.OnScaleFinished);
			EventDelegate.Add(tweenScale.onFinished,this.OnScaleFinished);
		}
	}

	void OnScaleFinished()
	{
		// A finish in phase 0 starts the 0.1 s shrink and moves to phase 1. Only a finish that
		// arrives in phase 1 delivers the click, so the callback cannot run before the shrink has
		// been started.
		if(ScalePhase == 0)
		{
			TweenScale.Begin(gameObject, 0.1f, new Vector3(1f,1f,1f));
			ScalePhase = 1;
		}
		else if(ScalePhase == 1)
		{
			if(_property != null)
			{
				if(_property.OnClickBack != null)
					_property.OnClickBack(this);
			}
		}
	}
}
