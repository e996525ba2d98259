// The depot menu scene: its objects and their fields as the scene sets them (art is blank placeholders).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the depot menu. Program registers Build under "menu" and loads it when no scene name is
/// given.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// Twelve names are turned into clips in this same order; the game scene lists its own eleven.
    /// </summary>
    static readonly string[] clipNames =
    {
        "click", "coins", "cashier", "speed_ticket", "metroarrive", "doorclose", "dooropen", "tumbler",
        "startengine", "indicators", "train_pneumo", "trainArrive"
    };

    public static void Build()
    {
        Add<DDDStoreManager>("Store", null);
        Add<InAppSubway>("InAppSubway", null);

        SoundPlayer sound = Add<SoundPlayer>("SoundPlayer", null);
        sound.source = sound.gameObject.AddComponent<AudioSource>();
        sound.clips = new AudioClip[clipNames.Length];
        for (int i = 0; i < clipNames.Length; i++)
        {
            sound.clips[i] = new AudioClip { name = clipNames[i] };
        }

        BuildMainMenu();
        BuildShop();

        // The silver and gold scores are Text children of MenuScores.
        MenuScores scores = Add<MenuScores>("MenuScores", null);
        scores.silver = Add<Text>("ScoreSilver", scores.transform);
        scores.gold = Add<Text>("ScoreGold", scores.transform);

        GameSettingPanel settings = Add<GameSettingPanel>("GameSettingPanel", null);
        // Loc texts get only a TextLoc key here and no text of their own.
        Loc("SettingsText", settings.transform, "settings");
        Loc("MusicText", settings.transform, "music");
        Loc("SoundText", settings.transform, "sound");
        settings.Music = Add<UISlider>("MusicSlider", settings.transform);
        settings.Sound = Add<UISlider>("SoundSlider", settings.transform);
        // Moving either slider calls its volume setter through that slider's onChange list.
        EventDelegate.Add(settings.Music.onChange, settings.SetMusicVolume);
        EventDelegate.Add(settings.Sound.onChange, settings.SetSoundVolume);

        InputName inputName = Add<InputName>("InputName", null);
        Loc("NameLabel", inputName.transform, "name");
        // The InputField sits on the InputName object itself, while the name and placeholder texts
        // are children.
        inputName.inputParam = inputName.gameObject.AddComponent<InputField>();
        inputName.inputName = Add<Text>("PlayerName", inputName.transform);
        inputName.placeHolder = Add<Text>("NamePlaceholder", inputName.transform);

        SubwayFactsUI facts = Add<SubwayFactsUI>("SubwayFacts", null);
        facts.Main = Add<Text>("FactTitle", facts.transform);
        facts.Fact = Add<Text>("FactText", facts.transform);
        facts.durationLerp = 1f;
    }

    static void BuildMainMenu()
    {
        MainMenu menu = Add<MainMenu>("MainMenu", null);
        Transform m = menu.transform;
        // DepoController and MenuController share the MainMenu object. Both price lists have four
        // entries, the first being 0.
        DepoController depo = menu.gameObject.AddComponent<DepoController>();
        depo.trainPrices = new int[] { 0, 300, 600, 900 };
        depo.levelPrices = new int[] { 0, 400, 800, 1200 };
        menu.gameObject.AddComponent<MenuController>();

        menu.startScreen = Add<UIWidget>("StartScreen", m);
        Loc("StartPlayText", menu.startScreen.transform, "play");
        menu.garage = Add<UIWidget>("Garage", m);
        Loc("GarageText", menu.garage.transform, "garage");
        Loc("GarageBackText", menu.garage.transform, "back");
        // Buttons makes three UIButtons, GarageButton0 to GarageButton2, under the garage.
        menu.garageButtons = Buttons("GarageButton", menu.garage.transform);
        menu.map = Add<UIWidget>("Map", m);
        Loc("MapText", menu.map.transform, "map");
        Loc("MapBackText", menu.map.transform, "back");
        menu.mapButtons = Buttons("MapButton", menu.map.transform);
        menu.loading = Add<UIWidget>("Loading", m);
        Loc("LoadingText", menu.loading.transform, "loading");
        menu.buyButton = Add<UIWidget>("BuyButton", m);
        Loc("BuyText", menu.buyButton.transform, "buy");
        menu.buyLabel = Add<UILabel>("BuyLabel", menu.buyButton.transform);
        menu.playButton = Add<UIWidget>("PlayButton", m);
        Loc("PlayText", menu.playButton.transform, "play");

        // The garage's train models, each with a material of its own.
        ChangeSkinTrain skins = Add<ChangeSkinTrain>("ChangeSkinTrain", menu.garage.transform);
        skins.MainVagon = new Renderer[4];
        for (int i = 0; i < 4; i++)
        {
            // The four models sit at the scene root, not under the garage. Their material names,
            // "Train{i}Material", match the game scene's train materials.
            skins.MainVagon[i] = Add<Renderer>("TrainModel" + i, null);
            skins.MainVagon[i].sharedMaterial = new Material { name = "Train" + i + "Material" };
        }
        skins.mVagonTexture = new Texture[12];
        for (int i = 0; i < 12; i++)
        {
            // Twelve skin textures are named by SkinName; i = 7 gives "train1_color3".
            skins.mVagonTexture[i] = new Texture { name = SkinName(i) };
        }
        skins.CurrentColor = new Image[4];
        skins.ColorInterface = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            skins.ColorInterface[i] = Add<Image>("Swatch" + i, skins.transform);
            skins.CurrentColor[i] = Add<Image>("CurrentColor" + i, skins.transform);
            // Only the first current-colour marker starts enabled.
            skins.CurrentColor[i].enabled = i == 0;
        }
        // Eight opaque colours, given as RGBA bytes with alpha 255.
        skins.AllColors = new Color32[]
        {
            new Color32(200, 40, 40, 255), new Color32(40, 90, 200, 255), new Color32(40, 160, 70, 255),
            new Color32(230, 200, 40, 255), new Color32(240, 240, 240, 255), new Color32(40, 40, 40, 255),
            new Color32(230, 120, 30, 255), new Color32(130, 60, 170, 255)
        };

        InfoTrainsData info = Add<InfoTrainsData>("InfoTrainsData", menu.garage.transform);
        info.NameUI = Add<Text>("TrainName", info.transform);
        info.SpeedUI = Add<Text>("TrainSpeed", info.transform);
        info.MaxPutUI = Add<Text>("TrainPower", info.transform);
        info.PeopleUI = Add<Text>("TrainPeople", info.transform);
        info.WeightUI = Add<Text>("TrainWeight", info.transform);

        LinesData lines = Add<LinesData>("LinesData", menu.map.transform);
        lines.NameLine = Add<Text>("LineName", lines.transform);
        lines.NumStations = Add<Text>("LineStations", lines.transform);
        lines.Distance = Add<Text>("LineDistance", lines.transform);
        lines.Peoples = Add<Text>("LinePeople", lines.transform);
    }

    static void BuildShop()
    {
        ShopSubway shop = Add<ShopSubway>("Shop", null);
        Transform s = shop.transform;
        // ShopBtn is the object of a localized text keyed "shop".
        shop.ShopBtn = Loc("ShopBtn", s, "shop").gameObject;
        shop.PlusShop = Add<Image>("PlusShop", s);
        shop.PriceSilver = Add<Text>("PriceSilver", s);
        shop.PriceGold = Add<Text>("PriceGold", s);
        shop.SilverBtn = Add<Image>("SilverBtn", s);
        shop.pricesSilver = new int[] { 0, 3000, 6000, 9000 };
        shop.pricesGold = new int[] { 0, 1500, 3000, 6000 };
        shop.Pack1 = 500;
        shop.Pack2 = 1500;
        shop.Pack3 = 3000;

        // The window is created directly and parented with transform.parent. It is hidden only
        // after its children are added, so they stay under it inactive.
        Transform w = new GameObject("ShopWindow").transform;
        w.parent = s;
        shop.ShopWindow = w.gameObject;
        Loc("ShopTitle", w, "shop");
        shop.SilverUI = new Text[] { Add<Text>("ShopSilver", w) };
        shop.GoldUI = new Text[] { Add<Text>("ShopGold", w) };
        // prices[0] is the no-ads price, and its object is also priceNoAds.
        shop.prices = new Text[] { Add<Text>("PriceNoAds", w), Add<Text>("PricePack1", w), Add<Text>("PricePack2", w), Add<Text>("PricePack3", w) };
        shop.priceNoAds = shop.prices[0].gameObject;
        shop.BuyedAds = Add<Text>("AdsBought", w).gameObject;
        shop.BuyedAds.SetActive(false);
        shop.NoInternet = new GameObject[] { Add<Text>("NoInternet", w).gameObject };
        shop.ShopWindow.SetActive(false);
    }

    // Texture i is colour i % 4 of train i / 4, as ChangeSkinTrain.LoadSkin(4 * train) reads them.
    public static string SkinName(int i)
    {
        // SkinName(6) gives "train1_color2".
        return "train" + i / 4 + "_color" + i % 4;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root.
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static Text Loc(string name, Transform parent, string key)
    {
        Text text = Add<Text>(name, parent);
        // The key sits on the same object as the Text it labels.
        text.gameObject.AddComponent<TextLoc>().key = key;
        return text;
    }

    /// <summary>
    /// Always makes three buttons, named with suffixes 0 to 2.
    /// </summary>
    static UIButton[] Buttons(string name, Transform parent)
    {
        UIButton[] buttons = new UIButton[3];
        for (int i = 0; i < 3; i++)
        {
            buttons[i] = Add<UIButton>(name + i, parent);
        }
        return buttons;
    }
}
