/*
 * Draws a green wire sphere of radius size at this object's position.
 */
using UnityEngine;

public class DrawGizmosOnly : MonoBehaviour
{
    [SerializeField, Range(0, 1)]
    float size;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, size);
    }
}
