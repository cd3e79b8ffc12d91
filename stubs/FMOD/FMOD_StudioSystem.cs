// Stand-in for FMOD's Unity integration FMOD_StudioSystem (with the game's shared music state on it:
// the volumes, the background music event and its asset, isPlayingSound). Plays nothing: it hands
// out EventInstances that keep what is set on them; a one-shot is started and released at once, at
// the sound-effects volume.
using FMOD.Studio;
using UnityEngine;

public class FMOD_StudioSystem : MonoBehaviour
{
    public static float SoundEffectsVolume = 1.0f;
    public static float BackgroundMusicVolume = 1.0f;
    public static EventInstance backgroundMusic;
    public static FMODAsset backgroundMusicAsset;
    public static bool isPlayingSound = false;

    private static FMOD_StudioSystem sInstance;

    public static FMOD_StudioSystem instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("FMOD_StudioSystem");
                sInstance = go.AddComponent<FMOD_StudioSystem>();
                DontDestroyOnLoad(go);
            }
            return sInstance;
        }
    }

    public static bool IsValid()
    {
        return sInstance != null;
    }

    public EventInstance GetEvent(string path)
    {
        return new EventInstance(path);
    }

    public void PlayOneShot(string path, Vector3 position)
    {
        EventInstance instance = GetEvent(path);
        UnityUtil.ERRCHECK(instance.set3DAttributes(UnityUtil.to3DAttributes(position)));
        UnityUtil.ERRCHECK(instance.setVolume(SoundEffectsVolume));
        UnityUtil.ERRCHECK(instance.start());
        UnityUtil.ERRCHECK(instance.release());
    }

    void OnDestroy()
    {
        if (sInstance == this)
        {
            sInstance = null;
        }
    }
}
