// Stand-in for FMOD Studio's STOP_MODE: how EventInstance.stop ends an event.
namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }
}
