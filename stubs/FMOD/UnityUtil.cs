// Stand-in for FMOD Studio's UnityUtil: the engine-side helpers (Unity vector to FMOD 3D attributes,
// error check of an FMOD call's result, logged through the engine's Debug).
using UnityEngine;

namespace FMOD.Studio
{
    public static class UnityUtil
    {
        private static VECTOR toFMODVector(Vector3 vec)
        {
            VECTOR temp;
            temp.x = vec.x;
            temp.y = vec.y;
            temp.z = vec.z;
            return temp;
        }

        public static _3D_ATTRIBUTES to3DAttributes(Vector3 pos)
        {
            _3D_ATTRIBUTES attributes = new _3D_ATTRIBUTES();
            attributes.forward = toFMODVector(Vector3.forward);
            attributes.up = toFMODVector(Vector3.up);
            attributes.position = toFMODVector(pos);
            return attributes;
        }

        public static bool ERRCHECK(RESULT result)
        {
            if (result != RESULT.OK)
            {
                Debug.LogWarning("FMOD Error (" + result.ToString() + ")");
                return false;
            }
            return true;
        }
    }
}
