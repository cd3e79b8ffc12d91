/*
 * Shows a tip with a button that stays disabled during a countdown. Show fills the label, disables
 * the button and starts two coroutines: one counts the label down once per second and then hides
 * the label, the other enables the button. For a btnEnableTime of 5, the label shows 4, 3, 2 and
 * 1, and both the label hiding and the button enabling happen after about four seconds. The click
 * handler is attached in OnEnable and removed in OnDisable, so it is registered once per
 * activation. A click tells the tutorial and hides the tip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipsWithButton : MonoBehaviour {
    public UILabel tipsLabel;
    public UIButton tipsBtn;
	public UISprite tipsSprite;
    public UILabel cdTimeLabel;

    private int cdTime;

    public void Show(string tips, int btnEnableTime)
    {
        gameObject.SetActive(true);
        if (tipsLabel != null)
        {
            tipsLabel.text = tips;
        }

        if (tipsBtn != null)
        {
            tipsBtn.isEnabled = false;
        }
        cdTime = btnEnableTime;
        StartCoroutine("StartCountDown");
        StartCoroutine(ShowTipsBtn(btnEnableTime));
    }

    protected IEnumerator StartCountDown()
    {
        // The pre-decrement means the starting value itself is never shown; the label ends at 1.
        while (--cdTime > 0)
        {
            cdTimeLabel.text = cdTime.ToString();
            yield return new WaitForSeconds(1);
        }
        cdTimeLabel.gameObject.SetActive(false);
    }

    protected IEnumerator ShowTipsBtn(int waitTime)
    {
        // Waits one second less than btnEnableTime, matching the moment the countdown label
        // disappears.
        yield return new WaitForSeconds(waitTime-1);
        if (tipsBtn != null)
        {
            tipsBtn.isEnabled = true;
        }
    }

    public void Hide()
    {
        // Deactivating the GameObject also stops its running coroutines and triggers OnDisable,
        // which removes the click handler.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (tipsBtn != null)
        {
            EventDelegate.Add(tipsBtn.onClick, OnTipsButtonClick);
        }
    }

    void OnDisable()
    {
        if (tipsBtn != null)
        {
            EventDelegate.Remove(tipsBtn.onClick, OnTipsButtonClick);
        }
    }

    void OnTipsButtonClick()
    {
        MonoBehaviourSingleton<TutorialManager>.Instance.EventTrainTroopsHelpButtonClicked();
        gameObject.SetActive(false);
    }
}
