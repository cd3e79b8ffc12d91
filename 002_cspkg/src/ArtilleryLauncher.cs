/*
 * Animation events on this building fire an Animator trigger named by the event, and do nothing
 * when there is no Animator.
 */
using UnityEngine;

public class ArtilleryLauncher : Building
{
	 protected override void EventPlayAnimation(string strAnimName, int numFrame = 0, string strDefaultAnim = "")
    {
        if(anim != null)
        {
            anim.SetTrigger(Animator.StringToHash(strAnimName));
        }
    }
}
