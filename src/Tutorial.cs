/*
 * Persists the first-time flag in PlayerPrefs; it reads true until it is set to false.
 */
using UnityEngine;

public static class Tutorial
{
    public static bool isFirstTime
    {
        get { return PlayerPrefs.GetInt("firstTime", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("firstTime", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
