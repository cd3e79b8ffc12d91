using UnityEngine;

/// <summary>
/// NGUITools' PlaySound for the FMOD sounds the UI plays: a one-shot of the asset's event, at the
/// sound-effects volume that FMOD_StudioSystem applies to every one-shot. A null asset plays nothing.
/// </summary>
public static class NGUIToolsFMOD
{
    public static void PlaySound(FMODAsset audioAsset)
    {
        if (audioAsset != null)
        {
            FMOD_StudioSystem.instance.PlayOneShot(audioAsset.id, Vector3.zero);
        }
    }
}
