/*
 * Moves a transporter's visual object in response to LogicalTransporter events.
 * NextGradualMovementBegan stores the start, end and frame count in Unity coordinates.
 * PositionGraduallyChanged interpolates currentPosition from the remaining frames.
 * PositionSuddenlyChanged jumps to a new position and rotation. Update writes the stored position
 * and rotation to the local transform until the transporter is dead or the frame counter drops
 * below -100.
 */
using UnityEngine;

public class TransporterAnim : MonoBehaviour
{
	protected Animator anim;

    protected Vector3 currentStartPosition;
    protected Vector3 currentEndPosition;    
    /// <summary>
    /// Position applied until the first position event sets one.
    /// </summary>
    protected Vector3 currentPosition = new Vector3(-500f, 0f, -500f);
    protected Vector3 currentRotation = new Vector3();    

    protected int currentMovementFrame;
    protected int movementTotalFrame = -1;
    
    public LogicalTransporter transporter;

	public Vector3 CurrentStartPosition { get{ return currentStartPosition; } }
	public Vector3 CurrentEndPosition { get{ return currentEndPosition; } }

    public int MovementTotalFrame { get { return movementTotalFrame; } }

	void Start()
	{
		anim = GetComponentInChildren<Animator>();
	}

    void Update()
    {
        if (transporter == null)
            return;

        LogicalTransporterStatus status = transporter.transporterStatus;

        // Once the counter reaches 0 (after a jump or the final gradual step), Update decrements
        // it each frame. From 0 it writes the transform 101 more times, until the counter reaches
        // -101 and writes stop. Any new position event restores the counter.
        if (status != LogicalTransporterStatus.Dead && currentMovementFrame >= -100)
        {
            if (currentMovementFrame <= 0)
                --currentMovementFrame;

            #region 重新计算并设置 Transform
            Transform myTransform = transform;                        
            myTransform.localPosition = currentPosition;
            myTransform.localRotation = Quaternion.identity;
            // Resets to identity before Rotate applies the Euler angles in degrees, so the
            // rotation is set fresh each frame rather than accumulated.
            myTransform.Rotate(currentRotation);
            #endregion
        }
    }

	#region Events from LogicalTransporter

    public virtual void NextGradualMovementBegan(LogicalTransporter sender, HundredfoldIntPosition logicalStartPosition, HundredfoldIntPosition logicalEndPosition, int inMovementTotalFrame)
    {
		currentStartPosition = WICore.HundredfoldIntCoordToUnityCoord(logicalStartPosition);
		currentEndPosition = WICore.HundredfoldIntCoordToUnityCoord(logicalEndPosition);
        movementTotalFrame = inMovementTotalFrame;
    }
	
    public virtual void PositionGraduallyChanged(LogicalTransporter sender, int inCurrentMovementFrame)
	{
        // The frame count runs down to 0. With a total of 10, frame 10 gives ratio 0 (start),
        // frame 5 gives 0.5, and frame 0 gives 1 (end).
        float ratioTimeFromZeroToOne = 1.0f - (float)inCurrentMovementFrame / movementTotalFrame;
        currentMovementFrame = inCurrentMovementFrame;

        currentPosition.x = Mathf.Lerp(currentStartPosition.x, currentEndPosition.x, ratioTimeFromZeroToOne);
        currentPosition.y = Mathf.Lerp(currentStartPosition.y, currentEndPosition.y, ratioTimeFromZeroToOne);
        currentPosition.z = Mathf.Lerp(currentStartPosition.z, currentEndPosition.z, ratioTimeFromZeroToOne);                
    }

    public virtual void PositionSuddenlyChanged(LogicalTransporter sender, HundredfoldIntPosition currentLogicalPosition, vector localRotation)
	{
		currentPosition = WICore.HundredfoldIntCoordToUnityCoord(currentLogicalPosition);
        currentRotation.x = localRotation.X;
        currentRotation.y = localRotation.Y;
        currentRotation.z = localRotation.Z;
        currentMovementFrame = 0;
	}
	
	#endregion
}
