/*
 * Walks a pedestrian along a chain of spawn points with a NavMeshAgent and turns it into a physics
 * body when hit. Each spawn point hands out the next point. The pedestrian hides itself when a
 * layer-8 collider tagged "Spawn" leaves it, and SpawnPedestrian shows it again later.
 */
using UnityEngine;
using UnityEngine.AI;

public class Pedestrian : MonoBehaviour
{
    private NavMeshAgent agent;
    private Animator anim;
    [HideInInspector] public Transform Target;
    [HideInInspector] public bool IsDead;
    float currentValue;
    void Start ()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    void Update ()
    {
        if (Target)
        {
            agent.SetDestination(Target.position);
        }
        
        // Once within 1 unit of the current point, with no path still being computed, the target
        // moves on to that point's NextPoint.
        if (agent.remainingDistance < 1f && !agent.pathPending)
        {
            Target = Target.GetComponent<SpawnPedestrian>().GetNextPoint();       
        }
    }
    void AnimatorValues(string axisName, float newValue, float changeInValue = 0.05f)
    {
        if (Mathf.Approximately(currentValue, newValue))
        {
            return;
        }

        currentValue = anim.GetFloat(axisName);
        if (newValue > currentValue)
        {
            anim.SetFloat(axisName, currentValue + changeInValue);
        }

        else if (newValue < currentValue)
        {
            anim.SetFloat(axisName, currentValue - changeInValue);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            if(col.CompareTag("Spawn") && !IsDead)
            {
                // IsDead keeps a crashed body in the scene instead of hiding it.
                gameObject.SetActive(false);
            }
        }
    }

    public void OnCrash(Rigidbody rb, Vector3 Force)
    {
        agent.enabled = false;
        anim.enabled = false;

        IsDead = true;

        rb.AddForce(Force, ForceMode.Impulse);

        // GetComponentsInChildren also returns this object's own components, so every script on
        // the pedestrian and its children stops.
        MonoBehaviour[] behaviours = GetComponentsInChildren<MonoBehaviour>();
        foreach (MonoBehaviour behaviour in behaviours)
        {
            behaviour.enabled = false;
        }
        this.enabled = false;
    }
}
