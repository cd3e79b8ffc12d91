/*
 * Lazily creates one persistent SoundManager object and plays FMOD one-shot events at its
 * position, keeping the last asset played in each of twenty slots.
 */
using UnityEngine;

/// <summary>
///  声音模块。
/// </summary>
public class SoundManager : MonoBehaviour
{
    private enum SoundType
    {
        ST_RifeManShooting,
        ST_Max
    }
    private static GameObject soundObject = null;

    private static int maxAudioSourceNum = 20;
    private FMODAsset[] sourcesAssets;

    private SoundManager()
    {
    }
    
    /// <summary>
    /// soundObject is assigned before AddComponent, because Awake runs inside AddComponent and
    /// passes that object to DontDestroyOnLoad.
    /// </summary>
    public static SoundManager Instance()
    {
        if (soundObject == null)
        {
            soundObject = new GameObject("SoundManager");
            return soundObject.AddComponent<SoundManager>();

        }
        return soundObject.GetComponent<SoundManager>();
    }
    void Awake()
    {
        GameObject.DontDestroyOnLoad(soundObject);
        sourcesAssets = new FMODAsset[maxAudioSourceNum];

        for (int i = 0; i < maxAudioSourceNum; ++i )
        {
        }
    }

    public void PlayNoReplaySound(FMODAsset audioAsset,int channelIndex, bool loop = false)
    {
        // Channels are limited to the SoundType range, so only index 0 passes and any other index
        // returns silently.
        if (channelIndex < 0 || channelIndex >= (int)(SoundType.ST_Max))
            return;

        sourcesAssets[channelIndex] = audioAsset;

        FMOD_StudioSystem.instance.PlayOneShot(sourcesAssets[channelIndex].id, transform.position);
    }

    public void PlaySound(FMODAsset audioAsset, bool loop = false)
    {
        for (int i = 1; i < maxAudioSourceNum; ++i)
        {
            sourcesAssets[i] = audioAsset;           
            FMOD_StudioSystem.instance.PlayOneShot(sourcesAssets[i].id, transform.position);
            break;
        }
	}
}
