/*
 * Plays shared UI sounds for the world map, button clicks and island touches, and does nothing
 * while the client music manager is null.
 */
using UnityEngine;

public class WorldMapGUIUtil
{
    public static void PlayCommonButtonClickedSound()
    {
        if (GameClient.Instance.ClientMusicManager != null)
        {
            GameObjectUtil.PlayUISound(GameClient.Instance.ClientMusicManager.commonButtonClickClipAsset);
        }
    }

    public static void PlayTouchIslandSound()
    {
        if (GameClient.Instance.ClientMusicManager != null)
        {
            GameObjectUtil.PlayUISound(GameClient.Instance.ClientMusicManager.unitSelectedAsset);
        }
    }
}
