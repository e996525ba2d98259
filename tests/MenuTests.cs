/*
 * Drives the menu scene through the Play helpers: start screen, garage, map, train shop, in-app
 * store, sound settings, player name and localized texts, plus choices the game scene picks up.
 * Reloading with Load checks what PlayerPrefs keep between scenes, since only Start clears them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Clearing isFirstTime makes PlayButton open the garage; in MenuFlow a first play loads the
    /// game instead.
    /// </summary>
    static void Garage() { Start("menu"); Tutorial.isFirstTime = false; Do("click MainMenu PlayButton"); }

    [Fact]
    public void MenuFlow()
    {
        Start("menu");
        Assert.True(Active("StartScreen") && !Active("Garage") && !Active("PlayButton"));
        // Loading starts invisible. The direct PlayButton call below raises it to 1, and the scene
        // changes only at the next Engine.Step.
        Assert.Equal(0, Get<UIWidget>("Loading").alpha);
        Do("click MainMenu PlayButton");
        Assert.Equal("game", Engine.SceneName);
        // The first play keeps "no spawner chosen": route A and the tutorial target.
        Assert.Equal(0, Train.player.transform.position.x);
        Assert.Equal("0/5", TextOf("PassangersCount"));
        Load("menu");
        // After one game, the same button opens the garage.
        Do("click MainMenu PlayButton");
        Assert.True(Active("Garage") && !Active("StartScreen") && Active("PlayButton"));
        Do("click MainMenu PlayButton");
        Assert.True(Active("Map") && !Active("Garage"));
        Do("click MainMenu BackButton");
        Assert.True(Active("Garage") && !Active("Map"));
        Do("click MainMenu BackButton");
        Assert.True(Active("StartScreen") && !Active("Garage"));
        Do("click MainMenu PlayButton", "click MainMenu PlayButton");
        // Called directly so the alpha is read before the frame that replaces the menu.
        Get<MainMenu>("MainMenu").PlayButton();
        Assert.Equal(1, Get<UIWidget>("Loading").alpha);
        Engine.Step();
        Assert.Equal("game", Engine.SceneName);
    }

    [Fact]
    public void DepotBuyTrain()
    {
        Garage();
        Do("click MainMenu ChooseTrain1");
        Assert.True(Active("BuyButton") && !Active("PlayButton"));
        Assert.Equal("300", TextOf("BuyLabel"));
        Do("click MainMenu BuyButton");
        Assert.True(Active("PlayButton") && !Active("BuyButton"));
        // 500 starting silver minus the price of 300 leaves 200.
        Assert.Equal(200, Stats.Silver);
        Assert.Equal("200", Get<Text>("ScoreSilver").text);
        Assert.Equal(1, PlayerPrefs.GetInt("playerTrain"));
    }

    [Fact]
    public void SkinSavedAndWornInGame()
    {
        Garage();
        Do("click MainMenu ChooseTrain1", "click ChangeSkinTrain SetColorTrain 4", "click ChangeSkinTrain SetColor 2");
        // SetColorTrain 4 is expected to show AllColors[5] in Swatch1, one index higher.
        Assert.Equal(Get<ChangeSkinTrain>("ChangeSkinTrain").AllColors[5], (Color32)Get<Image>("Swatch1").color);
        Assert.Equal("train1_color2", Get<Renderer>("TrainModel1").sharedMaterial.GetTexture("_MainTex").name);
        Assert.True(Get<Image>("CurrentColor2").enabled && !Get<Image>("CurrentColor0").enabled);
        Load("game");
        // The saved texture is worn by both the train and the wagon.
        foreach (var t in GameController.Instance.trains)
            Assert.Equal("train1_color2", t.GetComponentInChildren<Renderer>().sharedMaterial.GetTexture("_MainTex").name);
    }

    [Fact]
    public void TrainInfo()
    {
        Garage();
        Do("click InfoTrainsData SetInfo 2");
        // The 130 kph here matches the 130 / 3.6 m/s max speed the game test expects for train 2.
        Assert.Equal(new[] { "AYG-27", "4х72kW", "130 kph", "200", "150t" },
            new[] { "TrainName", "TrainPower", "TrainSpeed", "TrainPeople", "TrainWeight" }.Select(TextOf));
    }

    [Fact]
    public void RouteInfoCounts()
    {
        Garage();
        Do("click MainMenu PlayButton", "wait 0.1", "click LinesData SetLineData 3", "wait 1");
        Assert.Equal("Purple line", TextOf("LineName"));
        int km = int.Parse(TextOf("LineDistance").Split(' ')[0]);
        // The distance counts up: 1 s in it lies between 1 and 13, and 1.1 s later it reads 14 km.
        Assert.InRange(km, 1, 13);
        Do("wait 1.1");
        Assert.Equal(new[] { "4 stations", "14 km", "130 thousand passengers a day" },
            new[] { "LineStations", "LineDistance", "LinePeople" }.Select(TextOf));
    }

    [Fact]
    public void ShopBuysTrainsForSilverOrGold()
    {
        Start("menu");
        Do("click Shop ChangePrice 1");
        Assert.Equal("3000", TextOf("PriceSilver"));
        Assert.Equal("1500", TextOf("PriceGold"));
        Do("click Shop tryPaySilver");
        // With too little silver the button tints (green under 0.2) and speed_ticket plays; 0.6 s
        // later the button is white again.
        Assert.True(Get<Image>("SilverBtn").color.g < 0.2f);
        Assert.Equal("speed_ticket", LastSound());
        Do("wait 0.6");
        Assert.Equal(Color.white, Get<Image>("SilverBtn").color);
        Do("click Shop tryPayGold");
        Assert.True(Stats.IsTrainAvailable(1));
        // 5000 gold minus the price of 1500 leaves 3500.
        Assert.Equal("3500", TextOf("ScoreGold"));
        Assert.Equal("coins", LastSound());
        Do("click Shop ChangePrice 3", "click Shop tryPayGold");
        Assert.True(Active("ShopWindow"));
        // Train 3 cannot be paid in gold here, and the shop window stays open.
        Assert.False(Stats.IsTrainAvailable(3));
        Do("wait 2.1");
        Assert.Equal("3500", TextOf("ShopGold"));
        Stats.Silver = 6500;
        Do("click Shop ChangePrice 2", "click Shop tryPaySilver", "wait 2.1");
        Assert.True(Stats.IsTrainAvailable(2));
        // 6500 silver minus the train 2 price leaves 500, so that price is 6000.
        Assert.Equal("500", TextOf("ShopSilver"));
    }

    [Fact]
    public void StorePacksNoAdsRestore()
    {
        Start("menu");
        Do("click MainMenu OpenShop");
        Assert.Equal(new[] { "$1.99", "$0.99", "$2.99", "$4.99" }, new[] { "PriceNoAds", "PricePack1", "PricePack2", "PricePack3" }.Select(TextOf));
        Assert.False(Active("NoInternet"));
        Do("click Shop BuyPack 2");
        // Without approval gold stays at 5000; once approved, pack 2 adds 1500.
        Assert.Equal(5000, Stats.Gold);
        Get<DDDStoreManager>("Store").approve = true;
        Do("click Shop BuyPack 2");
        Assert.Equal(6500, Stats.Gold);
        Assert.Equal("cashier", LastSound());
        Do("click Shop NoAds", "wait 0.1");
        Assert.True(AMEvents.Ad.Banner.disabled && Active("AdsBought") && !Active("PriceNoAds"));
        // Cleared so the check shows that Restore played a sound of its own.
        Get<AudioSource>("SoundPlayer").lastClip = null;
        Do("click Shop Restore");
        Assert.Equal("click", LastSound());
    }

    [Fact]
    public void VolumeSlidersAndMute()
    {
        Start("menu");
        Do("slide MusicSlider 0.4", "slide SoundSlider 0.5", "click MainMenu BackButton");
        // The back button's click plays at the sound slider's 0.5.
        Assert.Equal(0.5f, Get<AudioSource>("SoundPlayer").lastVolume);
        Do("click GameSettingPanel MusicButtonClick");
        Assert.Equal(0, Get<UISlider>("MusicSlider").value);
        Assert.False(UserSettings.MusicEnabled);
        Do("click GameSettingPanel MusicButtonClick", "click GameSettingPanel SoundButtonClick");
        // Each button toggles: muting music drops its slider to 0, and a second click brings it
        // back.
        Assert.True(UserSettings.MusicEnabled && !UserSettings.SoundEnabled);
        Get<AudioSource>("SoundPlayer").lastClip = null;
        Do("click MainMenu BackButton");
        Assert.Null(LastSound());
        Do("click GameSettingPanel SoundButtonClick");
        Load("menu");
        // After all the toggles, both sliders reload at the values set first, 0.4 and 0.5.
        Assert.Equal(0.4f, Get<UISlider>("MusicSlider").value);
        Assert.Equal(0.5f, Get<UISlider>("SoundSlider").value);
    }

    [Fact]
    public void PlayerName()
    {
        Start("menu");
        Assert.Equal("Enter your name...", TextOf("NamePlaceholder"));
        Do("type PlayerName Bob", "click InputName SetInfo");
        Load("menu");
        // The typed name survives the reload and shows in both the placeholder and the label.
        Assert.Equal("Bob", TextOf("NamePlaceholder"));
        Assert.Equal("Bob", TextOf("PlayerName"));
    }

    [Fact]
    public void LocalizedTextsAndRotatingFact()
    {
        Start("menu");
        // Localized text is empty on the first frame and filled within 0.2 s.
        Assert.Equal("", TextOf("StartPlayText"));
        Do("wait 0.2");
        Assert.Equal("Play", TextOf("StartPlayText"));
        Assert.Equal("Did you know?", TextOf("FactTitle"));
        Assert.StartsWith("The first underground", TextOf("FactText"));
        Load("menu");
        Do("wait 0.2");
        // Each load shows the next fact; setting numFact to 8 brings back the first text, so the
        // list wraps.
        Assert.StartsWith("The first deep", TextOf("FactText"));
        PlayerPrefs.SetInt("numFact", 8);
        Load("menu");
        Do("wait 0.2");
        Assert.StartsWith("The first underground", TextOf("FactText"));
    }
}
