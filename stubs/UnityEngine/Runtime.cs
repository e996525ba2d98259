// Stand-in for the engine's Time, Input, Application, Debug, SceneManager, Resources and attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

// A fixed step: every frame advances game time by 0.02 s times timeScale.
public static class Time
{
    internal static double now, unscaledNow;
    static float scale = 1f;
    public static float time => (float)now;
    public static float unscaledTime => (float)unscaledNow;
    public static float deltaTime => Engine.FrameTime * scale;
    public static int frameCount { get; internal set; }

    public static float timeScale
    {
        get { return scale; }
        set { scale = Math.Max(0f, value); }
    }
}

public enum KeyCode
{
    /// <summary>
    /// Only letter keys exist, and their numbers match Unity's, where A is 97.
    /// </summary>
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
}

public static class Input
{
    static readonly HashSet<KeyCode> held = new(), current = new(), previous = new();
    public static bool GetKey(KeyCode key) => current.Contains(key);
    public static bool GetKeyDown(KeyCode key) => current.Contains(key) && !previous.Contains(key);
    public static bool GetKeyUp(KeyCode key) => previous.Contains(key) && !current.Contains(key);

    // Host call: the frames from the next one on see the key down (or up).
    public static void SetKey(KeyCode key, bool down)
    {
        if (down)
        {
            held.Add(key);
        }
        else
        {
            held.Remove(key);
        }
    }

    internal static void NextFrame()
    {
        previous.Clear();
        previous.UnionWith(current);
        current.Clear();
        current.UnionWith(held);
    }

    internal static void Clear()
    {
        held.Clear();
        current.Clear();
        previous.Clear();
    }
}

public static class Application
{
    /// <summary>
    /// A writable field here that a test sets to false, whereas Unity's Application.isEditor is a
    /// read-only property.
    /// </summary>
    public static bool isEditor = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    /// <summary>
    /// Warnings and errors print just like Log, with no severity, unlike Unity's console, which
    /// marks them.
    /// </summary>
    public static void LogWarning(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine(message);
}

public class UnityException : Exception
{
    public UnityException(string message) : base(message)
    {
    }
}

public class TextAsset : Object
{
    public TextAsset(string text) => this.text = text;
    public string text { get; }
}

public static class Resources
{
    // Text assets only: Resources/<path>.txt beside the program, or null.
    public static T Load<T>(string path) where T : Object
    {
        var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
        if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file))
        {
            return null;
        }
        return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute
{
}
