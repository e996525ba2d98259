/*
 * Handles depot choices and purchases: the chosen train is saved to PlayerPrefs, while the chosen
 * level only sets TrainSpawnManager's static spawner for this session. Buying charges silver, then
 * records ownership in Stats and refreshes the menu labels if MenuScores exists.
 */
using UnityEngine;

public class DepoController : MonoBehaviour
{
    public int[] trainPrices;
    public int[] levelPrices;
    public int currentTrainNum;
    public int currentLevelNum;

    public void ChooseTrain(int i)
    {
        currentTrainNum = i;
        PlayerPrefs.SetInt("playerTrain", i);
        PlayerPrefs.Save();
    }

    public void ChooseLevel(int i)
    {
        currentLevelNum = i;
        TrainSpawnManager.currentSpawner = i;
    }

    public void BuyTrain(int i)
    {
        // Pay runs only for an item not yet owned, so an owned item, index 0 included, is never
        // charged.
        if (!Stats.IsTrainAvailable(i) && Pay(trainPrices[i]))
        {
            Stats.BuyTrain(i);
            RefreshScores();
        }
    }

    public void BuyLevel(int i)
    {
        if (!Stats.IsLevelAvailable(i) && Pay(levelPrices[i]))
        {
            Stats.BuyLevel(i);
            RefreshScores();
        }
    }

    bool Pay(int price)
    {
        if (Stats.Silver < price)
        {
            return false;
        }
        Stats.Silver -= price;
        return true;
    }

    void RefreshScores()
    {
        if (MenuScores.Instance != null)
        {
            MenuScores.Instance.CheckScores();
        }
    }
}
