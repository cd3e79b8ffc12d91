/*
 * A Unit that adds itself to UnitManager.obstacleList on Initialize, only if it has a logical
 * unit, and removes itself in Destory.
 */
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : Unit
{
	public override void Initialize(byte teamNum)
	{
		base.Initialize(teamNum);
		if (this.logicalUnit != null)
		{
			UnitManager.obstacleList.Add(this);
		}
	}

	public override void Destory()
	{
		base.Destory();
		UnitManager.obstacleList.Remove(this);
	}
}
