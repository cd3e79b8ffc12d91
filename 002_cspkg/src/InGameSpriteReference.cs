using UnityEngine;

/// <summary>
/// MonoBH : UI를 구성함에 있어서 외부에서 들어오는 텍스쳐 리소스(지역 맵에서 고유하게 사용하는)들의 관리 객체
/// </summary>

public class InGameSpriteReference : MonoBehaviour {

	public Sprite WorldMap_Player_HOME;
	public Sprite WorldMap_Npcinf_HQ;
	public Sprite WorldMap_Wood_HQ;
	public Sprite WorldMap_Stone_HQ;
	public Sprite WorldMap_Metal_HQ;
	public Sprite WorldMap_NPC_HQ;
	public Sprite WorldMap_Player_HQ;

    public Sprite ingame_icon_MainLine_bg;

    public Sprite WorldMap_Npcelite_HQ;

    public Sprite WorldMap_NPC_Empty;
    
    public Sprite WorldMap_PlayerIcon_NPC;
    public Sprite WorldMap_PlayerIcon_PlayerBg;
    public Sprite WorldMap_PlayerIcon_NPCBg;
    
    public Sprite WorldMap_PopupMarker_Recommend;
    public Sprite WorldMap_PopupMarker_New;
    public Sprite WorldMap_PopupMarker_Lost;    
}
