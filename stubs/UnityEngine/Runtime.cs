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
    public static float unscaledDeltaTime => Engine.FrameTime;
    public static float fixedDeltaTime => Engine.FrameTime;
    public static int frameCount { get; internal set; }

    public static float timeScale
    {
        get { return scale; }
        set { scale = Math.Max(0f, value); }
    }
}

public enum KeyCode
{
    None = 0,
    Return = 13,
    Escape = 27,
    Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow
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
    public static bool isEditor = true;

    public static void Quit()
    {
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void Log(object message, Object context) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine(message);
    public static void LogWarning(object message, Object context) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine(message);
    public static void LogError(object message, Object context) => Console.WriteLine(message);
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
    public readonly string header;
    public HeaderAttribute(string header) => this.header = header;
}

[AttributeUsage(AttributeTargets.Field)]
public class RangeAttribute : Attribute
{
    public readonly float min, max;
    public RangeAttribute(float min, float max) => (this.min, this.max) = (min, max);
}

[AttributeUsage(AttributeTargets.Field)]
public class TooltipAttribute : Attribute
{
    public readonly string tooltip;
    public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
}

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspector : Attribute
{
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute
{
}

// Recorded only: AddComponent does not add the required component.
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    public readonly Type m_Type0;
    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
}
