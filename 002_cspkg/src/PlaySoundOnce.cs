/*
 * Plays an FMOD asset once at this object's position, either on Start when playOnAwake is set or
 * whenever PlayOneShot is called.
 */
using UnityEngine;

public class PlaySoundOnce : MonoBehaviour 
{	
	public FMODAsset audioAsset;
	public bool playOnAwake = true;
	
	void Start()
	{
		if(audioAsset != null && playOnAwake)
		{
			FMOD_StudioSystem.instance.PlayOneShot(audioAsset.id, transform.position);
		}
	}
	
	public void PlayOneShot()
	{
		if(audioAsset != null)
		{
			FMOD_StudioSystem.instance.PlayOneShot(audioAsset.id, transform.position);
		}
	}
}
