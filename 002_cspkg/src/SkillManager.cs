/*
 * Bridges skill events from the logical skill manager to the match GUI. Awake subscribes two
 * handlers and OnDestroy removes them, so the singleton does not keep calling a destroyed
 * component. Both handlers do nothing while the GUI manager or its match events are absent.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour 
{
	public GameObject projectilePrefab;
	public GameObject flarePrefab;
	public GameObject artilleryPrefab;
	public GameObject smokePrefab;

    public FMODAsset fireSoundAsset;

    void Awake()
	{
        LogicalSkillManager.Instance.OnAddSkillPoint += new LogicalSkillManager.AddSkillPointHandler(OnAddSkillPoint);
        LogicalSkillManager.Instance.EventPreSkill += new LogicalSkillManager.PreSkillHandler(EventPreSkill);
    }
	
    void OnDestroy()
    {
        LogicalSkillManager.Instance.OnAddSkillPoint -= new LogicalSkillManager.AddSkillPointHandler(OnAddSkillPoint);
        LogicalSkillManager.Instance.EventPreSkill -= new LogicalSkillManager.PreSkillHandler(EventPreSkill);
	}

    void PlayFireSound()
    {
        if (fireSoundAsset.id != null)
        {
            FMOD_StudioSystem.instance.PlayOneShot(fireSoundAsset.id, transform.position);
        }
    }

    void OnAddSkillPoint(HundredfoldIntPosition inEffectPos)
    {
        if (GUIManager.Instance != null && GUIManager.Instance.matchGUIEvents != null)
        {
            // The effect position arrives in hundredfold integer coordinates and is converted to
            // Unity world space first.
            Vector3 v = WICore.HundredfoldIntCoordToUnityCoord(inEffectPos);
            GUIManager.Instance.matchGUIEvents.DisplayAddSkillPointEffect(v);
        }
    }

    void EventPreSkill(bool bTrigger, LogicalUnit inOwner)
    {
        if (GUIManager.Instance != null && GUIManager.Instance.matchGUIEvents != null)
        {
            GUIManager.Instance.matchGUIEvents.TriggerPreSkillEffect(bTrigger, inOwner);

            // Only an actual trigger plays the hero skill sound and refreshes the soldier group
            // display; the false case just forwards to the GUI effect.
            if (bTrigger)
            {
                GameClient.Instance.ClientMusicManager.PlayHeroSkillSound();
                GUIManager.Instance.NotifyInfoChanged(GUISystemEventType.UpdateSoldierGroup);
            }
        }
    }
}
