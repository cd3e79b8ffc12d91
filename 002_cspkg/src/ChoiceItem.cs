/*
 * Represents one selectable choice row. A button click is forwarded to a single
 * GridItemClickHandler, while the owner drives the highlight sprite and label text through
 * SetSelected and SetText. The selection state is stored here, but a click never changes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChoiceItem : MonoBehaviour
{
	public UIButton selectButton;
	public UISprite selectedSprite;
	public UILabel choiceText;

	private bool isSelected;

	public event GridItemClickHandler OnChoiceClick;

	public bool IsSelected
	{
		get
		{
			return isSelected;
		}
	}

	void Start()
	{
		if (selectButton != null)
		{
			EventDelegate.Add(selectButton.onClick, OnSelectButtonClick);
		}
	}

	void OnDestroy()
	{
		if (selectButton != null)
		{
			EventDelegate.Remove(selectButton.onClick, OnSelectButtonClick);
		}
	}

	private void OnSelectButtonClick()
	{
		if (OnChoiceClick != null)
		{
			// The index argument is always -1, so receivers must identify the choice by the passed
			// game object.
			OnChoiceClick(-1, gameObject);
		}
	}

	public void SetSelected(bool selected)
	{
		isSelected = selected;

		if (selectedSprite != null && selectedSprite.gameObject.activeSelf != selected)
		{
			selectedSprite.gameObject.SetActive(isSelected);
		}
	}

	public void SetText(string text)
	{
		if (choiceText != null)
		{
			choiceText.text = text;
		}
	}

	public void SetSelectStateChangedCallback(GridItemClickHandler callback)
	{
		OnChoiceClick = callback;
	}
}
