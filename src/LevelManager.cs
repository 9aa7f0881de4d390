/*
 * Activates one event object at scene start, chosen by the count of completed events that the
 * GameManager on the same GameObject reports.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    GameManager gameManager;

    [SerializeField] GameObject[] Events;

    private void Start()
    {
        gameManager = GetComponent<GameManager>();
        // Totals 0 to 14 activate the Events entry at the same index, so a total of 3 turns on
        // Events[3]. Events needs an entry for every total that can occur, and a total outside 0
        // to 14 activates nothing. GameManager computes the total in Awake, which runs before this
        // Start.
        switch (gameManager.GetTotalEventsComplete())
        {
            case 0:
                Events[0].SetActive(true);
                break;
            case 1:
                Events[1].SetActive(true);
                break;
            case 2:
                Events[2].SetActive(true);
                break;
            case 3:
                Events[3].SetActive(true);
                break;
            case 4:
                Events[4].SetActive(true);
                break;
            case 5:
                Events[5].SetActive(true);
                break;
            case 6:
                Events[6].SetActive(true);
                break;
            case 7:
                Events[7].SetActive(true);
                break;
            case 8:
                Events[8].SetActive(true);
                break;
            case 9:
                Events[9].SetActive(true);
                break;
            case 10:
                Events[10].SetActive(true);
                break;
            case 11:
                Events[11].SetActive(true);
                break;
            case 12:
                Events[12].SetActive(true);
                break;
            case 13:
                Events[13].SetActive(true);
                break;
            case 14:
                Events[14].SetActive(true);
                break;
        }
    }

}
