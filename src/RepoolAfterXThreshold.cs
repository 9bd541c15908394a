/*
 * Returns this object to SmartPool once its x position drops below threshold, checked every
 * physics step.
 */
using UnityEngine;

public class RepoolAfterXThreshold : MonoBehaviour
{
    public float threshold;

    private Transform myTransform;
    
    private void Awake()
    {
        myTransform = transform;
    }
    
    private void FixedUpdate()
    {
        // The comparison is strict, so an object exactly at threshold stays active.
        if (myTransform.position.x < this.threshold)
            SmartPool.Despawn(this.gameObject);
    }
}
