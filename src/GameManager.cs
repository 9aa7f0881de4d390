/*
 * Runs one level's flow and its on-screen UI. Awake works out the count of cleared events, from
 * PlayerPrefs in the Normal mode or from MainMenuManager otherwise. Gameplay moves the player
 * between an on-foot rig (InvectorElements) and a car rig (CarElements) around the car held in
 * CarInReach. Success comes in through EventCleared, which saves the count and opens the
 * completion popup. Failure comes through LevelFailed, either called directly or by the one-second
 * timer chain when time runs out. Pausing caches and disables AI controllers and sets
 * Time.timeScale to 0, so ResumeGame relies on PauseGame having run first, and restart, main menu
 * and after-event reloads all go through LoadLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Invector;
using UnityStandardAssets.Utility;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Visible only while driving: entering a car through SwitchCharacter or LateStart turns it on,
    /// and leaving through SwitchCharacter turns it off.
    /// </summary>
    public GameObject ExitCarButton;
    public GameObject EnterCarButton;

    #region Instruction Panel
    [Header("Instrction Panel")][SerializeField]private GameObject InstructionPopup;
    [SerializeField] private Text InstructionPopupText;
    [SerializeField] private Button InstructionPopupOkButton;
    #endregion
    #region Objective Panel
    [Header("Objective Panel")] [SerializeField] private GameObject ObjectivePopup;
    [SerializeField] private Text ObjectivePopupText;
    #endregion
    #region Task Panels
    [Header("Task Panel")][SerializeField] private GameObject TaskPopup;
    [SerializeField] private Text TaskPopupText;
    #endregion
    #region LevelComplete Panel
    [Header("LevelComplete Panel")]
    [SerializeField] private GameObject LevelCompletePopup;
    [SerializeField] private GameObject LevelCompletePopupContinueButton;
    #endregion
    #region LevelFail Panel
    [Header("LevelFail Panel")] [SerializeField] private GameObject LevelFailPopup;
    #endregion
    #region Pause Panel
    [Header("Pause Panel")]
    [SerializeField] private GameObject PausePopup;
    [SerializeField] private GameObject PauseButton;
    #endregion
    #region Timer Panel
    [Header("Timer Panel")][SerializeField] private GameObject TimerPopup;
    [SerializeField] private Text TimerPopupText;
    #endregion
    #region Randomation Canvas
    [Header("Randomation Canvas")]
    [SerializeField] private GameObject RandomationCanvas;
    [SerializeField] private GameObject ControlType0;
    [SerializeField] private GameObject ControlType1;
    [SerializeField] private GameObject ControlType2;
    [SerializeField] private Transform BorderButton;
    #endregion
    #region Invector Canvas
    [Header("Invector Canvas")]
    [SerializeField] private GameObject InvectorCanvas;
    [SerializeField] private GameObject ZoomButton;
    #endregion

    /// <summary>
    /// Remembers which control canvas was visible when PauseGame hid it, so ResumeGame shows the
    /// same one again.
    /// </summary>
    [HideInInspector]private GameObject CurrentCanvas;
    /// <summary>
    /// Mirrors ZoomButton's visibility so AimButton knows which way to toggle.
    /// </summary>
    private bool isZoom;
    #region Shared Canvas
    [Header("Shared Canvas")]
    [SerializeField] private GameObject SharedCanvas;
    #endregion
    #region Busted Image
    [Header("Busted Image")]
    [SerializeField] private GameObject BustedImage;
    #endregion
    #region Loading Panel
    [Header("Loading Panel")]
    [SerializeField] private GameObject LoadingPopup;
    [SerializeField] private GameObject LoadingImage1;
    [SerializeField] private GameObject LoadingImage2;
    [SerializeField] private GameObject LoadingImage3;
    [SerializeField] private Text TipText1;
    [SerializeField] private Text TipText2;
    #endregion
    #region Objects used by Randomation
    [Header("Objects used by Randomation")]
    [SerializeField] private GameObject[] CarElements;
    [Tooltip("Refrenced in the above array as well, the reason for another refrence is to change the target of the car camera when car is switched")]
    public SmoothFollow CarCamera;
    /// <summary>
    /// Car the player drives or can enter. SwitchCharacter(false), CarLights, SirenToggle and
    /// SetBackCamera all read it, and leaving the car sets it to null, so it must be assigned
    /// before the entering path runs.
    /// </summary>
    [HideInInspector]public GameObject CarInReach;
    [SerializeField]private GameObject DefaultCar;
    #endregion
    #region Objects used by Invector
    [Header("Objects used by Invector")]
    [SerializeField] private GameObject[] InvectorElements;
    public Transform ThirdPersonCharacter;
    #endregion

    #region Audio Listeners
    [Header("Audio Listeners")]
    [SerializeField] private AudioListener Listener1;
    [SerializeField] private AudioListener Listener2;
    #endregion

    [Space(10)]
    [SerializeField]private bl_MiniMap MiniMap;

    /// <summary>
    /// True while on foot, false while in a car; SwitchCharacter checks it so each switch starts
    /// only from the matching state.
    /// </summary>
    [HideInInspector] public  bool CurrentRole = true;
    [HideInInspector]public bool IsAllowedToGetInCar = true;
    [HideInInspector]public bool IsAllowedToGetOutOfCar = true;

    /// <summary>
    /// TimerActive gates the timeCheck chain, MaxTime holds the seconds left, and TimerRoutine
    /// holds the chain's latest link so StartTimer can stop it.
    /// </summary>
    bool TimerActive;
    float MaxTime;
    Coroutine TimerRoutine;

    /// <summary>
    /// Set by the first LevelFailed call so the fail popup and its interstitial open once per
    /// scene.
    /// </summary>
    bool DidLevelFail;

    /// <summary>
    /// Pending scene load from LoadLevel, held back until LoadingAnimation allows activation.
    /// </summary>
    AsyncOperation async;

    /// <summary>
    /// RandomEvents and SpecialEvents are the saved cleared-event counts in the Normal mode;
    /// TotalEvents is what LevelManager uses to pick the next event.
    /// </summary>
    int RandomEvents;
    int SpecialEvents;
    int TotalEvents;
    v_AIController[] PausedAIControllers;

    private void Awake()
    {
        // In the Normal mode the total is the sum of the two saved counts, with a missing key
        // counted as 0; otherwise it comes from MainMenuManager.EventNumber. Example: RandomEvents
        // 2 and SepcialEvents 1 give a total of 3.
        if (MainMenuManager.CustomLevel.Equals("Normal"))
        {
            if (!PlayerPrefs.HasKey("RandomEvents"))
            {
                RandomEvents = 0;
            }
            else
            {
                RandomEvents = PlayerPrefs.GetInt("RandomEvents");
            }
            if (!PlayerPrefs.HasKey("SepcialEvents"))
            {
                SpecialEvents = 0;
            }
            else
            {
                SpecialEvents = PlayerPrefs.GetInt("SepcialEvents");
            }

            TotalEvents = RandomEvents + SpecialEvents;
        }
        else
        {
            TotalEvents = MainMenuManager.EventNumber;
        }

        // A missing ControlType key reads as 0, so a first run gets control type 0.
        SetControl(PlayerPrefs.GetInt("ControlType"));
    }

    private void Start()
    {
        // With sound off both listeners are disabled, so nothing in the scene is heard.
        if (!MainMenuManager.SoundOn)
        {
            Listener1.enabled = false;
            Listener2.enabled = false;
        }
    }

    /// <summary>
    /// state true counts a special event and false a random one. Only the Normal mode saves the
    /// counts, but TotalEvents rises in every mode before the completion popup opens. Continuing
    /// the Awake example, EventCleared(true) saves SepcialEvents as 2 and raises the total to 4,
    /// which Awake reads back on the next load.
    /// </summary>
    public void EventCleared(bool state)
    {
        if (MainMenuManager.CustomLevel.Equals("Normal"))
        {
            if (state)
            {
                SpecialEvents++;
                PlayerPrefs.SetInt("SepcialEvents", SpecialEvents);
            }
            else
            {
                RandomEvents++;
                PlayerPrefs.SetInt("RandomEvents", RandomEvents);
            }
        }
        TotalEvents++;
        LevelComplete();
    }

    /// <summary>
    /// Reloading the active scene reruns Awake, so the total just saved picks the next event.
    /// </summary>
    public void AfterEventCompleted()
    {
        LoadLevel(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// true leaves the car for the on-foot rig and false enters CarInReach. Each branch runs only
    /// from the opposite role and only while its permission flag is set; otherwise the call does
    /// nothing.
    /// </summary>
    public void SwitchCharacter(bool state)
    {
        if (state)
        {
            if (!CurrentRole && IsAllowedToGetOutOfCar)
            {
                foreach (var i in CarElements)
                {
                    i.SetActive(false);
                }
                ExitCarButton.SetActive(false);

                // The car left behind goes to layer 18, becomes kinematic and loses its spawn
                // units; entering restores layer 8, physics and spawns.
                CarInReach.layer = 18;
                CarInReach.GetComponent<CustomVehicleStats>().SpawnUnits.SetActive(false);
                CarInReach.GetComponent<Rigidbody>().isKinematic = true;
                foreach (var i in InvectorElements)
                {
                    i.SetActive(true);
                    // Every on-foot element is moved to the car's EntrancePoint, so the player
                    // appears beside the car.
                    i.transform.position = CarInReach.GetComponent<CustomVehicleStats>().EntrancePoint.position;
                }
                // Element index 2 becomes the minimap's tracked object, so InvectorElements needs
                // at least three entries.
                MiniMap.m_Target = InvectorElements[2];
                MiniMap.Player = InvectorElements[2];

                CarInReach.GetComponent<MobileInputGet>().enabled = false;
                // CarLights must run before CarInReach is cleared, because it does nothing once
                // CarInReach is null.
                CarLights(false);
                CarInReach = null;
                
                // Element index 0 carries a RectTransform and is put back at its anchored origin.
                InvectorElements[0].GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
                CurrentRole = true;
            }
        }
        else
        {
            if (IsAllowedToGetInCar)
            {
                if (CurrentRole)
                {
                    foreach (var i in InvectorElements)
                    {
                        i.SetActive(false);
                    }
                    foreach (var i in CarElements)
                    {
                        i.SetActive(true);
                    }

                    // Camera target, input, spawns, physics and layer are all taken from
                    // CarInReach, which must already point at the car in reach.
                    CarCamera.target = CarInReach.transform;
                    CarInReach.GetComponent<MobileInputGet>().enabled = true;
                    CarInReach.GetComponent<CustomVehicleStats>().SpawnUnits.SetActive(true);
                    CarInReach.GetComponent<Rigidbody>().isKinematic = false;
                    CarInReach.layer = 8;
                    EnterCarButton.SetActive(false);
                    ExitCarButton.SetActive(true);
                    CurrentRole = false;
                    MiniMap.m_Target = CarInReach;
                    MiniMap.Player = CarInReach;
                }
            }
        }
    }

    /// <summary>
    /// The OK button stays disabled while the text types out, and the panel stays open afterwards.
    /// </summary>
    public void InstructionPanel(string text)
    {
        StartCoroutine(AnimatePanel(InstructionPopup, InstructionPopupText, text, InstructionPopupOkButton, false));
    }

    /// <summary>
    /// Types the text, then closes the panel two seconds after the last character.
    /// </summary>
    public void TaskUpdatePanel(string text)
    {
        StartCoroutine(AnimatePanel(TaskPopup, TaskPopupText, text, ClosingDelay: 2));
    }

    /// <summary>
    /// Clears the text, opens the panel with the EasyTween toggle, then types the text one
    /// character every 0.01 s. With a button, the button is enabled at the end and the panel stays
    /// open. Without one, the panel closes after ClosingDelay unless ClosePanel is false.
    /// </summary>
    IEnumerator AnimatePanel(GameObject Panel, Text TextElement = null, string text = "", Button btn = null, bool ClosePanel = true, float OpeningDelay = 0, float ClosingDelay = 0)
    {
        if (TextElement)
        {
            TextElement.text = string.Empty;
        }
        if (btn)
        {
            btn.interactable = false;
        }
        // These waits use scaled time. Each EasyTween call flips the panel, so a panel opened with
        // ClosePanel false needs a second call to close; PauseGame and ResumeGame pair up that
        // way.
        yield return new WaitForSeconds(OpeningDelay);
        Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        // Typing starts 0.2 s after the toggle. A 50-character text takes at least 0.2 + 50 × 0.01
        // = 0.7 s, since each wait lasts at least one frame.
        yield return new WaitForSeconds(0.2f);
        if (TextElement)
        {
            foreach (char i in text.ToCharArray())
            {
                TextElement.text += i;
                yield return new WaitForSeconds(0.01f);
            }
        }
        if (btn)
        {
            btn.interactable = true;
        }
        else
        {
            yield return new WaitForSeconds(ClosingDelay); 
            if (ClosePanel)
                Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        }
    }

    public void ObjectivePanel(string text)
    {
        // Sets the objective text at once, with no animation or panel toggle.
        ObjectivePopupText.text = text;
    }

    public void StartInCar()
    {
        StartCoroutine(LateStart());
    }

    /// <summary>
    /// Car elements are enabled 0.05 s before the on-foot elements are disabled. DefaultCar then
    /// becomes CarInReach and is set up the same way SwitchCharacter(false) sets up an entered car.
    /// </summary>
    IEnumerator LateStart()
    {
        foreach (var i in CarElements)
        {
            i.SetActive(true);
        }
        yield return new WaitForSeconds(0.05f);

        foreach (var i in InvectorElements)
        {
            i.SetActive(false);
        }
        CurrentRole = false;
        CarCamera.target = DefaultCar.transform;
        CarInReach = DefaultCar;
        CarInReach.GetComponent<Rigidbody>().isKinematic = false;
        CarInReach.GetComponent<CustomVehicleStats>().SpawnUnits.SetActive(true);
        DefaultCar.GetComponent<MobileInputGet>().enabled = true;
        DefaultCar.layer = 8;
        EnterCarButton.SetActive(false);
        ExitCarButton.SetActive(true);
        MiniMap.m_Target = CarInReach;
        MiniMap.Player = CarInReach;
    }

    public void AllowedToGetInCar(bool state)
    {
        IsAllowedToGetInCar = state;
    }

    public void AllowedToGetOutOfCar(bool state)
    {
        IsAllowedToGetOutOfCar = state;
    }

    public int GetTotalEventsComplete()
    {
        return TotalEvents;
    }

    /// <summary>
    /// Points the car camera at another target; SetBackCamera then shows BustedImage for 5 s and
    /// returns the camera to CarInReach.
    /// </summary>
    public void SetTargetOfCarCamera(Transform target)
    {
        CarCamera.target = target;
        StartCoroutine(SetBackCamera());
    }

    IEnumerator SetBackCamera()
    {
        yield return new WaitForSeconds(0.05f);
        BustedImage.SetActive(true);
        yield return new WaitForSeconds(5);
        BustedImage.SetActive(false);
        // CarInReach must still be set here, and the car is left kinematic after the camera
        // returns.
        CarCamera.target = CarInReach.transform;
        CarInReach.GetComponent<Rigidbody>().isKinematic = true;
    }

    #region Game Control
    public void PauseGame()
    {
        // The AI list is cached in PausedAIControllers so ResumeGame re-enables exactly the
        // controllers that were disabled here.
        PausedAIControllers = FindObjectsOfType<v_AIController>();
        foreach (var i in PausedAIControllers)
        {
            i.enabled = false;
        }
        StartCoroutine(AnimatePanel(PausePopup, ClosePanel: false));
        // Whichever control canvas is active now is stored in CurrentCanvas before it and the
        // shared canvas are hidden.
        if (RandomationCanvas.activeInHierarchy)
        {
            CurrentCanvas = RandomationCanvas;
        }
        else
        {
            CurrentCanvas = InvectorCanvas;
        }
        SharedCanvas.SetActive(false);
        CurrentCanvas.SetActive(false);
        PauseButton.SetActive(false);
        // The second child of the minimap's parent is hidden while paused and shown again by
        // ResumeGame; LevelFailed and LevelComplete also hide it.
        MiniMap.transform.parent.GetChild(1).gameObject.SetActive(false);

        if (ConsoliAds.Instance)
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }

        // With timeScale at 0, scaled-time waits stop, including the timer chain, until ResumeGame
        // or LoadingAnimation sets it back to 1.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Needs an earlier PauseGame to have set CurrentCanvas and PausedAIControllers; the same
    /// AnimatePanel toggle closes the pause popup.
    /// </summary>
    public void ResumeGame()
    {
        StartCoroutine(AnimatePanel(PausePopup, ClosePanel: false));
        SharedCanvas.SetActive(true);

        CurrentCanvas.SetActive(true);

        PauseButton.SetActive(true);
        MiniMap.transform.parent.GetChild(1).gameObject.SetActive(true);

        Time.timeScale = 1;
        // AI controllers come back one scaled second after time resumes.
        StartCoroutine(enableAIInScene());
    }

    IEnumerator enableAIInScene()
    {
        yield return new WaitForSeconds(1);
        foreach (var i in PausedAIControllers)
        {
            i.enabled = true;
        }
    }

    /// <summary>
    /// Both go through LoadLevel, so the loading screen and its delay apply to them.
    /// </summary>
    public void RestartGame()
    {
       
        LoadLevel(SceneManager.GetActiveScene().buildIndex);
    }

    public void MainMenu()
    {
       
        LoadLevel(0);
    }

    #endregion

    #region Timer Panel Control 
    /// <summary>
    /// Stopping the earlier chain first keeps two chains from counting down MaxTime together. The
    /// display shows whole seconds, so StartTimer(2.5) shows 2.
    /// </summary>
    public void StartTimer(float time)
    {
        if (TimerRoutine != null)
        {
            StopCoroutine(TimerRoutine);
        }
        TimerActive = true;
        MaxTime = time;
        TimerPopup.SetActive(true);
        TimerPopupText.text = "Time: " + (int)MaxTime;
        TimerRoutine = StartCoroutine(timeCheck());
    }


    /// <summary>
    /// Runs one tick per second by restarting itself. Example: StartTimer(10) shows 10, then 9 one
    /// second later, and fails the level when the display reaches 0. StopTimer ends the chain at
    /// the next tick without failing the level, and StartTimer ends any earlier chain.
    /// </summary>
    IEnumerator timeCheck()
    {
        if (TimerActive)
        { 
            // Decrementing before the wait means the new value appears one second later. For
            // StartTimer(2.5) the display goes 2, 1, 0, 0, and the level fails at the second 0,
            // when MaxTime reaches -0.5.
            MaxTime--;

            yield return new WaitForSeconds(1f);
            TimerPopupText.text = "Time: " + (int)MaxTime;

            // The TimerActive check lets a StopTimer during the last wait avoid the failure; the
            // chain then starts one more link, which sees TimerActive false and ends.
            if (MaxTime <= 0 && TimerActive)
            {
                TimerActive = false;
                LevelFailed();
            }
            else
            {
                TimerRoutine = StartCoroutine(timeCheck());
            }
        }
    }

    public bool IsTimerActive()
    {
        return TimerActive;
    }

    public void StopTimer()
    {
        TimerActive = false;
    }
    #endregion

    /// <summary>
    /// delay postpones the popup opening. The minimap child is hidden on every call, but the popup
    /// and interstitial appear only on the first.
    /// </summary>
    public void LevelFailed(float delay = 0)
    {
        MiniMap.transform.parent.GetChild(1).gameObject.SetActive(false);

        if (!DidLevelFail)
        {
            StartCoroutine(AnimatePanel(LevelFailPopup, ClosePanel: false, OpeningDelay: delay));
            DidLevelFail = true;

            if (ConsoliAds.Instance)
            {
                ConsoliAds.Instance.ShowInterstitial(5);
            }
        }
    }

    /// <summary>
    /// Outside the Normal mode the continue button is hidden, and the popup opens 2 s after the
    /// call.
    /// </summary>
    public void LevelComplete()
    {
        MiniMap.transform.parent.GetChild(1).gameObject.SetActive(false);

        if (!MainMenuManager.CustomLevel.Equals("Normal"))
        {
            LevelCompletePopupContinueButton.SetActive(false);
        }
      
        StartCoroutine(AnimatePanel(LevelCompletePopup, ClosePanel: false, OpeningDelay: 2));

        if (ConsoliAds.Instance)
        {
            ConsoliAds.Instance.ShowInterstitial(4);
        }
    }

    /// <summary>
    /// The scene loads in the background with activation held off, so it replaces the current scene
    /// only when LoadingAnimation allows it. LoadingAnimation runs to its first wait before async
    /// is assigned, and it reads async only after its loop ends.
    /// </summary>
    public void LoadLevel(int Index)
    {
        StartCoroutine(ChangeTip());
        StartCoroutine(LoadingAnimation(Index));
        async = SceneManager.LoadSceneAsync(Index);
        async.allowSceneActivation = false;
    }

    IEnumerator LoadingAnimation(int Index)
    {
        float Counter = 0;
        // timeScale is reset to 1 so the loading waits advance even after PauseGame.
        Time.timeScale = 1;
        LoadingPopup.SetActive(true);
        // Each pass blinks LoadingImage2 for one second and adds 0.5 to Counter, so the scene
        // activates after ten passes, about ten seconds.
        while (true)
        {
            LoadingImage2.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            LoadingImage2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            Counter += 0.5f;
            // The fill grows by 0.1 per pass. Once it is full it drops back so the next value is
            // 0.85, and it keeps cycling near full instead of restarting from empty.
            if (LoadingImage3.GetComponent<Image>().fillAmount >= 1)
            {
                LoadingImage3.GetComponent<Image>().fillAmount = 0.75f;
            }
            LoadingImage3.GetComponent<Image>().fillAmount += 0.1f;
            if (Counter >= 5)
            {
                async.allowSceneActivation = true;
                break;
            }
        }
    }

    /// <summary>
    /// The canvas stays enabled during the call because every child of an inactive parent reports
    /// activeInHierarchy false. With it enabled, the child checks read each object's own state, and
    /// the canvas is disabled again at the end.
    /// </summary>
    public void SetControl(int controlType)
    {
        RandomationCanvas.SetActive(true);

        // Each control type has two alternative layouts as children 0 and 1. Child 0 is switched
        // on unless child 1 already shows, and the other two types are hidden. Values other than
        // 0, 1 and 2 show type 0 but are still saved as given.
        switch (controlType)
        {
            case 0:
                ControlType0.SetActive(true);
                if (!ControlType0.transform.GetChild(1).gameObject.activeInHierarchy)
                {
                    ControlType0.transform.GetChild(0).gameObject.SetActive(true);
                }
                ControlType1.SetActive(false);
                ControlType2.SetActive(false);
                break;
            case 1:
                ControlType1.SetActive(true);
                if (!ControlType1.transform.GetChild(1).gameObject.activeInHierarchy)
                {
                    ControlType1.transform.GetChild(0).gameObject.SetActive(true);
                }
                ControlType0.SetActive(false);
                ControlType2.SetActive(false);
                break;
            case 2:
                ControlType2.SetActive(true);
                if (!ControlType2.transform.GetChild(1).gameObject.activeInHierarchy)
                {
                    ControlType2.transform.GetChild(0).gameObject.SetActive(true);
                }
                ControlType0.SetActive(false);
                ControlType1.SetActive(false);
                break;
            default:
                ControlType0.SetActive(true);
                if (!ControlType0.transform.GetChild(1).gameObject.activeInHierarchy)
                {
                    ControlType0.transform.GetChild(0).gameObject.SetActive(true);
                }
                ControlType1.SetActive(false);
                ControlType2.SetActive(false);
                break;
        }

        if (PlayerPrefs.GetInt("ControlType") != controlType)
        {
            PlayerPrefs.SetInt("ControlType", controlType);
        }

        RandomationCanvas.SetActive(false);
    }

    /// <summary>
    /// Reparents the border marker onto the given button and puts it at anchored position zero
    /// there.
    /// </summary>
    public void SetButtonBorder(Transform tr)
    {
        BorderButton.parent = tr ;
        BorderButton.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
    }

    IEnumerator ChangeControlText()
    {
        yield return new WaitForSeconds(1);
    }

    public void AimButton()
    {
        if (!isZoom)
        {
            ZoomButton.SetActive(true);
            isZoom = true;
        }
        else if (isZoom)
        {
            ZoomButton.SetActive(false);
            isZoom = false;
        }
    }

    /// <summary>
    /// CarLights and SirenToggle do nothing when no car is in reach.
    /// </summary>
    public void CarLights(bool state)
    {
        if (CarInReach)
        {
            CarInReach.GetComponent<CustomVehicleStats>().BackLightState(state);
        }
    }
    public void SirenToggle()
    {
        if (CarInReach)
        {
            CarInReach.GetComponent<CustomVehicleStats>().SirenToggle();
        }
    }
    
    /// <summary>
    /// Flips the visible control type between its two child layouts. The canvas is enabled during
    /// the checks for the same activeInHierarchy reason as in SetControl.
    /// </summary>
    public void SwapControl()
    {
        RandomationCanvas.SetActive(true);

        if (ControlType0.activeInHierarchy)
        {
            if (ControlType0.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                ControlType0.transform.GetChild(0).gameObject.SetActive(false);
                ControlType0.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                ControlType0.transform.GetChild(0).gameObject.SetActive(true);
                ControlType0.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
        if (ControlType1.activeInHierarchy)
        {
            if (ControlType1.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                ControlType1.transform.GetChild(0).gameObject.SetActive(false);
                ControlType1.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                ControlType1.transform.GetChild(0).gameObject.SetActive(true);
                ControlType1.transform.GetChild(1).gameObject.SetActive(false);
            }
        }
        if (ControlType2.activeInHierarchy)
        {
            if (ControlType2.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                ControlType2.transform.GetChild(0).gameObject.SetActive(false);
                ControlType2.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                ControlType2.transform.GetChild(0).gameObject.SetActive(true);
                ControlType2.transform.GetChild(1).gameObject.SetActive(false);
            }
        }

        RandomationCanvas.SetActive(false);
    }

    /// <summary>
    /// Shows a random tip every three seconds, alternating between the two text fields.
    /// Random.Range with ints excludes the upper bound, so any index from 0 to Tips.Length - 1 can
    /// come up, repeats included, and this runs until the scene change ends it.
    /// </summary>
    IEnumerator ChangeTip()
    {
        string[] Tips = { "The further you progress the more weapons you get", "Each level increases difficulty", "Use the handbrake button for a drift", "Your ammo stock in quite handsome",
        "Unlike enemies vehicle your vechile doesn't get damage", "Want to replay a level? Go into the select level option in main menu","Avoid killing civilians if found",
        "At the back of the city you'll find other racers whom you can enjoy with","You can change control type and swap position of controls from the in game menu",
        "Destroy enemy vehicles by crashing into them" , "The bar above the enemy vehicleis the health of the vehicle", "Damage done to enemy vehicle is based upon the velocity of the player"
        };
        
        while (true)
        {
            TipText1.text = Tips[Random.Range(0, Tips.Length)];
            yield return new WaitForSeconds(3);
            TipText2.text = Tips[Random.Range(0, Tips.Length)];
            yield return new WaitForSeconds(3);

        }
    }
}
