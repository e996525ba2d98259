// Stand-in for the engine's PlayerPrefs: kept in PlayerPrefs.txt beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine;

public static class PlayerPrefs
{
    static Dictionary<string, object> store;
    static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

    static Dictionary<string, object> Store => store ??= Load();

    // A value of another type than asked gives the default.
    public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
    public static float GetFloat(string key, float defaultValue = 0f) => Store.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    public static void SetInt(string key, int value) => Set(key, value);
    public static void SetFloat(string key, float value) => Set(key, value);
    public static void SetString(string key, string value) => Set(key, value ?? "");
    public static bool HasKey(string key) => Store.ContainsKey(key);
    public static void DeleteAll() => Set(null, null);

    // Every change is written at once.
    static void Set(string key, object value)
    {
        if (key is null)
        {
            Store.Clear();
        }
        else
        {
            Store[key] = value;
        }
        // Saves on every change, unlike Unity, which writes prefs to disk only on Save or at quit.
        Save();
    }

    // One line a key: type letter (i, f, s), escaped key, escaped value, separated by tabs.
    public static void Save()
    {
        var sb = new StringBuilder();
        foreach (var kv in Store)
        {
            char type = kv.Value is int ? 'i' : kv.Value is float ? 'f' : 's';
            var text = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
            sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
        }
        try
        {
            File.WriteAllText(FilePath, sb.ToString());
        }
        catch (IOException e)
        {
            Console.WriteLine("PlayerPrefs not saved: " + e.Message);
        }
    }

    static Dictionary<string, object> Load()
    {
        var loaded = new Dictionary<string, object>();
        foreach (var line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
        {
            var parts = line.Split('\t');
            if (parts.Length != 3) continue;
            var key = Unescape(parts[1]);
            var text = Unescape(parts[2]);
            if (parts[0] == "i" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
            {
                loaded[key] = i;
            }
            else if (parts[0] == "f" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f))
            {
                loaded[key] = f;
            }
            else if (parts[0] == "s")
            {
                loaded[key] = text;
            }
        }
        return loaded;
    }

    static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

    static string Unescape(string s)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] != '\\' || i + 1 == s.Length)
            {
                sb.Append(s[i]);
                continue;
            }
            char c = s[++i];
            sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
        }
        return sb.ToString();
    }
}
