using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs and statics, captures the console, and drives the game
/// with the example host's input lines.
/// </summary>
public abstract class GameTest
{
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Output);
        PlayerPrefs.DeleteAll();
        MainMenuManager.CustomLevel = "Custom";
        MainMenuManager.EventNumber = 99;
        MainMenuManager.SoundOn = true;
        MainMenuManager.BloodOn = true;
        UIItemSlot.heldItem = null;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Loads the city in the mode set, on the given event (by default none).
    /// </summary>
    protected static void City(int eventNumber = 99)
    {
        MainMenuManager.EventNumber = eventNumber;
        Host.Load(1);
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Host.Execute(line);
    }

    protected static GameObject Obj(string path)
    {
        return Host.Find(path);
    }

    protected static T Get<T>(string path)
    {
        return Host.Find(path).GetComponent<T>();
    }

    protected static string Text(string path)
    {
        return Get<UnityEngine.UI.Text>(path).text;
    }

    protected static object Field(object owner, string name)
    {
        return Scenes.FieldOf(owner, name).GetValue(owner);
    }

    protected static int Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    }

    protected int Count(string text)
    {
        return Output.ToString().Split(text).Length - 1;
    }
}
