/*
 * Shows a run of number sprites from one number to another, counting up or down, each sliding from
 * above the widget to below it. DisplayCountDown starts the run, each tween's finish handler moves
 * to the next number, and after the last one the object deactivates itself and accepts a new run.
 */
using UnityEngine;

public class NumberCountDown : MonoBehaviour
{
    public UISprite iconSprite1;

    private int startNumber = 0;
    private int endNumber = 3;
    private int currentNumber = 0;

    public float interval = 1.0f;
    public float duration = 0.5f;

    private bool isGoingUp = false;
    private bool isDisplaying = false;

    private Vector3 startPosition;
    private Vector3 endPosition;

    void OnEnable()
    {
        UISprite mySprite = GetComponent<UISprite>();
        // Example: widget height 100 and icon height 60 give a start y of 80 and an end y of -30.
        startPosition.y = (mySprite.height + iconSprite1.height) / 2.0f;
        endPosition.y = iconSprite1.height / -2.0f;
    }
    public bool DisplayCountDown(int fromNumber, int toNumber)
    {
        // Refuses a new run while one is active; returns true when started.
        if (isDisplaying)
        {
            return false;
        }

        isDisplaying = true;
        startNumber = fromNumber;
        endNumber = toNumber;
        // Equal numbers count down, so only the first number shows before the run ends.
        isGoingUp = startNumber < endNumber;

        gameObject.SetActive(true);
        DisplayNumber(fromNumber);
        return true;
    }

    void DisplayNumber(int number)
    {
        currentNumber = number;
        string spriteName = GUISpriteUtil.GetTextNumberSpriteName(number);
        iconSprite1.spriteName = spriteName;
        iconSprite1.alpha = 1.0f;
        // The slide lasts interval seconds; the duration field is used only by StartTweenAlpha.
        StartTweenPosition(iconSprite1, interval, 0.0f, startPosition, endPosition);
    }

    TweenPosition StartTweenPosition(UISprite target, float duration, float delay, Vector3 fromPosition, Vector3 toPosition)
    {
        if (target == null)
        {
            return null;
        }
        TweenPosition tween = target.GetComponent<TweenPosition>();
        // The finish handler is added only when the tween is first created, since a reused tween
        // keeps it.
        if (tween == null)
        {
            tween = UITweener.Begin<TweenPosition>(target.gameObject, duration);
            EventDelegate.Add(tween.onFinished, OnPositionAnimationDisplayFinish, false);
        }
        else
        {
            tween.ResetToBeginning();
            tween.enabled = true;
        }
        tween.delay = delay;
        tween.duration = duration;
        tween.from = fromPosition;
        tween.to = toPosition;
        return tween;
    }

    TweenAlpha StartTweenAlpha(UISprite target)
    {
        if (target == null)
        {
            return null;
        }
        TweenAlpha tween = target.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            // Fades the sprite from 1 to 0 over duration seconds.
            tween = UITweener.Begin<TweenAlpha>(target.gameObject, duration);
            EventDelegate.Add(tween.onFinished, OnAlphaAnimationDisplayFinish, false);
        }
        else
        {
            tween.ResetToBeginning();
        }

        tween.to = 0.0f;
        tween.from = 1.0f;
        return tween;
    }

    void OnPositionAnimationDisplayFinish()
    {
        OnAlphaAnimationDisplayFinish();
    }

    void OnAlphaAnimationDisplayFinish()
    {
        // Example counting 3 down to 1: after 3 comes 2, after 1 comes 0, which is past the end,
        // so the run stops.
        int nextNumber = isGoingUp ? ++currentNumber : --currentNumber;


        if ((isGoingUp && nextNumber <= endNumber)
            || (!isGoingUp && nextNumber >= endNumber))
        {
            // 显示下一个
            DisplayNextNumber(nextNumber);
        }
        else
        {
            // 显示结束
            isDisplaying = false;
            gameObject.SetActive(false);
        }
    }

    void DisplayNextNumber(int nextNumber)
    {
        DisplayNumber(nextNumber);
    }
}
