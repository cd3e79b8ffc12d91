/*
 * Turns battle input and battle events into game commands and on-screen effects. Deployment, skill
 * and retreat requests convert positions to hundredfold integer coordinates and push commands to
 * the logical game's sync manager, rather than acting on units directly. The skill-point effects
 * spawn a flying widget that travels to the skill-point sprite and then pulse the skill-point
 * panel. The pulse tweens the panel's scale up and back to a rest scale that is captured once and
 * shared across calls.
 */
using UnityEngine;

public class MatchGUIEvents : IMatchGUIEvents, IGUISubsystem 
{
	/// <summary>
	/// Zero means the rest scale has not been captured yet; the first effect to run stores the
	/// panel's current scale here.
	/// </summary>
	private Vector3 skillPointDefaultScale = Vector3.zero;
	public void Init() 
	{

	}
	
	public void Reset()
	{
		
	}
	
	public void Shutdown() 
	{
	
	}
	
	public void DispatchEvent(GUISystemEventObject e)
	{
		
	}
	
	/// <summary>
	/// Spawns the effect from the pool at the given position, optionally turns it to the camera
	/// rotation, and sets its sorting layer to effectHigher; returns false if the prefab is missing
	/// or the spawn fails.
	/// </summary>
	public bool DisplayClickEffect(GameObject particleSystemPrefa, Vector3 targetPosition, bool useCameraRot = true)
	{
		if (!particleSystemPrefa)
		{
			return false;
		}
		Vector3 viewPos = targetPosition;
		GameObject clickEffectGo = ClientObjectPool.Instance.Spawn(particleSystemPrefa, viewPos, Quaternion.identity, 1.0f, true);
		if (clickEffectGo)
		{
			if (useCameraRot)
			{
				clickEffectGo.transform.localRotation = CameraController.cameraRot;
			}
			GameObjectUtil.SetSortingOrder(clickEffectGo.gameObject, SortingLayers.effectHigher, 0, true);
			particleSystemPrefa = null;
			clickEffectGo = null;
			return true;
		}
		return false;
	}
	
	public bool DeploymentSkill(ESkillType skillType, Vector3 targetPosition)
	{
		if(skillType == ESkillType.None)
		{
			return false;
		}
		
		// A skill command is pushed only when the skill manager allows that skill at the converted
		// position.
		HundredfoldIntPosition hfPos = WICore.UnityCoordToHundredfoldIntCoord(targetPosition);
		
		if(LogicalSkillManager.Instance.CanCastSkill(skillType, hfPos))
		{
			LogicalSkillCommand cmd = new LogicalSkillCommand(hfPos, skillType);
			LogicalWorld.Instance.Game.SyncManager.PushCommand(cmd);

			return true;
		}
		
		return false;
	}

	public bool DeploymentSoldier(int  soldierGroupId, int transporterIndex, Vector3 targetPosition)
	{
		// Negative group ids are rejected before anything is built.
		if(soldierGroupId < 0) return false;
		
		HundredfoldIntPosition hfPos = WICore.UnityCoordToHundredfoldIntCoord(targetPosition);
		
		LogicalDeploymentCommand deployCmd = new LogicalDeploymentCommand(hfPos, soldierGroupId, transporterIndex);
		// These null checks come before the push, so nothing is queued when the game or its sync
		// manager is missing.
		if (LogicalWorld.Instance.Game == null)
		{
			WICore.GeneralLog("LogicalWorld.Instance.Game is NullError");
			return false;
		}
		else if (LogicalWorld.Instance.Game.SyncManager == null)
		{
			WICore.GeneralLog("LogicalWorld.Instance.Game.SyncManager is NullError");
			return false;
		}
		LogicalWorld.Instance.Game.SyncManager.PushCommand(deployCmd);
		
		if (GameClient.Instance.ClientMusicManager != null)
		{
			GameClient.Instance.ClientMusicManager.PlayDeploySoldierClip();
		}
		else
		{
			WICore.GeneralLog("GameClient.Instance.ClientMusicManager is NullError");
			return false;
		}
		
		return true;
	}
	
	public void OnSkillPointReachDestination()
	{
		GUIBattleAttackController controller = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
		if (controller != null && controller.skillPointController != null)
		{
			GameObject panel = controller.skillPointController.SkillPointDisplayPanel;
			// The first scale read is stored as the rest scale that OnScaleUpFinished tweens back to.
			if (skillPointDefaultScale == Vector3.zero)
			{
				skillPointDefaultScale = panel.transform.localScale;
			}
			// The panel scales to 1.3 times its rest scale in 0.1 s, and the one-shot finish
			// handler tweens it back.
			TweenScale tweenScale = TweenScale.Begin(panel.gameObject, 0.1f, skillPointDefaultScale * 1.3f);
			EventDelegate.Add(tweenScale.onFinished, OnScaleUpFinished, true);
		}
	}

	void OnScaleUpFinished()
	{
		GUIBattleAttackController controller = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
		if (controller != null && controller.skillPointController != null)
		{
			GameObject panel = controller.skillPointController.SkillPointDisplayPanel;
			TweenScale.Begin(panel.gameObject, 0.1f, skillPointDefaultScale);
		}
	}

	/// <summary>
	/// Returns the panel colour to white after the red flash.
	/// </summary>
	void OnChageColorPanleFinished()
	{
		Color color = Color.white;
		GUIBattleAttackController controller = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
		if (controller != null)
        {
			GameObject panel = controller.skillPointController.SkillPointDisplayPanel;
			TweenColor.Begin(panel.gameObject, 0.1f, color);
		}
	}
	
	void OnChageColorSpirteFinished()
	{
		Color color = Color.white;
		GUIBattleAttackController controller = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
        if (controller != null)
        {
            UISprite sprite = controller.skillPointController.SkillPointSprite;
            TweenColor.Begin(sprite.gameObject, 0.1f, color);
        }
    }
	
	/// <summary>
	/// Flashes the panel and sprite red while scaling to 1.1 times rest size; three one-shot
	/// handlers restore the scale and both colours after 0.1 s.
	/// </summary>
	public void DisplayNotEnoughSkillPointEffect()
	{
		GUIBattleAttackController controller = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
		if (controller != null)
		{
			GameObject panel = controller.skillPointController.SkillPointDisplayPanel;
			UISprite sprite = controller.skillPointController.SkillPointSprite;
			
			if (skillPointDefaultScale == Vector3.zero)
			{
				skillPointDefaultScale = panel.transform.localScale;
			}
			TweenScale tweenScale = TweenScale.Begin(panel.gameObject, 0.1f, skillPointDefaultScale * 1.1f);
			Color color = Color.red;
			TweenColor tweenColorPanel = TweenColor.Begin(panel.gameObject, 0.1f, color);
			TweenColor tweenColorSprite = TweenColor.Begin(sprite.gameObject, 0.1f, color);
			EventDelegate.Add(tweenScale.onFinished, OnScaleUpFinished, true);
			EventDelegate.Add(tweenColorPanel.onFinished, OnChageColorPanleFinished, true);
			EventDelegate.Add(tweenColorSprite.onFinished, OnChageColorSpirteFinished, true);
		}
	}

	public bool DisplayAddSkillPointEffect(Vector3 ObjectPos)
	{
		if (GUIManager.Instance == null)
		{
			return false;
		}

		if(Camera.main == null || UICamera.mainCamera == null)
		{
			return false;
		}
		// The object's world position becomes a screen point and then a UI-camera world point with
		// z set to 0, so the widget starts over the object on the UI layer.
		Vector3 worldpos = Camera.main.WorldToScreenPoint(ObjectPos);
		
		Vector3 	screenpos_1 = UICamera.mainCamera.ScreenToWorldPoint(worldpos);
		screenpos_1.z = 0.0f;
		
		GameObject FlyingWidgetPrefab = AssetStore.Instance.FindAsset(100000049);
		if (FlyingWidgetPrefab != null)
		{
			GameObject target = null;
			if (target == null)
			{	
				target = ClientObjectPool.Instance.Spawn(FlyingWidgetPrefab, screenpos_1, Quaternion.identity, 1.0f, true);
				target.transform.parent = NGUITools.GetRoot(UICamera.mainCamera.gameObject).transform;
			}
			target.transform.position = screenpos_1;
			
			FlyingWidget flyingWidget =target.GetComponent<FlyingWidget> ();
			if (flyingWidget != null)
			{
				flyingWidget.SetSpritePath ( GUISpriteUtil.GetSkillPointSpriteName () );
				GUIBattleAttackController controller = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;

				if (controller != null)
				{
					// The destination is the sprite's screen position shifted by half the panel
					// size; for example, a 1280 by 720 panel shifts it by 640 and 360.
					Vector3 screenpos_2 = UICamera.mainCamera.WorldToScreenPoint(controller.skillPointController.SkillPointSprite.transform.position);	
					screenpos_2.x -= GUIFactory.GetPanelWidth () / 2;
					screenpos_2.y -= GUIFactory.GetPanelHeight () / 2;

					flyingWidget.StartFlying(screenpos_2, new Vector3(0.1f,0.1f,0.1f),1.0f, false);
					// When the widget arrives, the panel pulse runs through
					// OnSkillPointReachDestination.
					flyingWidget.OnReachDestination += OnSkillPointReachDestination;
				}
			}

		}
		// Returns true once both cameras exist, even when the prefab is not found.
		return true;
	}
	
	/// <summary>
	/// A retreat is issued as a command through the sync manager, the same way as deployments.
	/// </summary>
	public void RequireRetreat()
	{
		LogicalRetreatCommand retreatCmd = new LogicalRetreatCommand();
		LogicalWorld.Instance.Game.SyncManager.PushCommand(retreatCmd);
	}

	public void  TriggerPreSkillEffect(bool bTrigger, LogicalUnit inOwner)
 	{
		GUIBattleAttackController controller = GUIManager.Instance.GUIBattleController as GUIBattleAttackController;
		if (controller != null)
		{
			// The skill screen effect is spawned once and cached on the controller; later calls
			// only trigger it.
			if(null == controller.skillScreenEffect)   
			{
				GameObject skillScreenEffectGo = AssetStore.Instance.FindAsset(110006121);	
				if (skillScreenEffectGo != null)
				{
					GameObject clientSkillScreenEffect = ClientObjectPool.Instance.Spawn(skillScreenEffectGo, Vector3.zero, Quaternion.identity,1.0f, false);
					controller.skillScreenEffect = clientSkillScreenEffect.GetComponentInChildren<SkillScreenEffect>();
					clientSkillScreenEffect.name = "SkillScreenEffect";
				}
			}
			
			if(controller.skillScreenEffect != null)
			{
				controller.skillScreenEffect.Trigger(bTrigger, inOwner);
			}
		}
	}
}
