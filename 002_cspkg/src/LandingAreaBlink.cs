/*
 * Pulses the alpha of the object's shared material between 0.3 and 1.0 each frame, but destroys
 * the object at start when the game is in Operate or None mode.
 */
using System;
using UnityEngine;

public class LandingAreaBlink : MonoBehaviour 
{
	private float time = 0.0f;
	private MeshRenderer meshRenderer;
	private float sign = 1;

	void Start ()
    {
        if (LogicalWorld.Instance.Game != null)
        {
            if (LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.Operate || 
                LogicalWorld.Instance.Game.CurrentGameMode == EGameMode.None)
            {
                UnityEngine.Object.Destroy(this.gameObject);
                return;
            }
        }

	    meshRenderer = gameObject.GetComponent<MeshRenderer>();
	}

    void Update()
    {
        time += sign * Time.deltaTime;

        // Time ramps up to 1 and back down to 0, and any overshoot is reflected: 1.05 becomes 0.95
        // as the sign flips to -1.
        if (time > 1.0f && sign > 0.5f)
        {
            sign = -1.0f;
            time = 2.0f - time;
        }

        if (time < 0f && sign < -0.5f)
        {
            sign = 1.0f;
            time = -time;
        }

        // Alpha runs from 0.3 at time 0 to 1.0 at time 1.
        float alpha = 0.3f + time * 0.7f;

        if (meshRenderer == null)
            return;
        meshRenderer.sharedMaterial.color = new Color(1, 1, 1, alpha);
    }
}
