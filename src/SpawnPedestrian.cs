/*
 * Spawn point that creates one random pedestrian prefab at start, parents it under
 * PedestrianParent and hides it. It shows the pedestrian again whenever a layer-8 collider tagged
 * "Spawn" enters. Points chain through NextPoint, which walking pedestrians follow.
 */
using UnityEngine;

public class SpawnPedestrian : MonoBehaviour
{
    [SerializeField]
    bool AllowedToSpawnPedestrian;
    [SerializeField]
    Transform NextPoint;
    [SerializeField]
    Transform PedestrianParent;
    [SerializeField]
    GameObject[] Pedestrians;

    GameObject SpawnedUnit;

    void Start ()
    {
	if(AllowedToSpawnPedestrian)
        {
            SpawnedUnit = Instantiate(Pedestrians[Random.Range(0, Pedestrians.Length)], transform.position,Quaternion.identity,PedestrianParent);
            SpawnedUnit.GetComponent<Pedestrian>().Target=this.transform;
            SpawnedUnit.SetActive(false);
        }
        else
        {
            // With no spawned unit, disabling the collider keeps OnTriggerEnter from touching a
            // null SpawnedUnit.
            GetComponent<Collider>().enabled = false;
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.layer == 8)
        {
            if (col.gameObject.CompareTag("Spawn"))
            {
                if (!SpawnedUnit.GetComponent<Pedestrian>().IsDead)
                {
                    if (!SpawnedUnit.activeInHierarchy)
                    {
                        // An idle pedestrian is moved back here and sent on to the next point
                        // before it is shown.
                        SpawnedUnit.GetComponent<Pedestrian>().Target = GetNextPoint();
                        SpawnedUnit.transform.position = this.transform.position;
                        SpawnedUnit.SetActive(true);
                    }
                }
                else
                {
                    // A dead pedestrian is replaced by a fresh random instance aimed at this
                    // point; the old one is no longer tracked here.
                    SpawnedUnit = Instantiate(Pedestrians[Random.Range(0, Pedestrians.Length)], transform.position, Quaternion.identity, PedestrianParent);
                    SpawnedUnit.GetComponent<Pedestrian>().Target = this.transform;
                }
            }
        }       
    }

    public Transform GetNextPoint()
    {
        return NextPoint;
    }
}
