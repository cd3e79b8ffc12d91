/*
 * Plays one randomly chosen FMOD event from a list at this object's position, but skips it when
 * that event's instance already reports that it is playing.
 */
using UnityEngine;
using FMOD.Studio;

public class PlayRadomAudio : MonoBehaviour 
{
	public void PlayRandom(FMODAsset[] soundList)
	{
		if(soundList == null || soundList.Length <= 0)
		{
			return;
		}
		
		int index = Random.Range(0, soundList.Length);
		EventInstance ei = FMOD_StudioSystem.instance.GetEvent(soundList[index].id);
		
		PLAYBACK_STATE state;
		ei.getPlaybackState(out state);
		
		if(state != PLAYBACK_STATE.PLAYING)
		{
			FMOD_StudioSystem.instance.PlayOneShot(soundList[index].id, transform.position);
		}	
	}
}
