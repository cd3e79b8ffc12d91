/*
 * Minimal finish window: Start registers the base delegates and shows itself exclusively, and
 * ShowTrainingResult shows it again on demand.
 */
using UnityEngine;

public class GUIWindow_TrainingFinish : GUIWindow 
{
	public UILabel FinishLabel;

	// Use this for initialization
	protected override void Start () 
	{
		RegisterDelegates();
		
		this.Show(null,EGUIWindowPriority.Normal,EGUIWindowShowMode.Exclusive);
	}
	
	protected override void RegisterDelegates()
	{
		base.RegisterDelegates();
	}
	
	public void ShowTrainingResult() {
		this.Show(null,EGUIWindowPriority.Normal,EGUIWindowShowMode.Exclusive);
	}
}
