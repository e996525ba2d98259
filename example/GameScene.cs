// The `game` scene as the engine would load it: objects, the game's classes and their fields.
// Three routes along z (A at x 0, B at x 50, C at x 100), one for each map level, each from a
// first station past a stop to an end station; B's middle station has platforms on both sides;
// an event train stands past B's end.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game scene in one call, and Program registers Build under "game". Every object is
/// made with Obj and wired by assigning references straight into the game classes' fields.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // The controller and menu come first because later parts of Build store into their fields.
        var controller = Add<GameController>(Obj("GameController"));
        var menu = Add<NGameMenu>(Obj("NGameMenu"));
        // The four result panels start inactive, so Show lists none of them until one is switched
        // on.
        menu.pausePanel = Label("PausePanel", "Pause", false);
        menu.wonPanel = Label("WonPanel", "Route complete", false);
        menu.gameOverPanel = Label("GameOverPanel", "Game over: too many tickets", false);
        menu.lostPanel = Label("LostPanel", "Crashed into a train", false);

        // The screen: top bar, doors button, speed bars, lever.
        var topBar = Obj("TopBar");
        var coins = Add<UICoinCounter>(Obj("UICoinCounter"));
        coins.passangersLabel = Label("CoinPassangers", "0", true, topBar).GetComponent<UILabel>();
        // The silver label takes Stats.Silver as it stands at build time, written in as text.
        coins.silverLabel = Label("CoinSilver", "" + Stats.Silver, true, topBar).GetComponent<UILabel>();
        controller.passangersCountLabel = Label("PassangersCount", "", true, topBar).GetComponent<UILabel>();
        var peopleLabel = Label("PeopleInTrain", "", true, topBar).GetComponent<UILabel>();
        var pauseButton = Add<UISprite>(Obj("PauseButton", topBar));
        var doorsWindow = Obj("DoorsWindow");
        var doorsButton = Obj("DoorsButton", doorsWindow);
        Add<UISprite>(doorsButton);
        Add<UIDoorsButton>(doorsWindow).button = doorsButton;
        var voice = Add<VoiceManager>(Obj("VoiceManager"));
        voice.voiceButton = Obj("VoiceButton", doorsWindow);
        voice.voiceButton.SetActive(false);

        var sliders = Obj("SlidersPanel");
        // The sliders panel gets a position tween that Tween leaves disabled, and it is handed to
        // the tween helper.
        Add<UITweenHelper>(Obj("UITweenHelper")).slidersTween = Tween<TweenPosition>(sliders);
        var help = Add<HelpSpeedUI>(Obj("HelpSpeedUI"));
        help.RecommendSpeed = Add<Slider>(Obj("RecommendSpeed", sliders));
        // 0.7 is set here on the recommended slider and again below as the speed manager's
        // recommendSpeed; these are two separate values.
        help.RecommendSpeed.value = 0.7f;
        help.CurrentSpeed = Add<Slider>(Obj("CurrentSpeed", sliders));
        help.Up = Add<UITexture>(Obj("SpeedUpHint", sliders));
        help.Down = Add<UITexture>(Obj("SpeedDownHint", sliders));
        // Both hint textures start disabled, so Show reports them as [hidden].
        help.Up.enabled = help.Down.enabled = false;
        Add<TrainSpeedControlManager>(Obj("TrainSpeedControlManager")).recommendSpeed = 0.7f;
        controller.SpeedHelp = help.Up;
        controller.UI = new[] { topBar, doorsWindow, sliders };
        controller.maxTickets = 3;
        controller.tutorialPassangersTransferedToWin = 5;
        controller.passangersTransferedToWin = new[] { 10, 10, 10, 10 };
        controller.vagonCount = 1;

        var leverPanel = Obj("LeverPanel");
        // The lever panel starts inactive, and BuildIntro makes it the cut scene's only panel.
        leverPanel.SetActive(false);
        controller.Handle = Obj("Handle", leverPanel);
        // The handle carries both a UISlider and the leveler that reads it. Once the panel is
        // active, the typed command "slide Handle 0.5" finds that UISlider and moves it with Drag.
        Add<UISpeedLeveler>(controller.Handle).lever = Add<UISlider>(controller.Handle);

        // Sound, skins, helpers.
        var sound = Add<SoundPlayer>(Obj("SoundPlayer"));
        sound.source = Add<AudioSource>(sound.gameObject);
        // Eleven clips exist only as names, in this order, and Show prints a source's last clip by
        // that name.
        sound.clips = System.Array.ConvertAll(new[] { "click", "metroarrive", "doorclose", "dooropen", "tumbler",
            "startengine", "indicators", "train_pneumo", "trainArrive", "speed_ticket", "coins" },
            n => new AudioClip { name = n });
        // Twelve textures take MenuScene.SkinName names, the same names the garage uses; for i = 5
        // that is "train1_color1".
        var textures = new Texture[12];
        for (int i = 0; i < textures.Length; i++)
        {
            textures[i] = new Texture { name = MenuScene.SkinName(i) };
        }
        Add<SkinLoader>(Obj("SkinLoader")).textures = textures;
        Add<DoorsController>(Obj("DoorsController"));
        Add<DoorsSound>(Obj("DoorsSound"));
        Add<Cheat>(Obj("Cheat"));
        Add<DDDStoreManager>(Obj("Store"));
        Add<InAppSubway>(Obj("InAppSubway"));

        // The pause button and the two containers are passed on for the summary window to refer
        // to.
        BuildSummary(pauseButton, topBar, doorsWindow);
        BuildIntro(leverPanel);

        // Routes, stations, triggers, spawners.
        var routeA = Route("RouteA", 0);
        var routeB = Route("RouteB", 50);
        var routeC = Route("RouteC", 100);
        // The two flags say which side has a platform: A0 and A1 are left only, A2 right only, and
        // B1 has both, which gives it six passengers instead of three.
        var a0 = Station("StationA0", 0, 10, true, false);
        var a1 = Station("StationA1", 0, 150, true, false);
        var a2 = Station("StationA2", 0, 350, false, true);
        var b0 = Station("StationB0", 50, 10, false, true);
        var b1 = Station("StationB1", 50, 150, true, true);
        var b2 = Station("StationB2", 50, 350, true, false);
        var c0 = Station("StationC0", 100, 10, true, false);
        var c1 = Station("StationC1", 100, 150, true, false);
        var c2 = Station("StationC2", 100, 350, false, true);
        // Each route has two triggers, 15 units before its stations at z 150 and z 350. The first
        // calls StopTrain; the last is marked endRoute and calls StopTrainChoose. No trigger comes
        // before the first station.
        var triggersA = new List<TTrigger> { Trigger("TriggerA1", 0, 135, false, controller.StopTrain),
            Trigger("TriggerA2", 0, 335, true, controller.StopTrainChoose) };
        var triggersB = new List<TTrigger> { Trigger("TriggerB1", 50, 135, false, controller.StopTrain),
            Trigger("TriggerB2", 50, 335, true, controller.StopTrainChoose) };
        var triggersC = new List<TTrigger> { Trigger("TriggerC1", 100, 135, false, controller.StopTrain),
            Trigger("TriggerC2", 100, 335, true, controller.StopTrainChoose) };
        var manager = Add<TTriggerManager>(Obj("TTriggerManager"));
        manager.triggers.AddRange(triggersA);
        manager.triggers.AddRange(triggersB);
        manager.triggers.AddRange(triggersC);
        // The spawners are built C, B, A because A's next spawner is B, which must exist first; B
        // and C have no next spawner.
        var spawnerC = Spawner("SpawnerC", routeC, c0, triggersC, null);
        var spawnerB = Spawner("SpawnerB", routeB, b0, triggersB, null);
        var spawnerA = Spawner("SpawnerA", routeA, a0, triggersA, spawnerB);

        var spawns = Add<TrainSpawnManager>(Obj("TrainSpawnManager"));
        spawns.spawners = new List<TrainSpawner> { spawnerA, spawnerB, spawnerC };
        // There are four train types, each a player car from the Train prefab and a wagon from the
        // Wagon prefab sharing one material. The name "Train{i}Material" matches the garage models
        // in MenuScene. Only the car gets the people label, and in Car that label is what makes it
        // the player's car.
        for (int i = 0; i < 4; i++)
        {
            var material = new Material { name = "Train" + i + "Material" };
            spawns.mainPrefab.Add(Car(Engine.Prefab("Train"), material, peopleLabel));
            spawns.vagonPrefab.Add(Car(Engine.Prefab("Wagon"), material, null));
        }

        // A train standing on track B past the end station.
        var eventTrain = Obj("EventTrain", null, 50, 420);
        Add<Train>(eventTrain);
        var eventFollower = Add<RouteFollower>(eventTrain);
        // The follower's target sits one unit ahead.
        eventFollower.target = Obj("EventTrainTarget", eventTrain, 0, 1).transform;
        var eventController = Add<TrainController>(eventTrain);
        eventController.isEventTrain = true;
        eventController.follower = eventFollower;
        Add<Collider>(eventTrain).radius = 3;
        Add<Rigidbody>(eventTrain);
    }

    /// <summary>
    /// Builds the summary window hidden. Its children are created first and the window is switched
    /// off last, so all of them sit under one inactive parent.
    /// </summary>
    static void BuildSummary(UISprite pauseButton, GameObject topBar, GameObject doorsWindow)
    {
        var summary = Add<ChooseWindow>(Obj("ChooseWindow"));
        var window = Obj("SummaryWindow");
        summary.Window = window;
        summary.Silver = Add<Text>(Obj("SummarySilver", window));
        summary.LVL = Add<Text>(Obj("SummaryLevel", window));
        summary.PassangersOnce = Add<Text>(Obj("SummaryPassangers", window));
        summary.TicketsOnce = Add<Text>(Obj("SummaryTickets", window));
        // The one-off passenger and ticket texts start disabled, each with a disabled
        // TweenTransform on its object.
        summary.PassangersOnce.enabled = summary.TicketsOnce.enabled = false;
        Tween<TweenTransform>(summary.PassangersOnce.gameObject);
        Tween<TweenTransform>(summary.TicketsOnce.gameObject);
        summary.animWindow = new[] { Tween<TweenTransform>(window) };
        summary.animWindow[0].duration = 0.5f;
        // When the 0.5-second window tween finishes, its onFinished list calls summary.Off.
        EventDelegate.Add(summary.animWindow[0].onFinished, summary.Off);
        summary.Pause = pauseButton;
        summary.TopContainers = new[] { topBar };
        summary.DoorsWindow = doorsWindow;
        summary.colors = new Color32[] { Color.white, Color.red };
        summary.Avatar = new Image[4];
        summary.Zvanie = new Image[4];
        // Four avatars and four ranks are made, all disabled.
        for (int i = 0; i < 4; i++)
        {
            summary.Avatar[i] = Add<Image>(Obj("Avatar" + i, window));
            summary.Zvanie[i] = Add<Image>(Obj("Rank" + i, window));
            summary.Avatar[i].enabled = summary.Zvanie[i].enabled = false;
        }
        window.SetActive(false);
    }

    /// <summary>
    /// The start camera is the only intro camera left active. The main camera and both cut cameras
    /// are created inactive.
    /// </summary>
    static void BuildIntro(GameObject leverPanel)
    {
        var intro = Add<StartCutScene>(Obj("StartCutScene"));
        intro.StartCamera = Obj("StartCamera");
        Add<Camera>(intro.StartCamera);
        intro.shakeCam = Tween<TweenPosition>(intro.StartCamera);
        intro.MainCam = Obj("MainCamera");
        Add<Camera>(intro.MainCam);
        intro.MainCam.SetActive(false);
        intro.CamsCut = new[] { Obj("CutCamera1"), Obj("CutCamera2") };
        foreach (var cam in intro.CamsCut)
        {
            Add<Camera>(cam);
            cam.SetActive(false);
        }
        intro.Panels = new[] { leverPanel };
        intro.Lenses = Obj("Lenses");
        intro.tP = new TweenPosition[4];
        for (int i = 0; i < 4; i++)
        {
            intro.tP[i] = Tween<TweenPosition>(Obj("CabSwitch" + (i + 1)));
        }
        Add<Tumbler>(Obj("Tumbler")).tween = Tween<TweenRotation>(Obj("TumblerLever"));
        intro.animLight = Add<MirzaBeig.VFX.AnimatedLight>(Obj("CabLightAnimation"));
        intro.lightCabine = Add<Light>(Obj("CabLight"));
        intro.lightCabine.intensity = 0.5f;
        intro.powerLoop = Add<AudioSource>(Obj("PowerLoop"));
        intro.powerLoop.clip = new AudioClip { name = "powerloop" };

        var buttons = Add<EndGameNextButton>(Obj("EndGameNextButton"));
        buttons.CanvasCustom = Obj("CanvasCustom");
        buttons.CanvasSpeed = Obj("CanvasSpeed");
        buttons.CanvasStart = Obj("CanvasStart");
        buttons.SkipBtn = Obj("SkipButton", buttons.CanvasStart);
        Add<UISprite>(buttons.SkipBtn);
        buttons.slidersIm = new[] { Add<Image>(Obj("SliderImage", buttons.CanvasSpeed)) };
        buttons.unlockNext = Add<LocalizedUILabel>(Obj("UnlockNext", buttons.CanvasCustom));
    }

    // A car of the player's train, or a wagon when it has no label to count people on.
    static Train Car(GameObject car, Material material, UILabel peopleLabel)
    {
        var train = Add<Train>(car);
        // A non-null label is the only thing that makes a car the player's; wagons pass null.
        train.isPlayer = peopleLabel != null;
        train.vagonCapacity = 40;
        // Local offsets are x across the car and z along it, so the wagon link sits 20 units
        // behind.
        train.vagonLink = Obj("VagonLink", car, 0, -20).transform;
        var follower = Add<RouteFollower>(car);
        follower.target = Obj("Target", car, 0, 1).transform;
        var trainController = Add<TrainController>(car);
        trainController.follower = follower;
        trainController.acceleration = 1;
        trainController.fixY = true;
        trainController.displaySpeed = "km/h";
        Add<Rigidbody>(car);
        Add<Collider>(car).radius = 3;
        Add<Renderer>(Obj("Body", car)).sharedMaterial = material;

        // The holder has room for 20 and a wider collider of radius 6. Its two seats sit at
        // opposite corners, (-1.5, 3) and (1.5, -3).
        var holder = Add<TrainPassangersHolder>(Obj("Holder", car));
        holder.capacity = 20;
        Add<Collider>(holder.gameObject).radius = 6;
        holder.targets.Add(Obj("Seat1", holder.gameObject, -1.5f, 3).transform);
        holder.targets.Add(Obj("Seat2", holder.gameObject, 1.5f, -3).transform);
        // Left is -x when facing +z.
        train.leftDoors = new[] { Add<Doors>(Obj("DoorLeft1", car, -1.5f, 5)), Add<Doors>(Obj("DoorLeft2", car, -1.5f, -5)) };
        // Each side has two doors, 5 units ahead of and behind the centre.
        train.rightDoors = new[] { Add<Doors>(Obj("DoorRight1", car, 1.5f, 5)), Add<Doors>(Obj("DoorRight2", car, 1.5f, -5)) };
        Add<ExitNode>(Obj("ExitLeft", car, -1.5f, 0)).left = true;
        Add<ExitNode>(Obj("ExitRight", car, 1.5f, 0));
        // Wagons stop here, without lights, controls, cameras or a people counter.
        if (!train.isPlayer)
        {
            return train;
        }

        Add<PeopleInTrain>(car).label = peopleLabel;
        var lights = Add<TrainLights>(car);
        lights.lights.Add(Add<Light>(Obj("Headlight", car, 0, 10)));
        lights.Projectors = new[] { Obj("HeadlightBeam", car, 0, 10) };
        var controls = Add<TrainUserControls>(car);
        // pt is fetched back from the car, so it is the same PeopleInTrain added just above.
        controls.pt = car.GetComponent<PeopleInTrain>();
        controls.tc = trainController;
        controls.richagAnim = Add<Animator>(Obj("CabLever", car));
        controls.camAnim = Add<Animator>(Obj("CamButtonAnimation", car));
        controls.camInside = Add<Camera>(Obj("CabCamera", car, 0, 9));
        controls.camKabina = Obj("Cabin", car);
        controls.trainMesh = Obj("TrainMesh", car);
        controls.trainMesh.SetActive(false);
        controls.MainCam = Obj("TrainCamera", car, 0, 30);
        Add<Camera>(controls.MainCam);
        controls.guiCam = Obj("GuiCamera", car);
        controls.cameraGUIButton = Obj("CameraButton", car);
        controls.CamObjects = new GameObject[7];
        // Seven view cameras line up at x 5, 10 units apart going back: ViewCamera1 at z 0 and
        // ViewCamera7 at z -60, all inactive.
        for (int i = 0; i < 7; i++)
        {
            controls.CamObjects[i] = Obj("ViewCamera" + (i + 1), car, 5, -10 * i);
            Add<Camera>(controls.CamObjects[i]);
            controls.CamObjects[i].SetActive(false);
        }
        controls.actionCamRot = Tween<TweenRotation>(Obj("ActionCamera", car));
        // Five ping-pong position tweens, each toward (0, 1, 0), fill actionCamPos.
        for (int i = 0; i < 5; i++)
        {
            controls.actionCamPos[i] = Tween<TweenPosition>(Obj("ActionCamera" + (i + 1), car));
            controls.actionCamPos[i].style = UITweener.Style.PingPong;
            controls.actionCamPos[i].to = new Vector3(0, 1, 0);
        }
        controls.Lights = new[] { Obj("TailLights", car) };
        return train;
    }

    static Route Route(string name, float x)
    {
        // Makes seven points every 100 units, from z 0 to z 600. The route object sits at the
        // origin, so each point's local x is also its world x.
        var route = Add<Route>(Obj(name));
        for (int i = 0; i < 7; i++)
        {
            route.points.Add(Obj(name + "Point" + i, route.gameObject, x, 100 * i).transform);
        }
        return route;
    }

    static Station Station(string name, float x, float z, bool left, bool right)
    {
        // A station has a collider of radius 40 and a camera 12 units to the side. Its passenger
        // exit is 15 units out on the left when left doors are set, and on the right otherwise.
        var station = Add<Station>(Obj(name, null, x, z));
        station.leftDoors = left;
        station.rightDoors = right;
        Add<Collider>(station.gameObject).radius = 40;
        station.stationCamera = Add<Camera>(Obj(name + "Camera", station.gameObject, 12, 0));
        Tween<TweenPosition>(station.stationCamera.gameObject);
        Tween<TweenRotation>(station.stationCamera.gameObject);
        station.stationCamera.gameObject.SetActive(false);
        station.spawnPoints = new[] { Obj(name + "Exit", station.gameObject, left ? -15 : 15, 0).transform };
        int n = 0;
        // A closed side maps to 0, and the inner loop's `side != 0` skips it. Each open side gets
        // three passengers at x ±8 and z 12, 0 and -12. n keeps counting across sides, so B1 has
        // Passanger1 to 3 on the left and 4 to 6 on the right.
        foreach (float side in new[] { left ? -8f : 0, right ? 8f : 0 })
        {
            for (int i = 0; side != 0 && i < 3; i++)
            {
                var passanger = Add<PassangerController>(Obj(name + "Passanger" + ++n, station.gameObject, side, 12 - 12 * i));
                passanger.station = station;
                Add<Collider>(passanger.gameObject).radius = 0.5f;
            }
        }
        return station;
    }

    static TTrigger Trigger(string name, float x, float z, bool endRoute, UnityEngine.Events.UnityAction stop)
    {
        var trigger = Add<TTrigger>(Obj(name, null, x, z));
        trigger.endRoute = endRoute;
        trigger.action.AddListener(stop);
        Add<Collider>(trigger.gameObject).radius = 2;
        return trigger;
    }

    static TrainSpawner Spawner(string name, Route route, Station first, List<TTrigger> triggers, TrainSpawner next)
    {
        // This reads route.points, so the route must be built first. The spawner stands at the
        // route's x and z 0, with its spawn point at z 20; firstPoint is the second route point,
        // at z 100.
        var spawner = Add<TrainSpawner>(Obj(name, null, route.points[0].position.x, 0));
        spawner.spawnPoint = Obj(name + "Point", spawner.gameObject, 0, 20).transform;
        spawner.forward = true;
        spawner.firstRoute = route;
        spawner.firstPoint = route.points[1];
        spawner.initOnStation = first;
        spawner.triggers = triggers;
        spawner.nextSpawner = next;
        return spawner;
    }

    static GameObject Label(string name, string text, bool active, GameObject parent = null)
    {
        var go = Obj(name, parent);
        Add<UILabel>(go).text = text;
        go.SetActive(active);
        return go;
    }

    static T Tween<T>(GameObject go) where T : UITweener
    {
        var tween = Add<T>(go);
        tween.enabled = false;
        return tween;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0)
    {
        // SetParent with false keeps the local frame, and localPosition then sets x and z with y
        // 0. Offsets are therefore relative to the parent: Obj("Target", car, 0, 1) lies one unit
        // along the car's z.
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, 0, z);
        return go;
    }
}
