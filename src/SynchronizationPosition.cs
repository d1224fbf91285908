/*
 * Each frame, snaps this object onto the target's position whenever the two are more than 0.01
 * units apart.
 */
using UnityEngine;

public class SynchronizationPosition : MonoBehaviour
{
    public Transform targetTransform;

    private Vector3 oldPosition;

    private void Update()
    {
        float dist = Mathf.Abs((transform.position - targetTransform.position).magnitude);

        if (dist > 0.01)
        {
            transform.position  = targetTransform.position;
            oldPosition = targetTransform.position;
        }
    }
}
