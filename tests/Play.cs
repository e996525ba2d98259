/*
 * Shared helpers for the test classes. Start rebuilds engine state, Load swaps scenes, Do runs
 * command strings through Commands.Run, and the rest look up scene objects by name. The tests
 * share this static state, so parallel runs are turned off.
 */
using System.Linq;
using UnityEngine;
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static void Start(string scene)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        UISpeedLeveler.autobotMode = false;
        TrainSpawnManager.currentSpawner = -1;
        AMConfigsParser.AMBuildParamsInside.unlock = false;
        AMEvents.Ad.Banner.disabled = false;
        // Start also resets statics that outlive a scene load and seeds Random with 1, so every
        // test begins alike.
        Random.InitState(1);
        Program.Register();
        Load(scene);
    }

    public static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Step();
    }

    public const string Door = "click Train(Clone) SwitchDoors";

    // The game with the intro skipped: the train stands at StationA0, the lever at 0.
    public static void Skip()
    {
        Start("game");
        Do("click EndGameNextButton MaySkip");
    }

    public static void Do(params string[] lines)
    {
        foreach (var l in lines) Commands.Run(l);
    }

    /// <summary>
    /// Returns the first object with that exact name, or null. Get then throws, while Active treats
    /// a missing object as inactive.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static bool Active(string name) => Find(name)?.activeInHierarchy == true;
    public static bool Open(string door, int car = 0) =>
        GameController.Instance.trains[car].GetComponentsInChildren<Doors>().First(d => d.name == door).open;
    public static string LastSound() => Get<AudioSource>("SoundPlayer").lastClip?.name;
    public static string TextOf(string name) => Find(name).GetComponent<UnityEngine.UI.Text>()?.text ?? Find(name).GetComponent<UILabel>().text;
}
