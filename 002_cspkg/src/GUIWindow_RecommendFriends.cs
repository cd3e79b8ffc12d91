/*
 * Fetches recommended friends from the server and shows them in a recycled list sorted by level.
 * Show hides the friends help panel, opens the window and sends the request with rawRecommendList;
 * AppendRecommendFriends takes the results, replaces both lists and tells the grid to redraw
 * through the adapter methods. The change button sends the request again, and closing the window
 * brings the help panel back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RecommendFriendData : IListBetterData
{
	/// <summary>
	/// A null message leaves every field at its default; openid is stored as UTF-8 bytes and the
	/// nickname is decoded from UTF-8 bytes.
	/// </summary>
	public RecommendFriendData(msg.RecommendFriend recommendFriend)
	{
		if (recommendFriend != null)
		{
			this.openId = WIStringUtility.StringToUtf8Bytes(recommendFriend.openid);
			byte[] nicknameBytes = recommendFriend.nickname;
			
			this.nickname = WIStringUtility.Utf8BytesToString(ref nicknameBytes);
			this.avatarUrl = recommendFriend.portrait_url;
			this.level = recommendFriend.level;
		}
	}
	public byte[] openId;
	public string nickname;
	public string avatarUrl;
	public int level;
	/// <summary>
	/// Not set by the constructor, so it starts false.
	/// </summary>
	public bool sendFriendRequest;
}

public class GUIWindow_RecommendFriends : GUIWindow, IUIListBetterAdapter
{
	public UIGridBetter gridBetter;
	public GameObject listItemPrefab;
	public UIButton changeButton;
	
	private List<msg.RecommendFriend> rawRecommendList = new List<msg.RecommendFriend>();
	private List<RecommendFriendData> showRecommendList = new List<RecommendFriendData>();
	
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
		
		if (changeButton != null)
		{
			EventDelegate.Add(changeButton.onClick, OnChangeButtonClick);
		}
	}
	
	protected override void UnRegisterDelegates()
	{
		base.UnRegisterDelegates();
		
		if (changeButton != null)
		{
			EventDelegate.Remove(changeButton.onClick, OnChangeButtonClick);
		}
	}
	
	protected override void OnWindowClosed (EWindowCloseType closeType)
	{
		base.OnWindowClosed(closeType);
		GUIManager.Instance.GUIPlayerBaseController.ShowFriendsHelpPanel();
	}
	
	private void OnChangeButtonClick()
	{
		OnlineClient.Instance.OnlineRequest_Friend_GetRecommendFriends(rawRecommendList);
	} 
	
	public void Show()
	{
		GUIManager.Instance.GUIPlayerBaseController.HideFriendsHelpPanel();
		base.Show(null, EGUIWindowPriority.Normal, EGUIWindowShowMode.Float);
		OnlineClient.Instance.OnlineRequest_Friend_GetRecommendFriends(rawRecommendList);
	}
	
	/// <summary>
	/// Each call replaces earlier results instead of adding to them; a null list leaves the list
	/// empty.
	/// </summary>
	public void AppendRecommendFriends(List<msg.RecommendFriend> recommendList)
	{
		rawRecommendList.Clear();
		showRecommendList.Clear();
		
		if (recommendList != null)
		{
			rawRecommendList.AddRange(recommendList);
		}
		
		for (int i = 0; i < rawRecommendList.Count; i++)
		{
			RecommendFriendData recommendFriendData = new RecommendFriendData(rawRecommendList[i]);
			showRecommendList.Add(recommendFriendData);
		}
		
		// simple sort for display.
		for (int i = 0; i < showRecommendList.Count; i++)
		{
			// Selection sort, highest level first: levels 3, 7, 5 become 7, 3, 5 after the first
			// pass and 7, 5, 3 after the second. Equal levels may not keep their order.
			int maxIndex = i;
			
			for (int j = i + 1; j < showRecommendList.Count; j++)
			{
				if (showRecommendList[maxIndex].level < showRecommendList[j].level)
				{
					maxIndex = j;
				}	
			}
			
			RecommendFriendData temp = showRecommendList[i];
			showRecommendList[i] = showRecommendList[maxIndex];
			showRecommendList[maxIndex] = temp;
		}
		
		if (gridBetter != null)
		{
			// The adapter is set before the notify so the grid reads counts and items from this
			// window.
			gridBetter.SetAdapter(this);
			gridBetter.NotifyDataChanged();
		}
	}
	
	public int GetCount(IUIListBetter listBetter)
	{
		return showRecommendList.Count;
	}
		
	/// <summary>
	/// Out-of-range indices give null.
	/// </summary>
	public IListBetterData GetItemData(IUIListBetter listBetter, int index)
	{
		if (index >= 0 && index < showRecommendList.Count)
		{
			return showRecommendList[index];
		}
		
		return null;
	}
	
	public IListBetterView GetItemView(IUIListBetter listBetter, IListBetterView oldView, IListBetterData data, int index)
	{
		// A view is created only when none is offered for reuse: the prefab is added under this
		// window and its first component implementing IListBetterView is returned, or null if no
		// component implements it.
		if (oldView == null && listItemPrefab != null)
		{
			GameObject itemGO = NGUITools.AddChild(this.gameObject, listItemPrefab);
			MonoBehaviour[] scriptArray = itemGO.GetComponents<MonoBehaviour>();
	
			for (int i = 0, iMax = scriptArray.Length; i < iMax; i++)
			{
				MonoBehaviour script = scriptArray[i];

				if (script is IListBetterView)
				{
					oldView = script as IListBetterView;
					break;
				}
			}
		}
		
		return oldView;
	}
	
	public bool OnUIListBetterItemClick(IUIListBetter listBetter, IListBetterView view, int index)
	{
		return true;
	}
	
	public void OnUIListBetterDataChanged(IUIListBetter listBetter)
	{
		
	}
}
