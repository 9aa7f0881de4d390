/*
 * Passes hits on one body part to its Pedestrian: a fast layer-8 body or a bullet calls OnCrash
 * with this part's rigidbody.
 */
using UnityEngine;

public class PedestrianBodyPart : MonoBehaviour
{
    [SerializeField] Pedestrian PT;
    void Start ()
    {
        gameObject.tag = "Civilian";
    }

    private void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.layer == 8)
        {
            print(col.gameObject.layer);

            // A squared speed above 50 means faster than about 7.07 units per second; that
            // velocity is then applied as the impulse.
            if (col.gameObject.GetComponent<Rigidbody>().velocity.sqrMagnitude > 50)
            {
                PT.OnCrash(GetComponent<Rigidbody>(),col.gameObject.GetComponent<Rigidbody>().velocity);
            }
        }
    }

    public void OnBulleHit(Vector3 Force)
    {
        print("Bullet hit");
        PT.OnCrash(GetComponent<Rigidbody>(), Force);
    }
}
