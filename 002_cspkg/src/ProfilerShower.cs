using UnityEngine;

public class ProfilerShower : MonoBehaviour {
	
	public string profilerName;
	
	// Use this for initialization
	void Start () {
		// Without a GUIText there is nothing to write to, so the component turns itself off.
		if(!guiText) {
			enabled = false;
			return;
		}		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!SystemSettings.Instance.AllowDisplayFPS) {
			guiText.text = string.Empty;
			return ;
		}
		
		WeProfiler.ProfilingData data = WeProfiler.GetProfileData(profilerName);
		if(data != null) {
			// avgTime divided by 1000 is shown as ms, so 2500 shows 2.5ms.
			guiText.text = string.Format("{0}:{1}ms", profilerName, data.avgTime/1000d);
		}		

	}
}
