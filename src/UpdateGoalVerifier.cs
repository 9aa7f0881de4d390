using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UpdateGoalVerifier : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
/// <summary>
/// Serializable so this UnityEvent subclass can be shown and edited in the Inspector.
/// </summary>
[System.Serializable]
class Triggers : UnityEvent
{

}
