using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in world is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new player (empty prefs file) in the example's scene, started as the program starts it; what the
/// game and the activity print is kept in Out. No script may throw.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Console.SetOut(output);
        UnityEngine.Random.InitState(3);
        Screen.SetResolution(1080, 1920, true);
        Launch();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
        Assert.Empty(PlayerLoop.Errors);
    }

    /// <summary>Starts the program again; the prefs stay.</summary>
    protected static void Launch(bool android = false)
    {
        Scene.Build(android);
        PlayerLoop.Frame();
    }

    protected string Out => output.ToString();
    protected static void Wait(float seconds) => PlayerLoop.Run(seconds);
    protected static void Click(string name)
    {
        Assert.True(GameObject.Find(name)?.GetComponent<Button>().Tap(), "tap on " + name);
        PlayerLoop.Frame();
    }
    protected static bool Shown(string name) => Scene.Get(name).activeInHierarchy;
    protected static string Text(string name) => Scene.Get(name).GetComponent<Text>().text;
    protected static string Sprite(string name) => Scene.Get(name).GetComponent<Image>().sprite.name;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static GameObject Car => GameObject.FindWithTag("Player");
    protected static void Key(KeyCode k, float seconds)
    {
        Input.PressKey(k);
        Wait(seconds);
        Input.ReleaseKey(k);
        PlayerLoop.Frame();
    }

    protected static void OpenGarage()
    {
        Wait(1);
        Click("Main_PlayerButton");
        Wait(0.6f);
    }

    /// <summary>A swipe on the garage car (the "Cube" is at the screen's centre).</summary>
    protected static void Swipe(float dx, float x = 540, float y = 960)
    {
        Input.Touch(x, y);
        PlayerLoop.Frame();
        Input.Lift(x + dx, y);
        PlayerLoop.Frame();
    }

    /// <summary>From the menu through the garage to the end of the countdown; a run after the first unless asked.</summary>
    protected static void StartRun(bool first = false, bool android = false)
    {
        if (!first) PlayerPrefs.SetInt("First", 1);
        Launch(android);
        OpenGarage();
        Click("PlayButton");
        Wait(3.1f);
        Assert.True(Data.AllowCtlCar);
    }

    /// <summary>Places a copy of a prefab on the road ahead of the car, as the road triggers do.</summary>
    protected static GameObject Ahead(GameObject prefab, float x, float dz) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, Car.transform.position.z + dz), Quaternion.identity, Data.Instance.ToolsBottle.transform);
}
