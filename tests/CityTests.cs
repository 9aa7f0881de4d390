/*
 * Runs the city level under xUnit and checks the game's scripts against it. Each test builds the
 * scene with City, sometimes after setting the static MainMenuManager.CustomLevel and PlayerPrefs
 * keys that the level reads. It then drives the scene with Do, whose strings name an object and a
 * message with its arguments, or a wait in seconds. Timings are checked by bracketing: the same
 * state is asserted before and after a chosen wait. The checks cover active objects, popup texts,
 * layers, rigidbody flags, PlayerPrefs values and printed lines such as "interstitial 5".
 */
using Invector;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class CityTests : GameTest
{
    [Fact]
    public void NormalModeStartsTheSavedEventWithTheSavedControls()
    {
        // In Normal mode the saved keys choose the event, not City's argument. With RandomEvents 2
        // and SepcialEvents 3, Event5 comes up and Event7 stays off, and ControlType 1 shows only
        // the second of the three layouts.
        MainMenuManager.CustomLevel = "Normal";
        PlayerPrefs.SetInt("RandomEvents", 2);
        PlayerPrefs.SetInt("SepcialEvents", 3);
        PlayerPrefs.SetInt("ControlType", 1);
        City(7);

        Assert.True(Obj("Event5").activeSelf);
        Assert.False(Obj("Event7").activeSelf);
        Assert.True(Obj("ControlType1").activeSelf);
        Assert.False(Obj("ControlType0").activeSelf || Obj("ControlType2").activeSelf);
        Do("wait 0.1");
        Assert.Equal("Event 5: destroy the vehicle and the enemy", Text("ObjectivePopupText"));
    }

    [Fact]
    public void CustomModeStartsTheChosenEventAndNonePast14()
    {
        // Here City's number picks the event directly. 7 turns on Event7, while 15 is past the
        // range, so Event0 through Event14 must all stay off.
        City(7);
        Assert.True(Obj("Event7").activeSelf);
        City(15);
        for (int i = 0; i < 15; i++) Assert.False(Obj("Event" + i).activeSelf);
    }

    [Fact]
    public void WalkingIntoACarDrivesItAndGettingOutWalksAtItsEntrance()
    {
        City();
        var gm = Get<GameManager>("GameManager");
        // Entering the trigger of the car's EntrancePoint child offers the enter button and
        // records the car in CarInReach; leaving the trigger takes both back.
        Do("ThirdPersonCharacter OnTriggerEnter PoliceCar/EntrancePoint");
        Assert.True(Obj("EnterCarButton").activeSelf);
        Assert.Equal(Obj("PoliceCar"), gm.CarInReach);
        Do("ThirdPersonCharacter OnTriggerExit PoliceCar/EntrancePoint");
        Assert.False(Obj("EnterCarButton").activeSelf);
        // The cast makes this a plain reference check. A destroyed GameObject still held in
        // CarInReach would fail it, even though Object's == treats such an object as null.
        Assert.Null((object)gm.CarInReach);

        // SwitchCharacter false gets into the car in reach. The car camera, minimap and driving
        // input move to the car, its layer becomes 8 and its rigidbody stops being kinematic.
        Do("ThirdPersonCharacter OnTriggerEnter PoliceCar/EntrancePoint", "GameManager SwitchCharacter false");
        GameObject car = Obj("PoliceCar");
        Assert.True(Obj("RandomationCanvas").activeSelf && Obj("CarCamera").activeSelf);
        Assert.False(Obj("ThirdPersonCharacter").activeSelf || Obj("InvectorCanvas").activeSelf);
        Assert.Equal(car.transform, Get<SmoothFollow>("CarCamera").target);
        Assert.Equal(car, Get<bl_MiniMap>("MiniMap").m_Target);
        Assert.Equal(8, car.layer);
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        Assert.True(car.GetComponent<MobileInputGet>().enabled);
        Assert.True(Obj("PoliceCar/SpawnUnits").activeSelf && Obj("ExitCarButton").activeSelf);
        Assert.False(Obj("EnterCarButton").activeSelf);

        // Getting out with the lights on shows that leaving also turns off the back lights and
        // SpawnUnits. It places the walker at the entrance point and sets the car back to layer 18
        // and kinematic.
        Do("GameManager CarLights true", "GameManager SwitchCharacter true");
        Assert.True(Obj("ThirdPersonCharacter").activeSelf);
        Assert.False(Obj("CarCamera").activeSelf || Obj("ExitCarButton").activeSelf);
        Assert.Equal(Obj("PoliceCar/EntrancePoint").transform.position, Obj("ThirdPersonCharacter").transform.position);
        Assert.Equal(Obj("ThirdPersonCharacter"), Get<bl_MiniMap>("MiniMap").Player);
        Assert.Equal(18, car.layer);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(Obj("PoliceCar/SpawnUnits").activeSelf || Obj("PoliceCar/BackLights_1").activeSelf);
        Assert.True(gm.CurrentRole);
    }

    [Fact]
    public void GettingInAndOutCanBeForbidden()
    {
        City();
        // With entry forbidden, the trigger shows no button. Even a car put straight into
        // CarInReach is not entered by SwitchCharacter false.
        Do("GameManager AllowedToGetInCar false", "ThirdPersonCharacter OnTriggerEnter PoliceCar/EntrancePoint");
        Assert.False(Obj("EnterCarButton").activeSelf);
        Get<GameManager>("GameManager").CarInReach = Obj("PoliceCar");
        Do("GameManager SwitchCharacter false");
        Assert.True(Obj("ThirdPersonCharacter").activeSelf);

        // Entry is allowed, the car is entered, then exit is forbidden. SwitchCharacter true
        // leaves the driver in the car on layer 8 until exit is allowed again.
        Do("GameManager AllowedToGetInCar true", "GameManager SwitchCharacter false", "GameManager AllowedToGetOutOfCar false", "GameManager SwitchCharacter true");
        Assert.False(Obj("ThirdPersonCharacter").activeSelf);
        Assert.Equal(8, Obj("PoliceCar").layer);
        Do("GameManager AllowedToGetOutOfCar true", "GameManager SwitchCharacter true");
        Assert.True(Obj("ThirdPersonCharacter").activeSelf);
    }

    [Fact]
    public void StartInCarDrivesTheDefaultCar()
    {
        City();
        // StartInCar needs no trigger. After 0.1 s the character is hidden, and DefaultCar is in
        // reach, followed by the camera and driven.
        Do("GameManager StartInCar", "wait 0.1");
        GameObject car = Obj("DefaultCar");
        Assert.False(Obj("ThirdPersonCharacter").activeSelf);
        Assert.Equal(car, Get<GameManager>("GameManager").CarInReach);
        Assert.Equal(car.transform, Get<SmoothFollow>("CarCamera").target);
        Assert.Equal(8, car.layer);
        Assert.True(car.GetComponent<MobileInputGet>().enabled && Obj("ExitCarButton").activeSelf);
    }

    [Fact]
    public void MissionPanelsTypeTheirText()
    {
        City();
        // Three panels open at once. At 0.1 s the objective text is whole, but the instruction's
        // OK button is not yet interactable. By 0.6 s the instruction and task texts are typed out
        // and the button works.
        Do("GameManager InstructionPanel Go north", "GameManager TaskUpdatePanel Done", "GameManager ObjectivePanel Find the car", "wait 0.1");
        Assert.False(Get<Button>("InstructionPopupOkButton").interactable);
        Assert.Equal("Find the car", Text("ObjectivePopupText"));
        Do("wait 0.5");
        Assert.True(Obj("InstructionPopup").activeSelf && Obj("TaskPopup").activeSelf);
        Assert.Equal("Go north", Text("InstructionPopupText"));
        Assert.Equal("Done", Text("TaskPopupText"));
        Assert.True(Get<Button>("InstructionPopupOkButton").interactable);
        // The task popup closes on its own between 2.1 s and 2.4 s after the panels opened, while
        // the instruction popup stays open.
        Do("wait 1.5");
        Assert.True(Obj("TaskPopup").activeSelf);
        Do("wait 0.3");
        Assert.False(Obj("TaskPopup").activeSelf);
        Assert.True(Obj("InstructionPopup").activeSelf);
    }

    [Fact]
    public void TimerCountsDownAndFailsTheLevelOnce()
    {
        City();
        // A 3 s timer shows Time: 3 at once and Time: 2 one second later.
        Do("GameManager StartTimer 3");
        Assert.True(Obj("TimerPopup").activeSelf);
        Assert.Equal("Time: 3", Text("TimerPopupText"));
        Do("wait 1");
        Assert.Equal("Time: 2", Text("TimerPopupText"));
        // LevelFailed is called both before and after the count reaches 0 at 3.1 s (1 + 2.1). The
        // fail popup opens with the minimap frame hidden, yet interstitial 5 is printed only once.
        Do("GameManager LevelFailed", "wait 2.1", "GameManager LevelFailed");
        Assert.Equal("Time: 0", Text("TimerPopupText"));
        Assert.True(Obj("LevelFailPopup").activeSelf);
        Assert.False(Obj("MiniMapFrame").activeSelf);
        Assert.Equal(1, Count("interstitial 5"));
    }

    [Fact]
    public void StopTimerStopsTheCountAndStartTimerRestartsIt()
    {
        City();
        // Stopping right after starting leaves the text at Time: 2 after 4 s, rather than running
        // down to 0.
        Do("GameManager StartTimer 3", "GameManager StopTimer", "wait 4");
        Assert.Equal("Time: 2", Text("TimerPopupText"));
        // A 1 s timer stopped at 0.5 s never fails the level, even 2 s later.
        Do("GameManager StartTimer 1", "wait 0.5", "GameManager StopTimer", "wait 2");
        Assert.False(Obj("LevelFailPopup").activeSelf);

        // Restarting at 0.5 s begins a fresh 3 s count, so it reads Time: 2 one second later. At
        // 2.9 s after the restart (3.4 s after the first start) nothing has failed, so the first
        // count no longer runs.
        Do("GameManager StartTimer 3", "wait 0.5", "GameManager StartTimer 3", "wait 1");
        Assert.Equal("Time: 2", Text("TimerPopupText"));
        Do("wait 1.9");
        Assert.False(Obj("LevelFailPopup").activeSelf);
    }

    [Fact]
    public void ReachedGoalClearsTheSpecialEventAndOpensTheCompletePopup()
    {
        MainMenuManager.CustomLevel = "Normal";
        // SepcialEvents 1 selects Event1. After VehicleDestroyed alone the saved counter stays 1.
        // After EnemyKilled it becomes 2, the timer stops, getting out is allowed and interstitial
        // 4 is printed.
        PlayerPrefs.SetInt("SepcialEvents", 1);
        City();
        Do("wait 0.1", "GameManager StartTimer 30", "Event1 VehicleDestroyed", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("SepcialEvents"));
        Do("Event1 EnemyKilled", "wait 0.1");
        var gm = Get<GameManager>("GameManager");
        Assert.False(gm.IsTimerActive());
        Assert.Equal(2, PlayerPrefs.GetInt("SepcialEvents"));
        Assert.True(gm.IsAllowedToGetOutOfCar);
        Assert.Contains("interstitial 4", Output.ToString());
        // The complete popup, with its continue button, opens between 1.9 s and 2.2 s after the
        // goal.
        Do("wait 1.8");
        Assert.False(Obj("LevelCompletePopup").activeSelf);
        Do("wait 0.3");
        Assert.True(Obj("LevelCompletePopup").activeSelf && Obj("LevelCompletePopupContinueButton").activeSelf);
        Assert.Equal("Goal reached", Text("TaskPopupText"));

        // 10.1 s after AfterEventCompleted the level runs Event2, matching the saved counter of 2.
        Do("GameManager AfterEventCompleted", "wait 10.1");
        Assert.True(Obj("Event2").activeSelf);
    }

    [Fact]
    public void EventClearedSavesOnlyInNormalMode()
    {
        MainMenuManager.CustomLevel = "Normal";
        City();
        // In Normal mode, EventCleared false sets RandomEvents to 1 and leaves SepcialEvents
        // unset.
        Do("GameManager EventCleared false");
        Assert.Equal(1, PlayerPrefs.GetInt("RandomEvents"));
        Assert.False(PlayerPrefs.HasKey("SepcialEvents"));

        // Under Custom, RandomEvents still reads 1 after both calls, SepcialEvents stays unset and
        // the continue button stays hidden 2.1 s later.
        MainMenuManager.CustomLevel = "Custom";
        City();
        Do("GameManager EventCleared true", "GameManager EventCleared false", "wait 2.1");
        Assert.Equal(1, PlayerPrefs.GetInt("RandomEvents"));
        Assert.False(PlayerPrefs.HasKey("SepcialEvents"));
        Assert.False(Obj("LevelCompletePopupContinueButton").activeSelf);
    }

    [Fact]
    public void PauseStopsTheGameAndResumeBringsItBack()
    {
        City();
        // While paused, the stub's frames carry zero deltaTime and Time.now stops, so any
        // WaitForSeconds in the scripts stalls until resume.
        Do("GameManager PauseGame", "wait 0.5");
        Assert.False(Get<v_AIController>("Enemy").enabled);
        Assert.False(Obj("InvectorCanvas").activeSelf || Obj("SharedCanvas").activeSelf || Obj("PauseButton").activeSelf || Obj("MiniMapFrame").activeSelf);
        Assert.True(Obj("PausePopup").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("interstitial 3", Output.ToString());

        // Resuming restores the HUD and timeScale 1 at once. The Enemy's AI comes back only
        // between 0.9 s and 1.1 s later.
        Do("GameManager ResumeGame", "wait 0.9");
        Assert.True(Obj("InvectorCanvas").activeSelf && Obj("SharedCanvas").activeSelf && Obj("PauseButton").activeSelf && Obj("MiniMapFrame").activeSelf);
        Assert.False(Obj("PausePopup").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Get<v_AIController>("Enemy").enabled);
        Do("wait 0.2");
        Assert.True(Get<v_AIController>("Enemy").enabled);
    }

    [Fact]
    public void RestartReloadsTheCityAndMainMenuLoadsTheMenu()
    {
        City();
        GameObject before = Obj("GameManager");
        // RestartGame shows the loading popup within 0.1 s. After 10 s more, scene 1 runs again
        // with a new GameManager object.
        Do("GameManager RestartGame", "wait 0.1");
        Assert.True(Obj("LoadingPopup").activeSelf);
        Do("wait 10");
        Assert.Equal(1, Scene());
        Assert.NotEqual(before, Obj("GameManager"));
        Do("GameManager MainMenu", "wait 10.1");
        Assert.Equal(0, Scene());
        // Object's implicit bool makes this pass only if MainMenu exists and is not destroyed.
        Assert.True(Obj("MainMenu"));
    }

    [Fact]
    public void ControlLayoutsShowSwapAndFallBackToLayoutZero()
    {
        City();
        // Layout 2 turns on in its PositionA arrangement, hides the other layouts and the
        // RandomationCanvas, and is saved. SwapControl then switches it to PositionB.
        Do("GameManager SetControl 2");
        Assert.True(Obj("ControlType2").activeSelf && Obj("ControlType2/PositionA").activeSelf);
        Assert.False(Obj("ControlType0").activeSelf || Obj("ControlType1").activeSelf || Obj("RandomationCanvas").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("ControlType"));
        Do("GameManager SwapControl");
        Assert.False(Obj("ControlType2/PositionA").activeSelf);
        Assert.True(Obj("ControlType2/PositionB").activeSelf);

        // An unknown layout number falls back to layout 0 on screen, yet 9 is still saved as
        // given.
        Do("GameManager SetControl 9");
        Assert.True(Obj("ControlType0").activeSelf);
        Assert.False(Obj("ControlType2").activeSelf);
        Assert.Equal(9, PlayerPrefs.GetInt("ControlType"));

        Do("GameManager SetButtonBorder ControlType0/PositionA");
        Assert.Equal("PositionA", Obj("BorderButton").transform.parent.name);
    }

    [Fact]
    public void AimTogglesZoomAndTheCarsLightsAndSirenSwitch()
    {
        City();
        Do("GameManager AimButton");
        Assert.True(Obj("ZoomButton").activeSelf);
        Do("GameManager AimButton");
        Assert.False(Obj("ZoomButton").activeSelf);

        // Each SirenToggle flips the car's AudioSource, on after the first call and off after the
        // second, while CarLights sets both back lights to its argument.
        Do("GameManager StartInCar", "wait 0.1", "GameManager CarLights true", "GameManager SirenToggle");
        Assert.True(Obj("DefaultCar/BackLights_1").activeSelf && Obj("DefaultCar/BackLights_2").activeSelf);
        Assert.True(Get<AudioSource>("DefaultCar").enabled);
        Do("GameManager CarLights false", "GameManager SirenToggle");
        Assert.False(Obj("DefaultCar/BackLights_1").activeSelf || Obj("DefaultCar/BackLights_2").activeSelf);
        Assert.False(Get<AudioSource>("DefaultCar").enabled);
    }

    [Fact]
    public void BustedShowsTheTargetThenFreezesTheCar()
    {
        City();
        // Busting the Enemy shows BustedImage and points the car camera at the Enemy. By 5.1 s the
        // image is gone, the camera is back on DefaultCar and the car is frozen as kinematic.
        Do("GameManager StartInCar", "wait 0.1", "GameManager SetTargetOfCarCamera Enemy", "wait 0.1");
        Assert.True(Obj("BustedImage").activeSelf);
        Assert.Equal(Obj("Enemy").transform, Get<SmoothFollow>("CarCamera").target);
        Do("wait 5");
        Assert.False(Obj("BustedImage").activeSelf);
        Assert.Equal(Obj("DefaultCar").transform, Get<SmoothFollow>("CarCamera").target);
        Assert.True(Get<Rigidbody>("DefaultCar").isKinematic);
    }
}
