// What the scene files would hold: the boot screen, the main menu and the level, with their prefabs,
// wired as the scripts expect. Load them through Application.LoadLevel after Register().
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds every scene in code: each scene method makes its GameObjects through Obj and Add, then
/// fills the scripts' public fields with those objects. Register maps each scene name to one of
/// these methods.
/// </summary>
public static class Scenes
{
    /// <summary>Build order: 0 "Boot", 1 "MainMenuScene", 2 "GamePlayScene".</summary>
    public static void Register()
    {
        SceneManager.AddScene("Boot", Boot);
        SceneManager.AddScene("MainMenuScene", MainMenu);
        SceneManager.AddScene("GamePlayScene", GamePlay);
        // The level select screen's names for the menu and the level.
        SceneManager.AddScene("MainMenu", MainMenu);
        // MissionSelection opens the same menu scene, and the mission panel is one of that scene's
        // inactive panels.
        SceneManager.AddScene("MissionSelection", MainMenu);
        SceneManager.AddScene("PlayScene", GamePlay);
    }

    /// <summary>
    /// The boot scene holds only the startup object, with its Bar image as a child.
    /// </summary>
    public static void Boot()
    {
        PlayServiceStartup startup = Add<PlayServiceStartup>("PlayServiceStartup");
        startup.Bar = Add<Image>("Bar", startup.gameObject);
    }

    /// <summary>
    /// Builds a menu scene with sound and ad objects, one shared popup prefab and a single Canvas.
    /// Every panel under the Canvas starts inactive except the main panel, the exit back button and
    /// the top bar, and each controller is given the objects it shows and hides.
    /// </summary>
    public static void MainMenu()
    {
        Sound();
        Add<AdsManager>("AdsManager");
        DailySpinManager spinManager = Add<DailySpinManager>("DailySpinManager");
        // This popup prefab serves both the menu and vehicle selection, which gets the same
        // reference below. Its title and message start empty.
        GameObject popUp = PopUpPrefab("PopUp", "", "", "OK", "ok");

        GameObject canvas = Obj("Canvas");
        // UIHandler and MainMenuUiController sit on the same Canvas object, and the menu fields
        // below reuse the handler's objects.
        UIHandler ui = canvas.AddComponent<UIHandler>();
        MainMenuUiController menu = canvas.AddComponent<MainMenuUiController>();
        // Of the panels and back buttons, only the main panel and the exit button start active.
        // The rest are created inactive for the controllers to switch on.
        ui.mainMenuPanel = Obj("MainMenuPanel", canvas);
        ui.missionSelectionPanel = Obj("MissionSelectionPanel", canvas, false);
        ui.vehicleSelectionPanel = Obj("VehicleSelectionPanel", canvas, false);
        ui.missileScreenUI = Obj("MissileScreen", canvas, false);
        ui.backSpin = Obj("BackSpinBtn", canvas, false);
        ui.backExitBtn = Obj("BackExitBtn", canvas);
        ui.backMissionSelectionBtn = Obj("BackMissionSelectionBtn", canvas, false);
        ui.backVehicleScreenBtn = Obj("BackVehicleScreenBtn", canvas, false);
        ui.backMissileScreenBtn = Obj("BackMissileScreenBtn", canvas, false);
        // The store and loading objects are shared. The menu, top bar, level panel and mission
        // controller all get these same references.
        GameObject store = Obj("StoreUI", canvas, false);
        GameObject loading = Obj("LoadingUI", canvas, false);
        // The progress Scrollbar is a child of the loading object, so it is hidden whenever
        // loading is.
        Scrollbar progress = Add<Scrollbar>("ProgressSlider", loading);

        // Add returns the component, and the menu keeps its GameObject to toggle.
        menu.ExitUI = Add<QuitUIController>("ExitUI", canvas, false).gameObject;
        OptionsUIController options = Add<OptionsUIController>("SettingsUI", canvas, false);
        // Index 0 is the On sprite and index 1 the Off sprite, shared by the music and sound
        // toggles.
        options.onOffSprite = new[] { new Sprite("On"), new Sprite("Off") };
        options.Music = Add<Image>("Music", options.gameObject);
        options.Sound = Add<Image>("Sound", options.gameObject);
        options.carControl_lbl = Label("CarControl", options.gameObject);
        menu.SettingsUI = options.gameObject;
        menu.StoreUI = store;
        menu.popUp = popUp;
        // The free cash popup is a second prefab with fixed texts and the action string
        // FreeCashOk.
        menu.freeCashUI = PopUpPrefab("FreeCashPopUp", "FREE CASH", "Here is 100 cash for free.", "OK", "FreeCashOk");
        menu.moreGames = Obj("MoreGames", canvas, false);
        // These are the same button objects the handler holds, so both controllers toggle one set.
        menu.exitBtn = ui.backExitBtn;
        menu.backBtn = ui.backMissionSelectionBtn;
        menu.loadingUI = loading;
        menu.progressSlider = progress;

        DailySpinUIController spin = Add<DailySpinUIController>("SpinUI", canvas, false);
        menu.SpinUI = spin.gameObject;
        spin.manager = spinManager;
        spin.wheel = Obj("Wheel", spin.gameObject).transform;
        spin.timeLeft_txt = Label("TimeLeft", spin.gameObject);
        // These are the weights of the six wheel slots. They sum to 100 (30+25+20+12+8+5), so each
        // one reads as a percentage; for example, slot 5 has 5.
        float[] odds = { 30, 25, 20, 12, 8, 5 };
        // Prize cash per slot follows the same index as odds, so the 1000 prize sits on the
        // 5-percent slot and the 50 prize on the 30-percent slot.
        spin.prizeCash = new[] { 50, 100, 200, 300, 500, 1000 };
        spin.items = new BonusItem[odds.Length];
        for (int i = 0; i < odds.Length; i++)
        {
            // Each slot covers 60 degrees and slot i sits at i*60, so slot 3 is at 180 and slot 5
            // at 300.
            spin.items[i] = new BonusItem { ID = i, ProbabilityPercent = odds[i], Angle = i * 60 };
        }

        TopBarUI top = Add<TopBarUI>("TopBar", canvas);
        top.totalCash_txt = Label("TotalCash", top.gameObject, "0");
        top.storePanel = store;

        // The mission controller is added to the mission selection panel itself, which starts
        // inactive. In Unity its Awake therefore waits until the panel is shown.
        GameObject panel = ui.missionSelectionPanel;
        MissionSelectionUIController missions = panel.AddComponent<MissionSelectionUIController>();
        missions.loadingUI = loading;
        missions.progressSlider = progress;
        missions.missionhover_color = new[] { Color.white, Color.green };
        missions.mission_Img = new GameObject[2];
        missions.missionLock_Img = new GameObject[2];
        // Each mission gets an image and an inactive lock overlay, named "Mission 1" and "Mission
        // 1 Lock" and so on, at matching indices.
        for (int m = 0; m < 2; m++)
        {
            missions.mission_Img[m] = Add<Image>("Mission " + (m + 1), panel).gameObject;
            missions.missionLock_Img[m] = Add<Image>("Mission " + (m + 1) + " Lock", panel, false).gameObject;
        }
        missions.clickClip = new AudioClip("ButtonClick");
        // These counts agree with the arrays built here and with the two missions of ten levels
        // that GamePlay builds.
        missions.totalMissions = 2;
        missions.TotalNoOfLevel = 10;
        missions.totalLevel_txt = Label("TotalLevel", panel);
        missions.Msg = Label("Msg", panel);
        missions.nextBtn = Add<Button>("NextBtn", panel).gameObject;
        missions.lockBtn = Add<Button>("LockBtn", panel, false).gameObject;
        // levelInfo and NoOfTargetToKill are both indexed by level index 0 to 9.
        missions.levelInfo = new LevelInfo[10];
        missions.NoOfTargetToKill = new int[10];
        for (int j = 0; j < 10; j++)
        {
            missions.levelInfo[j] = new LevelInfo { Name = "Level " + (j + 1), Msg = "Eliminate the suspects of level " + (j + 1) + "." };
            // The count comes from the same formulas MakeLevel uses for its vehicle and fighter
            // entries. For example, index 5 gives 2 vehicles plus fighter groups of 2 and 1, for
            // 5; the crowd fighters are not counted.
            missions.NoOfTargetToKill[j] = Targets(j);
        }

        panel = ui.vehicleSelectionPanel;
        VehicleSelection vehicles = panel.AddComponent<VehicleSelection>();
        vehicles.parent = panel;
        vehicles.popUp = popUp;
        // Prices follow vehicle index, and the first vehicle costs 0.
        vehicles.vehiclePrice_val = new[] { 0, 1500, 10000, 25000, 55000 };
        vehicles.vehicleList = new GameObject[5];
        vehicles.vehicleStatsList = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Only vehicle 1 and its stats start active, because active is true only when i == 0.
            vehicles.vehicleList[i] = Obj("Vehicle " + (i + 1), panel, i == 0);
            vehicles.vehicleStatsList[i] = Obj("Vehicle " + (i + 1) + " Stats", panel, i == 0);
        }
        vehicles.BuyBtn = Add<Button>("BuyBtn", panel, false).gameObject;
        vehicles.price_txt = Label("Price", panel, "0").gameObject;
        vehicles.raceBtn = Add<Button>("RaceBtn", panel).gameObject;
        vehicles.lockImg = Add<Image>("LockImg", panel, false).gameObject;
        vehicles.totalcoin_txt = Label("TotalCoin", panel, "0");

        LevelUIController levels = Add<LevelUIController>("LevelSelectPanel", canvas, false);
        levels.stagesArray = new GameObject[10];
        for (int j = 0; j < 10; j++)
        {
            // Each stage is a Button with a child named "Stage n Lock". stagesArray stores those
            // lock children, not the buttons.
            levels.stagesArray[j] = Obj("Stage " + (j + 1) + " Lock", Add<Button>("Stage " + (j + 1), levels.gameObject).gameObject);
        }
        levels.loadingPanel = Obj("LevelLoadingPanel", levels.gameObject, false);
        levels.StoreUI = store;

        // WWWFormScore is a root object, but its Status label is placed under the Canvas.
        Add<WWWFormScore>("WWWFormScore").Status = Label("Status", canvas);
    }

    /// <summary>
    /// Builds a level scene with sound, ads, the scene controller and effects audio. It also adds
    /// the HUD with UIManager and its controls, five player cars, the on-foot player with its rope
    /// camera and a building, the enemy prefabs, and a MissionHandler holding two missions of ten
    /// levels.
    /// </summary>
    public static void GamePlay()
    {
        Sound();
        Add<AdsManager>("AdsManager");
        Add<GameSceneController>("GameSceneController");
        AudioManager effects = Add<AudioManager>("AudioManager");
        // The AudioSource goes on the manager's own object, next to AudioManager.
        effects.gameObject.AddComponent<AudioSource>();
        // Each effect is named by audioName; there are two, Shoot and Explosion.
        effects.sounds = new[] { new SoundInfo { audioName = "Shoot", audioClip = new AudioClip("Shoot") }, new SoundInfo { audioName = "Explosion", audioClip = new AudioClip("Explosion") } };

        GameObject hud = Obj("HUD");
        UIManager ui = hud.AddComponent<UIManager>();
        // UIParent is the HUD object itself, and every HUD element below is its child.
        ui.UIParent = hud;
        ui.rotateCamera = Obj("RotateCamera", hud, false);
        ui.waitClimbUI = Obj("WaitClimbUI", hud, false);
        // Five RCCUIController objects stand for the gas, brake, left, right and handbrake
        // controls.
        ui.gasPedalUi = Add<RCCUIController>("GasPedal", hud);
        ui.brakePedalUi = Add<RCCUIController>("BrakePedal", hud);
        ui.leftArrowUi = Add<RCCUIController>("LeftArrow", hud);
        ui.rightArrowUi = Add<RCCUIController>("RightArrow", hud);
        ui.handbrakeUi = Add<RCCUIController>("Handbrake", hud);
        ui.pedalPosition = Obj("PedalPosition", hud).transform;
        ui.uiTextLabel = Label("SpeedLabel", hud);
        ui.brakeLabel = Label("BrakeLabel", hud);
        ui.handBrakeLabel = Label("HandBrakeLabel", hud);
        ui.TargetStatus_lbl = Label("TargetStatus", hud);
        ui.timer_lbl = Label("Timer", hud);
        ui.cashCollect_lbl = Label("CashCollect", hud, "0");
        ui.pausePanel = Add<BaseUI>("PausePanel", hud, false).gameObject;
        // The level complete and game over screens are prefabs that each carry BaseUI, and
        // UIManager keeps only the prefab references.
        ui.LevelComppleteUI_Prefab = GameObject.Prefab("LevelCompleteUI");
        ui.LevelComppleteUI_Prefab.AddComponent<BaseUI>();
        ui.GameOverUI_Prefab = GameObject.Prefab("GameOverUI");
        ui.GameOverUI_Prefab.AddComponent<BaseUI>();
        ui.MoneyPackTxt = GameObject.Prefab("MoneyPackTxt");
        ui.MoneyPackTxt.AddComponent<Text>();
        ui.PlayerHealthBar_Car = Add<Image>("PlayerHealthBar", hud);
        ui.Timer_Bar = Add<Image>("TimerBar", hud);
        ui.missileCount_txt = Label("MissileCount", hud);
        ui.EndMessage = Obj("EndMessage", hud);
        ui.EndingMsg_txt = Label("EndingMsg", ui.EndMessage);
        ui.EndingMsg_Title_txt = Label("EndingMsgTitle", ui.EndMessage);
        // LoadingScene is a HUD child. Its Loading child starts inactive and holds the bar image.
        LoadingScene loading = Add<LoadingScene>("LoadingScene", hud);
        loading.loadingObj = Obj("Loading", loading.gameObject, false);
        loading.Bar = Add<Image>("LoadingBar", loading.loadingObj);
        ui.LoadingSceneObj = loading.gameObject;
        // There are 26 tutorial steps, indexed 0 to 25 and named from "Tutorial Step 0". All of
        // them start inactive.
        ui.TutorialSteps = new GameObject[26];
        for (int i = 0; i < ui.TutorialSteps.Length; i++)
        {
            ui.TutorialSteps[i] = Obj("Tutorial Step " + i, hud, false);
        }
        ui.CarPickerObj = Obj("CarPicker", hud, false);
        // The car camera is a root object whose MotionBlur starts disabled.
        ui.rccCarCamera = Add<RCCCarCamera>("RCCCarCamera");
        ui.rccCarCamera.gameObject.AddComponent<MotionBlur>().enabled = false;
        // One bullet prefab and one missile prefab are shared by the launchers of all five cars.
        GameObject bullet = GameObject.Prefab("Bullet"), missile = GameObject.Prefab("Missile");
        // There are five player cars, the same number as the vehicles in the menu's selection
        // list.
        ui.PlayerList = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            ui.PlayerList[i] = Car("Player Car " + (i + 1), bullet, missile);
        }

        // The on-foot player, its rope camera (only running while on foot) and a ropable building in
        // front of that camera.
        PlayerInputCtrl input = Add<PlayerInputCtrl>("PlayerInputCtrl");
        // With a null parent, Obj makes a root object. The player starts inactive and is tagged
        // Player for tag lookups.
        GameObject player = Obj("Fighter Player", null, false);
        player.tag = "Player";
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<PlayerCtrl>();
        player.AddComponent<FlyingManager>();
        // The RopePoint child carries its own tag, so it can be found apart from the player.
        Obj("RopePoint", player).tag = "RopePoint";
        Camera camera = Add<Camera>("Fighter Camera", player);
        // The player sits at the origin, so this world position puts the camera 2 units above it.
        camera.transform.position = new Vector3(0, 2, 0);
        RopeRay rope = camera.gameObject.AddComponent<RopeRay>();
        rope.lineMat = new Material("RopeLine");
        rope.motionBlurEffect = camera.gameObject.AddComponent<MotionBlur>();
        // hitPointObj is not public, so it is set through reflection. If the field ever has
        // another name, GetField returns null and the SetValue call throws.
        typeof(RopeRay).GetField("hitPointObj", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(rope, GameObject.Prefab("RopeHitPoint"));
        input.fighterPlayer = player;
        input.fighterCamera = camera;
        input.playerUIController = Obj("FighterControls", hud, false);
        // The building is a BoxCollider centred at (0,2,60) with size (40,80,10), so it spans x
        // -20..20, y -38..42 and z 55..65. A ray forward along z from the camera at (0,2,0) meets
        // its near face at z = 55.
        BoxCollider building = Add<BoxCollider>("Building");
        building.tag = "Building";
        building.gameObject.layer = LayerMask.NameToLayer("RopeArea");
        building.transform.position = new Vector3(0, 2, 60);
        building.size = new Vector3(40, 80, 10);

        // The enemy car prefab gets AI driving, a map marker and a locator, plus a driver child
        // with EnemyController.
        GameObject enemyCar = GameObject.Prefab("Enemy Car");
        enemyCar.AddComponent<RCCAICarController>();
        enemyCar.AddComponent<MapMarker>();
        enemyCar.AddComponent<EnemyLocator>();
        Add<EnemyController>("Enemy Driver", enemyCar);
        GameObject enemyFighter = GameObject.Prefab("Enemy Fighter");
        enemyFighter.AddComponent<MapMarker>();
        enemyFighter.AddComponent<EnemyLocator>();
        Add<Gangster>("Gangster", enemyFighter);
        // Index 0 is the car marker and index 1 the fighter marker. Every level gets this same
        // array.
        Sprite[] markers = { new Sprite("CarMarker"), new Sprite("FighterMarker") };

        MissionHandler handler = Add<MissionHandler>("MissionHandler");
        handler.Missions = new Mission[2];
        for (int m = 0; m < 2; m++)
        {
            string name = "Mission " + (m + 1);
            // Each mission has a root object with ActiveObjects and DeactiveObjects children, and
            // MakeLevel also puts its level objects under it.
            GameObject game = Obj(name);
            Mission mission = handler.Missions[m] = new Mission
            {
                Name = name, MissionGame = game, Levels = new Level[10],
                ActiveObjects = Obj(name + " ActiveObjects", game), DeactiveObjects = Obj(name + " DeactiveObjects", game)
            };
            for (int j = 0; j < 10; j++)
            {
                mission.Levels[j] = MakeLevel(handler, game, m, j, enemyCar, enemyFighter, markers);
            }
        }
    }

    // Enemies per level index (the same in both missions, so the picker's targets match): vehicles,
    // fighter groups (every Count > 0) and crowded levels with one danger fighter per group.
    static int Vehicles(int j) => j == 4 || j == 8 ? 0 : 1 + j / 3;
    /// <summary>
    /// Groups gives levels 0-3 one fighter group, 4-7 two and 8-9 three, by integer division by 4.
    /// </summary>
    static int Groups(int j) => 1 + j / 4;
    /// <summary>
    /// Group sizes alternate 1 and 2 with the parity of j + k: level 0 gets a group of 1, and level
    /// 1 a group of 2.
    /// </summary>
    static int GroupCount(int j, int k) => 1 + (j + k) % 2;
    /// <summary>
    /// Crowded levels 2, 5 and 7 also get danger fighters, one per group.
    /// </summary>
    static bool Crowded(int j) => j == 2 || j == 5 || j == 7;

    /// <summary>
    /// Adds Vehicles to the group sizes but not the danger fighters. Vehicles is 0 for indices 4
    /// and 8 and otherwise 1 + j/3. For example, index 4 gives 0 vehicles plus groups of 1 and 2,
    /// for 3, and index 9 gives 4 + 2 + 1 + 2 = 9.
    /// </summary>
    static int Targets(int j)
    {
        int total = Vehicles(j);
        for (int k = 0; k < Groups(j); k++) total += GroupCount(j, k);
        return total;
    }

    /// <summary>An inactive level object under its mission; MissionHandler activates the chosen one.</summary>
    static Level MakeLevel(MissionHandler handler, GameObject mission, int m, int j, GameObject enemyCar, GameObject enemyFighter, Sprite[] markers)
    {
        // A name such as "Mission 1 Level 3" keeps levels of different missions apart.
        string name = mission.name + " Level " + (j + 1);
        GameObject g = Obj(name, mission, false);
        g.AddComponent<NavMeshAgent>();
        LevelProperties level = g.AddComponent<LevelProperties>();
        level.missionHandler = handler;
        // The time limit grows by 30 per level: index 0 gets 30 and index 9 gets 300.
        level.LevelTime = 30 * (j + 1);
        level.PlayerVehicle = new LevelProperties.PlayerSetting { Name = "Player Car" };
        level.Vehicle_Enemy_Prefab = enemyCar;
        level.Fighter_Enemy_Prefab = enemyFighter;
        level.mapMarkers = markers;
        // Levels start on foot at indices 4 and 8 in both missions, and at index 6 in the second
        // mission only. For example, index 4 (Level 5) starts as Fighter.
        bool onFoot = j == 4 || j == 8 || (m == 1 && j == 6);
        level.StartingControls = onFoot ? LevelProperties.MyTypeOfPlayer.Fighter : LevelProperties.MyTypeOfPlayer.Vehicle;
        // Every vehicle start keeps IsWithVehicle, and so does index 8. That makes index 4, and
        // the second mission's index 6, the only levels without a vehicle.
        level.IsWithVehicle = !onFoot || j == 8;
        // Levels share the ground; the on-foot player starts just below the rope camera.
        level.spawnPointForPlayerVehicle = Point("PlayerCarSpawn", g, 0, -20);
        level.spawnPointForPlayerFighter = Point("PlayerSpawn", g, 0, -2);
        // The same Transform is stored in both EnemySpawnPoint and enemySP.
        level.EnemySpawnPoint = level.enemySP = Point("EnemySpawn", g, 0, 40);
        level.Endpoint = Point("EndPoint", g, 0, 120).gameObject;

        RCCAIWaypointsContainer path = Add<RCCAIWaypointsContainer>("Waypoints", g);
        for (int w = 0; w < 4; w++)
        {
            // Four waypoints form a 30-unit square, in order w0 (0,0), w1 (30,0), w2 (0,30), w3
            // (30,30), from x = 30*(w%2) and z = 30*(w/2).
            path.waypoints.Add(Point("Waypoint " + (w + 1), path.gameObject, 30 * (w % 2), 30 * (w / 2)));
        }
        level.VehicleEnemies = new LevelProperties.EnemyVehicles[Vehicles(j)];
        for (int i = 0; i < level.VehicleEnemies.Length; i++)
        {
            level.VehicleEnemies[i] = new LevelProperties.EnemyVehicles
            {
                Name = "Enemy Car " + (i + 1), EnemyVehicleType = (LevelProperties.EnemyVehicles.EnemyType)(1 + (i + j) % 5),
                spwaningIndex = i % path.waypoints.Count, path = path
            };
        }
        level.FighterEnemies = new LevelProperties.EnemyFighters[Groups(j)];
        level.IsCrowded = Crowded(j);
        // This array is empty outside crowded levels and otherwise has one slot per fighter group.
        level.dangerEnemyFighter = new LevelProperties.EnemyFighters[level.IsCrowded ? Groups(j) : 0];
        for (int k = 0; k < level.FighterEnemies.Length; k++)
        {
            // Fighter types cycle through values 1 to 4 by j + k, and the crowd entry for group k
            // reuses that type.
            LevelProperties.EnemyFighters.EnemyType type = (LevelProperties.EnemyFighters.EnemyType)(1 + (j + k) % 4);
            level.FighterEnemies[k] = new LevelProperties.EnemyFighters { Name = "Fighters " + (k + 1), EnemyFighterType = type, Count = GroupCount(j, k) };
            if (level.IsCrowded)
            {
                level.dangerEnemyFighter[k] = new LevelProperties.EnemyFighters { Name = "Crowd " + (k + 1), EnemyFighterType = type, Count = 1 };
            }
        }
        level.humanSP = new[] { Point("HumanSpawn 1", g, -20, 10), Point("HumanSpawn 2", g, 20, 10), Point("HumanSpawn 3", g, 0, 60) };
        level.vehicleSP = new[] { Point("VehicleSpawn 1", g, -30, 0), Point("VehicleSpawn 2", g, 30, 0) };
        // Unlike the mission's, this level's ActiveObjects starts inactive and DeactiveObjects
        // active. Both sit under the mission object, not the level object.
        return new Level
        {
            Name = "Level " + (j + 1), LevelGame = g,
            ActiveObjects = Obj(name + " ActiveObjects", mission, false), DeactiveObjects = Obj(name + " DeactiveObjects", mission)
        };
    }

    /// <summary>A player car: controller off until a control scheme is picked, gun and missile launchers, car picker.</summary>
    static GameObject Car(string name, GameObject bullet, GameObject missile)
    {
        GameObject car = GameObject.Prefab(name);
        PlayerController player = car.AddComponent<PlayerController>();
        RCCCarControllerV2 controller = car.AddComponent<RCCCarControllerV2>();
        controller.enabled = false;
        WeaponLauncher gun = Add<WeaponLauncher>("Gun", car);
        gun.projectile = bullet;
        WeaponLauncher missiles = Add<WeaponLauncher>("Missile Launcher", car);
        missiles.projectile = missile;
        missiles.isFireMissile = true;
        // Index 0 is the gun and index 1 the missile launcher; only the launcher has isFireMissile
        // set.
        player.weaponLauncher = new[] { gun, missiles };
        // The Car Picker child gets the disabled controller to enable once a scheme is chosen.
        Add<CarControlSettings>("Car Picker", car).carControllerObj = controller;
        return car;
    }

    /// <summary>The persistent sound object (a later copy removes itself) with its fader and three sources.</summary>
    static void Sound()
    {
        SoundController sound = Add<SoundController>("SoundController");
        // The Fader is added but starts disabled.
        sound.gameObject.AddComponent<Fading>().enabled = false;
        sound.buttonClickClip = new AudioClip("ButtonClick");
        sound.mainMenuBg = new AudioClip("MainMenuBg");
        sound.ingameBg = new AudioClip("IngameBg");
        sound.coinClip = new AudioClip("Coin");
        sound.winningSound = new AudioClip("Winning");
        sound.LossingSound = new AudioClip("Losing");
        sound.cashCollect = new AudioClip("CashCollect");
        sound.signal = new[] { new AudioClip("Signal 1"), new AudioClip("Signal 2") };
        sound.voiceList = new[] { new AudioClip("Voice 1"), new AudioClip("Voice 2"), new AudioClip("Voice 3") };
        // Each source is preset with its clip: menu music, in-game music, and the coin clip for
        // other sounds.
        sound.audioMainMenu = Source("MainMenuAudio", sound.gameObject, sound.mainMenuBg);
        sound.audioIngame = Source("IngameAudio", sound.gameObject, sound.ingameBg);
        sound.audioOthers = Source("OthersAudio", sound.gameObject, sound.coinClip);
    }

    /// <summary>
    /// Builds a popup prefab with title, message and button labels, a stored action string, an
    /// inactive video button and its two clips.
    /// </summary>
    static GameObject PopUpPrefab(string name, string title, string msg, string button, string action)
    {
        GameObject g = GameObject.Prefab(name);
        PopUp popUp = g.AddComponent<PopUp>();
        popUp.title = Label("Title", g, title);
        popUp.msg = Label("Msg", g, msg);
        popUp.buttonText = Label("ButtonText", g, button);
        popUp.action = action;
        popUp.videobtn = Obj("VideoBtn", g, false);
        popUp.clicked = new AudioClip("ButtonClick");
        popUp.popupSound = new AudioClip("PopUp");
        return g;
    }

    /// <summary>
    /// Every object in these scenes comes from here. A null or destroyed parent counts as none
    /// through Unity's bool conversion, and the object is deactivated only after it is parented.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent)
        {
            g.transform.SetParent(parent.transform);
        }
        if (!active)
        {
            g.SetActive(false);
        }
        return g;
    }

    /// <summary>
    /// When active is false the object is already inactive as the component is added, so in Unity
    /// its Awake waits until activation.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Labels are always active, and their text defaults to empty.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Transform Point(string name, GameObject parent, float x, float z)
    {
        Transform t = Obj(name, parent).transform;
        // This sets world position, so the parent's placement does not move the point, and every
        // point lies on y = 0.
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>
    /// The source is always active and has its clip assigned but not played.
    /// </summary>
    static AudioSource Source(string name, GameObject parent, AudioClip clip)
    {
        AudioSource source = Add<AudioSource>(name, parent);
        source.clip = clip;
        return source;
    }
}
