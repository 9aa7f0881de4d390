using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainMenuManager : MonoBehaviour
{
    #region Variables

    public static int EventNumber;

    private AsyncOperation async; // To load a level in background

    [Header("First Screen Panel")]
    [SerializeField]
    private Transform FirstScreenPanel;  // The holder panel for all first screen objects
    //Loading Screen
    [Header("Loading Screen")]
    [SerializeField]
    private GameObject LoadingPopup;     // Loading Panel that covers the screen
    [SerializeField]
    private GameObject LoadingImage1;    // One of the images that are animated
    [SerializeField]
    private GameObject LoadingImage2;    // One of the images that are animated
    [SerializeField]
    private GameObject LoadingImage3;    // One of the images that are animated
    [SerializeField]
    private Text TipText1;
    [SerializeField]
    private Text TipText2;
    //Settings Panel
    [Header("Settings Panels")]
    [SerializeField]
    private EasyTween SettingsPopup; // Setting Panel conytains all the settings option
    [SerializeField]
    private Toggle SoundToggle;      // Sound button to on and off sound
    [SerializeField]
    private Toggle BloodToggle;      // Blood button to on and off blood
    //Control Panel     
    [Header("Control Panel")]
    [SerializeField]
    private EasyTween ControlPopup;      // Control Panel for settings all the controls
    //Exit Panel        
    [Header("Exit Panel")]
    [SerializeField]
    private GameObject ExitPopup;       // Exit pop up that shows all options to exit the game
    //Level Selection Panel
    [Header("Level Selection Panel")]
    [SerializeField]
    private GameObject LevelSelectionPopup; // This is the big panel where it consists all of the level select props
    [SerializeField]
    private Transform LevelButtonList;      // It is the list that holds all of the selection option button
    [SerializeField]
    private Text LevelDiscriptionText;      // This is where you see the discription of the level or vehicle you selected
    [SerializeField]
    private Transform BorderButton;         // Highlttes which button we have selected
    //Custom Levels
    public static string CustomLevel = string.Empty;
    [Space(25)]
    [SerializeField]
    private AudioListener Listener;

    public static bool BloodOn = true;
    public static bool SoundOn= true;
    #endregion

    #region Unity Methods

    private void Start()
    {
        //Customize the amount of level you want to unlock
        int Events = 0;

        // The stored total of special levels is overwritten with 3 on every menu start, so this
        // line decides that part of the unlock count.
        PlayerPrefs.SetInt("SepcialEvents", 3); // Set this to the current total of special levels to be unlocked

        // Example: 4 random plus 3 special unlocks the first 7 buttons. LevelButtonList needs at
        // least this many children, since GetChild throws past the last one.
        Events = PlayerPrefs.GetInt("RandomEvents") + PlayerPrefs.GetInt("SepcialEvents");   // Number of levels unlocked in the menu

        for (int i = 0; i < Events; i++)
        {
            LevelButtonList.GetChild(i).GetComponent<Button>().interactable = true;
            // The first child of each level button is hidden once the level is unlocked.
            LevelButtonList.GetChild(i).GetChild(0).gameObject.SetActive(false);
        }

        // Pop up ConsoliAds interstitial Ad on Scene Load
        if (ConsoliAds.Instance)
        {
            // Shows an interstitial when the menu scene starts, then the banner.
            ConsoliAds.Instance.ShowInterstitial(0);

            //Show Banner Ads As soon as Game Freshly Loads
            ConsoliAds.Instance.ShowBanner(1);
        }

        FirstScreenPanelAnimation();
    }
    #endregion

    #region Public Methods

    public void FirstScreenPanelAnimation()
    {
        // Every first screen child needs an EasyTween, or GetComponent returns null and the call
        // throws.
        for (int i = 0; i < FirstScreenPanel.childCount; i++)
        {
            FirstScreenPanel.GetChild(i).GetComponent<EasyTween>().OpenCloseObjectAnimation();     // This is to call all the animation in the first screen
        }
    }

    public void Play()              // Called on the play button
    {
        CustomLevel = "Normal";
        LoadLevel(1);
    }

    public void LevelSelect()       //Called in the level selection panel
    {
        StartCoroutine(ChangeTip());
        StartCoroutine(FakeLoad());
    }

    public void MoreApps()                  // Called on the more apps button
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    }

    public void RateUs()            // Called on the rate us button 
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void PrivacyPolicy()      // Called when the policy button is clicked
    {
        Application.OpenURL("https://studio.example/privacy.html");
    }

    public void Settings()          // opens the settings panel
    {
        FirstScreenPanelAnimation();
        SettingsPopup.OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Same two calls as Settings in reverse order, so each panel gets one call going in and one
    /// coming out.
    /// </summary>
    public void SettingsBack()      // closes the settings panel
    {
        SettingsPopup.OpenCloseObjectAnimation();
        FirstScreenPanelAnimation();
    }

    public void Control()           // opens up the control panel
    {
        SettingsPopup.OpenCloseObjectAnimation();
        ControlPopup.OpenCloseObjectAnimation();
    }

    public void ControlBack()       // closes the control panel
    {
        ControlPopup.OpenCloseObjectAnimation();
        SettingsPopup.OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Any index other than 0, 1 or 2 leaves the saved ControlType unchanged.
    /// </summary>
    public void ControlSwitchButton(int index)      // Called on the control buttons, pass: 0 for button, 1 for steering, 2 for Hybrid
    {
        switch (index)
        {
            case 0:
                PlayerPrefs.SetInt("ControlType", 0);
                break;
            case 1:
                PlayerPrefs.SetInt("ControlType", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("ControlType", 2);
                break;
        }
    }

    public void LoadLevel(int Index)    //Loading level and showing Loading Screen
    {
        // LoadingAnimation reads async only after its first waits, so assigning async after
        // starting the coroutine is in time.
        StartCoroutine(ChangeTip());
        StartCoroutine(LoadingAnimation(Index));
        async = SceneManager.LoadSceneAsync(Index);
        // The scene loads in the background but does not switch until LoadingAnimation sets this
        // back to true.
        async.allowSceneActivation = false;
    }

    public void CustomLevelLoad(int EventNumber)    // Custom level splits up the level selection into diffrent categories
    {
        // The parameter hides the static field, so the class name is needed to assign the field.
        MainMenuManager.EventNumber = EventNumber;
    }

    public void PlayCustomGame()      // Called on the play button 
    {
        CustomLevel = "Custom";
        LoadLevel(1);
    }
    #endregion

    #region Coroutine 

    private IEnumerator LoadingAnimation(int Index)         //Loading image animation after clicking on Play Button
    {
        float Counter = 0;

        // WaitForSeconds uses scaled time, so a timeScale of 0 left over from a pause would stop
        // this loop from ever advancing.
        Time.timeScale = 1f;

        //Hiding Banner Before Level Loads
        if (ConsoliAds.Instance)
        {
            //Hide Banner
            ConsoliAds.Instance.HideBanner();
        }

        LoadingPopup.SetActive(true);

        while (true)
        {
            LoadingImage2.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            LoadingImage2.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            // Each pass waits 1 second and adds 0.5, so activation comes after 10 passes, about 10
            // seconds.
            Counter += 0.5f;

            if (LoadingImage3.GetComponent<Image>().fillAmount >= 1)         // fills up the image as it goes to 100%
            {
                // Wraps the bar back to 0.75, so after the add below it reads 0.85 rather than
                // staying full.
                LoadingImage3.GetComponent<Image>().fillAmount = 0.75f;
            }

            LoadingImage3.GetComponent<Image>().fillAmount += 0.1f;

            if (Counter >= 5)
            {
                if (ConsoliAds.Instance)
                {
                    ConsoliAds.Instance.ShowInterstitial(2);
                }
                async.allowSceneActivation = true;
                break;
            }

        }

    }

    private IEnumerator FakeLoad()      // Called when the level selection button is loaded
    {
        float Counter = 0;

        LoadingPopup.SetActive(true);

        while (true)
        {
            LoadingImage2.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            LoadingImage2.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            // Adds 2 per one-second pass: 2, 4, 6, so the popup closes after about 3 seconds.
            Counter += 2f;
            if (LoadingImage3.GetComponent<Image>().fillAmount >= 1)        // fills up the image as it goes to 100%
            {
                LoadingImage3.GetComponent<Image>().fillAmount = 0.75f;
            }

            LoadingImage3.GetComponent<Image>().fillAmount += 0.1f;
            if (Counter >= 5)
            {
                LoadingPopup.SetActive(false);
                break;
            }

        }

        LevelSelectionPopup.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        if (ConsoliAds.Instance)
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
    }

    public void AppExitCliecked(string senderParam)     // Called On exit button 
    {
        switch (senderParam)
        {
            case "PopUp":       // Exit Pop up
                FirstScreenPanelAnimation();
                ExitPopup.SetActive(true);

                if (ConsoliAds.Instance)
                {
                    ConsoliAds.Instance.ShowInterstitial(7);
                }
                break;
            case "Yes":         // Quiting the game
                Application.Quit();
                break;
            case "No":
                FirstScreenPanelAnimation();
                ExitPopup.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Assigning parent keeps the world position, so the anchored position is zeroed to put the
    /// border on the new button's anchor.
    /// </summary>
    public void AlignBorderToButton(Transform tr)       // Is called on the onClick Event of the character and vehicle selection button
    {
        BorderButton.parent = tr;
        BorderButton.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
    }

    public void AnimateLevelDiscription(string text)
    {
        StartCoroutine(AnimateLevelDiscriptionAnimator(text));
    }
    /// <summary>
    /// Each call starts its own coroutine and earlier ones are not stopped.
    /// </summary>
    private IEnumerator AnimateLevelDiscriptionAnimator(string text)                    // Animates level or vechile discription by typing effect
    {
        LevelDiscriptionText.text = string.Empty;

        foreach (char character in text.ToCharArray())
        {
            LevelDiscriptionText.text += character;
            // WaitForSeconds resumes at most once per frame, so at 60 fps this types about one
            // character per frame, around 1.7 seconds for 100 characters.
            yield return new WaitForSeconds(0.01f);
        }
    }

    private IEnumerator ChangeTip()                         // Called when level selection pop up opens
    {
        string[] Tips =
        {
            "The further you progress the more weapons you get",
            "Each level increases difficulty",
            "Use the handbrake button for a drift",
            "Your ammo stock in quite handsome",
            "Unlike enemies vehicle your vechile doesn't get damage",
            "Want to replay a level? Go into the select level option in main menu",
            "Avoid killing civilians if found",
            "At the back of the city you'll find other racers whom you can enjoy with",
            "You can change control type and swap position of controls from the in game menu","Destroy enemy vehicles by crashing into them",
            "The bar above the enemy vehicleis the health of the vehicle",
            "Damage done to enemy vehicle is based upon the velocity of the player"
        };

        // Loops without end; it stops only when this behaviour is disabled or destroyed, such as
        // when the scene changes.
        while (true)
        {
            // The integer Random.Range excludes its upper bound, so the index stays within the
            // array. The same tip can come up twice in a row.
            TipText1.text = Tips[Random.Range(0, Tips.Length)];
            yield return new WaitForSeconds(3);
            TipText2.text = Tips[Random.Range(0, Tips.Length)];
            yield return new WaitForSeconds(3f);
        }
    }

    #endregion

    /// <summary>
    /// BloodOn follows the toggle's current state.
    /// </summary>
    public void Blood()                             // Turns the blood on and off, thus allowing extra edge to the game
    {
        if (BloodToggle.isOn)
        {
            BloodOn = true;
            return;
        }

        BloodOn = false;
    }

    public void Sound()                             // Turns the sound on and off
    {
        if (SoundToggle.isOn)
        {
            SoundOn = true;
            Listener.enabled = true;
        }
        else
        {
            SoundOn = false;
            Listener.enabled = false;
        }
    }
}
