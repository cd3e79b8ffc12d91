/*
 * Shows a hero unit's star rank and level on its bar. Start finds the logical unit, and each frame
 * Update chooses where the numbers come from by game mode. In Operate mode they come from the
 * player's own hero data. In Scout and Attack modes, team-0 heroes use the defender list and other
 * heroes use the player's data. ShowHeroStarAndLevel then writes the chosen values to the star
 * sprite and the level text. In other modes the values from earlier frames are kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroLevelStar : MonoBehaviour {

    private Unit _unitScript;
    private LogicalUnit _logicalUnit;

    public Sprite[] starSprites;
    public SpriteRenderer starRenderer;

    public GameObject heroLevelGameObject;
    public TextMesh levelText;
    public SpriteRenderer levelTextBackGround;

    /// <summary>
    /// Zero means no star has been chosen yet, and nothing is drawn.
    /// </summary>
    private int showHeroStar = 0;
    private int showHeroLevel = 0;

	void Start ()
	{
        if (AnimationEventHandler.isSimulatingForArtist)
            return;

        _unitScript = this.transform.root.GetComponentInChildren<Unit>();
        if (_unitScript != null)
        {
            _logicalUnit = _unitScript.logicalUnit;
        }
	}

    void Update() {

        if (_logicalUnit != null)
        {
            //实例地图
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate)
            {
                SetMyHeroInfo();
            }
            //挑战存档地图，如果是主形象，设置成满星、等级，如果是防守方英雄，设置守方英雄的星级和等级
            else if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout||
                LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack)
            {
                if (_logicalUnit.GetTeamNum() == 0)
                {
                    SetDefenderHeroInfo();
                }
                else
                {
                    SetMyHeroInfo();
                }
            }
            
            ShowHeroStarAndLevel();
        }
    }

    /// <summary>
    /// 根据显示的英雄星级和等级，设置其血条上的等级和星级显示
    /// </summary>
    private void ShowHeroStarAndLevel()
    {
        // Star N uses starSprites[N - 1], so star 3 reads index 2, and the array must have at
        // least that many entries.
        if (showHeroStar < 1)
            return ;

        //设置星级显示
        if (starSprites != null)
        {
            Sprite sprite = starSprites[showHeroStar - 1];
            if (sprite != null)
            {
                starRenderer.sprite = sprite;
            }
        }
        //设置等级
        if (levelText != null)
        {
            levelText.text = showHeroLevel.ToString();
        }
    }

    /// <summary>
    /// 在实例地图中，或者挑战存档中的非防守英雄，设置星星和等级显示
    /// </summary>
    private void SetMyHeroInfo()
    {
        // If the hero has no info, the values from earlier frames are kept.
        HeroInfo heroInfo = DataManager.Instance.GetHeroInfoByID(_logicalUnit.data);
        if (heroInfo != null)
        {
            showHeroStar = heroInfo.StarLevel;
            showHeroLevel = heroInfo.Level;
        }

        if (starRenderer != null)
        {
            starRenderer.gameObject.SetActive(true);
        }

        if (heroLevelGameObject != null && levelTextBackGround != null)
        {
            // Places the level box to the left of the star, offset by the sum of their
            // half-widths. For example, star extent 0.4 and background extent 0.3 give x = -0.7.
            heroLevelGameObject.transform.localPosition = new Vector3(
                -starRenderer.bounds.extents.x - levelTextBackGround.bounds.extents.x, 0, 0);
        }
    }

    /// <summary>
    /// 挑战存档中设定英雄为防守英雄或者主形象，设置星星和等级显示
    /// </summary>
    private void SetDefenderHeroInfo()
    {
        if (LogicalWorld.Instance.Game.GameInfo != null &&
            LogicalWorld.Instance.Game.GameInfo.DefenderHeroes != null)
        {
            List<LogicalDefenderHeroInfo> heroDefenderInfoList = LogicalWorld.Instance.Game.GameInfo.DefenderHeroes;
            // Takes the first defender entry whose data ID matches this unit. With no match, the
            // earlier values stay.
            LogicalDefenderHeroInfo logicalDefenderHeroInfo = heroDefenderInfoList.Find((hero) =>
            {
                return hero.dataID == _logicalUnit.data;
            });
            if (logicalDefenderHeroInfo != null)
            {
                // Defender heroes always show 3 stars, and only their level comes from the entry.
                showHeroStar = 3;
                showHeroLevel = logicalDefenderHeroInfo.level;
            }
        }
    }
}
