// Stand-in for FMOD's VECTOR: a position or direction in FMOD's own space (plain data).
namespace FMOD
{
    public struct VECTOR
    {
        public float x;
        public float y;
        public float z;
    }
}
