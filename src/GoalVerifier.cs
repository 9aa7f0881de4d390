/*
 * Counts destroyed vehicles and killed enemies reported by other code. On the first frame both
 * reach their targets, it stops any running timer, reports a special event cleared to GameManager
 * and fires OnLevelComplete.
 */
using UnityEngine;

public class GoalVerifier : MonoBehaviour
{
    [SerializeField] private int NumberOfVehicleToDestroy;
    [SerializeField] private int NumberOfEnemiesToKill;

    [HideInInspector] private int VehiclesDestroyed;
    [HideInInspector] private int EnemiesKilled;

    [SerializeField] private GameManager gameManager;

    [SerializeField] private Triggers OnLevelComplete;

    void Update()
    {

        if (VehiclesDestroyed >= NumberOfVehicleToDestroy && EnemiesKilled >= NumberOfEnemiesToKill)
        {
            if (gameManager.IsTimerActive())
            {
                gameManager.StopTimer();
            }

            gameManager.EventCleared(true);
            OnLevelComplete.Invoke();

            // Disabling stops Update, so completion is reported once; targets of 0 complete on the
            // first frame.
            enabled = false;
        }
    }
    public void VehicleDestroyed()
    {
        VehiclesDestroyed++;
    }

    public void EnemyKilled()
    {
        EnemiesKilled++;
    }

}
