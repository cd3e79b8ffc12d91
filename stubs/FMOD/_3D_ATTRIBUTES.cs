// Stand-in for FMOD Studio's _3D_ATTRIBUTES: where an event sounds from (plain data).
namespace FMOD.Studio
{
    public struct _3D_ATTRIBUTES
    {
        public VECTOR position;
        public VECTOR velocity;
        public VECTOR forward;
        public VECTOR up;
    }
}
