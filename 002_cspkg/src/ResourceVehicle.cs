/*
 * Runs a resource boat back and forth between a start point and a base point and lets the player
 * collect at the base. TransportToBase stores both points and starts MoveToBase at once or after a
 * delay through Invoke. Setting Destination restarts the Movement coroutine, which moves the boat
 * along a speed curve and then calls NotifyArrived. At the base the collect icon is shown; back at
 * the start the boat hides and plans its next trip after the collect interval. CollectResource
 * sends the boat back only when the whole collectable amount fits.
 */
using UnityEngine;
using System.Collections;

public class ResourceVehicle : MonoBehaviourBase
{
    /// <summary>
    /// Set by SetResourceType and used for the icon and every amount calculation.
    /// </summary>
    private int resType;
    private CollectResource collectResourceTip;
    public Transform collectResourceSocket;

    // animator triggers
    private int forwardMoveTrigger;
    private int forwardIdleTrigger;
    private int backwardMoveTrigger;
    private int backwardIdleTrigger;
    private Animator anim;

    /// <summary>
    /// Seconds spent on the current trip; reset to 0 on arrival.
    /// </summary>
    private float timeMoved = 0.0f;
    /// <summary>
    /// True after arriving at the base; cleared when a full collection sends the boat back.
    /// </summary>
    private bool dockedAtBased = false;
    public AnimationCurve forwardSpeedCurve = new AnimationCurve();
    public AnimationCurve backwardSpeedCurve = new AnimationCurve();
    /// <summary>
    /// The curve is sampled at timeMoved / transportTime: after 1 s with 2 s it is read at 0.5.
    /// </summary>
    public float transportTime = 2.0f;
    Vector3 startPositon;
    Vector3 basePosition;
    // Always fulfil movements specified by Destination!
    private Vector3 Destination
    {
        get
        {
            return destination;
        }
        // Restarting the coroutine by name stops the old movement first, so only one movement runs
        // at a time.
        set
        {
            destination = value;
            StopCoroutine("Movement");
            StartCoroutine("Movement",destination);
        }
    }

    private Vector3 destination;

    // if the boat should be initialized by the server's data, this value will be true;
    // else, this value will be false.
    public bool isShouldInitializedByServer = true;

	private void Awake()
    {
        // The animator may be absent; every trigger call below checks for null.
        anim = GetComponentInChildren<Animator>();
        forwardMoveTrigger = Animator.StringToHash("Forward_Move");
        forwardIdleTrigger = Animator.StringToHash("Forward_Idle");
        backwardMoveTrigger = Animator.StringToHash("Backward_Move");
        backwardIdleTrigger = Animator.StringToHash("Backward_Idle");
	}

    /// <summary>
    /// With a positive delay the boat hides at the start point and MoveToBase runs after that many
    /// seconds; otherwise it leaves at once.
    /// </summary>
    public void TransportToBase(Vector3 start,Vector3 dest, int delayedTime=0)
    {
        startPositon = start;
        basePosition = dest;
        if (delayedTime > 0)
        {
            SetVisible(false);
            transform.position = startPositon;

            Invoke("MoveToBase",delayedTime);
        }
        else
        {
            MoveToBase();
        }
    }

    public void MoveToBase()
    {
        StartMoving(startPositon, basePosition);
        if (anim != null)
        {
            anim.SetTrigger(forwardMoveTrigger);
        }
    }

    /// <summary>
    /// Cancels only a trip that is still waiting; a boat already moving continues.
    /// </summary>
    public void CancelPeriodicallyTransportToBase()
    {
        CancelInvoke("MoveToBase");
    }

    /// <summary>
    /// Invoked 2 s after a full collection to send the boat back to its start.
    /// </summary>
    private void DelayedTransportReturn()
    {
        StartMoving(basePosition, startPositon);
        if (anim != null)
        {
            anim.SetTrigger(backwardMoveTrigger);
        }
    }

    private void StartMoving(Vector3 start,Vector3 dest)
    {
        // The boat is shown and placed at the start point before the destination is set, because
        // setting the destination starts the movement.
        SetVisible(true);
        cachedTransform.position = start;
        Destination = dest;
    }

    private IEnumerator Movement(Vector3 destination)
    {
        // Moves until within 0.1 units of the destination. The direction and curve are chosen by
        // comparing the destination with basePosition, and the curve value is clamped to 0..1
        // before interpolating.
        while(Vector3.Distance(cachedTransform.position,destination)>0.1f)
        {
            timeMoved += Time.deltaTime;
            float fracJourney = timeMoved/transportTime;
            var speedCurve = ((destination == basePosition) ? forwardSpeedCurve : backwardSpeedCurve);
            var t = Mathf.Clamp01(speedCurve.Evaluate(fracJourney));
            if (destination == basePosition)
            {
                cachedTransform.position = Vector3.Lerp(startPositon, basePosition, t);
            }
            else
            {
                cachedTransform.position = Vector3.Lerp(basePosition, startPositon, t);
            }
            yield return null;
        }
        timeMoved = 0;
        NotifyArrived();
    }

    private void NotifyArrived()
    {
        // The trip ends at the base exactly when the destination equals basePosition.
        dockedAtBased = (destination == basePosition);
        if (anim != null)
        {
            anim.SetTrigger(dockedAtBased ? forwardIdleTrigger : backwardIdleTrigger);
        }
        if (dockedAtBased)
        {
            SetShowCollectIcon(true);
        }
        else
        {
            // Back at the start point: hide and schedule the next trip to the base after the
            // resource collect interval.
            SetVisible(false);
            int delay = (int)OperationUtil.GetResourceCollectIntervalSecs();
	        TransportToBase(startPositon,basePosition, delay);
        }

        if (dockedAtBased)
        {
            ResourceTribute_CheckTutorial();
        }
    }

    private void SetVisible(bool visible)
    {
        // Toggles the root object, so everything under the root is shown or hidden with the boat.
        cachedTransform.root.gameObject.SetActive(visible);
    }

    public void SetResourceType(int type)
    {
        this.resType = type;
    }

    private void SetShowCollectIcon(bool show)
    {
        // The icon is created once at the boat's position facing the camera, parented to the boat,
        // moved to the socket if one is set and given the resource type.
        if (collectResourceTip == null)
        {
            GameObject collectResourceAsset = AssetStore.Instance.FindAsset(100000076);
            if (collectResourceAsset != null)
            {
                GameObject collectResourceGo = Instantiate(collectResourceAsset, cachedTransform.position, CameraController.cameraRot) as GameObject;
                collectResourceGo.transform.parent = cachedTransform;
                if (collectResourceSocket != null)
                {
                    collectResourceGo.transform.localPosition = collectResourceSocket.localPosition;
                }
				collectResourceTip = collectResourceGo.GetComponent<CollectResource>();
                if (collectResourceTip != null)
                {
                    collectResourceTip.SetResourceType(this.resType);
                }
            }
        }
        if (collectResourceTip == null)
        {
            return;
        }
        collectResourceTip.SetVisible(show);
    }

    private void ShowCollectIcon()
    {
        SetShowCollectIcon(true);
    }

    public bool CanCollectResource()
    {
        // Collecting is allowed only while the icon exists and is visible.
        return (collectResourceTip != null && collectResourceTip.IsVisible());
    }

    public void CheckResourceCollectState()
    {
		uint currentTime = OnlineClient.Instance.GetServerTime();
		int resourceCount = OperationUtil.GetCollectResourceCountFromWorld(resType, currentTime);
        // The icon is shown and updated only while docked at the base with a positive collectable
        // amount.
        if (resourceCount > 0 && dockedAtBased)
        {
            ShowCollectIcon();
			collectResourceTip.CheckResourceCollectState();
        }
    }
	
	// 手动收获资源
    public void CollectResource()
    {
        // Does nothing unless the collect icon is visible.
        if (!CanCollectResource())
        {
            return;
        }

        uint currentTime = OnlineClient.Instance.GetServerTime();
        int resourceCount = OperationUtil.GetCollectResourceCountFromWorld(resType, currentTime);
        int clampResourceCount = 0;
        if (resourceCount > 0)
        {
            CollectResource_CheckTutorial();
            // ClampAddResourceCount gives the amount that fits. A positive amount sends the
            // request and plays the animation; zero shows either a capacity-full message or a hint
            // to build the storage building first.
            clampResourceCount = DataManager.Instance.resourceData.ClampAddResourceCount(resType, resourceCount);
            if (clampResourceCount > 0)
            {
                OnlineClient.Instance.OnlineRequest_World_CollectBoatResource(resType, currentTime);
                OperationUtil.PlayResourceIncrementAnimation(cachedTransform.position, collectResourceSocket.position, resType, clampResourceCount, true, false, false);
            }
			// 检查存储仓库是否完备
            else if (DataManager.Instance.playerBaseBackup.IsResourceBuildingCreated(resType))
            {
                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetResourceCapacityFull(resType), true, 3.0f);
            }
            else
            {
                GUIManager.Instance.GUICommonController.DisplayMessage(L10NUtil.GetNeedToCreateResourceStorageTips(resType), true, 3.0f);
            }
        }
        // The boat leaves only when everything fit: with 100 available and 60 fitting it stays
        // docked with its icon.
        if (resourceCount > 0 && clampResourceCount == resourceCount) // ready to start another round.
        {
            dockedAtBased = false;
            Invoke("DelayedTransportReturn", 2f);
            SetShowCollectIcon(false);
        }
    }

    #region Tutorial

    private void ResourceTribute_CheckTutorial()
    {
        TutorialManager.Instance.EventResourceTribute(this.transform);
    }

    private void CollectResource_CheckTutorial()
    {
        TutorialManager.Instance.EventResourceCollected(this.transform);
    }

    #endregion
}
