/*
 * Holds a button's text and icon name, and copies them onto its label and sprite every frame while
 * data is set, so assigning a new property updates the button on the next Update.
 */
using System;
using UnityEngine;

[Serializable]
public class NumberIconButtonProperty
{
	public int soldierGroupId;
	public string text;
	public string spriteNameIcon;

	public NumberIconButtonProperty(int soldierGroupId, string text, string spriteNameIcon)
	{
		this.soldierGroupId = soldierGroupId;
		this.text = text;
		this.spriteNameIcon = spriteNameIcon;
	}
}

public class NumberIconButton : MonoBehaviour
{
	public UILabel textLabel;
	public UISprite iconSprite;
	
	public NumberIconButtonProperty dataProperty = null;
	
	public bool isButtonEnable = true;
	
	void Update()
	{
		if(dataProperty != null)
		{
			if(textLabel)
			{
				textLabel.text = dataProperty.text;
			}
			
			if(iconSprite)
			{
				iconSprite.spriteNameWidth = dataProperty.spriteNameIcon;
			}
		}		
	}

	void OnPress(bool isPressed)
	{
	}
}
