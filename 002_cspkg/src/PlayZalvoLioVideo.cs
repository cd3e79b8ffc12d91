/*
 * Plays a logo effect once per run before the UI appears. The first Start hides the UI root and
 * spawns the effect prefab from Resources, and after three seconds the effect is hidden, the UI
 * root is shown again and the loading music plays. Later starts skip the effect and play the music
 * straight away if the UI root is active.
 */
using UnityEngine;
using System.Collections;

public class PlayZalvoLioVideo : MonoBehaviour {
    public GameObject UIRootGameObject;
    public FMODAsset loadingMusicAsset;

    private GameObject zalvolioVideoGameObject = null;

    void Start()
    {
        if (!GameClient.hasPlayedZalvoLioVideo)
        {
            if (UIRootGameObject != null)
            {			
				UIRootGameObject.SetActive(false);
            }

            zalvolioVideoGameObject = Instantiate(Resources.Load("DynamicPrefabs/Effects/Common/ef_timilogo",typeof(GameObject))) as  GameObject;
            if (zalvolioVideoGameObject !=null)
            {
                zalvolioVideoGameObject.SetActive(true);
                StartCoroutine(OnZalvolioVideoStopped());
            }
            
            // The static flag is set even when the prefab could not be created, so the effect is
            // tried only once per run.
            GameClient.hasPlayedZalvoLioVideo = true;
        }        

        // On the first run the UI root was just deactivated, so the music is left to the coroutine
        // instead of being played twice.
        if (UIRootGameObject != null && UIRootGameObject.activeSelf && loadingMusicAsset !=null )
        {
            FMOD_StudioSystem.instance.PlayOneShot(loadingMusicAsset.id, transform.position);
        }        
    }

    IEnumerator OnZalvolioVideoStopped()
    {
        yield return new WaitForSeconds(3.0f);

        if (zalvolioVideoGameObject != null)
        {
            zalvolioVideoGameObject.SetActive(false);
        }

        if (UIRootGameObject != null)
        {
            UIRootGameObject.SetActive(true);
        }

        if (loadingMusicAsset != null)
        {
            FMOD_StudioSystem.instance.PlayOneShot(loadingMusicAsset.id, transform.position);
        }
    }
}
