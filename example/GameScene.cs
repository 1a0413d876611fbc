/*
 * Builds the "game" scene in code and starts it. Start stores the chosen regime and level in
 * PlayerData before the scene loads, because Build reads the regime. It then registers Build under
 * "game", loads it and runs one frame. Build fills GameManager's fields in this order: the
 * GameManager object with its helper components, then prefabs, cars, field and stations, towing,
 * animals, fog and bots, tasks, and finally the UI under one Canvas. Small helpers make each kind
 * of object: a positioned object, a Text label, a labelled button, a trigger with a collider, a
 * car, an instrument, a GUI panel.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity editor's part: builds the "game" scene in code, with every object that the game's
/// inspector fields and Find calls need, and wires the UI buttons as the editor would.
/// </summary>
public static class GameScene
{
    /// <summary> Sets what the menu would choose, loads "game" and runs its first frame </summary>
    public static void Start(GameRegime regime, int level)
    {
        // Must come before LoadScene: Build reads PlayerData.GameRegime to decide whether the tow
        // timer runs.
        PlayerData.GameRegime = regime;
        PlayerData.missionLevel = level;
        Host.RegisterScene("game", Build);
        Host.LoadScene("game");
        // One frame after loading, so the scene has run once before the first command is read.
        Host.RunFrame(Commands.FRAME);
    }

    /// <summary>
    /// The position is local to the parent when one is given, and y is always 0. The object is made
    /// active or inactive last, after its parent and tag are set.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float z = 0, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, 0, z);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The Text sits on a new child object named name, not on the parent.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each button gets a child "&lt;name&gt;Text" whose text is the button's own name, so Screen
    /// prints "button Pause: Pause". Without onClick the button has no listener.
    /// </summary>
    static Button Btn(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active: active);
        Label(name + "Text", go, name);
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary> Sets a [SerializeField] private field, as the inspector does </summary>
    static void Set(object target, string field, object value)
    {
        // Looks the field up by name on the object's runtime type, public or not. GetField returns
        // null for a name it cannot find there, and SetValue then fails.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static T Trigger<T>(GameObject go) where T : Component, new()
    {
        // Every trigger object gets a BoxCollider next to its component T.
        go.AddComponent<BoxCollider>();
        return go.AddComponent<T>();
    }

    static GameObject Gui(string name, GameObject parent, bool container = true)
    {
        // Panels start inactive. With container, a "ContainerPercentage" child holds a Text named
        // "<name>Container" that starts at "0".
        GameObject gui = Obj(name, parent, active: false);
        if (container) Label(name + "Container", Obj("ContainerPercentage", gui), "0");
        return gui;
    }

    static CarView Car(string name, CarType type, float x)
    {
        // Cars are tagged "Player" and put on the layer of that name, each with collider,
        // Rigidbody and car controller. view points back at the car itself, and both headlight
        // objects start hidden.
        GameObject go = Obj(name, null, x, 0, "Player");
        go.layer = LayerMask.NameToLayer("Player");
        go.AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<RCCCarControllerV2>();
        CarView car = go.AddComponent<CarView>();
        car.type = type;
        car.view = go;
        HeadLights lights = Obj("HeadLights", go).AddComponent<HeadLights>();
        lights.nearLights = Obj("NearLights", lights.gameObject, active: false);
        lights.farLights = Obj("FarLights", lights.gameObject, active: false);
        return car;
    }

    static TraktorInstrument Instrument(string name, GameObject car, TraktorInstrumentType type, string tag = "Instrument")
    {
        // Placed 4 units behind the car (local z -4) and tagged "Instrument" unless another tag is
        // given.
        GameObject go = Obj(name, car, 0, -4, tag);
        go.AddComponent<BoxCollider>();
        TraktorInstrument instrument = go.AddComponent<TraktorInstrument>();
        instrument.type = type;
        return instrument;
    }

    static GameTask Task(CarType car, ItemType item, int amount, int reward, Transform start = null)
    {
        // startPosition stays null unless given; only the first mission task gets one below.
        return new GameTask { carType = car, actionRequired = item, amount = amount, reward = reward, startPosition = start };
    }

    public static void Build()
    {
        // GameManager, EventCounter, both TextManagers and AudioManager share the one GameManager
        // object.
        GameObject manager = Obj("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        manager.AddComponent<EventCounter>();
        gm.textManager = manager.AddComponent<TextManager>();
        gm.textManagerCareerRegime = manager.AddComponent<TextManager>();
        AudioManager audio = manager.AddComponent<AudioManager>();
        audio.soundSource = Obj("Sounds").AddComponent<AudioSource>();
        audio.backgroundSource = Obj("Music").AddComponent<AudioSource>();
        // The names are the ones AudioManager looks clips up by.
        audio.clips = Array.ConvertAll(new[] { "win", "fail", "farm", "forest", "industrial_zones" }, n => new AudioClip(n));
        gm.MudAudioSource = Obj("Mud").AddComponent<AudioSource>();
        gm.SplashAudioSource = Obj("Splash").AddComponent<AudioSource>();
        gm.treeBreak = Obj("TreeBreak").AddComponent<AudioSource>();
        gm.fieldsController = Obj("FieldsController").AddComponent<FieldsController>();
        gm.fieldsController.terrain = Obj("Terrain").AddComponent<Terrain>();
        Obj("Camera").AddComponent<RCCCarCamera>();

        // Prefabs, kept under an inactive holder
        GameObject prefabs = Obj("Prefabs", active: false);
        // The cell prefab holds both looks of a field cell: standing wheat and cut grass, the
        // latter hidden.
        GameObject cell = Obj("Cell", prefabs);
        cell.AddComponent<BoxCollider>();
        FieldCell fieldCell = cell.AddComponent<FieldCell>();
        fieldCell.cellInfo = new FieldCellInformation();
        fieldCell.wheatGrass = Obj("WheatGrass", cell);
        // A y scale of 0 makes the wheat start with no height.
        fieldCell.wheatGrass.transform.localScale = new Vector3(1, 0, 1);
        fieldCell.cutGrass = Obj("CutGrass", cell, active: false);
        // The bale prefab, tagged "hay". It serves as gm.hay and as the field's bale prefab.
        GameObject tuk = Obj("Tuk", prefabs, tag: "hay");
        tuk.AddComponent<Rigidbody>();
        Trigger<Package>(tuk);
        // The feed package prefab is tagged "feedPackage" and, like the bale, has a Rigidbody and
        // a trigger Package.
        gm.feedPackage = Obj("FeedPackage", prefabs, tag: "feedPackage");
        gm.feedPackage.AddComponent<Rigidbody>();
        Trigger<Package>(gm.feedPackage);
        gm.hay = tuk;
        gm.cutGrass = cell;
        GameObject popup = Obj("Popup", prefabs);
        // The popup's Text is on the same object as InGamePopup.
        popup.AddComponent<InGamePopup>().text = popup.AddComponent<Text>();

        // Cars
        CarView traktor = Car("Traktor", CarType.Traktor, 0);
        // The trailer sits 5 behind the tractor and is tagged "Container".
        GameObject trailer = Obj("Trailer", traktor.gameObject, 0, -5, "Container");
        trailer.AddComponent<BoxCollider>();
        CargoContainer cargo = trailer.AddComponent<CargoContainer>();
        cargo.type = TraktorInstrumentType.PricepContainer;
        // The three level points are private fields, so they are set by reflection.
        Set(cargo, "lowerLevel", Obj("LowerLevel", trailer).transform);
        Set(cargo, "upperLevel", Obj("UpperLevel", trailer).transform);
        Set(cargo, "currentLevel", Obj("CurrentLevel", trailer).transform);
        Pricep pricep = trailer.AddComponent<Pricep>();
        // The trailer's own feed package starts hidden.
        pricep.feedPackage = Obj("TrailerFeedPackage", trailer, active: false);
        pricep.feedPackage.AddComponent<Rigidbody>();
        // The trailer carries seeds bought earlier, to be delivered home
        Instrument("TrailerInstrument", trailer, TraktorInstrumentType.PricepContainer).gameObject.AddComponent<ShopCargo>().SeedsBought = true;

        // The cars stand 10 apart along x: tractor 0, baler 10, mixer 20, harvester 30, JCB 40,
        // milk truck 50.
        CarView baler = Car("TraktorBaler", CarType.Traktor, 10);
        // The point bales come out of, 6 behind the baler.
        baler.gameObject.AddComponent<TukMaker>().ass = Obj("BalerOutlet", baler.gameObject, 0, -6).transform;
        Instrument("Baler", baler.gameObject, TraktorInstrumentType.TukMaker);

        CarView mixerCar = Car("TraktorMixer", CarType.Traktor, 20);
        TraktorInstrument mixer = Instrument("Mixer", mixerCar.gameObject, TraktorInstrumentType.Mixer);
        mixer.gameObject.AddComponent<KUHN>();
        // The upload area is tied to the mixer instrument it fills.
        Trigger<UploadArea>(Obj("MixerUploadArea", mixerCar.gameObject)).instrument = mixer;

        CarView harvester = Car("Harvester", CarType.Harvester, 30);
        harvester.gameObject.AddComponent<Harvester>().ass = Obj("HarvesterOutlet", harvester.gameObject, 0, -6).transform;
        Instrument("Header", harvester.gameObject, TraktorInstrumentType.Harvester);
        // The harvester's unloading pipe, 3 to its side, with its particles on a child.
        ContainerFillerInstrument pipe = Trigger<ContainerFillerInstrument>(Obj("Pipe", harvester.gameObject, 3, 0));
        pipe.particles = Obj("PipeParticles", pipe.gameObject).AddComponent<ParticleSystem>();

        CarView jcb = Car("JCB", CarType.JCB, 40);
        jcb.gameObject.AddComponent<JCBController>();
        // The JCB's Animator is on the child named PlayerJCB, not on the car.
        Obj("PlayerJCB", jcb.gameObject).AddComponent<Animator>();
        Instrument("Boom", jcb.gameObject, TraktorInstrumentType.JCB);
        Obj("JCBParticles", jcb.gameObject).AddComponent<ParticleSystem>();

        CarView milkTruck = Car("MilkTruck", CarType.MilkTruck, 50);
        milkTruck.gameObject.AddComponent<MilkTruck>();

        // The tractor is the first car and the one the player starts in; playerCar and
        // playerTransform must name the same car.
        gm.cars = new[] { traktor, baler, mixerCar, harvester, jcb, milkTruck };
        gm.playerCar = traktor;
        gm.playerTransform = traktor.transform;
        gm.playerMark = Obj("PlayerMark");
        gm.playerPerson = Obj("PlayerPerson").transform;

        // The field, the stations and the places
        GameObject fieldGo = Obj("Field", null, 100, 0);
        // A 20 by 20 field collider at x = 100.
        fieldGo.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        Obj("FieldSprite", fieldGo).AddComponent<SpriteRenderer>();
        Field field = fieldGo.AddComponent<Field>();
        field.fieldInfo = new FieldInformation();
        field.cellPrefab = cell;
        field.tukPrefab = tuk;
        field.rawSprite = new Sprite("raw");

        // place is increased before use, so stations start at -80 and step by 20 along z = 100:
        // the first four at -80, -60, -40, -20.
        float place = -100;
        foreach (CarEvents station in Enum.GetValues(typeof(CarEvents)))
        {
            // Each CarEvents value gets a trigger object named after the value, with a hidden
            // Highlight child.
            CarInteraction interaction = Trigger<CarInteraction>(Obj(station.ToString(), null, place += 20, 100));
            interaction.carStat = station;
            Obj("Highlight", interaction.gameObject, active: false);
        }
        Trigger<CargoSellPoint>(Obj("SellPoint", null, 0, -100));
        Obj("MilkingMachine", null, 60, 100).AddComponent<MilkStation>();
        // In order: repair, fuel, farm.
        gm.resPoints = new[] { Obj("RepairPoint", null, -60, 100).transform, Obj("FuelPoint", null, -80, 100).transform, Obj("FarmPoint", null, 0, 10).transform };
        Transform fieldStart = Obj("FieldStart", null, 90, -10).transform;

        // Towing
        GameObject canvas = Obj("Canvas");
        // The tow truck, with its own car controller; the towable cars wait near it at z -60.
        GameObject towTruck = Obj("TowTruck", null, -50, -50);
        towTruck.AddComponent<BoxCollider>();
        towTruck.AddComponent<Rigidbody>();
        RCCCarControllerV2 towRcc = towTruck.AddComponent<RCCCarControllerV2>();
        TowController tow = towTruck.AddComponent<TowController>();
        tow.carHand = Obj("CarHand", towTruck, 0, -4);
        // The two tow tips are separate triggers 1 to each side, 5 behind the truck.
        tow.towTipLeft = Trigger<Tow>(Obj("TowTipLeft", towTruck, -1, -5));
        tow.towTipRight = Trigger<Tow>(Obj("TowTipRight", towTruck, 1, -5));
        // The attach button sits on the canvas and calls the tow controller directly.
        tow.attachCar = Btn("AttachCar", canvas, tow.ClickedAttach);
        Set(tow, "towCollider", towTruck.GetComponent<BoxCollider>());
        Timer timer = Obj("Timer").AddComponent<Timer>();
        // The tow timer runs only in Mission, as read from PlayerData set in Start.
        timer.timerActive = PlayerData.GameRegime == GameRegime.Mission;
        timer.residualTime = 120;
        Set(tow, "timer", timer);
        // Both towable cars start kinematic, the parked state CarEvacuation gives a decoupled car.
        foreach (string name in new[] { "UAZ", "KRAZ" })
        {
            GameObject towed = Obj(name, null, -50, -60);
            towed.AddComponent<BoxCollider>();
            towed.AddComponent<Rigidbody>().isKinematic = true;
            towed.AddComponent<CarEvacuation>();
        }

        // Animals, fog, bots
        var cowPoints = new List<Transform> { Obj("CowPoint1", null, 150, 0).transform, Obj("CowPoint2", null, 170, 30).transform };
        // Both cows walk the same two waypoints.
        foreach (string name in new[] { "Cow1", "Cow2" })
        {
            GameObject cow = Obj(name, null, 140, 0);
            cow.AddComponent<CharacterController>();
            cow.AddComponent<Animator>();
            Cow walker = cow.AddComponent<Cow>();
            walker.wayPoints = cowPoints;
            walker.stoppingDistance = 1;
        }
        gm.fogOfWar = Obj("Fog").AddComponent<FogOfWar>();
        // Four fog pieces 40 apart along z: 0, 40, 80, 120. Cleared around the tractor at the
        // origin with FogOfWar's radius of 50, the pieces at 0 and 40 go and those at 80 and 120
        // stay.
        for (int i = 0; i < 4; i++)
            gm.fogOfWar.fogPieces.Add(Obj("FogPiece" + i, gm.fogOfWar.gameObject, 0, 40 * i));
        gm.botController = Obj("Bots").AddComponent<BotController>();
        // Bots start hidden until BotController.Init shows them.
        for (int i = 1; i <= 2; i++)
            gm.botController.bots.Add(Obj("Bot" + i, gm.botController.gameObject, active: false));

        // Tasks: one a mission level, and the free ride's
        gm.taskController = Obj("Tasks").AddComponent<TaskController>();
        // The first task starts at fieldStart; the rest start where the player is.
        gm.taskController.tasks.AddRange(new[] {
            Task(CarType.Harvester, ItemType.Harvest, 1, 200, fieldStart),
            Task(CarType.Traktor, ItemType.FeedBought, 1, 150),
            Task(CarType.MilkTruck, ItemType.SoldMilk, 1, 250),
            Task(CarType.Traktor, ItemType.Refuel, 1, 100),
            Task(CarType.Traktor, ItemType.MixerToField, 1, 300) });
        // The free ride's controller shares the Tasks object and cycles its own list.
        gm.freeRideTaskController = gm.taskController.gameObject.AddComponent<FreeRideTaskController>();
        gm.freeRideTaskController.tasks.AddRange(new[] {
            Task(CarType.Traktor, ItemType.FeedBought, 1, 100),
            Task(CarType.Traktor, ItemType.TukToMixer, 1, 120),
            Task(CarType.MilkTruck, ItemType.SoldMilk, 1, 200) });
        // The pool holds two copies of the popup prefab.
        gm.pull = Obj("Pool").AddComponent<MonoPull>();
        gm.pull.items.Add(new MonoPull.PullItem { name = "Popup", prefab = popup, count = 2 });

        // The interface
        gm.commonGameGUI = Obj("CommonGameGUI", canvas);
        // Buttons are wired to GameManager methods, as the editor's onClick lists would be.
        Btn("Pause", gm.commonGameGUI, gm.Pause);
        Btn("Play", gm.commonGameGUI, gm.Play);
        gm.moneyText = Label("MoneyText", Obj("Money", gm.commonGameGUI));
        gm.commonGUI = Obj("CommonGUI", canvas);
        gm.commonCarGUI = Obj("CommonCarGUI", canvas);
        gm.fuelText = Label("FuelText", gm.commonCarGUI);
        gm.breakingText = Label("BreakingText", gm.commonCarGUI);
        // Created without a listener.
        gm.chooseNextCarButton = Btn("ChooseNextCar", gm.commonCarGUI);
        Btn("Rescue", gm.commonCarGUI, gm.RescueButton);
        Btn("Light", gm.commonCarGUI, gm.ChangeLight);
        // LightOff is shown and near and far are hidden, matching headlights that start with both
        // lights off.
        gm.lightOff = Obj("LightOff", gm.commonCarGUI);
        gm.lightNear = Obj("LightNear", gm.commonCarGUI, active: false);
        gm.lightFar = Obj("LightFar", gm.commonCarGUI, active: false);
        gm.Earn = Btn("Earn", gm.commonGUI, gm.EarnButton);
        Btn("Save", gm.commonGUI, gm.Save);
        Btn("Upgrade", gm.commonGUI, gm.UpgradeFlag);
        gm.playerMapButton = Btn("PlayerMap", gm.commonGUI, active: false);
        gm.interactionButtonGO = Btn("InteractionButton", canvas).gameObject;
        // Both interaction sub texts start at "100".
        gm.interactionSubTextGO = Label("InteractionSubText", canvas, "100").gameObject;
        gm.interactionRepairButtonGO = Btn("InteractionRepairButton", canvas, active: false).gameObject;
        gm.interactionRepairSubTextGO = Label("InteractionRepairSubText", canvas, "100").gameObject;
        // Label has no active parameter, so the repair sub text is hidden after it is made.
        gm.interactionRepairSubTextGO.SetActive(false);
        gm.individualHarvesterGUI = Gui("HarvesterGUI", canvas).transform;
        gm.individualFertilizerGUI = Gui("FertilizerGUI", canvas).transform;
        gm.individualSeederGUI = Gui("SeederGUI", canvas).transform;
        // Plow, sprinkler, JCB and trailer panels have no container text.
        gm.individualPlowGUI = Gui("PlowGUI", canvas, false).transform;
        gm.individualSprinklerGUI = Gui("SprinklerGUI", canvas, false).transform;
        gm.individualJCBGUI = Gui("JCBGUI", canvas, false).transform;
        // The JCB button lives inside the JCB panel, so it is shown only with it.
        Btn("JCBButton", gm.individualJCBGUI.gameObject);
        gm.individualPricepGUI = Gui("PricepGUI", canvas, false).transform;
        gm.individualMilkTruckGUI = Gui("MilkTruckGUI", canvas).transform;
        gm.sellButton = Btn("SellButton", canvas, active: false);
        // The hidden message window: a text, an NPC picture chosen from three sprites, and a close
        // button that hides it again.
        gm.fieldEndedAction = Obj("Window", canvas, active: false).transform;
        Label("Message", gm.fieldEndedAction.gameObject);
        GameObject npc = Obj("NPCImage", gm.fieldEndedAction.gameObject);
        npc.AddComponent<Image>();
        npc.AddComponent<ChangeNPCImage>().npcVariants = new[] { new Sprite("farmer"), new Sprite("milkmaid"), new Sprite("driver") };
        Btn("CloseWindow", gm.fieldEndedAction.gameObject, () => gm.fieldEndedAction.gameObject.SetActive(false));
        gm.garageButton = Btn("GarageButton", canvas, active: false);
        gm.garageMenu = Obj("GarageMenu", canvas, active: false);
        gm.rccCanvas = Obj("RCCCanvas", canvas);
        // Made with a Button but without Btn, so it has no label child; its dashboard component
        // drives the tow truck's controller.
        GameObject towButton = Obj("TowButton", gm.rccCanvas);
        towButton.AddComponent<Button>();
        towButton.AddComponent<RCCUIDashboardButton>().car = towRcc;
        // The tow controller keeps this button in a private field.
        Set(tow, "towObject", towButton);
        gm.shopButton = Btn("ShopButton", canvas, active: false);
        gm.shopMenu = Obj("ShopMenu", canvas, active: false);
        gm.shop = gm.shopMenu.AddComponent<Shop>();
        gm.shop.feedButton = Btn("BuyFeed", gm.shopMenu);
        gm.shop.homeButton = Btn("CloseShop", gm.shopMenu);
        gm.shop.earnButton = Btn("ShopEarn", gm.shopMenu);
        gm.shop.moneyText = Label("ShopMoneyText", gm.shopMenu);
        gm.shop.feedPriceText = Label("FeedPriceText", gm.shopMenu);
        gm.loadCargoToHomeStoreButton = Btn("LoadCargoToHomeStore", canvas, active: false);
        gm.taskController.gameGUI = Obj("TaskGUI", canvas);
        // The win menu and the task completion menu are both WinScreens, each with its own reward
        // text.
        gm.winMenu = Obj("WinMenu", canvas, active: false).AddComponent<WinScreen>();
        gm.winMenu.rewardText = Label("RewardText", gm.winMenu.gameObject);
        Btn("NextLevel", gm.winMenu.gameObject, gm.NextLevel);
        Btn("Restart", gm.winMenu.gameObject, gm.Restart);
        Btn("Menu", gm.winMenu.gameObject, gm.Menu);
        gm.taskCompletionMenu = Obj("TaskCompletionMenu", canvas, active: false).AddComponent<WinScreen>();
        gm.taskCompletionMenu.rewardText = Label("TaskRewardText", gm.taskCompletionMenu.gameObject);
        // Continue hides the task menu and resumes play through gm.Play.
        Btn("Continue", gm.taskCompletionMenu.gameObject, () => { gm.taskCompletionMenu.gameObject.SetActive(false); gm.Play(); });
        gm.lose_screen = Obj("LoseScreen", canvas, active: false);
        Btn("TryAgain", gm.lose_screen, gm.Restart);
        Btn("LoseMenu", gm.lose_screen, gm.Menu);
        gm.lostLogMessage = Obj("LostLogMessage", canvas, active: false);
        gm.tutorialCommon = Obj("TutorialCommon", canvas, active: false);
        gm.tutorialHarvester = Obj("TutorialHarvester", canvas, active: false);
        gm.tutorialTow = Obj("TutorialTow", canvas, active: false);
        gm.DirtImage = Obj("DirtImage", canvas, active: false).AddComponent<Image>();
        gm.popupInfo = Obj("PopupInfo", canvas).AddComponent<PopupInfo>();
        gm.popupInfo2 = Obj("PopupInfo2", canvas).AddComponent<PopupInfo>();
        // info.name is the object's name, giving "PopupInfoPanel" with "PopupInfoText" inside it,
        // and the same for PopupInfo2.
        foreach (PopupInfo info in new[] { gm.popupInfo, gm.popupInfo2 })
        {
            // The panel starts hidden.
            info.panel = Obj(info.name + "Panel", info.gameObject, active: false);
            info.text = Label(info.name + "Text", info.panel);
        }
    }
}
