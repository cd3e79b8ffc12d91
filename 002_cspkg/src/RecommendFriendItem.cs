/*
 * Shows one suggested-friend row in a recycled list: avatar, nickname, level and an add button.
 * The list binds data through SetListBetterData. The button opens the friend request window. The
 * callback marks the data as sent, so the button stays hidden when the row is bound again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecommendFriendItem : MonoBehaviour, IListBetterView
{
    RecommendFriendData recommendFriendData;

    public UINetworkTexture avatarTexture;
    public UILabel nicknameLabel;
    public UILabel levelLabel;
    public UIButton addFriendBtn;
    public GameObject alreadyAddedGo;

    /// <summary>
    /// Adds the handler on enable and removes it on disable, so a re-enabled row never holds two
    /// handlers.
    /// </summary>
    void OnEnable()
    {
        if (addFriendBtn != null)
        {
            EventDelegate.Add(addFriendBtn.onClick, OnAddFriendBtnClick);
        }
    }

    void OnDisable()
    {
        if (addFriendBtn != null)
        {
            EventDelegate.Remove(addFriendBtn.onClick, OnAddFriendBtnClick);
        }
    }

    void OnAddFriendBtnClick()
    {
        // Uses the data bound last, so it needs SetListBetterData to have run with a matching
        // type.
        GUIManager.Instance.GUIPlayerBaseController.ShowFriendRequestWindow(recommendFriendData.openId, 4, recommendFriendData.nickname, OnSendFriendRequestCallback);
    }

    void OnSendFriendRequestCallback()
    {
        if (recommendFriendData != null)
        {
            // The flag sits on the data, not on the row, so it survives row reuse.
            recommendFriendData.sendFriendRequest = true;
        }

        if (addFriendBtn != null)
        {
            addFriendBtn.gameObject.SetActive(false);
        }
    }

    #region IListBetterView

    public bool SetListBetterData(IListBetterData data, int index)
    {
        // A data object of another type leaves recommendFriendData null and the row's labels
        // unchanged.
        recommendFriendData = data as RecommendFriendData;
        if (recommendFriendData != null)
        {
            if (avatarTexture != null)
            {
                avatarTexture.SetTextureUrl(recommendFriendData.avatarUrl);
            }
            if (nicknameLabel != null)
            {
                nicknameLabel.text = recommendFriendData.nickname;
            }
            if (levelLabel != null)
            {
                levelLabel.text = "LV." + recommendFriendData.level;
            }

            // A known friend shows the added marker in place of the button.
            if (GUIWindow_MyFriends.IsFriendAlready(recommendFriendData.openId))
            {
                if (addFriendBtn != null)
                {
                    addFriendBtn.gameObject.SetActive(false);
                }
                if (alreadyAddedGo != null)
                {
                    alreadyAddedGo.SetActive(true);
                }
            }
            else
            {
                if (addFriendBtn != null)
                {
                    // No marker while a request is only pending; the button is just hidden.
                    addFriendBtn.gameObject.SetActive(!recommendFriendData.sendFriendRequest);
                }
                if (alreadyAddedGo != null)
                {
                    alreadyAddedGo.SetActive(false);
                }
            }
        }
        // Returns true whatever the data was.
        return true;
    }

    public Transform GetCacheTransform()
    {
        return this.transform;
    }

    #endregion
}
