using UnityEngine;

public class ArtistSoketSimulateHelper : MonoBehaviour
{
    // Use this for initialization
    void Awake () 
    {
        // Sets a static flag that stays true for the rest of the session once any helper wakes.
        AnimationEventHandler.isSimulatingForArtist = true;
    }
}
