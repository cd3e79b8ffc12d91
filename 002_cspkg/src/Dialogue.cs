/*
 * A tutorial dialogue panel. Begin docks a character sprite to one side of the screen and anchors
 * the speech bubble next to it. It can also slide the panel in and fade it in, and the bubble then
 * writes out the text. When writing ends, the bubble's EventAccomplished runs CheckShowButton,
 * which may show an action button. The dialogue ends through a click, the button, or a timed
 * AutoFinish, and FinishDialogue reverses the tweens. EventDialogueAccomplished then fires, either
 * at once or, when an alpha tween exists, from OnTweenAlphaFinished after the fade-out.
 */
using UnityEngine;

public class Dialogue : MonoBehaviourBase
{
	public enum ESide
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}
	
	/// <summary>
	/// The default argument lets handlers be invoked without a value; both call sites here pass
	/// true.
	/// </summary>
	public delegate void AccomplishDelegate(bool success = true);
	public event AccomplishDelegate EventDialogueAccomplished;
	
	public UIAnchor anchorRoot;
	public UIAnchor anchorSpeechBubble;
	public UIWidget widgetBackground;
	public UISprite spriteCharacter;
	public UISprite spriteBubble;
	public SpeechBubble speechBubble;
	public UITweener tweenerAlpha;
	public TweenPosition tweenerPosition;
	public GameObject buttonRoot;
	public UISprite spriteButton;
	public UISprite spriteButtonBackGround;
	public UISprite spriteButtonSelected;
	public GameObject skillIconText;
	
	public UIButton skillIconButton;
	
	private Vector3 characterScale = new Vector3 (1.4f, 1.4f, 0.0f);
	/// <summary>
	/// Added to the caller's charOffset in Begin; for example, a right-docked dialogue with
	/// charOffset (10, 0) anchors the bubble at (-570, 350).
	/// </summary>
	private Vector2 pixelOffsetLeft = new Vector2(340, 350);
	private Vector2 pixelOffsetRight = new Vector2(-580, 350);
	/// <summary>
	/// Start points of the slide-in tween, 500 units off the docked side; the tween always ends at
	/// Vector3.zero.
	/// </summary>
	private Vector3 tweenPositionFromLeft = new Vector3(-500, 0, 0);
	private Vector3 tweenPositionFromRight = new Vector3(500, 0, 0);
	/// <summary>
	/// Viewport coordinates in the 0..1 range, turned into UI world positions by the UI camera in
	/// CheckShowButton.
	/// </summary>
	private Vector2 btnSkillScreenPosition = new Vector2 (0.9f, 0.15f);
	private Vector2 btnSoldierScreenPosition = new Vector2(0.4f, 0.15f);
	private string flareButtonIconName = @"icon_skill_Flares_normal";
	/// <summary>
	/// World-space points where the guide finger is shown; Begin projects them through Camera.main
	/// into UI space.
	/// </summary>
	private Vector3 flareClickWorldPosition = new Vector3(45, 0f, 41);
	private string artilleryButtonIconName = @"icon_skill_BombBursts_normal";
	private Vector3 artilleryClickWorldPosition = new Vector3(38, 0f, 41);
	private string liubeiButtonIconName = @"icon_skill_hero_rende";
	private string guanyuButtonIconName = @"icon_skill_hero_normal";
	private Vector3 heroSkillClickWorldPosition = new Vector3(35f, 0f, 31);
	
	private float duration;
	private string dialogueText;
	private string buttonIconName;
	/// <summary>
	/// Holds the button icon of the previous Begin call, so a finger-guide dialogue can point at
	/// where the last skill should be released.
	/// </summary>
	private string lastButtonIconName;
	
	/// <summary>
	/// Direction flags for the tweens: the shared finished callbacks fire at both ends, and these
	/// tell fade-in from fade-out and slide-in from slide-out.
	/// </summary>
	private bool tweenAlphaForward;
	private bool tweenPositionForward;
	
	private UIAnchor.Side anchorSide;
	
	/// <summary>
	/// Subscribing here makes CheckShowButton run each time the bubble finishes writing; OnDestroy
	/// removes the same handler.
	/// </summary>
	void Start()
	{
		if(widgetBackground != null) {
			widgetBackground.SetAnchor(gameObject.transform.root);
		}
		
		if(speechBubble != null) {
			speechBubble.EventAccomplished += EventSpeechAccomplished;
		}
	}
	
	/// <summary>
	/// The skill icon button stays disabled while the dialogue is active; OnDisable or
	/// DelayedShowFinger enables it again.
	/// </summary>
	void OnEnable() {
		if(skillIconButton != null) {
			skillIconButton.isEnabled = false;
		}
	}
	
	void OnDisable() {
		if(skillIconButton != null) {
			skillIconButton.isEnabled = true;
		}
	}
	
	void OnDestroy()
	{
		if(speechBubble != null) {
			speechBubble.EventAccomplished -= EventSpeechAccomplished;
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		CheckParent();
	}
	
	/// <summary>
	/// Keeps the dialogue under the UI camera's parent. Setting transform.parent keeps world scale,
	/// so localScale is reset to one, and the background is re-anchored and its collider resized
	/// for the new root.
	/// </summary>
	private void CheckParent()
	{
		if(transform.parent != UICamera.mainCamera.transform.parent) {
			transform.parent = UICamera.mainCamera.transform.parent;
			transform.localScale = Vector3.one;
			
			if(widgetBackground != null) {
				widgetBackground.SetAnchor(gameObject.transform.root);
				widgetBackground.ResizeCollider();
			}
		}
	}

	/// <summary>
	/// Converts by member name, so every ESide name must also exist in UIAnchor.Side; the same
	/// holds for UIWidget.Pivot below.
	/// </summary>
	public UIAnchor.Side ToAnchorSide(ESide dockSide)
	{
		UIAnchor.Side side = UIAnchor.Side.BottomLeft;
		LogicalTypes.TryParseToEnum(dockSide.ToString(), out side);
		return side;
	}

	public UIWidget.Pivot ToWidgetPivot(ESide dockSide)
	{
		UIWidget.Pivot pivot = UIWidget.Pivot.BottomLeft;
		LogicalTypes.TryParseToEnum(dockSide.ToString(), out pivot);
		return pivot;
	}
	
	/// <summary>
	/// Returns without changing anything when text is empty or a required component is missing, so
	/// the previous dialogue's state and callback stay in place.
	/// </summary>
	public void Begin(ESide dockSide, string text, string iconName, string inButtonIconName, float inDuration, Vector2 charOffset, AccomplishDelegate accomplishDelegate)
	{
		if(string.IsNullOrEmpty(text) || speechBubble == null || spriteCharacter == null) {
			return;
		}
		
		gameObject.SetActive(true);
		
		CheckParent();
		
		// Cancels a pending AutoFinish from the previous dialogue so that it cannot end this one.
		CancelInvoke();
		
		lastButtonIconName = buttonIconName;
		buttonIconName = inButtonIconName;
			
		dialogueText = text;
		
		duration = inDuration;

		// Plain assignment replaces every earlier subscriber, so only this call's callback is
		// notified.
		EventDialogueAccomplished = accomplishDelegate;
		
		bool onTheRight = (dockSide == ESide.BottomRight || dockSide == ESide.TopRight);

		anchorRoot.side = ToAnchorSide(dockSide);
		if(anchorRoot.uiCamera == null) {
			anchorRoot.uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		spriteCharacter.pivot = ToWidgetPivot(dockSide);
		spriteCharacter.transform.localPosition = Vector3.zero;
		// A duration of zero or less marks an untimed dialogue: it gets the enlarged 1.4 character
		// scale, the background at 163, and text written instantly.
		spriteCharacter.transform.localScale = duration <= 0 ? characterScale : Vector3.one;

		anchorSpeechBubble.side = onTheRight ? UIAnchor.Side.BottomRight : UIAnchor.Side.BottomLeft;
		anchorSpeechBubble.pixelOffset = (onTheRight ? pixelOffsetRight : pixelOffsetLeft) + charOffset;
		if(anchorSpeechBubble.uiCamera == null) {
			anchorSpeechBubble.uiCamera = anchorRoot.uiCamera;
		}
		anchorSpeechBubble.CheckRoot();

		if(!string.IsNullOrEmpty(iconName)) {
			spriteCharacter.spriteNameOriginalSize = iconName;
			GameClient.Instance.ClientMusicManager.PlayHeroTutorialSound(LogicalTypes.SoldierIconNameToTypeID(iconName));
		}
		widgetBackground.gameObject.SetActive(duration <= 0);

		// A timed dialogue slides in first; the bubble stays hidden until OnTweenPositionFinished
		// shows it.
		if(tweenerPosition != null && duration > 0) {
			tweenerPosition.from = onTheRight ? tweenPositionFromRight : tweenPositionFromLeft;
			tweenerPosition.to = Vector3.zero;
			tweenerPosition.ResetToBeginning();
			tweenerPosition.tweenFactor = 0;
			tweenerPosition.PlayForward();
			
			tweenPositionForward = true;
			ShowSpeechBubble(false);
		} else {
			// With no slide, the tween object is snapped to its end position and disabled so that
			// a stale tween cannot move it.
			if(tweenerPosition != null) {
				tweenerPosition.transform.localPosition = Vector3.zero;
				tweenerPosition.enabled = false;
			}
			
			ShowSpeechBubble(true);
		}
		
		if(tweenerAlpha != null) {
			tweenAlphaForward = true;
			
			// Starting from the current value lets a dialogue restarted during a fade-out fade
			// back in without a jump.
			tweenerAlpha.SetStartToCurrentValue();
			tweenerAlpha.PlayForward();
		}
		// Finger-guide mode: the finger point is picked from the previous dialogue's button icon.
		// Any other previous icon leaves the world point at Vector3.zero.
		if(this.buttonIconName == "icon_guide_finger" && this.buttonRoot != null)
		{
			Vector3 skillReleasePosition = Vector3.zero;
			if(lastButtonIconName == flareButtonIconName)
			{
				skillReleasePosition = flareClickWorldPosition;
			}
			else if(lastButtonIconName == artilleryButtonIconName)
			{
				skillReleasePosition = artilleryClickWorldPosition;
			}
			else if(lastButtonIconName == guanyuButtonIconName)
			{
				skillReleasePosition = heroSkillClickWorldPosition;
			}
			
			// The UI world point from CaculateFingerWorldPosition is converted into buttonRoot's
			// parent space before being assigned as a local position.
			this.buttonRoot.transform.localPosition = this.buttonRoot.transform.parent.InverseTransformPoint(CaculateFingerWorldPosition(skillReleasePosition));
			DelayedShowFinger();
			ShowMainUI(false);
		}
		else
		{
			ShowMainUI(true);
		}
	}
	
	/// <summary>
	/// When shown with text, the bubble writes instantly only for untimed dialogues; the literal
	/// text "null" is always written gradually. The AutoFinish timer starts only here, so slide-in
	/// time does not count toward duration.
	/// </summary>
	private void ShowSpeechBubble(bool show)
	{
		GameClient.Instance.ClientMusicManager.PlayTalkSoundClip();
		speechBubble.gameObject.SetActive(show);
		if(show && !string.IsNullOrEmpty(dialogueText)) {
			bool instantly = duration <= 0;
			if(dialogueText == "null") {
				instantly = false;
			}
			
			speechBubble.ShowSpeech(dialogueText, instantly);
			if(duration > 0) {
				Invoke("AutoFinish", duration);
			}
		}
	}
	
	/// <summary>
	/// Invoked by name through Invoke and cancelled by CancelInvoke, so renaming it breaks the
	/// timer.
	/// </summary>
	private void AutoFinish()
	{
		FinishDialogue();
	}
	
	private bool IsSpeechBubbleShown()
	{
		return speechBubble != null && speechBubble.gameObject.activeInHierarchy;
	}
	
	/// <summary>
	/// Clicks are ignored while the bubble is hidden or a fade is running. A first click completes
	/// partly written text. A click on completed text finishes the dialogue, unless a button is
	/// shown and must be pressed instead.
	/// </summary>
	public virtual void OnDialogueClick()
	{
		if(!IsSpeechBubbleShown()) {
			return;
		}
		
		if(tweenerAlpha != null && tweenerAlpha.enabled) {
			return;
		}
		
		if(speechBubble.Completed) {
			if(!IsButtonShown()) {
				FinishDialogue();
			}
		} else {
			speechBubble.InstantWrite();
		}
	}
	
	public void OnButtonClick()
	{
		FinishDialogue();
	}
	
	/// <summary>
	/// Projects a world point to screen pixels with Camera.main, then through the UI camera's
	/// viewport back into UI world space, so a UI element appears over that world spot.
	/// </summary>
	private Vector3 CaculateFingerWorldPosition(Vector3 skillReleasePosition)
	{
		Vector2 ScreenPos = (Vector2)Camera.main.WorldToScreenPoint(skillReleasePosition);
		Vector3 ViewPortPosition = UICamera.mainCamera.ScreenToViewportPoint(ScreenPos);
		Vector3 WorldPosition = UICamera.mainCamera.ViewportToWorldPoint(ViewPortPosition);
		return WorldPosition;
	}
	
	/// <summary>
	/// Runs when the bubble finishes writing. With no icon, the button is hidden. The two skill
	/// icons fly from local zero to viewport (0.9, 0.15) in 0.7 s; the two hero icons fly to (0.4,
	/// 0.15) in 0.3 s.
	/// </summary>
	private void CheckShowButton()
	{
		if(buttonRoot != null && spriteButton != null) {
			if(string.IsNullOrEmpty(buttonIconName)) {
				buttonRoot.gameObject.SetActive(false);
			} else {
				buttonRoot.gameObject.SetActive(true);
				spriteButton.spriteNameWidth = buttonIconName;
				if(buttonIconName == flareButtonIconName || buttonIconName == artilleryButtonIconName || buttonIconName == liubeiButtonIconName || buttonIconName == guanyuButtonIconName)
				{
					Vector2 btnScreenPosition = Vector2.zero;
					float positionAnimationDuration = 0.0f;
					if (buttonIconName == flareButtonIconName || buttonIconName == artilleryButtonIconName)
					{
						btnScreenPosition = btnSkillScreenPosition;
						positionAnimationDuration = 0.7f;
					}
					else
					{
						btnScreenPosition = btnSoldierScreenPosition;
						positionAnimationDuration = 0.3f;
					}
					
					Vector3 worldPosition = UICamera.mainCamera.ViewportToWorldPoint(btnScreenPosition);
					Vector3 newLocalPosition = buttonRoot.transform.parent.InverseTransformPoint(worldPosition);
					buttonRoot.transform.localPosition = Vector3.zero;
					TweenPosition.Begin(buttonRoot, positionAnimationDuration, newLocalPosition);
				}
			}
		}
	}
	
	private void HideButton()
	{
		if(buttonRoot != null) {
			buttonRoot.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Uses activeSelf, so the answer reflects the button's own flag even while the dialogue object
	/// is inactive.
	/// </summary>
	private bool IsButtonShown()
	{
		return buttonRoot != null && buttonRoot.gameObject.activeSelf;
	}
	
	private void EventSpeechAccomplished()
	{
		CheckShowButton();
	}
	
	/// <summary>
	/// Re-enables the skill icon button that OnEnable disabled, then starts a press gesture at
	/// buttonRoot, offset by (30, -30, 0), with the world-camera flag false.
	/// </summary>
	public void DelayedShowFinger()
	{
		if(skillIconButton != null)
		{
			skillIconButton.isEnabled = true;
		}
		if (null != buttonRoot && buttonRoot.activeInHierarchy)
		{
			MonoBehaviourSingleton<TutorialManager>.Instance.StartGesture(EGestureType.Press, buttonRoot.transform.position, new Vector3(30, -30, 0), false);
		}	
	}
	/// <summary>
	/// Hides the dialogue without reversing tweens, firing EventDialogueAccomplished, or stopping
	/// the gesture.
	/// </summary>
	public void EndDialogue()
	{
		if(gameObject.activeInHierarchy) {
			gameObject.SetActive(false);
			HideButton();
		}
	}
	
	/// <summary>
	/// With an alpha tween, the callback is deferred to
	/// OnTweenAlphaFinished. Without one, it fires immediately. Only one fire path applies,
	/// so subscribers are notified once.
	/// </summary>
	private void FinishDialogue()
	{
		if(tweenerAlpha == null) {
			gameObject.SetActive(false);
			HideButton();
		} else {
			tweenAlphaForward = false;
			
			tweenerAlpha.PlayReverse();
		}

		// Only timed dialogues slid in, so only they slide back out.
		if(tweenerPosition != null && duration > 0) {
			tweenPositionForward = false;
			tweenerPosition.PlayReverse();
		}
		if(tweenerAlpha == null && EventDialogueAccomplished != null) {
			EventDialogueAccomplished(true);
		}

		// Clears a pending AutoFinish so that a click-finished dialogue is not finished a second
		// time by the timer.
		CancelInvoke();
		
		MonoBehaviourSingleton<TutorialManager>.Instance.StopGesture();
	}
	
	/// <summary>
	/// Only the end of a fade-out (tweenAlphaForward false) hides the dialogue and notifies; the
	/// end of a fade-in does nothing.
	/// </summary>
	public void OnTweenAlphaFinished()
	{
		if(tweenerAlpha != null && !tweenAlphaForward) {
			gameObject.SetActive(false);
			HideButton();
			
			if(EventDialogueAccomplished != null) {
				EventDialogueAccomplished(true);
			}
		}
	}
	
	/// <summary>
	/// Only the end of the slide-in shows the bubble and starts its text and timer.
	/// </summary>
	public void OnTweenPositionFinished()
	{
		if(tweenPositionForward) {
			ShowSpeechBubble(true);
		}
	}
	/// <summary>
	/// skillIconText follows the opposite flag, so it is visible exactly when the main UI is
	/// hidden.
	/// </summary>
	protected void ShowMainUI(bool show)
	{
		if(null != spriteCharacter)             spriteCharacter.enabled = show;
		if(null != spriteBubble)                spriteBubble.gameObject.SetActive(show);
		if(null != spriteButtonBackGround)      spriteButtonBackGround.enabled = show;
		if(null != spriteButtonSelected)        spriteButtonSelected.enabled = show;
		if(null != skillIconText)               skillIconText.SetActive(!show);
	}
}
