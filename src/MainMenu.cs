/*
 * Runs the main menu as a four-mode state machine. ChangeMode switches the visible panels and
 * refreshes the Play/Buy buttons. Play moves from the start screen to the garage, then the map,
 * then loading the game scene. Back moves the other way, one step at a time. The buttons depend on
 * whether the train or level currently chosen in DepoController is available. The Choose handlers
 * select an index in the depo and mark its button by halving its alpha.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public enum MenuMode { StartScreen, Garage, Map, Loading }
    public MenuMode mode;
    public UILabel buyLabel;
    public UIWidget buyButton;
    public UIWidget playButton;
    public UIWidget loading;
    public UIWidget garage;
    public UIWidget map;
    public UIWidget startScreen;
    public UIButton[] garageButtons;
    public UIButton[] mapButtons;
    [HideInInspector]
    public DepoController depo;

    void Start()
    {
        // Must run before ChooseTrain0 and ChooseLevel0, because both use depo.
        depo = FindObjectOfType<DepoController>();
        ChangeMode(MenuMode.StartScreen);
        ChooseTrain0();
        ChooseLevel0();
        UpdatePlayBuyButton();
    }

    void Update()
    {
    }

    private void ChangeMode(MenuMode newMode)
    {
        mode = newMode;
        garage.gameObject.SetActive(mode == MenuMode.Garage);
        map.gameObject.SetActive(mode == MenuMode.Map);
        startScreen.gameObject.SetActive(mode == MenuMode.StartScreen);
        loading.gameObject.SetActive(mode == MenuMode.Loading);
        // Overrides the line before, so the loading widget stays active and is hidden through
        // alpha 0 instead.
        loading.gameObject.SetActive(true);
        loading.alpha = (mode == MenuMode.Loading ? 1 : 0);
        UpdatePlayBuyButton();
    }

    private void UpdatePlayBuyButton()
    {
        // In the garage and map, Play shows when the chosen item is available; otherwise Buy shows
        // with its price, taken from the matching prices array at the chosen index.
        if (mode == MenuMode.Garage)
        {
            if (Stats.IsTrainAvailable(depo.currentTrainNum))
            {
                playButton.gameObject.SetActive(true);
                buyButton.gameObject.SetActive(false);
            }
            else
            {
                playButton.gameObject.SetActive(false);
                buyButton.gameObject.SetActive(true);
                buyLabel.text = depo.trainPrices[depo.currentTrainNum].ToString();
            }
        }
        else if (mode == MenuMode.Map)
        {
            if (Stats.IsLevelAvailable(depo.currentLevelNum))
            {
                playButton.gameObject.SetActive(true);
                buyButton.gameObject.SetActive(false);
            }
            else
            {
                playButton.gameObject.SetActive(false);
                buyButton.gameObject.SetActive(true);
                buyLabel.text = depo.levelPrices[depo.currentLevelNum].ToString();
            }
        }
        else
        {
            buyButton.gameObject.SetActive(false);
            playButton.gameObject.SetActive(false);
        }
    }

    public void PlayButton()
    {
        SoundPlayer.Instance.PlayClick();
        if (mode == MenuMode.StartScreen)
        {
            // On the first run, the garage and map are skipped, the spawner is set to -1 and the
            // game loads straight away.
            if (Tutorial.isFirstTime)
            {
                Tutorial.isFirstTime = false;
                TrainSpawnManager.currentSpawner = -1;
                ChangeMode(MenuMode.Loading);
                CustomLevelLoader.LoadLevel("game");
            }
            else
            {
                ChangeMode(MenuMode.Garage);
            }
        }
        else if (mode == MenuMode.Garage)
        {
            ChangeMode(MenuMode.Map);
        }
        else if (mode == MenuMode.Map)
        {
            ChangeMode(MenuMode.Loading);
            CustomLevelLoader.LoadLevel("game");
        }
    }

    public void BackButton()
    {
        SoundPlayer.Instance.PlayClick();
        // Back does nothing on the start screen or while loading.
        if (mode == MenuMode.Garage)
        {
            ChangeMode(MenuMode.StartScreen);
        }
        else if (mode == MenuMode.Map)
        {
            ChangeMode(MenuMode.Garage);
        }
    }

    public void BuyButton()
    {
        SoundPlayer.Instance.PlayClick();
        if (mode == MenuMode.Garage)
        {
            depo.BuyTrain(depo.currentTrainNum);
        }
        else if (mode == MenuMode.Map)
        {
            depo.BuyLevel(depo.currentLevelNum);
        }
        // Refreshing after the purchase swaps Buy for Play if the buy made the item available.
        UpdatePlayBuyButton();
    }

    private void SelectTrain(int i)
    {
        SoundPlayer.Instance.PlayClick();
        // For example, selecting 2 makes buttons 0 and 1 fully opaque and button 2 half
        // transparent.
        foreach (var button in garageButtons)
        {
            button.defaultColor = new Color(button.defaultColor.r, button.defaultColor.g, button.defaultColor.b, 1);
        }
        garageButtons[i].defaultColor = new Color(garageButtons[i].defaultColor.r, garageButtons[i].defaultColor.g, garageButtons[i].defaultColor.b, 0.5f);
    }

    private void SelectLevel(int i)
    {
        SoundPlayer.Instance.PlayClick();
        foreach (var button in mapButtons)
        {
            button.defaultColor = new Color(button.defaultColor.r, button.defaultColor.g, button.defaultColor.b, 1);
        }
        mapButtons[i].defaultColor = new Color(mapButtons[i].defaultColor.r, mapButtons[i].defaultColor.g, mapButtons[i].defaultColor.b, 0.5f);
    }

    //Garage

    public void ChooseTrain0()
    {
        depo.ChooseTrain(0);
        UpdatePlayBuyButton();
        SelectTrain(0);
    }

    public void ChooseTrain1()
    {
        depo.ChooseTrain(1);
        UpdatePlayBuyButton();
        SelectTrain(1);
    }

    public void ChooseTrain2()
    {
        depo.ChooseTrain(2);
        UpdatePlayBuyButton();
        SelectTrain(2);
    }

    //Map

    public void ChooseLevel0()
    {
        depo.ChooseLevel(0);
        UpdatePlayBuyButton();
        SelectLevel(0);
    }

    public void ChooseLevel1()
    {
        depo.ChooseLevel(1);
        UpdatePlayBuyButton();
        SelectLevel(1);
    }

    public void ChooseLevel2()
    {
        depo.ChooseLevel(2);
        UpdatePlayBuyButton();
        SelectLevel(2);
    }
}
