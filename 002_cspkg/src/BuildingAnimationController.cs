/*
 * Drives a building's root Animator. In Scout or Operate mode it alternates "play" and "idle"
 * triggers on timers, and in Attack mode it holds idle. Start picks the first trigger, and Update
 * alternates after that. Buildings whose logical type equals one fixed ID are skipped in both
 * methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingAnimationController : MonoBehaviour
{
	public float idleTime = 2;
	public float playTime = 3;
	public List<string> animationName;
	
	private Animator animtor;
	private float curAnimTime;
	private bool isInPlayingMode = false;
	private bool isPlaying = false;
	
	private Building building;
    private int idleAnimatorID;
    private int playAnimatorID;

    #region Unity Method
    void Awake()
    {
        idleAnimatorID = Animator.StringToHash("idle");
        playAnimatorID = Animator.StringToHash("play");
    }

	void Start () 
	{
		animtor = transform.root.GetComponent<Animator>();
		building = transform.root.GetComponent<Building>();

		if(building!=null&&building.logicalUnit.data==1000002)
			return;
		
		if(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Attack) 
		{
			animtor.SetTrigger(idleAnimatorID);
		} 
		else if(LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Scout||LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate) 
		{
			animtor.SetTrigger(playAnimatorID);
			isInPlayingMode = true;	
			isPlaying=true;
		}
	}

	void Update () 
	{
		if(building!=null&&building.logicalUnit.data==1000002)
			return;
		
		// Entering Attack mode mid-cycle ends the cycle for good, because nothing sets
		// isInPlayingMode back to true after Start.
		if(isInPlayingMode&&LogicalWorld.Instance.Game.CurrentGameMode ==EGameMode.Attack)
		{
			isInPlayingMode=false;
			animtor.SetTrigger(idleAnimatorID);
		}
		
		if(isInPlayingMode)
		{
			curAnimTime+=Time.deltaTime;
			
			if(isPlaying)
			{
				// The timer resets on every switch. With the defaults, play lasts a little over 3
				// s and idle a little over 2 s, measured in frames' deltaTime.
				if(curAnimTime > playTime)
				{
					animtor.SetTrigger(idleAnimatorID);
					isPlaying=false;
					curAnimTime=0;
				}
			}
			else
			{
				if(curAnimTime > idleTime) 
				{
					animtor.SetTrigger(playAnimatorID);
					isPlaying=true;
					curAnimTime=0;
				}
			}
		}
	}
    #endregion
}
