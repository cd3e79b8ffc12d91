/*
 * Flies a widget in two NGUI tween stages. StartFlying stores the target and sets a flag. The next
 * Update grows the widget from zero to unit scale over 30% of the duration. After that time it
 * tweens the position to the target over the remaining 70% and the scale to targetScale over 65%.
 * When the scale tween finishes, OnReachDestination is raised and the object is destroyed if
 * requested.
 */
using UnityEngine;
using JsonFx.Json;

public class FlyingWidget : MonoBehaviour
{
    public delegate void EventReachDestinationHandler();
    public event EventReachDestinationHandler OnReachDestination;

    public bool shouldBeginFlying;
    public float duration;
    public Vector3 targetScale = new Vector3(1f, 1f, 1f);
    public Vector3 targetPosition;

    private float showTimePercent = 0.3f;

    private bool showUpFinished;
    private float showUpTimePassed;
    private bool isShowingup;
    private bool autoDestroy;

	void Start() {
        // Starts at zero scale, so the widget is invisible until flying begins.
        transform.localScale = new Vector3(0f, 0f, 0f);
	}

    void Update()
    {
        if (shouldBeginFlying)
        {
            TweenScale tweenScale = TweenScale.Begin(gameObject, duration * showTimePercent, new Vector3(1f, 1f, 1f));
            shouldBeginFlying = false;
            showUpTimePassed = 0;
            isShowingup = true;
        }

        if(isShowingup)
        {
            showUpTimePassed += Time.deltaTime;

            // The show-up stage is timed with deltaTime rather than a tween callback. With a
            // duration of 2, it ends after 0.6 s.
            if (showUpTimePassed >= duration * showTimePercent)
            {
                isShowingup = false;
                showUpFinished = true;
            }
        }

        if (showUpFinished)
        {
            float tweenScaleDelta = 0.05f;
            TweenPosition tweenPosition = TweenPosition.Begin(gameObject, duration * (1 - showTimePercent), targetPosition); 
            TweenScale tweenScale = TweenScale.Begin(gameObject, duration * (1 - showTimePercent - tweenScaleDelta), targetScale);
            // Added as a one-shot callback, so it fires once per flight. The scale tween ends
            // before the position tween: 1.3 s versus 1.4 s for a duration of 2.
            EventDelegate.Add(tweenScale.onFinished, OnFinishedFlying, true);
            showUpFinished = false;
            
        }
    }

    void OnFinishedFlying()
    {
        if (OnReachDestination != null)
        {
            OnReachDestination();
        }

        if (autoDestroy)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Sets the sprite name on a UISprite found on this object or its children. Returns false and
    /// logs a warning when there is none.
    /// </summary>
    public bool SetSpritePath(string inSpritePath)
    {
        UISprite uiSprite = null;
        uiSprite = this.gameObject.GetComponentInChildren<UISprite>();
        if (uiSprite != null)
        {
            uiSprite.spriteName = inSpritePath;
            return true;
        }
        else
        {
            WICore.InternalWarning(string.Format("no UISprite found in gameObject name {0}", this.gameObject.ToString()));
            return false;
        }
    }

    public void StartFlying(Vector3 inTargetPos, Vector3 inTargetScale, float inDuration, bool isAutoDestroyed = false)
    {
        targetPosition = inTargetPos;
        targetScale = inTargetScale;
        duration = inDuration;
        shouldBeginFlying = true;
        autoDestroy = isAutoDestroyed;
    }

}
