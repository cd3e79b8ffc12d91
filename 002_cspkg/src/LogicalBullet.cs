/*
 * Straight-line bullet actor that moves a fixed distance each frame toward a moving unit or a
 * fixed point, damages what it hits and then destroys itself. Callers set spawnPos, targetPos,
 * Speed, TargetUnit and IsStrafe, then call Init, which computes the per-frame step and the frame
 * by which a fixed-point flight must end. Tick advances Location, decides whether the bullet has
 * arrived and runs collision checks. OnCollide applies the damage. CalcAttenuation lets a piercing
 * bullet pass through several targets with shrinking damage.
 */
using System;
using System.IO;
using msg;

public class LogicalBullet : LogicalActor, ILogicalVerifiable
{
	private LogicalUnit owner;
	private LogicalUnit targetUnit;
	public HundredfoldIntPosition spawnPos;
	public HundredfoldIntPosition targetPos;
	private int damage;
	protected int LifeTime;
	private bool isStrafe;
	/// <summary>
	/// Further hits a piercing bullet may still make. While above zero, OnCollide does not destroy
	/// the bullet, and Tick keeps testing collisions on every frame instead of only on arrival.
	/// </summary>
	private int damageAttenuatedCount;
	/// <summary>
	/// Half-width, in hundredfold units, of the square around Location that IsInCollisionBox uses
	/// for non-building units.
	/// </summary>
	protected int damageRadius = 20;
	protected ESkillType skillType;
	/// <summary>
	/// Actor hit most recently while piercing. Tick's scans skip it as long as hits remain, so the
	/// same actor cannot be hit twice in a row.
	/// </summary>
	protected LogicalActor lastDamagedActor;
	//Hit Target
	public delegate void HitTargetHandler(HundredfoldIntPosition targetPos);
	//Hit Ground,specified for Grenade Logic
	public delegate void HitGroundHandler();

	public event HitTargetHandler EventHitTarget;
	public event HitGroundHandler EventHitGround;

    // 这些属性客户端还可能有修改行为
    private float speed = 10f;		

	public LogicalBullet()
	{
		isStrafe = false;
		damageAttenuatedCount = 0;
		lastDamagedActor = null;
		skillType = ESkillType.None;
		SetActorStatus(EActorStatus.Active);
	}

	/// <summary>
	/// Must match the bytes GetFullVerificationData writes: the base size plus eight ints.
	/// </summary>
	public override int GetFullVerificationDataSize ()
	{
		int dataSize = 0;
		dataSize += base.GetFullVerificationDataSize ();
		dataSize += sizeof(int);	// Owner ActorId
		dataSize += sizeof(int);	// TargetUnit ActorId
		dataSize += sizeof(int);	// spawnPos R 
		dataSize += sizeof(int);	// spawnPos S 
		dataSize += sizeof(int);	// spawnPos T 
		dataSize += sizeof(int);	// targetPos R 
		dataSize += sizeof(int);	// targetPos S 
		dataSize += sizeof(int);	// targetPos T
		return dataSize;
	}

	public override void GetFullVerificationData (ref MemoryStream memoryStreamForVerificationData)
	{
		base.GetFullVerificationData (ref memoryStreamForVerificationData);
		memoryStreamForVerificationData.Write (BitConverter.GetBytes (Owner.ActorId), 0, sizeof(int));
		// A missing target is written as -1, so the byte layout stays the same size either way.
		memoryStreamForVerificationData.Write (BitConverter.GetBytes (TargetUnit == null ? -1 : TargetUnit.ActorId), 0, sizeof(int));
		memoryStreamForVerificationData.Write (BitConverter.GetBytes (spawnPos.R), 0, sizeof(int));
		memoryStreamForVerificationData.Write (BitConverter.GetBytes (spawnPos.S), 0, sizeof(int));
		memoryStreamForVerificationData.Write (BitConverter.GetBytes (spawnPos.T), 0, sizeof(int));
		memoryStreamForVerificationData.Write (BitConverter.GetBytes (targetPos.R), 0, sizeof(int));	
		memoryStreamForVerificationData.Write (BitConverter.GetBytes (targetPos.S), 0, sizeof(int));
		memoryStreamForVerificationData.Write (BitConverter.GetBytes (targetPos.T), 0, sizeof(int));
	}

	public override void GetProtoBufVerificationData (ref LogicalActorDetail actorDetail)
	{
		base.GetProtoBufVerificationData (ref actorDetail);
		// Only the target position goes into the protobuf detail; owner, target unit and spawn
		// position appear only in the binary form.
		actorDetail.target_pos = new msg.HundredfoldIntPosition();
		actorDetail.target_pos.r = targetPos.R;
		actorDetail.target_pos.s = targetPos.S;
		actorDetail.target_pos.t = targetPos.T;
	}
	
	public LogicalUnit Owner {
		get {
			return owner;
		}
		set {
			owner = value;
		}
	}
	
	public LogicalUnit TargetUnit {
		get {
			return targetUnit;
		}
		set {
			targetUnit = value;
		}
	}
	
	public int DamageRadius 
	{
		set
		{
			damageRadius = value;
		}
	}
	
	public float Speed {
		get{
			return speed;
		}
		set{
			speed = value;	
		}
	}
	
	public int Damage {
		get {
			return damage;
		}
		set {
			damage = value;
		}
	}
	
	public bool IsStrafe {
		get {
			return isStrafe;
		}
		set {
			isStrafe = value;
		}
	}
	
	
	public int DamageAttenuatedCount {
		get {
			return damageAttenuatedCount;
		}
		set {
			damageAttenuatedCount = value;
		}
	}
	
	public ESkillType SkillType {
		get {
			return skillType;
		}
		set {
			skillType = value;
		}
	}

	public override string ToString ()
	{
		return string.Format ("[LogicalBullet: ActorId={0}, ActorStatus={1}, Location={2}, OwnerId={3}, TargetUnitId={4}, SpawnPos={5}, TargetPos={6}]", ActorId, GetActorStatus (), Location, Owner == null ? -1 : Owner.ActorId, TargetUnit == null ? -1 : TargetUnit.ActorId, spawnPos, targetPos);
	}
	/// <summary>
	/// True when the bullet homes on a non-building unit. Tick then re-reads that unit's Location
	/// every frame and explodes on reaching it, ignoring LifeTime.
	/// </summary>
	private bool followTarget;

	public virtual void Init()
	{
		followTarget = false;
		Location = spawnPos;
		// Turns speed into hundredfold units per frame at 30 frames a second. For example, the
		// default speed 10 gives 100 * 10 / 30 ≈ 33.3 units per frame.
		moveDistPerFrame = 100.0 * speed / 30.0;
		if (IsStrafe) ///子弹只能抛出后射击，无法根据目标改变方向
		{
			// Flight time in seconds is the distance divided by the speed in hundredfold units.
			// For example, 1000 units at speed 10 takes 1 s, so LifeTime becomes the current frame
			// plus the frame count for 1000 ms.
			double distanceInTime = LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(targetPos, spawnPos) / (double)(speed * 100);

			LifeTime = LogicalWorld.Instance.FrameCount + LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount((int)(distanceInTime * 1000));  
		}
		else ///子弹可以跟踪目标
		{
			// For a building, the aim point is where the straight line from the bullet toward the
			// building centre enters its footprint, shrunk by 0.85, rather than the centre itself.
			if (targetUnit is LogicalBuilding)
			{
				int moveR=targetUnit.Location.S - Location.S;
				int moveC=targetUnit.Location.R - Location.R;

				int dR = targetUnit.Location.R + (int)(targetUnit.width * 0.85f * 100.0f/2);//0.85 is the scale on the map rect
				int dL = targetUnit.Location.R - (int)(targetUnit.width  * 0.85f * 100.0f/2);
				int dT = targetUnit.Location.S - (int)(targetUnit.height  * 0.85f * 100.0f/2);
				int dB = targetUnit.Location.S + (int)(targetUnit.height  * 0.85f * 100.0f/2);
				float k1=0.0f;
				float k2;
				if (moveR != 0)
				{
					k2 = (float)(dB - Location.S)/ (float)moveR;
					// k1 keeps the largest edge-crossing fraction strictly between 0 and 1, which
					// is the entry point when the bullet starts outside. For example, a bullet at
					// R 0 aiming at a width-4 building centred at R 1000 gets a left edge at 830,
					// so k = 0.83 and targetPos.R becomes 830. If no crossing qualifies, k1 stays
					// 0 and the aim point is the bullet's own Location.
					k1 = ((k1 < k2 && (k2) < 1.0f && (k2) > 0.0f) ? k2 : k1);
					k2 = (float)(dT - Location.S) / (float)moveR;
					k1 = ((k1 < k2 && (k2) < 1.0f && (k2) > 0.0f) ? k2 : k1);
				}
				if (moveC != 0)
				{
					k2 = (float)(dR - Location.R) / (float)moveC;
					k1 = ((k1 < k2 && (k2) < 1.0f && (k2) > 0.0f) ? k2 : k1);
					k2 = (float)(dL - Location.R) / (float)moveC;
					k1 = ((k1 < k2 && (k2) < 1.0f && (k2) > 0.0f) ? k2 : k1);
				}
				targetPos.S = Location.S + (int)(k1 * moveR); 
				targetPos.R = Location.R + (int)(k1 * (moveC));
			}
			else 
			{
				followTarget = true;
				// This snapshot of the unit's position is used only for the LifeTime estimate
				// below; while following, Tick reads the unit's live Location instead.
				targetPos = targetUnit.Location; 
			}

			// LifeTime is also set for non-strafe shots, but Tick only consults it when
			// followTarget is false, which means strafe and building shots.
			double distanceInTime = LogicalCore.Get2dEuclideanDistanceInEuclideanRouteInHundredfoldIntegerCoordinates(targetPos, spawnPos) / (double)(speed * 100);
			LifeTime = LogicalWorld.Instance.FrameCount + LogicalWorld.Instance.Game.TimeInMillisecondToFrameCount((int)(distanceInTime * 1000));  
		}
	}
	
	
	private double moveDistPerFrame;

	public override void Tick ()
	{
		WIProfiler.BeginSample("LogicalBullet Tick");

		HundredfoldIntPosition dt;
		bool canExplode = false;
		if (followTarget )
		{	
			dt = targetUnit.Location;
		}
		else
		{
			dt = targetPos;
		}
		// Each coordinate moves by its share of the remaining gap, scaled by step / distance. For
		// example, a 100-unit gap with a 33.3 step moves each axis a third of the way. A zero
		// distance is skipped to avoid dividing by zero.
		int distance=(Location - dt).Get2dLengthInInt32();
		if (distance>0)
		{
			Location	= new HundredfoldIntPosition(Location.R + (int)((dt.R-Location.R) * ((moveDistPerFrame) / distance)),
								 Location.S + (int)((dt.S-Location.S) * ((moveDistPerFrame) / distance)),
								 Location.T + (int)((dt.T-Location.T) * ((moveDistPerFrame) / distance)));
		}

		// Shots that do not follow a unit snap to the destination once the frame count reaches
		// LifeTime.
		if (!followTarget && LogicalWorld.Instance.FrameCount >=LifeTime)   //strafe
		{
			canExplode=true;
			Location = dt;
		}
		// A following shot snaps onto the unit once it is within one step, so it cannot overshoot
		// and oscillate around it.
		if (followTarget && distance<=moveDistPerFrame)   
		{
			canExplode=true;    //follow target
			Location =dt;
		}
		OnLocationChanged();

		WIProfiler.BeginSample("bullet collide test");
		bool collide=false;
		bool attenuation=false;

		// Collisions are tested only on arrival, or on every frame while piercing hits remain.
		// With a target unit set, only that unit is tried, and only on arrival.
		if (canExplode || damageAttenuatedCount > 0)
		{
			if (targetUnit != null)
			{
				if (canExplode && targetUnit.IsValidTarget() && OnCollide(targetUnit))
				{
					collide = true;
					// Here attenuation is set without decrementing the count, so a piercing bullet
					// that hits its own target unit is destroyed below after one hit.
					attenuation = damageAttenuatedCount > 0;
				}		
			}
			else
			{
				// Without a target unit, soldiers are scanned first and then buildings, and the
				// first successful hit stops the search.
				for(int i = 0; i<LogicalWorld.Instance.Game.SoldierList.Count;i++)
				{
					LogicalSoldier soldier=LogicalWorld.Instance.Game.SoldierList[i];
					if (!soldier.IsValidTarget())
						continue;
					if (IsInCollisionBox(soldier))
					{
						if (damageAttenuatedCount > 0 && soldier == lastDamagedActor)
							continue;
						if (OnCollide(soldier))
						{
							attenuation = CalcAttenuation(soldier);
							collide=true;
							break;
						}
					}
				}
				if (!collide)
				foreach(LogicalBuilding building in LogicalWorld.Instance.Game.BuildingList)
				{
					if (!building.IsValidTarget())
						continue;
					if (IsInCollisionBox(building))
					{
						if (damageAttenuatedCount > 0 && building == lastDamagedActor)
							continue;
						if (OnCollide(building))
						{
							attenuation = CalcAttenuation(building);
							collide=true;
							break;
						}
					}
				}
			}
		}
		WIProfiler.EndSample();
		// The bullet is removed when its target becomes invalid, when a strafe shot's lifetime
		// ends, or when a pierce used up its last hit. EventHitGround fires only for a strafe shot
		// that hit nothing on this frame.
		if ((targetUnit != null && !targetUnit.IsValidTarget())||(isStrafe && LogicalWorld.Instance.FrameCount >= LifeTime) || (attenuation))
		{
			if (!collide && isStrafe)
			{
				if (EventHitGround!=null)
					EventHitGround();
			}
			LogicalWorld.Instance.DestroyActor(this);
		}
		WIProfiler.EndSample();
	}
	
	/// <summary>
	/// A building counts when the bullet's Location lies inside its footprint, with x, y, width and
	/// height scaled by 100; the lower edges are inclusive and the upper edges exclusive. Any other
	/// unit counts when its Location lies in a square of half-side damageRadius around the bullet.
	/// For example, with radius 20, an offset of (15, 20) hits and (21, 0) misses.
	/// </summary>
	protected bool IsInCollisionBox(LogicalUnit other)
	{
		LogicalBuilding b =other as LogicalBuilding;
		if (b != null)
		{
			int x = b.x * 100;
			int y = b.y * 100;
			int width = b.width * 100;
			int height = b.height*100;
			if(Location.R >= x && Location.S >= y
				&& Location.R < x + width && Location.S < y + height)
					return true;
		}
		else
		{
			if(other.Location.R >= Location.R - damageRadius && other.Location.S >= Location.S - damageRadius
				&& other.Location.R <= Location.R + damageRadius && other.Location.S <= Location.S + damageRadius)
					return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns true whenever damage was applied. With a target unit set, only that unit can be hit
	/// unless the shot is strafe, and units on the owner's team are always rejected. EventHitTarget
	/// fires only for building hits or shots from a cannon, and is raised before the damage is
	/// dealt.
	/// </summary>
	public bool OnCollide(LogicalUnit other)
	{
		if (other == null)
			return false;
		if (targetUnit != null)
		{
			if (!(other == targetUnit || isStrafe))
				return false;
		}
		if (owner.GetTeamNum() == other.GetTeamNum())
			return false;

		if (EventHitTarget != null&& ( other is LogicalBuilding || owner is LogicalCannon))
		{
			HundredfoldIntPosition eventPos = Location;
			// When a soldier hits a building, the reported impact point is jittered within radius
			// 12, and for non-heavy soldiers it is first moved by CalcAttackerHitForwardPos.
			if (other is LogicalBuilding && owner is LogicalSoldier)
			{
				LogicalSoldier s = owner as LogicalSoldier;
				if (owner is LogicalHeavy)
				{
					//when heavy hit building directly, "hit like target" should happen on a random point of the heavy's circle body
					eventPos = LogicalCore.GetRandomPositionWithinRadiusLogically(eventPos, 12);
				}
				else
				{
					eventPos = s.CalcAttackerHitForwardPos(other as LogicalBuilding, s, eventPos);
					eventPos = LogicalCore.GetRandomPositionWithinRadiusLogically(eventPos, 12);
				}
			}
			EventHitTarget(eventPos);
		}
		
			DamageInfo info = new DamageInfo();
			info.damageSource = this;
			info.damage = Damage;
			// Any skill type marks the hit as critical.
			info.isCriticalHit = (skillType != ESkillType.None);
			other.TakeDamage(info);
		// With no piercing hits left the bullet is destroyed at once. Otherwise it survives and
		// Tick's CalcAttenuation decides its fate.
		if (DamageAttenuatedCount == 0)
			LogicalWorld.Instance.DestroyActor(this);
		return true;
	}
	
	/// <summary>
	/// Runs after a hit has already been dealt, so the 20% cut applies to the next hit. It returns
	/// true when the last pierce is used up, which makes Tick destroy the bullet. For example,
	/// count 3 and damage 10: after the first hit the count is 2 and damage is 8; after the second,
	/// count 1 and damage 6 (6.4 truncated); after the third, count 0 and it returns true. Damage
	/// never drops below 1.
	/// </summary>
	protected bool CalcAttenuation(LogicalActor damagedActor)
	{
		if (DamageAttenuatedCount > 0)
		{
			lastDamagedActor = damagedActor;
			DamageAttenuatedCount--;
			
			if (DamageAttenuatedCount == 0)
				return true;
			
			// 20% attenuation
			damage = (int)(damage * (1 - 0.2f));
			if (damage == 0)
				damage = 1;
			
		}
		return false;
	}
}
