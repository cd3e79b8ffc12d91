using UnityEngine;

/// <summary>
/// Button that shows the region name of the next main level and pans the camera to it.
/// </summary>
public class CoordinatesButton : MonoBehaviour 
{
	private const float JumpToCorrdinatePositionDuration = 0.5f;	
	public UIButton ClickButton;
	public UILabel TextLabel;
	
	// Use this for initialization
	void Start () 
	{
		// The handler is added with oneShot false, so it stays for every click. ClickButton and
		// TextLabel are not null-checked.
		EventDelegate.Add(ClickButton.onClick,JumpToCoordinatePosition,false);
		
		Reload();
	}
	
	public void Reload()
	{
		base.gameObject.SetActive(true);
		
		WorldMapObject targetLevel = LogicalWorld.Instance.TheWorldMap.GetNextMainPassLevelWorldMapObject();
		
		if(targetLevel != null)
		{
			string textOnCoordinatesButton = targetLevel.regionName; 
			TextLabel.text = textOnCoordinatesButton;
		}
		else
		{
			// With no next level, the button is hidden from radar level 20 upward and left blank
			// below it.
			if( DataManager.Instance.GetRadarLevel() >= 20 )
			{
				base.gameObject.SetActive(false);
			}
			else
			{
				TextLabel.text = string.Empty;
			}
		}
	}
	
	public void JumpToCoordinatePosition()
	{
		WorldMapObject targetLevel = LogicalWorld.Instance.TheWorldMap.GetNextMainPassLevelWorldMapObject();
		
		Vector3 destScreenPosition = Vector3.zero; 
		
		if(targetLevel != null)
		{
			//*** jump to the global portion of the primary main level from all the main levels that the player is currently qualified to challenge ***//
			destScreenPosition = Camera.main.WorldToScreenPoint(WICore.HundredfoldIntCoordToUnityCoord(targetLevel.location ));
		}
		else
		{
			//*** show a popup notification telling the user there are no more main level that a player is qualified for. ***//
			string localContent = L10NUtil.GetText("TID_TUTORIALS_RADER");
			Vector3 screenPosition = UICamera.mainCamera.WorldToScreenPoint( base.gameObject.transform.position );
			GUIManager.Instance.GUICommonController.ShowPopupTextTooltip(localContent, screenPosition, UIWidget.Pivot.Center, 200, null);
		}

		// Vector3.zero means no target, so nothing pans. A target that projects exactly to the
		// screen origin would also be skipped.
		if(destScreenPosition != Vector3.zero)
		{
			//******  move camera to destination ******//
			CameraController currentCameraController = GUIManager.Instance.GetCurrentCameraController();
			if(currentCameraController != null)
			{
                // 就定在屏幕中央吧
				Vector3 finalPosition = destScreenPosition;
                // Moves the target screen point to the screen centre over 0.5 seconds.
                currentCameraController.FocusOnScreenPosition(currentCameraController.ScreenCenter, finalPosition, JumpToCorrdinatePositionDuration, null);
			}
			
			// Only reached when targetLevel was found, so mapID is read safely here.
			GUIManager.Instance.WorldMapSceneGUILoader.worldMapBuildingButtonController.NotifyWorldMapBuildingButtonStateChanged(targetLevel.mapID, true, JumpToCorrdinatePositionDuration);
		}
	}
}
