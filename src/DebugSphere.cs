/*
 * Draws an editor gizmo sphere of the chosen color and radius, raised yOffset above the object.
 */
using UnityEngine;

public class DebugSphere : MonoBehaviour {
    public Color color;
    public float yOffset;
    public float radius = 0.25f;

    void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(new Vector3(transform.position.x, transform.position.y + yOffset, transform.position.z), radius);
    }
}
