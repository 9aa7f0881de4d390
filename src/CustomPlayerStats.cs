/*
 * Shows the game manager's enter-car button while the player is inside a trigger tagged
 * CarEntrancePoint, and records the car in CarInReach; leaving the trigger clears both. Nothing
 * happens unless IsAllowedToGetInCar is true.
 */
using UnityEngine;

public class CustomPlayerStats : MonoBehaviour
{
    [SerializeField]
    GameManager gameManager;

    void Start ()
    {
    }

    void Update ()
    {

    }
    void OnTriggerEnter(Collider col)
    {
        if(gameManager.IsAllowedToGetInCar && col.CompareTag("CarEntrancePoint") && !gameManager.EnterCarButton.activeInHierarchy)
        {
            gameManager.EnterCarButton.SetActive(true);
            // The car is taken as the entrance point's parent, so the trigger must be a direct
            // child of the car object.
            gameManager.CarInReach = col.transform.parent.gameObject;
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (gameManager.IsAllowedToGetInCar && col.CompareTag("CarEntrancePoint") && gameManager.EnterCarButton.activeInHierarchy)
        {
            gameManager.EnterCarButton.SetActive(false);
            gameManager.CarInReach = null;
        }
    }
}
