/*
 * Drives the main menu scene (build index 0) through the host's input lines, then checks which
 * panels and popups are active, which ad and link lines reach the console, and what the menu
 * leaves in MainMenuManager statics and PlayerPrefs for the city scene at index 1. The base class
 * resets CustomLevel to "Custom", so seeing "Normal" afterwards proves that Play set it. Waits are
 * split around each delay, so every timed assertion pins an edge from both sides.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuOpensWithTheUnlockedLevelsAndAds()
    {
        // With RandomEvents at 2 the test expects five of the fifteen level buttons, indices 0 to
        // 4, to be unlocked, and the rest to show their Lock child.
        PlayerPrefs.SetInt("RandomEvents", 2);
        Host.Load(0);

        Assert.True(Obj("TitlePanel").activeSelf && Obj("ButtonPanel").activeSelf);
        for (int i = 0; i < 15; i++)
        {
            Assert.Equal(i < 5, Get<Button>("LevelButton" + i).interactable);
            Assert.Equal(i >= 5, Obj("LevelButton" + i + "/Lock").activeSelf);
        }
        Assert.Contains("interstitial 0", Output.ToString());
        Assert.Contains("banner 1", Output.ToString());
    }

    [Fact]
    public void PlayShowsTheLoadingScreenThenLoadsTheCityInNormalMode()
    {
        Host.Load(0);
        // At 2.9 seconds only the first tip is filled in, and the second appears within the next
        // 0.2, so the tip change falls between 2.9 and 3.1 seconds.
        Do("MainMenu Play", "wait 2.9");

        Assert.True(Obj("LoadingPopup").activeSelf);
        Assert.NotEqual("", Text("TipText1"));
        Assert.Equal("", Text("TipText2"));
        Assert.True(Get<Image>("LoadingImage3").fillAmount > 0.1f);
        Assert.Contains("banner hidden", Output.ToString());
        Do("wait 0.2");
        Assert.NotEqual("", Text("TipText2"));
        // This brings the total to 9.9 seconds and the menu is still active; the next 0.2 crosses
        // the load point, which lies between 9.9 and 10.1 seconds after Play.
        Do("wait 6.8");
        Assert.Equal(0, Scene());
        Do("wait 0.2");
        Assert.Equal(1, Scene());
        Assert.Equal("Normal", MainMenuManager.CustomLevel);
        Assert.Contains("interstitial 2", Output.ToString());
    }

    [Fact]
    public void LevelSelectionOpensAndPlaysTheChosenEvent()
    {
        Host.Load(0);
        // The level selection popup opens in the same 2.9 to 3.1 second window, without the
        // loading popup.
        Do("MainMenu LevelSelect", "wait 2.9");
        Assert.False(Obj("LevelSelectionPopup").activeSelf);
        Do("wait 0.2");
        Assert.True(Obj("LevelSelectionPopup").activeSelf);
        Assert.False(Obj("LoadingPopup").activeSelf);
        Assert.Contains("interstitial 1", Output.ToString());

        // Aligning the border reparents BorderButton under the chosen button, and the description
        // text is set after the 0.5 second animation.
        Do("MainMenu AlignBorderToButton LevelButton5", "MainMenu AnimateLevelDiscription Chase the thief", "wait 0.5");
        Assert.Equal("LevelButton5", Obj("BorderButton").transform.parent.name);
        Assert.Equal("Chase the thief", Text("LevelDiscriptionText"));

        // CustomLevelLoad 5 chooses event 5, and the 10.1 second wait clears the same load delay
        // as Play; the city then shows Event5 while CustomLevel stays "Custom".
        Do("MainMenu CustomLevelLoad 5", "MainMenu PlayCustomGame", "wait 10.1");
        Assert.Equal(1, Scene());
        Assert.Equal("Custom", MainMenuManager.CustomLevel);
        Assert.True(Obj("Event5").activeSelf);
    }

    [Fact]
    public void SettingsAndControlPanelsOpenAndCloseAndTheControlTypeIsSaved()
    {
        Host.Load(0);
        Do("MainMenu Settings");
        Assert.True(Obj("SettingsPopup").activeSelf);
        Assert.False(Obj("TitlePanel").activeSelf);
        Do("MainMenu Control");
        Assert.True(Obj("ControlPopup").activeSelf);
        Assert.False(Obj("SettingsPopup").activeSelf);
        // The city later shows ControlType2 and hides ControlType0, so the chosen control type
        // outlasts the scene change.
        Do("MainMenu ControlSwitchButton 2", "MainMenu ControlSwitchButton 3", "MainMenu ControlBack");
        Assert.False(Obj("ControlPopup").activeSelf);
        Assert.True(Obj("SettingsPopup").activeSelf);
        Do("MainMenu SettingsBack");
        Assert.False(Obj("SettingsPopup").activeSelf);
        Assert.True(Obj("TitlePanel").activeSelf);

        City();
        Assert.True(Obj("ControlType2").activeSelf);
        Assert.False(Obj("ControlType0").activeSelf);
    }

    [Fact]
    public void SoundToggleSwitchesTheListenersAndBloodToggleSetsBloodOn()
    {
        Host.Load(0);
        // Setting isOn through the host runs the toggles' change handlers, which is how the
        // listener and BloodOn change here.
        Do("set SoundToggle Toggle.isOn false", "set BloodToggle Toggle.isOn false");
        Assert.False(Get<AudioListener>("Listener").enabled);
        Assert.False(MainMenuManager.BloodOn);
        Do("set SoundToggle Toggle.isOn true");
        Assert.True(Get<AudioListener>("Listener").enabled);
        // Sound is left off so that both city listeners can be checked once the scene has run for
        // 0.1 seconds.
        Do("set SoundToggle Toggle.isOn false");

        City();
        Do("wait 0.1");
        Assert.False(Get<AudioListener>("Listener1").enabled);
        Assert.False(Get<AudioListener>("Listener2").enabled);
    }

    [Fact]
    public void ExitDialogOpensClosesAndQuits()
    {
        bool quit = false;
        // The quitting event is the only sign of a quit, so this flag records whether any answer
        // reached it.
        Application.quitting += () => quit = true;
        Host.Load(0);
        Do("MainMenu AppExitCliecked PopUp");
        Assert.True(Obj("ExitPopup").activeSelf);
        Assert.False(Obj("TitlePanel").activeSelf);
        Assert.Contains("interstitial 7", Output.ToString());
        // Answering Maybe leaves the dialog open; only No closes it and only Yes quits.
        Do("MainMenu AppExitCliecked Maybe");
        Assert.True(Obj("ExitPopup").activeSelf);
        Do("MainMenu AppExitCliecked No");
        Assert.False(Obj("ExitPopup").activeSelf);
        Assert.True(Obj("TitlePanel").activeSelf);
        Assert.False(quit);
        Do("MainMenu AppExitCliecked Yes");
        Assert.True(quit);
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Host.Load(0);
        Do("MainMenu MoreApps", "MainMenu RateUs", "MainMenu PrivacyPolicy");
        // Each of the three buttons prints one OpenURL line, so a count of exactly three shows
        // that none was skipped or repeated.
        Assert.Equal(3, Count("Application.OpenURL: https://"));
        Assert.Contains("privacy.html", Output.ToString());
    }
}
