// Stand-in for FMOD Studio's EventInstance: one playable event. Plays nothing; keeps what is set on
// it (playback state, volume, parameters, 3D attributes, released) so that the game reads it back.
using System.Collections.Generic;

namespace FMOD.Studio
{
    public class EventInstance
    {
        private PLAYBACK_STATE playbackState = PLAYBACK_STATE.STOPPED;
        private float volume = 1.0f;
        private _3D_ATTRIBUTES attributes;
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public EventInstance(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public bool IsReleased { get; private set; }

        public RESULT start()
        {
            playbackState = PLAYBACK_STATE.PLAYING;
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            // The stop mode is ignored and the state turns STOPPED at once. FMOD instead lets an
            // ALLOWFADEOUT stop fade out, reporting STOPPING meanwhile.
            playbackState = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        public RESULT release()
        {
            IsReleased = true;
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = playbackState;
            return RESULT.OK;
        }

        public RESULT setVolume(float value)
        {
            volume = value;
            return RESULT.OK;
        }

        public RESULT getVolume(out float value)
        {
            value = volume;
            return RESULT.OK;
        }

        public RESULT setParameterValue(string name, float value)
        {
            parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterValue(string name, out float value)
        {
            return parameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT set3DAttributes(_3D_ATTRIBUTES value)
        {
            attributes = value;
            return RESULT.OK;
        }
    }
}
