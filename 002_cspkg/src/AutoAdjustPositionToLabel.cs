/*
 * Places this object at the x and z of the target label's first local corner, but at the label's
 * own y, then adds RelativePos. It recomputes only when the label text differs from the text seen
 * at the last adjustment.
 */
using UnityEngine;

public class AutoAdjustPositionToLabel : MonoBehaviour 
{
	public UILabel TargetLabel;
	public Vector3 RelativePos = Vector3.zero;
    private string lastText = string.Empty;

    void OnEnable()
    {
        AdjustPosition();
    }

	public void AdjustPosition()
	{
        // lastText starts empty, so the first call with non-empty text always adjusts. Only
        // OnEnable calls this here.
        if (TargetLabel != null && lastText != TargetLabel.text)
        {
            Vector3 avatarAdjust = TargetLabel.localCorners[0];
            avatarAdjust.y = TargetLabel.transform.localPosition.y;
            this.gameObject.transform.localPosition = avatarAdjust + RelativePos;
            this.lastText = TargetLabel.text;
        }
	}
}
