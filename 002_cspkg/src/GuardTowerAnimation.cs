/*
 * Puts a spawned soldier on a guard tower and keeps it facing the tower's target. Start
 * instantiates soldierPrefab, removes its Health component, and reparents its
 * TroopsAnimationController under the child "guard" transform. OnFireTargetChanged stores the
 * target. Each Update turns the angle to that target into a direction index and a horizontal flip.
 * OnStartFire replays the last direction with the attack trigger and plays the FMOD shot if an
 * asset is set.
 */
using UnityEngine;

public class GuardTowerAnimation : MonoBehaviour
{
	public Animator anim;
	public Transform spriteTransform;
	public GameObject soldierPrefab;
	public GameObject guard;
	private TroopsAnimationController guardAnim;
	public Transform guardTransform;
	private Transform currentTargetUnit;
	private bool lastFlip;
	
	/// <summary>
	/// Angles to the target are measured from this XZ diagonal, so Vector3.Angle gives 0 to 180
	/// degrees.
	/// </summary>
	private Vector3 referenceDir = new Vector3(1.0f, 0.0f, 1.0f);

    /// <summary>
    /// Stays -1 until UpdateDirection first sees a target. No valid index equals -1, so the first
    /// pass always applies a direction and the idle trigger.
    /// </summary>
    private int LastDirection = -1;
	
	private int idleAnimationID;
	private int attackAnimationID;

    public FMODAsset guardTowerFireSoundAsset = null;
	
	public bool LastFlip {get{return lastFlip;}}

    void Awake()
    {
        idleAnimationID = Animator.StringToHash("idle");
        attackAnimationID = Animator.StringToHash("attack");
    }

	void Start ()
	{
		guard = Instantiate(soldierPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Health health = guard.GetComponent<Health>();
		if(health != null)
		{
			Destroy(health);
		}
		
		guardTransform = GameObjectUtil.GetChildTransform(gameObject, "guard", true);
		
		guardAnim = guard.GetComponentInChildren<TroopsAnimationController>();
		
		guardAnim.transform.parent = guardTransform;
		guardAnim.CurrentPosition = new Vector3(0,0,0);
		guardAnim.transform.rotation = guardTransform.rotation;
	}


    #region Interface

	public void OnStartFire(LogicalUnit attacker)
	{
		if(attacker != null && attacker.targetUnit != null)
		{
			guardAnim.ChangeDirection(LastDirection);
			guardAnim.ChangeAnimation(attackAnimationID);

            if (guardTowerFireSoundAsset != null)
            {
                FMOD_StudioSystem.instance.PlayOneShot(guardTowerFireSoundAsset.id, transform.position);
            }
		} 
	}

	public void OnFireTargetChanged(Unit target)
	{
		currentTargetUnit = target != null ? target.transform : null;
	}

	#endregion

	void Update()
	{
		UpdateDirection();
    }

	protected int GetGuardDirection(float angle)
	{
		int guardDirectionIndex = 0;
		// Splits the angle into 45-degree buckets centred on 0, 45, 90, 135 and 180. For example,
		// 100 degrees gives index 2 and 170 gives index 4.
		if (angle < 22.5) 
		{
			guardDirectionIndex = 0;
		}
		else if (angle < 67.5)
		{
			guardDirectionIndex = 1;
		}
		else if (angle < 112.5)
		{
			guardDirectionIndex = 2;
		} 
		else if (angle <157.5){
			guardDirectionIndex = 3;
		} 
		else 
		{
			guardDirectionIndex = 4;
		}
		return guardDirectionIndex;
	}

	private void UpdateDirection()
	{
		if(currentTargetUnit == null)
			return;

		Vector3 guardPos = guardTransform.position;
		Vector3 targetPos = currentTargetUnit.position;
		float angle = Vector3.Angle(targetPos - guardPos, referenceDir);
		float xDir = targetPos.x - guardPos.x;
		float zDir = targetPos.z - guardPos.z;
		// Flips when the target lies further away along x than along z from the guard.
		bool flip = xDir > zDir ? true : false;
		
		int guardDirectionIndex = 0;
		guardDirectionIndex = GetGuardDirection(angle);

		if(guardDirectionIndex != LastDirection)
		{
			LastDirection = guardDirectionIndex;
			guardAnim.ChangeDirection(LastDirection);
			guardAnim.ChangeAnimation(idleAnimationID);
		}
		
		// Passes the flip from the previous update, because lastFlip is only refreshed further
		// down.
		guardAnim.CurSpriteFlip = lastFlip;
		if(flip != lastFlip)
		{
			Vector3 ls = guardAnim.transform.localScale;
			
			// Keeps the existing scale magnitude and changes only its sign.
			float absX = Mathf.Abs(ls.x);
			
			ls.x = flip ? -1.0f * absX : 1.0f * absX;
			guardAnim.transform.localScale = ls;
			
			lastFlip = flip;
		}
	}
}
