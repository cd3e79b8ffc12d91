/*
 * Models a tree obstacle that reacts to bombs, wind and touch, and checks its collision footprint
 * against nearby units. OnBombExplode fills shakeInfo with an explode shake and then raises the
 * shake and leaf effects. The shake direction comes from comparing the diagonal projections of
 * bomb and tree, and its strength comes from their distance. DetectCollision turns the footprint
 * flags into sample points and asks each nearby building, then each nearby soldier, whether a
 * point falls in its collision region. Two lists kept as fields are cleared and refilled on every
 * call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using msg;

public class LogicalTree : LogicalObstacle
{
    public delegate void EventTranslucentEffectHandler(int ms);
    public event EventTranslucentEffectHandler EventTranslucentEffect;

    public enum ETreeShakeLevel
    {
		ETSL_None,		  //无抖动
        ETSL_Weak,        //轻微抖动
        ETSL_Normal,      //正常抖动
        ETSL_Strong,      //剧烈抖动
    }
    public enum ETreeShakeDirection
    {
        ETSD_None,      //无方向
        ETSD_Down,      //向下
        ETSD_Left,      //向左
        ETSD_Right,     //向右
    }
    public enum ETreeShakeType
    {
        ETST_None,      //无抖动 可以用于野外遭遇战停留的树木。
        ETST_Random,    //随机抖动，可用于树木周围有人走动引发的抖动。
        ETST_Wind,      //树叶抖动，可用于玩家触碰到草丛或大风引发的抖动
        ETST_Explode    //爆炸引发的树木抖动
    }
    /// <summary>
    /// A zero-initialised value of this struct means no shake, because each enum's first member,
    /// value 0, is its None entry.
    /// </summary>
    public struct TreeShakeInfo
    {
        public ETreeShakeType curShakeType;
        public ETreeShakeDirection curShakeDir;
        public ETreeShakeLevel curShakeLvl;
        
		private TreeShakeInfo(ETreeShakeType shakeType,ETreeShakeDirection shakeDir,ETreeShakeLevel shakeLvl)
		{
			curShakeType = shakeType;
			curShakeDir = shakeDir;
			curShakeLvl = shakeLvl;
		}

		public void Reset()
		{
			curShakeType = ETreeShakeType.ETST_None;
			curShakeDir = ETreeShakeDirection.ETSD_None;
			curShakeLvl = ETreeShakeLevel.ETSL_None;
		}
    }

    /// <summary>
    /// Distance thresholds in hundredfold units for the shake level; NORMAL_SHAKE_LENGTH also
    /// serves as the crown offset.
    /// </summary>
    public const int STRONG_SHAKE_LENGTH = 150;
    public const int NORMAL_SHAKE_LENGTH = 300;
    public const int WEAK_SHAKE_LENGTH = 500;
    public const int TREE_CROWN_AREA_RADIUS = 150;
    protected const int treeIdleLeavesFlyInterval = 500;

    public TreeShakeInfo shakeInfo = new TreeShakeInfo();
    protected int curIdleFrameCount = 0;

    private List<LogicalUnit> buildingList = new List<LogicalUnit>();
    private List<LogicalUnit> soldierList = new List<LogicalUnit>();
    
    public LogicalTree(EUnitTypeID inTypeID) : base(inTypeID)
    {
        SetActorStatus(EActorStatus.Active);
        shakeInfo = new TreeShakeInfo();
    }

    #region Fetch HundredfoldPosition

	public void OnBombExplode(HundredfoldIntPosition bombPos)
	{
		shakeInfo.Reset();
		shakeInfo.curShakeType = ETreeShakeType.ETST_Explode;
		shakeInfo.curShakeDir = GetBombExplodeCausedShakeDir(bombPos);
		shakeInfo.curShakeLvl = GetShakeLevelByDistance(bombPos);
		// Shake and leaf effects are raised even when the distance yields ETSL_None.
		OnShakeTree(this);
		OnPlayLeavesFlyEffect(this);
	}

	public void OnWindBlow(TreeShakeInfo info)
	{
		// TreeShakeInfo is a struct, so this copies the caller's values; unlike a bomb, wind
		// raises no leaf effect.
		shakeInfo = info;
		OnShakeTree(this);
		
	}

	public void OnPlayerTouch()
	{
		OnPlayerTouchTree();
	}

	//-----------------------------------------------------------------------------------------
	protected float GetHorizonProjectionByPostion(HundredfoldIntPosition pos)
	{
		// For positive coordinates, every branch works out to (R - S) times cos 45 degrees, a
		// projection onto the diagonal where R == S maps to zero. Example: R 300, S 100 gives
		// atan(1/3) = 18.43, plus 45 = 63.43 degrees, and 316.23 x 0.4472 = 141.4, which equals
		// 200 x 0.7071.
		float projection = 0f;
		if(pos.R == pos.S)
		{
            return projection;
		}
		else if(pos.R > 0 && pos.S == 0)
		{
			projection = (float)(pos.R * LogicalMath.CosDegInDouble(45));
		}
		else if (pos.S > 0 && pos.R == 0)
		{
			projection = (float)(pos.S * LogicalMath.CosDegInDouble(45));
			projection *= -1;
		}
		else if(pos.R > pos.S)
		{
			double ratio = ((double)pos.S / pos.R);
			double offsetAngle = LogicalMath.AtanDegInDouble(ratio);
			double projectionAngle = offsetAngle + 45;
			double lenghtOffset = Math.Sqrt(pos.S*pos.S+pos.R*pos.R);
			projection = (float) (lenghtOffset * LogicalMath.CosDegInDouble(projectionAngle));
		}
		else
		{
			double ratio = ((double)pos.R / pos.S);
			double offsetAngle = LogicalMath.AtanDegInDouble(ratio);
			double projectionAngle = offsetAngle + 45;
			double lenghtOffset = Math.Sqrt(pos.S * pos.S + pos.R * pos.R);
			projection = (float) (lenghtOffset * LogicalMath.CosDegInDouble(projectionAngle));
			projection *= -1;
		}
		return projection;
	}

	protected ETreeShakeDirection GetBombExplodeCausedShakeDir(HundredfoldIntPosition bombPos)
	{
		HundredfoldIntPosition curPos = GetHundredfoldCenterPosition();
		float curProjection = GetHorizonProjectionByPostion(curPos);
		float bombProjection = GetHorizonProjectionByPostion(bombPos);
		// A bomb whose projection is below the tree centre's shakes the tree right; an equal or
		// greater projection shakes it left. A tree at R == S projects to 0, so a bomb at (100,
		// 300), projecting to about -141, yields ETSD_Right.
		if (bombProjection < curProjection)
		{
			return ETreeShakeDirection.ETSD_Right;
		}
		else
		{
			return ETreeShakeDirection.ETSD_Left;
		}
	}

	public bool IsInTreeCrownArea(HundredfoldIntPosition pos)
	{
		if((GetTreeCrownCenterPosition() - pos).Get2dLengthInInt32() < TREE_CROWN_AREA_RADIUS)
		{
			return true;
		}
		return false;
	}

	public HundredfoldIntPosition GetTreeCrownCenterPosition()
	{
		HundredfoldIntPosition pos = GetHundredfoldCenterPosition();
		// The crown centre sits NORMAL_SHAKE_LENGTH back along both R and S from the tree's
		// centre.
		pos.R = pos.R - NORMAL_SHAKE_LENGTH ;
		pos.S = pos.S - NORMAL_SHAKE_LENGTH;
		return pos;
	}

	protected ETreeShakeLevel GetShakeLevelByDistance(HundredfoldIntPosition bombPos)
	{
		HundredfoldIntPosition pos = GetHundredfoldCenterPosition();
		HundredfoldIntPosition gap = pos - bombPos;
		int shakeLength = gap.Get2dLengthInInt32();
		// Strict bands: under 150 is strong, under 300 normal, under 500 weak; a distance of 299
		// is normal, and 500 gives ETSL_None.
		if (shakeLength < STRONG_SHAKE_LENGTH)
		{
			return ETreeShakeLevel.ETSL_Strong;
		}
		else if(shakeLength < NORMAL_SHAKE_LENGTH)
		{
			return ETreeShakeLevel.ETSL_Normal;
		}
		else if(shakeLength < WEAK_SHAKE_LENGTH)
		{
			return ETreeShakeLevel.ETSL_Weak;
		}
		else
		{
			return ETreeShakeLevel.ETSL_None;
		}
	}
    #endregion

	public bool DetectCollision()
	{
		if (Collision2DData != null)
		{
			// Converts to the doubled grid to subtract the footprint offset, converts back, then
			// moves 50 back on R and S to get the footprint's origin corner.
			LogicalCore.DoubledGridPosition doubledGridPos = LogicalCore.ConvertHundredfoldIntegerCoordinatesToDoubledGrid(this.Location);
			HundredfoldIntPosition treePos = LogicalCore.ConvertDoubledGridToHundredfoldIntegerCoordinates(new LogicalCore.DoubledGridPosition() { P = (doubledGridPos.P - this.Collision2DData.OffsetX), Q = (doubledGridPos.Q - this.Collision2DData.OffsetY) });
			treePos.R = treePos.R - 50;
			treePos.S = treePos.S - 50;

			HundredfoldIntPosition gridCenterPos = new HundredfoldIntPosition() { R = treePos.R + this.Collision2DData.Width * 50 / 2, S = treePos.S +  this.Collision2DData.Height * 50 / 2 };
			int maxWidthAndHeight = this.Collision2DData.Width > this.Collision2DData.Height ? this.Collision2DData.Width : this.Collision2DData.Height;
			// The search radius covers the larger side plus one cell each way: a 2 by 3 footprint
			// gives (3 + 2) x 50 / 2 = 125.
			int radius = (maxWidthAndHeight + 2)*50 / 2;

			buildingList.Clear();
			LogicalGridCell.Instance.GetBuildingInRadius(gridCenterPos, radius, ref buildingList);
			if (buildingList != null && buildingList.Count > 0)
			{
				for (int i = 0; i < buildingList.Count; i++)
				{
					LogicalUnit unit = buildingList[i];
					// Skips the tree itself, so that it never collides with its own region.
					if (unit != this)
					{

						for (int k = 0; k < this.Collision2DData.Flags.Length; k++)
						{
							if (this.Collision2DData.Flags[k])
							{
								// Flags are read row by row with Width columns: with Width 2, k =
								// 4 is column 0, row 2, and is sampled at the origin plus (50,
								// 150).
								int x = k % this.Collision2DData.Width;
								int y = k / this.Collision2DData.Width;

								HundredfoldIntPosition pos = new HundredfoldIntPosition() { R = treePos.R + 50 + x * 50, S = treePos.S + 50 + y * 50 };
								bool isClicked = unit.IsClickedInCollisionRegion(pos);

								if (isClicked)
								{
									// Returns on the first flagged point that lies inside any
									// unit's region; buildings are checked before soldiers.
									return true;
								}
							}
						}

					}
				}
			}


			soldierList.Clear();
			LogicalGridCell.Instance.GetSoldierInRadius(gridCenterPos, radius, ref soldierList);
            if (soldierList != null && soldierList.Count > 0)
            {
                for (int i = 0; i < soldierList.Count; i++)
                {
                    LogicalUnit unit = soldierList[i];
					if (unit != this)
					{

						for (int k = 0; k < this.Collision2DData.Flags.Length; k++)
						{
							if (this.Collision2DData.Flags[k])
							{
								int x = k % this.Collision2DData.Width;
								int y = k / this.Collision2DData.Width;

								HundredfoldIntPosition pos = new HundredfoldIntPosition() { R = treePos.R + 50 + x * 50, S = treePos.S + 50 + y * 50 };
								bool isClicked = unit.IsClickedInCollisionRegion(pos);

								if (isClicked)
								{
									return true;
								}
							}
						}
					}
                }
            }
		}
		// This is also the result when Collision2DData is null.
		return false;
	}

    public void FireTranslucentEffect(int ms)
    {
        if (EventTranslucentEffect != null)
        {
            EventTranslucentEffect(ms);
        }
    }
}
