/*
 * Runs Triggers actions set in the inspector at start, on entry and on exit, but only for
 * colliders on LayerToAccept that are not tagged "Spawn". With OneTimeTrigger set, the first
 * accepted entry marks the trigger as used, and the next exit disables its SphereCollider.
 */
using UnityEngine;

public class CustomTrigger : MonoBehaviour
{
    bool didPlayerEnter;
    [SerializeField]
    Triggers OnStart;
    [SerializeField]
    Triggers OnEnter;
    [SerializeField]
    Triggers OnExit;
    public int LayerToAccept = 8;
     [Tooltip("If set to true the trigger will work only time, if set to false the trigger will keep on working")]
    public bool OneTimeTrigger=true;

	void Start ()
    {
        OnStart.Invoke();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == LayerToAccept && !col.gameObject.CompareTag("Spawn"))
        {
            OnEnter.Invoke();
            if (OneTimeTrigger)
            {
                didPlayerEnter = true;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == LayerToAccept && !col.gameObject.CompareTag("Spawn"))
        {
                OnExit.Invoke();
            }

        // This check runs for any collider that exits, whatever its layer or tag.
        if (didPlayerEnter)
        {
            GetComponent<SphereCollider>().enabled = false;
        }
    }
}
