using UnityEngine;

public class PlaySpark : MonoBehaviour
{
    [SerializeField]
    private VehicleParent vp;

    // Plays the vehicle's sparks at the contact point of a hard collision
    void OnCollisionEnter(Collision col)
    {
        // Check how much the collision would "hurt"
        if (col.relativeVelocity.sqrMagnitude > 10 && vp.sparks)
        {
            vp.sparks.transform.position = col.contacts[0].point;
            vp.sparks.transform.LookAt(col.contacts[0].point);

            vp.sparks.Play();
        }
    }
}
