/*
 * Plays the game scene through the Play helpers. Each test starts from a fresh engine with Start
 * or Skip, feeds Do command strings such as clicks, lever slides, key presses and waits, then
 * checks named objects, component fields, statics, PlayerPrefs and the last sound. The waits are
 * game seconds, so they decide how far the train has run and which step of a sequence has been
 * reached. Changing one wait can shift every later assertion in that test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void SpawnsChosenTrainAndWagonOnRoute()
    {
        Start("menu");
        // Set after the menu loads and before the level click, so the game scene reads train 2.
        // The assertions below expect level 1 to place the pair at the start of route B.
        PlayerPrefs.SetInt("playerTrain", 2);
        Do("click MainMenu ChooseLevel1");
        Load("game");
        var t = GameController.Instance.trains;
        Assert.Equal(new[] { "Train(Clone)", "Wagon(Clone)" }, t.Select(c => c.name));
        Assert.Same(Train.player, t[0]);
        Assert.Equal(new Vector3(50, 0, 20), t[0].transform.position);
        Assert.Equal(new Vector3(50, 0, 0), t[1].transform.position);
        Assert.All(t, c => Assert.Equal("Train2Material", c.GetComponentInChildren<Renderer>().sharedMaterial.name));
        // 130 km/h in metres per second is 130 / 3.6 ≈ 36.111, matched to three decimals.
        Assert.Equal(130 / 3.6f, t[0].trainController.maxSpeed, 3);
        Assert.All(t, c => Assert.Equal("RouteBPoint1", c.GetComponent<RouteFollower>().currentPoint.name));
        Assert.Equal("StationB0", Train.player.currentStation.name);
    }

    [Fact]
    public void IntroSwitchesCameraCutThenUi()
    {
        Start("game");
        Assert.True(Active("StartCamera") && !Active("TopBar") && !Active("LeverPanel") && !Active("SkipButton"));
        Do("click StartCutScene CheckTumbler", "click StartCutScene CheckTumbler", "wait 1");
        Assert.InRange(Get<Light>("CabLight").intensity, 2.9f, 3);
        Do("click StartCutScene CheckTumbler");
        // The throttle ends the cut only once the fourth switch has run.
        Train.player.trainUserController.vertical = 1;
        Do("wait 0.1");
        Assert.NotNull(Find("StartCutScene"));
        Train.player.trainUserController.vertical = 0;
        Do("click StartCutScene CheckTumbler");
        Assert.Equal("train_pneumo", LastSound());
        Do("wait 1");
        Assert.True(Active("CutCamera1") && !Active("StartCamera") && Active("LeverPanel") && !Active("TopBar"));
        Do("wait 3");
        Assert.True(Active("CutCamera2") && !Active("CutCamera1"));
        // Counted from the fourth switch: after 1 s come CutCamera1 and the lever panel, after 4 s
        // CutCamera2, and after 8 s the main camera with the top bar and panels, with
        // StartCutScene removed.
        Do("wait 4");
        Assert.True(Active("MainCamera") && !Active("CutCamera2") && Active("TopBar") && Active("DoorsWindow") && Active("SlidersPanel"));
        Assert.Null(Find("StartCutScene"));
        Load("game");
        // A second load shows the skip button, so the finished intro is remembered; Load keeps
        // PlayerPrefs, unlike Start.
        Assert.True(Active("SkipButton"));
    }

    [Fact]
    public void LeverDrivesTrainAndWagonAlongRoute()
    {
        Start("game");
        Do("click StartCutScene CheckTumbler", "click StartCutScene CheckTumbler", "wait 1",
            "click StartCutScene CheckTumbler", "click StartCutScene CheckTumbler", "wait 1.1", "slide Handle 0.6");
        // Moving the lever right after the fourth switch ends the cut at once, without the 8 s the
        // intro test waits.
        Assert.True(Active("MainCamera") && Active("TopBar") && !Active("CutCamera1"));
        Do("wait 8");
        var t = GameController.Instance.trains;
        var c = t[0].trainController;
        Assert.Equal(0.6f, Train.player.trainUserController.vertical);
        Assert.InRange(c.speed, 12, 15);
        Assert.Equal(c.speed, t[1].trainController.speed);
        // The speedometer shows km/h with one decimal and a line break: 13.5 m/s gives 48.6, a
        // newline, then km/h.
        Assert.Equal((c.speed * 3.6f).ToString("0.0") + "\nkm/h", c.speedometer);
        Assert.InRange(t[0].transform.position.z, 100, 140);
        Assert.Equal(0, t[0].transform.position.x, 2);
        // Route A runs along z at x 0, with the train kept 20 units ahead of the wagon to one
        // decimal.
        Assert.Equal(20, t[0].transform.position.z - t[1].transform.position.z, 1);
        Assert.Equal("RouteAPoint2", t[0].GetComponent<RouteFollower>().currentPoint.name);
    }

    [Fact]
    public void StationStopDoorsCamerasAndDeparture()
    {
        Skip();
        // The source keeps only the last clip: leave out train_pneumo, played right after dooropen.
        var sound = Get<SoundPlayer>("SoundPlayer");
        // Filtered after Skip, once the sound player exists, and before the first door click, so
        // LastSound can still show dooropen.
        sound.clips = sound.clips.Where(c => c.name != "train_pneumo").ToArray();
        Do(Door, "wait 1");
        Assert.True(Active("StationA0Camera") && !Active("CabCamera") && Find("VoiceButton").activeSelf && !Find("Handle").activeSelf);
        Assert.Equal("dooropen", LastSound());
        Assert.True(Open("DoorLeft1") && Open("DoorLeft2", 1) && !Open("DoorRight1"));
        Do(Door);
        Assert.True(Active("CabCamera") && !Active("StationA0Camera") && !Find("VoiceButton").activeSelf && Active("Handle"));
        Assert.True(UIDoorsButton.lockedDoors);
        Assert.Equal("trainArrive", LastSound());
        // 13.5 s at lever 0.6 reaches StationA1, where the train stops on its own, hides the lever
        // and shows the doors button.
        Do("slide Handle 0.6", "wait 13.5");
        Assert.Equal("StationA1", Train.player.currentStation.name);
        Assert.True(GameController.Instance.IsTrainStopped && !Train.player.canMove && !Active("Handle") && Active("DoorsButton"));
        Assert.Equal("metroarrive", LastSound());
        Do(Door, "wait 1");
        Assert.True(Active("StationA1Camera") && Open("DoorLeft2") && Open("DoorLeft1", 1));
        Do(Door, "wait 1");
        Assert.False(Open("DoorLeft1") || Open("DoorLeft1", 1));
        // One second after the doors close the speed is above 5, with no new slide since the one
        // before StationA1.
        Assert.True(Train.player.trainController.speed > 5);
    }

    [Fact]
    public void PassangersBoardLeaveAndAreCounted()
    {
        Skip();
        // With the doors open 3.5 s at StationA0, three passangers board and both counters read 3.
        Do(Door, "wait 3.5");
        Assert.Equal(3, GameController.Instance.passangersInTrain);
        Assert.Equal(3, ChooseWindow.Instance.numPassangers);
        Do(Door, "slide Handle 0.6", "wait 13", Door, "wait 6", Door);
        int left = Engine.Objects.Count(o => o.name.StartsWith("StationA0Passanger"));
        Assert.InRange(left, 1, 2);
        Assert.Equal(left + 3, GameController.Instance.passangersInTrain);
        Assert.Equal(6, ChooseWindow.Instance.numPassangers);
        // StationA0 passanger objects still in the scene count as aboard, so the train holds those
        // plus the 3 who boarded at A1, while ChooseWindow counts all 6 boardings; with 2 left the
        // label reads 5/40.
        Assert.Equal(left + 3 + "/40", TextOf("PeopleInTrain"));
    }

    [Fact]
    public void SpeedTicketAndGameOver()
    {
        Skip();
        // Starting from 2 tickets, 2 s at lever 0.9 adds one. ChooseWindow counts only the new
        // one, and the third ticket brings up GameOverPanel.
        GameController.Instance.tickets = 2;
        Do("slide Handle 0.9", "wait 2");
        Assert.Equal(3, GameController.Instance.tickets);
        Assert.Equal(1, ChooseWindow.Instance.numTickets);
        Assert.Equal("speed_ticket", LastSound());
        Assert.True(Active("GameOverPanel") && !Active("WonPanel"));
        Assert.Equal(NGameMenu.EState.Won, NGameMenu.Instance.State);
    }

    [Fact]
    public void TripSummaryContinueAndDone()
    {
        Start("menu");
        Load("game");
        // One trip: skip the intro, board at A0, drive at 0.9, stop and board at A1, run 16 s more
        // and open the doors once more, which brings up the summary.
        Do("click EndGameNextButton MaySkip", Door, "wait 3.5", Door, "slide Handle 0.9", "wait 11", Door, "wait 6", Door, "wait 16", Door);
        Assert.True(Active("SummaryWindow") && !Active("TopBar"));
        Do("click ChooseWindow DoneWork", "wait 3.5");
        Assert.False(Active("WonPanel"));
        Assert.Equal(new[] { "510", " + 6", " - 2" }, new[] { "SummarySilver", "SummaryPassangers", "SummaryTickets" }.Select(TextOf));
        Assert.Equal(TextOf("CoinSilver"), "" + Stats.Silver);
        Do("click ChooseWindow ContinueWork");
        // ContinueWork brings back the driving UI, and DoneWork 0.6 s later shows WonPanel. The
        // first DoneWork did not show it, even 3.5 s later.
        Assert.True(Active("TopBar") && Active("DoorsWindow"));
        Do("wait 0.6", "click ChooseWindow DoneWork");
        Assert.True(Active("WonPanel") && !Active("SummaryWindow"));
    }

    [Fact]
    public void RouteEndRespawnsOnNextRoute()
    {
        Skip();
        Do("slide Handle 1", "wait 8.5", Door, "wait 1", Door, "wait 11.5", Door);
        var t = GameController.Instance.trains;
        Assert.Equal(new Vector3(50, 0, 20), t[0].transform.position);
        Assert.Equal(new Vector3(50, 0, 0), t[1].transform.position);
        Assert.All(t, c => Assert.Equal("RouteBPoint1", c.GetComponent<RouteFollower>().currentPoint.name));
        Assert.Equal("StationB0", Train.player.currentStation.name);
        Assert.True(Active("TriggerB1") && Active("TriggerB2") && !Active("TriggerA1") && !Active("TriggerA2"));
        // 25 × 0.99 = 24.75, the same max speed the editor-key test reads once fillTrain0 is 0.99.
        Assert.Equal(25 * 0.99f, Stats.GetSpeedTrain(0), 3);
        Do("wait 1");
        Assert.True(Open("DoorRight1") && !Open("DoorLeft1"));
        Do(Door, "wait 2");
        Assert.Equal(50, t[0].transform.position.x, 2);
        // Route B runs along z at x 50, and its doors opened on the right. Two seconds after they
        // close, z has passed both the spawn value 20 and 30.
        Assert.True(t[0].transform.position.z > 30);
    }

    [Fact]
    public void HittingEventTrainLoses()
    {
        Skip();
        // Putting EventTrain on the player's train and running one frame is enough for the loss.
        Find("EventTrain").transform.position = Train.player.transform.position;
        Engine.Step();
        Assert.True(Active("LostPanel"));
        Assert.Equal(NGameMenu.EState.Lost, NGameMenu.Instance.State);
    }

    [Fact]
    public void CamerasLightsHeadlightsOffAtStations()
    {
        Skip();
        Assert.False(Active("HeadlightBeam"));
        Do("click Train(Clone) ChangeCam", "wait 0.1");
        Assert.False(Active("ViewCamera2"));
        Do("slide Handle 1", "wait 2.5");
        Assert.True(Active("HeadlightBeam") && Active("GuiCamera"));
        Do("click Train(Clone) ChangeCam");
        Assert.True(Active("ViewCamera3") && !Active("ViewCamera2"));
        Do(Enumerable.Repeat("click Train(Clone) ChangeCam", 5).ToArray());
        Assert.DoesNotContain(Engine.Objects, o => o.name.StartsWith("ViewCamera") && o.activeSelf);
        Assert.True(Active("TrainCamera"));
        Do("click Train(Clone) LightsChange");
        Assert.False(Active("TailLights"));
        Do("click Train(Clone) LightsChange", "wait 2");
        Assert.True(Active("TailLights") && !Active("HeadlightBeam"));
    }

    [Fact]
    public void SpeedHints()
    {
        Skip();
        // After a 0.1 s wait at rest the speed-up hint shows; at lever 0.9 the speed-down hint
        // shows, and at 0.5 neither does.
        Do("wait 0.1");
        var up = Get<UITexture>("SpeedUpHint");
        var down = Get<UITexture>("SpeedDownHint");
        Assert.True(up.enabled && !down.enabled);
        Do("slide Handle 0.9", "wait 2");
        Assert.True(!up.enabled && down.enabled);
        Do("slide Handle 0.5", "wait 2");
        Assert.False(up.enabled || down.enabled);
    }

    [Fact]
    public void PauseResumeStartAndSceneButtons()
    {
        Skip();
        Do("click NGameMenu OnPauseButton_Click");
        float t = Time.time;
        Do("wait 1");
        // While paused the scale is 0, so a one-second wait leaves Time.time at t.
        Assert.True(Active("PausePanel") && Time.timeScale == 0 && Time.time == t);
        Do("click NGameMenu OnPauseButton_Click");
        Assert.True(!Active("PausePanel") && Time.timeScale == 1 && Time.time > t);
        Do("click EndGameNextButton OnPause");
        Assert.False(Active("CanvasStart") || Active("CanvasCustom") || Get<UnityEngine.UI.Image>("SliderImage").enabled);
        Do("click EndGameNextButton StartGame");
        Assert.True(Active("CanvasSpeed") && Active("CanvasStart") && Active("CanvasCustom") && Get<UnityEngine.UI.Image>("SliderImage").enabled);
        foreach (var (button, scene) in new[] { ("EndGameNextButton NextLevel", "menu"), ("GameController GoToDepo", "menu"),
            ("GameController MenuStaticLoader", "menu"), ("GameController RestartStaticLoader", "game") })
        {
            Load("game");
            var old = Find("GameController");
            Do("click NGameMenu OnPauseButton_Click", "click " + button);
            Assert.Equal(scene, Engine.SceneName);
            Assert.Equal(1, Time.timeScale);
            // Assert.False on old expects the GameController from before the load to be gone.
            Assert.False(old);
        }
    }

    [Fact]
    public void EditorKeysAndUnlock()
    {
        Skip();
        Do(Door, "wait 3.5", Door, "key S", "wait 9");
        Assert.Equal(1, GameController.Instance.tickets);
        Assert.Equal("StationA1", Train.player.currentStation.name);
        Do("key K", "wait 0.1");
        Assert.Contains(Engine.Objects, o => o.GetComponent<PassangerController>()?.state == PassangerController.PState.goindOutside);
        // After S, T and R, and while W is held, autobot and the tutorial are off, Exp is 99999,
        // speed is 100 and tickets 0. Releasing W leaves speed 20.
        Do("key S", "key T", "key R", "hold W");
        Assert.False(UISpeedLeveler.autobotMode || Tutorial.isFirstTime);
        Assert.Equal(99999, Stats.Exp);
        Assert.Equal(100, Train.player.trainController.speed);
        Assert.Equal(0, GameController.Instance.tickets);
        Do("release W");
        Assert.Equal(20, Train.player.trainController.speed);
        Do("key J", "key U");
        Assert.Equal(25 * 0.99f, Train.player.trainController.maxSpeed, 3);
        Assert.Equal(0.99f, PlayerPrefs.GetFloat("fillTrain0"), 3);
        Assert.True(Active("SummaryWindow"));
        Application.isEditor = false;
        Do("key R");
        Assert.Equal(99999, Stats.Exp);
        AMConfigsParser.AMBuildParamsInside.unlock = true;
        Load("game");
        // With unlock set, a new load adds 123499999: 99999 + 123499999 = 123599998.
        Assert.Equal(99999 + 123499999, Stats.Exp);
    }

    [Fact]
    public void AdsPauseAndCrossPromoBuysNoAds()
    {
        Skip();
        Get<DDDStoreManager>("Store").approve = true;
        Do("ad cross");
        Assert.True(Active("PausePanel") && AMEvents.Ad.Banner.disabled && DDDStoreManager.Instance.nonconsumables[0].bought);
        Assert.Equal("coins", LastSound());
        Do("click NGameMenu OnPauseButton_Click", "ad interstitial");
        Assert.True(Active("PausePanel"));
        // An interstitial shown while paused keeps the Pause state.
        Assert.Equal(NGameMenu.EState.Pause, NGameMenu.Instance.State);
    }
}
