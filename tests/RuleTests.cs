/*
 * xUnit tests that drive the game through the statically imported Play helpers, using string
 * commands passed to Do, and then assert on the resulting state. They cover train wear and
 * availability, buying levels with silver, the store and ad pause, ticket counting, passenger
 * release marking, door sides and ending a route. Each test begins with Start or Skip before it
 * issues any commands.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    [Fact]
    public void WearFloorsAtHalfBaseAndOnlyBoughtTrainsOrLevelsAreAvailable()
    {
        Start("menu");
        // Sixty wear steps on train 1 should reach its floor, which is expected at 60 km/h, shown
        // in m/s as 60/3.6 ≈ 16.67. Untouched train 0 keeps 90/3.6 = 25.
        for (int i = 0; i < 60; i++) Stats.SetSpeedTrain(1);
        Stats.SetSpeedTrainFill(1);
        Assert.Equal(60 / 3.6f, Stats.GetSpeedTrain(1), 3);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("fillTrain1"), 3);
        Assert.Equal(90 / 3.6f, Stats.GetSpeedTrain(0), 3);
        Assert.True(Stats.IsTrainAvailable(0) && Stats.IsLevelAvailable(0));
        // Buying train 3 unlocks only that train, so train 2 and level 3 stay locked.
        Stats.BuyTrain(3);
        Assert.True(Stats.IsTrainAvailable(3));
        Assert.False(Stats.IsTrainAvailable(2) || Stats.IsLevelAvailable(3));
    }

    [Fact]
    public void DepotRouteNeedsEnoughSilverAndIsNeverChargedTwice()
    {
        Start("menu");
        Tutorial.isFirstTime = false;
        Do("click MainMenu PlayButton", "click MainMenu PlayButton", "click MainMenu ChooseLevel2", "click MainMenu BuyButton");
        // With the starting 500 silver the 800 price can't be paid, so the buy button stays and
        // the level stays locked.
        Assert.True(Active("BuyButton") && !Active("PlayButton") && !Stats.IsLevelAvailable(2));
        Assert.Equal("800", TextOf("BuyLabel"));
        Assert.Equal(500, Stats.Silver);
        // With 900 silver the purchase goes through and leaves 900 − 800 = 100.
        Stats.Silver = 900;
        Do("click MainMenu BuyButton");
        Assert.True(Active("PlayButton") && !Active("BuyButton") && Stats.IsLevelAvailable(2));
        Assert.Equal("100", TextOf("ScoreSilver"));
        // Level 2 and train 0 are already owned, so buying them again must not charge, and silver
        // stays at 100.
        Get<DepoController>("MainMenu").BuyLevel(2);
        Get<DepoController>("MainMenu").BuyTrain(0);
        Assert.Equal(100, Stats.Silver);
    }

    [Fact]
    public void UnpaidStoreBuysNoAdsNeverButCrossPromoStillPauses()
    {
        Start("menu");
        // Without a completed payment the no-ads item must stay unbought, the banner stays enabled
        // and the price stays shown.
        Do("click Shop NoAds", "wait 0.1");
        Assert.False(Get<ShopSubway>("Shop").pushedNoAds);
        Assert.False(DDDStoreManager.Instance.nonconsumables[0].bought || AMEvents.Ad.Banner.disabled || Find("AdsBought").activeSelf);
        Assert.True(Find("PriceNoAds").activeSelf);
        Load("game");
        // A cross-promo ad opens the pause panel without counting as a purchase.
        Do("ad cross");
        Assert.True(Active("PausePanel"));
        Assert.False(DDDStoreManager.Instance.nonconsumables[0].bought || AMEvents.Ad.Banner.disabled);
    }

    [Fact]
    public void OneTicketARunUntilDoorsOpenAndNoGameOverBelowMax()
    {
        Skip();
        Do("slide Handle 1", "wait 1.6");
        Assert.Equal(1, GameController.Instance.tickets);
        // A second ticket counts only after the train stops and the doors open and close before it
        // drives again.
        Do("slide Handle 0", "wait 4", Door, "wait 1", Door, "slide Handle 1", "wait 1.6");
        Assert.Equal(2, GameController.Instance.tickets);
        // Two tickets are below the maximum, so the game stays in its Game state.
        Assert.False(Active("GameOverPanel"));
        Assert.Equal(NGameMenu.EState.Game, NGameMenu.Instance.State);
    }

    [Fact]
    public void SummaryWithTicketsOnlyTakesTenSilverEach()
    {
        Start("menu");
        Load("game");
        Do("click EndGameNextButton MaySkip", "slide Handle 1", "wait 1.5", "key U", "wait 2.5");
        // 490 is the starting 500 silver minus 10 for the single ticket.
        Assert.Equal("490", TextOf("SummarySilver"));
        Assert.False(Get<UnityEngine.UI.Text>("SummaryPassangers").enabled);
    }

    [Fact]
    public void ReleaseMarksNoRiderOfTheStationAndHalfToAllButOne()
    {
        Skip();
        var h = Train.player.holder;
        h.passangers.AddRange(Engine.Objects.Select(o => o.GetComponent<PassangerController>())
            .Where(p => p && (p.station.name == "StationA0" || p.station.name == "StationA1")));
        // With a current station set, exactly the three StationA1 riders are marked and none from
        // StationA0.
        h.MarkPassangersForRelease();
        Assert.Equal(3, h.passangersForRelease.Count);
        Assert.All(h.passangersForRelease, p => Assert.Equal("StationA1", p.station.name));
        // Without a current station the count varies, and fifty tries must produce exactly 3, 4
        // and 5.
        Train.player.currentStation = null;
        var counts = new SortedSet<int>();
        for (int i = 0; i < 50; i++)
        {
            h.MarkPassangersForRelease();
            counts.Add(h.passangersForRelease.Count);
        }
        // A SortedSet enumerates in ascending order, so the expected array is written sorted.
        Assert.Equal(new[] { 3, 4, 5 }, counts);
    }

    [Fact]
    public void DoorsOpenOnThePlatformSideOrOnBothSides()
    {
        Skip();
        Train.player.currentStation = Get<Station>("StationA2");
        Do(Door, "wait 1");
        // At StationA2 only the right-side doors open.
        Assert.True(Open("DoorRight1") && Open("DoorRight2", 1) && !Open("DoorLeft1") && !Open("DoorLeft2", 1));
        Do(Door, "wait 1");
        // The second Door call closed the doors; at StationB1 every door on every train opens.
        Train.player.currentStation = Get<Station>("StationB1");
        Do(Door, "wait 1");
        Assert.All(GameController.Instance.trains.SelectMany(t => t.GetComponentsInChildren<Doors>()), d => Assert.True(d.open));
    }

    [Fact]
    public void RouteEndWithoutNextSpawnerWinsInPlace()
    {
        Skip();
        TrainUserControls.tryEndRoute = true;
        Train.player.nextSpawner = null;
        // A route end with no next spawner shows the win panel, clears the flag and leaves the
        // train at (0, 0, 20).
        Do(Door);
        Assert.True(Active("WonPanel"));
        Assert.False(TrainUserControls.tryEndRoute);
        Assert.Equal(new Vector3(0, 0, 20), Train.player.transform.position);
    }
}
