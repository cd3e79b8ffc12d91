using UnityEngine;

/// <summary>
/// attached to a UIGrid component, to show star grid.
/// </summary>
public class CommonStarGrid : MonoBehaviour
{
	public UIGrid owner;
	public Vector3 orgLocalPos;

	
	void Awake()
	{
		orgLocalPos = transform.localPosition;
	}

	public void ShowStars(int starNum)
	{
		int childrenNum = transform.childCount;
		// Child 0 is kept as the template star; all others are destroyed and then cloned from it,
		// so a grid without children fails.
		for (int i = childrenNum - 1; i >= 1; i--)
		{
			NGUITools.Destroy(transform.GetChild(i).gameObject);
		}
		
		for (int j = 1; j < starNum; j++)
		{
			NGUITools.AddChild(gameObject, transform.GetChild(0).gameObject);
		}
		
		//calculate the new position for the title star grid;
		float posOff = -(starNum - 1) * owner.cellWidth / 2.0f;
		Vector3 pos = orgLocalPos;
		pos.x += posOff;
		transform.localPosition = pos;
		owner.Reposition();
	}
}
