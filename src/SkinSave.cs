/*
 * Saves the chosen skin's texture name in PlayerPrefs and reads it back.
 */
using UnityEngine;

public static class SkinSave
{
    public static void SetSkin(Texture t)
    {
        PlayerPrefs.SetString("trainSkin", t.name);
        PlayerPrefs.Save();
    }

    public static string GetSkin()
    {
        return PlayerPrefs.GetString("trainSkin", "");
    }
}
