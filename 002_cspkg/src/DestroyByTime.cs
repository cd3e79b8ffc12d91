/*
 * Destroys its own GameObject lifetime seconds after Start runs.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    public float lifetime = 1f;
    
    void Start()
    {
        Destroy(gameObject, lifetime);
    }
}
