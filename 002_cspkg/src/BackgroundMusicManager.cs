/*
 * Starts the shared background music through FMOD_StudioSystem's static state when the scene
 * begins, then sets the event's "Parameter 1" from the inspector value.
 */
using UnityEngine;
using FMOD.Studio;

public class BackgroundMusicManager : MonoBehaviour
{
	public FMODAsset backgroundMusicAsset;
	public float parameterValue;

	PLAYBACK_STATE playbackState = PLAYBACK_STATE.STARTING;

	void Start()
	{
		// The static isPlayingSound flag stops later scenes from restarting music already started;
		// the parameter is still applied to the current music.
		if (backgroundMusicAsset != null && !FMOD_StudioSystem.isPlayingSound)
		{
			FMOD_StudioSystem.backgroundMusicAsset = backgroundMusicAsset;
			FMOD_StudioSystem.backgroundMusic = FMOD_StudioSystem.instance.GetEvent(backgroundMusicAsset.id);
			if (FMOD_StudioSystem.backgroundMusic != null)
			{
				FMOD_StudioSystem.backgroundMusic.getPlaybackState(out playbackState);
				if (playbackState != PLAYBACK_STATE.PLAYING)
				{
					FMOD_StudioSystem.backgroundMusic.setVolume(FMOD_StudioSystem.BackgroundMusicVolume);
					FMOD_StudioSystem.backgroundMusic.start();
					FMOD_StudioSystem.isPlayingSound = true;
				}
			}
		}

		if (FMOD_StudioSystem.backgroundMusic != null)
		{
			FMOD_StudioSystem.backgroundMusic.setParameterValue("Parameter 1", parameterValue);
		}
	}
}
