/*
 * Plays levels of the level scene and checks what the player sees and what gets stored.
 * Level(mission, level) loads a level and returns its UIManager. Engine.Run and Engine.Frame move
 * the game clock on, and the asserts read scene objects, Time.timeScale, PlayerPrefs and the
 * shared Log text. Each level opens paused on a tutorial step, so most tests call continueTutorial
 * first. Playing adds the wait after it so the HUD has found the car. Timed events are bracketed
 * by two runs: for example, 0.4 s then 0.2 s pins an event between those two times.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The level scene: its start, HUD, pause and result screens, car picker, rope and sound.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// Counts every Transform in the scene whose name matches exactly, so a clone spawned twice
    /// counts 2. The tests use it to prove a result screen appears once and not once per frame.
    /// </summary>
    static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// Counts the Log lines that equal the text after trimming. A repeated message is therefore
    /// counted line by line, where Contains would only find it.
    /// </summary>
    int Lines(string line) => Log.Split('\n').Count(l => l.Trim() == line);

    /// <summary>The HUD after continuing the tutorial and ~1.5 s, when UIManager has found the car.</summary>
    static UIManager Playing(int mission, int level)
    {
        UIManager ui = Level(mission, level);
        ui.continueTutorial();
        // Two seconds clears the roughly 1.5 s the HUD needs to find the car, with some margin.
        Engine.Run(2f);
        return ui;
    }

    [Fact]
    public void LevelStartSwitchesOnTheChosenLevelPlayerAndEnemies()
    {
        Menu();
        // Chosen before the level loads, so the level reads it at start and logs the index.
        Game.SelectedVehicle = 2;
        UIManager ui = Level(2, 3);
        Engine.Run(0.3f);
        // Missions and Levels are zero-based arrays: mission 2, level 3 is missions[1].Levels[2].
        Mission[] missions = Find<MissionHandler>().Missions;
        Assert.False(missions[0].MissionGame.activeSelf);
        Assert.True(missions[1].MissionGame.activeSelf);
        Assert.True(missions[1].Levels[2].LevelGame.activeSelf && missions[1].Levels[2].ActiveObjects.activeSelf);
        // Only the chosen level may be switched on; the count catches any other level of the
        // mission left active.
        Assert.Equal(1, missions[1].Levels.Count(l => l.LevelGame.activeSelf));
        Assert.Contains("Vehicle Index : 2", Log);
        GameObject car = Obj("Player Car");
        Assert.Same(car, ui.LevelsDetails.PlayerVehicle.Vehicle);
        Assert.NotNull(car.GetComponent<PlayerController>());
        // On a car level the on-foot fighter stays off.
        Assert.False(Find<PlayerInputCtrl>().fighterPlayer.activeSelf);

        RCCAICarController enemy = Find<RCCAICarController>();
        LevelProperties.EnemyVehicles setting = ui.LevelsDetails.VehicleEnemies[0];
        // The enemy car drives the path its setting names and starts at that setting's spawning
        // waypoint, not at waypoint 0.
        Assert.Same(setting.path, enemy.waypointsContainer);
        Assert.Equal(setting.spwaningIndex, enemy.currentWaypoint);
        Assert.Equal("EnemyWithMissile", enemy.GetComponentInChildren<EnemyController>().behaviour);
        Camera camera = Find<PlayerInputCtrl>().fighterCamera;
        // Level 3 has one fighter ("Danger Enemy") and one of the crowd ("Normal Human"), both Pistol.
        foreach (var (name, marker) in new[] { ("Danger Enemy", "FighterMarker"), ("Normal Human", "CarMarker") })
        {
            // Single fails on none or several, so each group must hold exactly one gangster here.
            Gangster g = UnityEngine.Object.FindObjectsOfType<Gangster>().Single(x => x.transform.parent.name == name);
            Assert.Equal("Pistol", g.behaviour);
            MapMarker m = g.transform.parent.GetComponent<MapMarker>();
            // Fighters get the fighter sprite and the crowd gets the car sprite, both at size 20.
            Assert.Equal((marker, 20f), (m.markerSprite.name, m.markerSize));
            Assert.Same(camera, g.transform.parent.GetComponent<EnemyLocator>().mainCamera);
        }

        // Level 5 is on foot: the fighter at its spawn, its controls on, no car; fighters aim at it.
        ui = Level(1, 5);
        Engine.Run(0.3f);
        GameObject player = Obj("Fighter Player");
        // The fighter sits exactly on the level's fighter spawn point, compared with Vector3
        // equality.
        Assert.Equal(ui.LevelsDetails.spawnPointForPlayerFighter.position, player.transform.position);
        Assert.True(Find<PlayerInputCtrl>().playerUIController.activeSelf);
        Assert.Null(Obj("Player Car"));
        Gangster[] fighters = UnityEngine.Object.FindObjectsOfType<Gangster>();
        Assert.Equal(3, fighters.Length);
        Assert.All(fighters, g => Assert.Same(player, g.aimTarget));
        // Sorting makes the check independent of spawn order: three gangsters with behaviours Bat,
        // Bat and Normal.
        Assert.Equal(new[] { "Bat", "Bat", "Normal" }, fighters.Select(g => g.behaviour).OrderBy(b => b));

        // Level 6's crowd takes one of each danger group (Bat, Pistol). Fighters spawned again skip an
        // empty group, then none are left to come, and the frame ends.
        ui = Level(1, 6);
        Engine.Run(0.3f);
        // Returns the sorted behaviours of the gangsters under one parent name, so the arrays
        // compare regardless of spawn order.
        string[] Behaviours(string name) => UnityEngine.Object.FindObjectsOfType<Gangster>().Where(g => g.transform.parent.name == name).Select(g => g.behaviour).OrderBy(b => b).ToArray();
        Assert.Equal(new[] { "Bat", "Pistol" }, Behaviours("Normal Human"));
        LevelProperties level = ui.LevelsDetails;
        // The first entry is a default EnemyFighters, an empty group; the second asks for one
        // Rifle fighter.
        level.FighterEnemies = new[] { new LevelProperties.EnemyFighters(), new LevelProperties.EnemyFighters { EnemyFighterType = LevelProperties.EnemyFighters.EnemyType.Rifle, Count = 1 } };
        // Each spawn runs on a worker task with a 5 s limit. A spawn loop that keeps retrying the
        // empty group therefore fails the test instead of hanging it.
        for (int i = 0; i < 2; i++) Assert.True(Task.Run(() => { level.spawnFightersNow(); Engine.Frame(); }).Wait(5000));
        // After both calls the danger group holds a single Rifle, so its Count of 1 is not
        // exceeded on the second call.
        Assert.Equal(new[] { "Bat", "Bat", "Pistol", "Rifle" }, Behaviours("Danger Enemy"));
        // No log line may contain Error at any point in the whole test.
        Assert.DoesNotContain("Error", Log);
    }

    [Fact]
    public void EachLevelOpensItsTutorialStepAndFreezesHalfASecondLater()
    {
        for (int n = 1; n <= 10; n++)
        {
            UIManager ui = Level(1, n);
            // Exactly one of the 26 steps is active, at index n + 6: level 1 opens step 7 and
            // level 10 opens step 16.
            Assert.Equal(new[] { n + 6 }, Enumerable.Range(0, 26).Where(i => ui.TutorialSteps[i].activeSelf));
            // Game time still runs at 0.4 s and has stopped by 0.6 s, so the freeze comes about
            // half a second after the step opens.
            Engine.Run(0.4f);
            Assert.Equal(1f, Time.timeScale);
            Engine.Run(0.2f);
            Assert.Equal(0f, Time.timeScale);
            ui.continueTutorial();
            // Continuing restores normal speed at once and hides that step.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(ui.TutorialSteps[n + 6].activeSelf);
        }
    }

    [Fact]
    public void KillsToTheTargetCompleteTheLevelAndTheTimerEndsInOneGameOver()
    {
        // Level 1: two targets, LevelTime 30.
        UIManager ui = Level(1, 1);
        ui.continueTutorial();
        Engine.Run(10f);
        // After 10 s of a 30 s level, a fill of 0.65 to 0.67 means 19.5 to 20.1 s remain, while
        // the label reads 19s.
        Assert.Equal("00h 00m 19s", ui.timer_lbl.text);
        Assert.InRange(ui.Timer_Bar.fillAmount, 0.65f, 0.67f);
        ui.UITargetStatus(1);
        Assert.Equal("1/2", ui.TargetStatus_lbl.text);
        ui.UITargetStatus(1);
        Assert.Equal("2/2", ui.TargetStatus_lbl.text);
        // The second kill reaches the target of two, and the kill counter is back at 0 afterwards.
        Assert.Equal(0, ui.TotalTargetKill);
        // Another 25 s takes the clock past LevelTime. A completed level must still show one
        // complete screen and no game over.
        Engine.Run(25f);
        Assert.Equal(1, Count("LevelCompleteUI(Clone)"));
        Assert.Equal(0, Count("GameOverUI(Clone)"));

        ui = Level(1, 1);
        ui.continueTutorial();
        // At 29.5 s nothing has ended; by 30 s the label reads zero, the bar is empty and the end
        // message is up.
        Engine.Run(29.5f);
        Assert.Equal(0, Count("GameOverUI(Clone)"));
        Engine.Run(0.5f);
        Assert.Equal("00h 00m 00s", ui.timer_lbl.text);
        Assert.Equal(0f, ui.Timer_Bar.fillAmount);
        Assert.True(ui.EndMessage.activeSelf);
        // The game-over screen comes after the end message, and only one clone exists 10 s later.
        Engine.Run(10f);
        Assert.Equal(1, Count("GameOverUI(Clone)"));
        Assert.Equal(0, Count("LevelCompleteUI(Clone)"));
    }

    [Fact]
    public void FireShootsWhileHeldAndEachMissileLowersTheCountUntilNoneIsLeft()
    {
        UIManager ui = Playing(1, 1);
        Input.SetKey(KeyCode.F, true);
        Engine.Run(1f);
        Input.SetKey(KeyCode.F, false);
        Engine.Frame();
        int shots = Lines("Gun shoot");
        // Holding F for one second fires 3 to 5 shots, each logged as its own Gun shoot line; the
        // range allows for frame timing.
        Assert.InRange(shots, 3, 5);
        Assert.NotNull(Obj("Bullet(Clone)"));
        Engine.Run(1f);
        // No shots after release: the count is unchanged a second later.
        Assert.Equal(shots, Lines("Gun shoot"));
        ui.FireBtn(true);
        Engine.Run(0.5f);
        ui.FireBtn(false);
        Assert.True(Lines("Gun shoot") > shots);

        // Missiles start at 3, and the G key and MissileBtn each spend one.
        Assert.Equal("3", ui.missileCount_txt.text);
        Input.SetKey(KeyCode.G, true);
        Engine.Frame();
        Input.SetKey(KeyCode.G, false);
        Engine.Frame();
        Assert.Equal("2", ui.missileCount_txt.text);
        ui.MissileBtn();
        Assert.Equal("1", ui.missileCount_txt.text);
        ui.MissileBtn();
        Assert.Equal("0", ui.missileCount_txt.text);
        // At zero a further press changes nothing and launches nothing, so only 3 launch lines are
        // logged.
        ui.MissileBtn();
        Assert.Equal("0", ui.missileCount_txt.text);
        // The dropping count is also written to PlayerPrefs.
        Assert.Equal(0, PlayerPrefs.GetInt("TotalMissile"));
        Assert.Equal(3, Lines("Missile Launcher shoot missile"));
    }

    [Fact]
    public void HudButtonsSwitchControlsShowTextsRefreshTheCarAndLoadScenes()
    {
        UIManager ui = Playing(1, 1);
        RCCCarControllerV2 car = Obj("Player Car").GetComponent<RCCCarControllerV2>();
        // Each press steps the scheme from buttons to tilt to wheel and back to buttons, so the
        // third press leaves both flags false.
        foreach (var (tilt, wheel) in new[] { (true, false), (false, true), (false, false) })
        {
            ui.ControlSwitchingBtnClicked();
            Assert.Equal((tilt, wheel), (car.useAccelerometerForSteer, car.steeringWheelControl));
        }

        // Shows a +50 text under UIParent; it is gone by the check 1.1 s later.
        ui.setPickupMoney(50);
        GameObject money = Obj("MoneyPackTxt(Clone)");
        Assert.Same(ui.UIParent.transform, money.transform.parent);
        Assert.Equal("+50", money.GetComponent<UnityEngine.UI.Text>().text);
        // The climb wait UI is still up 1.1 s later and gone after 3.1 s.
        ui.AfterClimbWait();
        ui.setCarPicker(true);
        Assert.True(ui.waitClimbUI.activeSelf && ui.CarPickerObj.activeSelf);
        ui.setCarPicker(false);
        Assert.False(ui.CarPickerObj.activeSelf);
        // RefreshBtn must stand the tilted car upright, with its up axis back on world up within
        // 1e-4, while keeping its 90 degree yaw.
        car.transform.rotation = Quaternion.Euler(40, 90, 30);
        ui.RefreshBtn();
        Assert.True(Vector3.Distance(car.transform.rotation * Vector3.up, Vector3.up) < 1e-4f);
        Assert.Equal(90f, car.transform.rotation.eulerAngles.y, 2);
        // The refresh also switches on motion blur on the car camera, which turns off again within
        // 1.1 s.
        MotionBlur blur = ui.rccCarCamera.GetComponent<MotionBlur>();
        Assert.True(blur.enabled);
        Engine.Run(1.1f);
        Assert.False(blur.enabled);
        Assert.True(money == null);
        Assert.True(ui.waitClimbUI.activeSelf);
        Engine.Run(2f);
        Assert.False(ui.waitClimbUI.activeSelf);

        // SwitchMode opens the last tutorial step, 25, and stores that this tutorial was shown.
        ui.SwitchMode();
        Assert.True(ui.TutorialSteps[25].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("SwitchModeTut"));
        ui.continueTutorial();
        // The loading screen opens at once. One frame later the level scene (2) is still loaded
        // with the bar started, and within 0.2 s the menu scene (1) is loaded.
        ui.LoadMyScene("MainMenuScene");
        LoadingScene loading = ui.LoadingSceneObj.GetComponent<LoadingScene>();
        Assert.True(loading.loadingObj.activeSelf);
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(loading.Bar.fillAmount > 0);
        Engine.Run(0.2f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Find<MainMenuUiController>());
    }

    [Fact]
    public void PauseResumesReplaysAndGoesHome()
    {
        UIManager ui = Level(1, 1);
        ui.continueTutorial();
        // Pausing sets timeScale to 0 and shows the panel; Resume undoes both.
        ui.PauseBtnPressed();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(ui.pausePanel.activeSelf);
        ui.pausePanel.GetComponent<BaseUI>().Resume();
        Assert.False(ui.pausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        ui.PauseBtnPressed();
        Assert.True(ui.pausePanel.activeSelf);

        // Time.timeScale is global and outlives a scene load. Replay from a pause must therefore
        // set it back to 1 for the fresh level.
        ui = Level(1, 1);
        ui.PauseBtnPressed();
        ui.pausePanel.GetComponent<BaseUI>().Replay();
        Engine.Frame();
        Assert.Equal(2, Application.loadedLevel);
        UIManager replayed = Find<UIManager>();
        Assert.NotSame(ui, replayed);
        Assert.Equal(1f, Time.timeScale);
        replayed.PauseBtnPressed();
        // Home from a pause also leaves timeScale at 1 once the menu is loaded.
        replayed.pausePanel.GetComponent<BaseUI>().Home();
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Find<MainMenuUiController>());
    }

    [Fact]
    public void TiltFromTheSettingsReachesTheCarAndEachPickerButtonAppliesItsScheme()
    {
        Menu();
        // The options panel opens after the menu's fade, hence the 1.2 s run.
        Find<MainMenuUiController>().settingPressed();
        Engine.Run(1.2f);
        OptionsUIController options = Find<OptionsUIController>();
        // One right arrow from BUTTON selects TILT, and the level's car then reads that setting.
        options.RightArrowClick();
        Assert.Equal("TILT", options.carControl_lbl.text);
        Playing(1, 1);
        RCCCarControllerV2 car = Obj("Player Car").GetComponent<RCCCarControllerV2>();
        Assert.True(car.useAccelerometerForSteer);
        Assert.False(car.steeringWheelControl);

        // Each picker button is paired with the steering flags it sets and the
        // WhichCarControlSelect value it stores: buttons 0, tilt 1, wheel 2.
        var buttons = new (Action<CarControlSettings> press, bool tilt, bool wheel, int stored)[]
        {
            (p => p.ButtonsControl(), false, false, 0), (p => p.SteeringControl(), false, true, 2), (p => p.TiltControl(), true, false, 1)
        };
        foreach (var b in buttons)
        {
            Level(1, 1);
            car = Obj("Player Car").GetComponent<RCCCarControllerV2>();
            // The car stays disabled until a scheme is picked.
            Assert.False(car.enabled);
            b.press(car.GetComponentInChildren<CarControlSettings>());
            Assert.Equal((true, b.tilt, b.wheel, b.stored), (car.enabled, car.useAccelerometerForSteer, car.steeringWheelControl, PlayerPrefs.GetInt("WhichCarControlSelect")));
            // Picking enables the car and removes the picker from the scene.
            Assert.Null(car.GetComponentInChildren<CarControlSettings>());
            Assert.Null(Obj("Car Picker"));
        }
    }

    [Fact]
    public void TheRopeFliesTheFighterToTheBuildingAndLandsIt()
    {
        UIManager ui = Level(1, 5);
        ui.continueTutorial();
        // One frame after continuing lets the level place the fighter.
        Engine.Frame();
        GameObject player = Obj("Fighter Player");
        RopeRay rope = Find<RopeRay>();
        Assert.False(rope.line.enabled);
        // The rope button casts at once: the line, a hit point object and the static isRopeCreated
        // flag all show after one frame.
        Find<PlayerInputCtrl>().RopeBtnPressed();
        Engine.Frame();
        Assert.True(rope.line.enabled);
        Assert.NotNull(Obj("Rope Hit Point"));
        Assert.True(RopeController.isRopeCreated);
        Assert.Equal(State.Flying, player.GetComponent<FlyingManager>().state);
        // The NavMeshAgent is off while the fighter flies.
        Assert.False(player.GetComponent<NavMeshAgent>().enabled);
        Vector3 start = player.transform.position;
        Engine.Frame();
        // The fighter already moves forward along z on the first flying frame.
        Assert.True(player.transform.position.z > start.z);

        // Within 5 s the fighter passes z 50. By then the rope and its flag are cleared, and the
        // fighter is grounded with its agent back on.
        Engine.Run(5f);
        Assert.True(player.transform.position.z > 50);
        Assert.False(RopeController.isRopeCreated);
        Assert.False(rope.line.enabled);
        Assert.Equal(State.Grounded, player.GetComponent<FlyingManager>().state);
        Assert.True(player.GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void EffectsPlayByNameAndMusicAndClicksFollowTheSettings()
    {
        Playing(1, 1);
        AudioManager effects = Obj("AudioManager").GetComponent<AudioManager>();
        AudioSource source = effects.GetComponent<AudioSource>();
        // Play finds the clip by name and plays it on the manager's own AudioSource.
        effects.Play("Explosion");
        Assert.True(source.isPlaying);
        Assert.Equal("Explosion", source.clip.name);
        AudioClip last = new AudioClip("Shoot 2");
        // A second entry named Shoot is appended, and the last matching entry is the one played.
        effects.sounds = effects.sounds.Append(new SoundInfo { audioName = "Shoot", audioClip = last }).ToArray();
        effects.Play("Shoot");
        Assert.Same(last, source.clip);
        source.Stop();
        // An unknown name plays nothing.
        effects.Play("Missing");
        Assert.False(source.isPlaying);
        // SoundEffect set to 1 turns effects off: Play does nothing and the clip stays the last
        // one.
        PlayerPrefs.SetInt("SoundEffect", 1);
        effects.Play("Explosion");
        Assert.False(source.isPlaying);
        Assert.Same(last, source.clip);

        SoundController sound = Game.soundController;
        // In-game music starts about 5 s after the call: it is not playing at 4.9 s and is playing
        // by 5.1 s.
        sound.PlayIngameMusic();
        Engine.Run(4.9f);
        Assert.False(sound.audioIngame.isPlaying);
        Engine.Run(0.2f);
        Assert.True(sound.audioIngame.isPlaying);
        sound.ScoreCounterSound();
        // Right after ScoreCounterSound, StopMusic leaves none of the three sources playing.
        sound.StopMusic();
        Assert.False(sound.audioMainMenu.isPlaying || sound.audioIngame.isPlaying || sound.audioOthers.isPlaying);
        // setMusic(1) turns music off, so the delayed start never plays.
        Constants.setMusic(1);
        sound.PlayIngameMusic();
        Engine.Run(5.5f);
        Assert.False(sound.audioIngame.isPlaying);

        // Clicks are one-shots on audioMainMenu, and setSound(1) stops them.
        int clicks = sound.audioMainMenu.oneShotCount;
        sound.ButtonClick();
        Assert.Equal(clicks + 1, sound.audioMainMenu.oneShotCount);
        Constants.setSound(1);
        sound.ButtonClick();
        Assert.Equal(clicks + 1, sound.audioMainMenu.oneShotCount);
    }
}
