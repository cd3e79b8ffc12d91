/*
 * Plays a unit's debark, attack and hit sounds through FMOD Studio at the unit's position. Start
 * creates one event instance per assigned FMODAsset, and OnDestroy stops and releases them. Each
 * Play method sets the 3D position and the sound-effects volume, then starts its instance. A
 * static field, shared by every CommonResource, holds the last debark instance started, so one
 * hero's debark sound does not cut across another's.
 */
using UnityEngine;
using FMOD.Studio;


public class CommonResource : MonoBehaviour
{
    // Common resource for soldier & building

    public FMODAsset debarkingClipAsset;

    public FMODAsset attackingClipAsset;
    
    public FMODAsset hitClipAsset;

    private EventInstance debarkingSoundEventInstance;
    
    private EventInstance attackingSoundEventInstance;

    private EventInstance hitSoundEventInstance;

    /// <summary>
    /// Shared by all instances; it holds the debark instance that last started playing.
    /// </summary>
    private static EventInstance currentPlayingDebarkingEventInstance = null;

    private void Start()
    {
        GetEventInstances();
    }

    private void OnDestroy()
    {
        ReleaseEventInstances();
    }

    private void GetEventInstances()
    {
        debarkingSoundEventInstance = GetEventInstance(debarkingClipAsset);
        attackingSoundEventInstance = GetEventInstance(attackingClipAsset);
        hitSoundEventInstance = GetEventInstance(hitClipAsset);
    }

    void ReleaseEventInstances()
    {
        ReleaseEventInstance(debarkingSoundEventInstance);
        ReleaseEventInstance(attackingSoundEventInstance);
        ReleaseEventInstance(hitSoundEventInstance);
    }

    /// <summary>
    /// Returns null for an unassigned asset; PlayOneSound then skips that sound.
    /// </summary>
    private EventInstance GetEventInstance(FMODAsset asset)
    {
        if (asset != null)
        {
            return FMOD_StudioSystem.instance.GetEvent(asset.id);
        }
        return null;
    }

    /// <summary>
    /// Stops each instance at once, then releases it, and only while the FMOD system is still
    /// valid.
    /// </summary>
    void ReleaseEventInstance(EventInstance eventInstance)
    {
        if (null != eventInstance && FMOD_StudioSystem.IsValid())
        {
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.stop(STOP_MODE.IMMEDIATE));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.release());
            eventInstance = null;
        }
    }

    /// <summary>
    /// The 3D attributes must be set before start, so that the sound plays from the unit's
    /// position.
    /// </summary>
    private void PlayOneSound(EventInstance eventInstance, Vector3 position, float volume)
    {
        if (null != eventInstance)
        {
            FMOD.Studio._3D_ATTRIBUTES _3DAttributes = FMOD.Studio.UnityUtil.to3DAttributes(position);
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.set3DAttributes(_3DAttributes));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.setVolume(volume));
            FMOD.Studio.UnityUtil.ERRCHECK(eventInstance.start());
        }
    }

    /// <summary>
    /// When another object's debark sound was last, a hero soldier returns early while that sound
    /// is not stopped; other units always play. The played instance then becomes the shared current
    /// one.
    /// </summary>
    public void PlayDebarkingSound()
    {
        if (currentPlayingDebarkingEventInstance != null && currentPlayingDebarkingEventInstance != debarkingSoundEventInstance)
        {
            Soldier soldier = transform.GetComponent<Soldier>();
            if(soldier != null && LogicalTypes.IsHero(soldier.logicalUnit.data))
            {
                FMOD.Studio.PLAYBACK_STATE playbackState = FMOD.Studio.PLAYBACK_STATE.STOPPED;
                currentPlayingDebarkingEventInstance.getPlaybackState(out playbackState);
                if (playbackState != FMOD.Studio.PLAYBACK_STATE.STOPPED)
                    return;
            }
        }
        PlayOneSound(debarkingSoundEventInstance, transform.position, FMOD_StudioSystem.SoundEffectsVolume);
        currentPlayingDebarkingEventInstance = debarkingSoundEventInstance;
    }
    public void PlayAttackingSound()
    {
        PlayOneSound(attackingSoundEventInstance, transform.position, FMOD_StudioSystem.SoundEffectsVolume);
    }
    public void PlayHitSound()
    {
        PlayOneSound(hitSoundEventInstance, transform.position, FMOD_StudioSystem.SoundEffectsVolume);
    }
}
