// Stand-in of the NGUI widget kit: UIPlayTween, which plays the tweens of a target (and its children) forward or back
// and fires onFinished when they are done.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;

    public int tweenGroup = 0;

    public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;

    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;

    public bool resetOnPlay = false;

    public bool includeChildren = false;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    UITweener[] mTweens;
    int mActive = 0;

    /// <summary>
    /// Only the OnClick trigger is handled in this stub; NGUI's UIPlayTween also plays on hover,
    /// press, select, double-click or activation when the trigger names them.
    /// </summary>
    void OnClick()
    {
        if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true);
    }

    public void Play(bool forward)
    {
        mActive = 0;
        GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
        if (!NGUITools.GetActive(go)) NGUITools.SetActive(go, true);
        mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        if (mTweens.Length == 0)
        {
            OnFinished();
            return;
        }
        bool activated = false;
        if (playDirection == AnimationOrTween.Direction.Reverse) forward = !forward;
        for (int i = 0; i < mTweens.Length; ++i)
        {
            UITweener tw = mTweens[i];
            if (tw.tweenGroup != tweenGroup) continue;
            if (!activated && !NGUITools.GetActive(go))
            {
                activated = true;
                NGUITools.SetActive(go, true);
            }
            ++mActive;
            if (playDirection == AnimationOrTween.Direction.Toggle) tw.Toggle();
            else
            {
                if (resetOnPlay) tw.ResetToBeginning();
                tw.Play(forward);
            }
            EventDelegate.Add(tw.onFinished, OnFinished, true);
        }
        if (mActive == 0) OnFinished();
    }

    void OnFinished()
    {
        if (--mActive <= 0 && current == null)
        {
            mActive = 0;
            current = this;
            EventDelegate.Execute(onFinished);
            current = null;
        }
    }
}
