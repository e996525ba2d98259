/*
 * Menu singleton that reads the saved train index, 0 if none, and forwards the shop button.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public static MenuController Instance;

    public int currentTrain
    {
        get { return PlayerPrefs.GetInt("playerTrain", 0); }
    }

    void Awake()
    {
        Instance = this;
    }

    public void OpenShop()
    {
        ShopSubway.Instance.OpenShop();
    }
}
