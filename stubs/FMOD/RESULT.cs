// Stand-in for FMOD's RESULT: the return code of every FMOD Studio call (plain: this stand-in plays
// nothing, and every call answers OK).
namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
    }
}
