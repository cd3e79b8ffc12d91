using UnityEngine;

/// <summary>
/// 最普通的活动内容
/// </summary>
public class ActivityContentNormal : ActivityContentBase
{

	/// <summary>
	/// Plain activity panel that adds nothing to the base view.
	/// </summary>
	public ActivityContentNormal()
	{
	}
}
