/*
 * Points the tutorial indicator at whatever the parent currently targets, with localized text when
 * textTID is set, and exposes that transform through TargetTransform. For some parent ops it
 * narrows the target to a specific popup menu item. A positive targetValue finishes the step after
 * that many seconds as unsuccessful, and a missing target logs a warning and also finishes
 * unsuccessfully. OnTargetChanged reruns the setup, and a scenario change finishes the step,
 * successful only when the parent's scenario is None or the current one.
 */
using System.Collections;
using UnityEngine;

public class Guideline_Indicate : Guideline
{
	private Transform targetTransform;

	public Guideline_Indicate()
	{
	}

	public Transform TargetTransform
	{
		get
		{
			return this.targetTransform;
		}
	}

	public override void Execute(bool tutorialFailed = false)
	{
		base.Execute(false);
		this.SetupIndicator();
	}

	private void SetupIndicator()
	{
		this.targetTransform = ((this.parent != null) ? this.parent.GetTarget() : null);
		this.ValidateTargetTransform();
		if (this.targetTransform != null)
		{
			string content = string.IsNullOrEmpty(this.textTID) ? null : L10NUtil.GetText(this.textTID);
			TutorialManager.Instance.IndicatorPointTo(this.targetTransform, Vector3.zero, content, true, false, (float)this.targetValue, 0f, 0f);
			if (this.targetValue > 0)
			{
				// Cancels all coroutines on TutorialManager first, so a timer from an earlier
				// setup, such as before OnTargetChanged, cannot finish the step early.
				TutorialManager.Instance.StopAllCoroutines();
				TutorialManager.Instance.StartCoroutine(this.WaitAndFinish((float)this.targetValue));
			}
		}
		else
		{
			WICore.InternalWarning("Guideline_Indicate targetTransform is invalid, parent = " + (this.parent != null ? this.parent.ToString() : string.Empty));
			this.Accomplished(false);
		}
	}

	private void ValidateTargetTransform()
	{
		// The parent's op decides which popup menu item to look for; without a parent it is None
		// and the target stays as it is.
		ETutorialOp targetOp = (this.parent == null) ? ETutorialOp.None : this.parent.GetTargetOp();
		EPopupMenuItemType menuItemType = EPopupMenuItemType.EPMIT_None;
		// RecoveryHero maps to the troop item; recruit, hero upgrade and book combine ops map to
		// the recruit item.
		if (targetOp == ETutorialOp.RecoveryHero)
		{
			menuItemType = EPopupMenuItemType.EPMIT_Troop;
		}
		else if (targetOp == ETutorialOp.Recruit || targetOp == ETutorialOp.HeroUpgradeLevel || targetOp == ETutorialOp.HeroUpgradeStar || targetOp == ETutorialOp.BookCombine)
		{
			menuItemType = EPopupMenuItemType.EPMIT_Recruit;
		}
		if (menuItemType != EPopupMenuItemType.EPMIT_None && this.targetTransform != null)
		{
			PopupMenu menu = this.targetTransform.GetComponentInChildren<PopupMenu>();
			if (menu != null)
			{
				Transform menuItem = menu.GetMenuItem(menuItemType);
				if (menuItem != null)
				{
					// If the menu or the item is missing, the whole target is kept.
					this.targetTransform = menuItem;
				}
			}
		}
	}

	private IEnumerator WaitAndFinish(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Timed expiry reports false, unlike the Delay, FrameUI and DefenseAccel timers, which
		// report true.
		this.Accomplished(false);
		yield break;
	}

	public override bool CheckPrerequisites()
	{
		return this.targetOp == ETutorialOp.Indicate;
	}

	protected override void OnAccomplished(bool success)
	{
		base.OnAccomplished(success);
		this.targetTransform = null;
	}

	public override void OnTargetChanged()
	{
		this.SetupIndicator();
	}

	public override void EventScenarioChanged()
	{
		// Counts as successful when the parent is not tied to a scenario or its scenario is the
		// one now active.
		bool scenarioTested = this.parent.Scenario == EScenario.None || this.parent.Scenario == TutorialManager.Instance.CurrentScenario;
		this.ForceAccomplished(scenarioTested);
	}

	public override void ForceAccomplished(bool success = true)
	{
		if (this.targetValue > 0)
		{
			TutorialManager.Instance.StopAllCoroutines();
		}
		base.ForceAccomplished(success);
	}
}
