// Stand-in for FMOD Studio's PLAYBACK_STATE: what EventInstance.getPlaybackState reads back.
namespace FMOD.Studio
{
    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED,
        STARTING,
        STOPPING,
        INVALID,
    }
}
