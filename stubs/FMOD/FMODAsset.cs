// Stand-in for FMOD's Unity integration FMODAsset: the asset that names one FMOD Studio event
// (path and id), which the game hands to FMOD_StudioSystem.
using UnityEngine;

public class FMODAsset : Object
{
    public string path;
    public string id;
}
