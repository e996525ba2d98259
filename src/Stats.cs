/*
 * Keeps the player's silver, gold, experience, per-train speeds, and bought trains and levels in
 * PlayerPrefs, saving on every write; index 0 of trains and of levels counts as owned without
 * buying.
 */
using UnityEngine;

public static class Stats
{
    public const int TicketScore = 10;
    // Top speed of each train in km/h.
    static readonly float[] baseSpeeds = { 90f, 120f, 130f, 140f };

    public static int Silver
    {
        get { return PlayerPrefs.GetInt("silver", 0); }
        set { SetInt("silver", value); }
    }

    public static int Gold
    {
        get { return PlayerPrefs.GetInt("gold", 0); }
        set { SetInt("gold", value); }
    }

    public static int Exp
    {
        get { return PlayerPrefs.GetInt("exp", 0); }
        set { SetInt("exp", value); }
    }

    public static int GetBalanceSilver()
    {
        return 5;
    }

    static float BaseSpeed(int i)
    {
        // Converts km/h to m/s, for example 90 / 3.6 = 25; an index past the four entries throws.
        return baseSpeeds[i] / 3.6f;
    }

    public static float GetSpeedTrain(int i)
    {
        return PlayerPrefs.GetFloat("speedTrain" + i, BaseSpeed(i));
    }

    public static void SetSpeedTrain(int i)
    {
        // Each call cuts the saved speed by 1% of base, with a floor at half of base: train 0 goes
        // 25, 24.75, 24.5 and stops at 12.5.
        float speed = Mathf.Max(GetSpeedTrain(i) - BaseSpeed(i) * 0.01f, BaseSpeed(i) * 0.5f);
        PlayerPrefs.SetFloat("speedTrain" + i, speed);
        PlayerPrefs.Save();
    }

    public static void SetSpeedTrainFill(int i)
    {
        // Saves speed as a fraction of base, from 1 down to 0.5, for example 24.75 / 25 = 0.99.
        PlayerPrefs.SetFloat("fillTrain" + i, GetSpeedTrain(i) / BaseSpeed(i));
        PlayerPrefs.Save();
    }

    public static bool IsTrainAvailable(int i)
    {
        return i == 0 || PlayerPrefs.GetInt("boughtTrain" + i, 0) == 1;
    }

    public static bool IsLevelAvailable(int i)
    {
        return i == 0 || PlayerPrefs.GetInt("boughtLevel" + i, 0) == 1;
    }

    public static void BuyTrain(int i)
    {
        SetInt("boughtTrain" + i, 1);
    }

    public static void BuyLevel(int i)
    {
        SetInt("boughtLevel" + i, 1);
    }

    static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
