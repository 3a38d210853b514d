/*
 * Checks the boot scene and the menu scene's controllers; the loadedLevel asserts show scene 0 is
 * boot, 1 the menu and 2 the level. Panels opened from the menu appear only after a fade. Most
 * actions are therefore followed by a run of about 1.1 s, and a 0.9 s run checks a panel is not
 * there yet. Settings, picker and quit actions are judged by the PlayerPrefs values they store,
 * the labels they set and the URLs or quit request they leave on Application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The boot screen, the main menu's panels, settings, quit dialog, mission picker and level select.</summary>
public class MenuTests : GameTest
{
    /// <summary>An inactive panel under the menu's canvas (GameObject.Find sees only active ones).</summary>
    static GameObject Panel(string name)
    {
        // Walks only the direct children of Canvas, so a panel nested deeper is not found and null
        // is returned.
        Transform canvas = Obj("Canvas").transform;
        for (int i = 0; i < canvas.childCount; i++)
        {
            if (canvas.GetChild(i).name == name) return canvas.GetChild(i).gameObject;
        }
        return null;
    }

    [Fact]
    public void BootBarRisesThenTheMenuLoads()
    {
        Application.LoadLevel(0);
        Engine.Frame();
        Engine.Frame();
        Image bar = Obj("Bar").GetComponent<Image>();
        // After two frames the bar is at 0.3. After four it is at 0.9, with the boot scene still
        // loaded.
        Assert.Equal(0.3f, bar.fillAmount, 3);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(0.9f, bar.fillAmount, 3);
        Assert.Equal(0, Application.loadedLevel);
        // The fifth frame loads the menu, which has no Bar.
        Engine.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.Null(Obj("Bar"));
        Assert.NotNull(Find<MainMenuUiController>());
    }

    [Fact]
    public void MainMenuButtonsOpenTheirPanelsAfterTheFade()
    {
        Menu();
        // Menu music plays as soon as the menu is up.
        Assert.True(Find<SoundController>().audioMainMenu.isPlaying);
        MainMenuUiController menu = Find<MainMenuUiController>();
        UIHandler ui = Find<UIHandler>();
        menu.Play();
        // The mission panel is not up at 0.9 s and is up by 1.1 s, replacing the main menu panel.
        Engine.Run(0.9f);
        Assert.False(ui.missionSelectionPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(ui.missionSelectionPanel.activeSelf);
        Assert.False(ui.mainMenuPanel.activeSelf);
        Assert.True(ui.backMissionSelectionBtn.activeSelf);

        // Four panels opened together all show after one 1.1 s wait, each beside the others.
        menu.settingPressed();
        menu.CrossPressed();
        menu.SpinPressed();
        menu.moreGamesPresssed();
        Engine.Run(1.1f);
        Assert.True(menu.SettingsUI.activeSelf && menu.ExitUI.activeSelf && menu.moreGames.activeSelf);
        Assert.True(menu.SpinUI.activeSelf && ui.backSpin.activeSelf);
        // Closing the spin hides it and its back button at once, with no fade.
        menu.SpinCrossPressed();
        Assert.False(menu.SpinUI.activeSelf || ui.backSpin.activeSelf);

        menu.FreeCashPressed();
        // FreeCashPressed puts a free-cash pop-up clone as the store's first child.
        Assert.Equal("FreeCashPopUp(Clone)", menu.StoreUI.transform.GetChild(0).name);

        // Coming back from a completed level opens the menu on mission selection instead of the
        // main panel.
        Game.cameFromLevelCompleted = 1;
        Menu();
        ui = Find<UIHandler>();
        Assert.True(ui.missionSelectionPanel.activeSelf);
        Assert.False(ui.mainMenuPanel.activeSelf);
    }

    [Fact]
    public void SettingsSwitchMusicSoundAndCarControl()
    {
        Menu();
        Find<MainMenuUiController>().settingPressed();
        Engine.Run(1.1f);
        OptionsUIController options = Find<OptionsUIController>();
        AudioSource music = Find<SoundController>().audioMainMenu;
        Assert.Equal("BUTTON", options.carControl_lbl.text);

        options.MusicClicked();
        Assert.False(music.isPlaying);
        // Index 1 of onOffSprite is the off image.
        Assert.Same(options.onOffSprite[1], options.Music.sprite);
        options.MusicClicked();
        Assert.True(music.isPlaying);

        // The options cycle between BUTTON (0) and TILT (1). Right from TILT wraps to BUTTON, and
        // left from BUTTON goes to TILT.
        options.RightArrowClick();
        Assert.Equal("TILT", options.carControl_lbl.text);
        Assert.Equal(1, PlayerPrefs.GetInt("WhichCarControlSelect"));
        options.RightArrowClick();
        Assert.Equal("BUTTON", options.carControl_lbl.text);
        options.LeftArrowClick();
        Assert.Equal(1, PlayerPrefs.GetInt("WhichCarControlSelect"));

        options.SoundClicked();
        Assert.Same(options.onOffSprite[1], options.Sound.sprite);
        // With sound off, the back press plays no click, so the one-shot count stays the same.
        int clicks = music.oneShotCount;
        options.BackPressed();
        Assert.Equal(clicks, music.oneShotCount);
        Assert.False(options.gameObject.activeSelf);
    }

    [Fact]
    public void QuitDialogQuitsHidesAndOpensStorePages()
    {
        Menu();
        Find<MainMenuUiController>().CrossPressed();
        Engine.Run(1.1f);
        QuitUIController quit = Find<QuitUIController>();
        quit.Game1Pressed();
        quit.Game2Pressed();
        quit.Game3Pressed();
        // The three game buttons open three distinct store pages, all under the same store listing
        // prefix.
        Assert.Equal(3, new HashSet<string>(Application.openedURLs).Count);
        Assert.All(Application.openedURLs, u => Assert.StartsWith("https://play.google.com/store/apps/details?id=", u));
        // Only Yes requests the quit; No just hides the dialog.
        Assert.False(Application.isQuitRequested);
        quit.YesPressed();
        Assert.True(Application.isQuitRequested);
        quit.NoPressed();
        Assert.False(quit.gameObject.activeSelf);
    }

    [Fact]
    public void PickerHighlightsBrowsesLocksAndContinueLoadsTheLevel()
    {
        // Key 2_ holds the highest unlocked level of mission 2, here 3.
        PlayerPrefs.SetInt("2_", 3);
        Menu();
        MainMenuUiController menu = Find<MainMenuUiController>();
        menu.Play();
        Engine.Run(1.1f);
        MissionSelectionUIController picker = Find<MissionSelectionUIController>();
        Assert.Equal("1/10", picker.totalLevel_txt.text);
        Assert.Equal("Eliminate the suspects of level 1.\n Targets: 2", picker.Msg.text);

        // The clicked mission turns green and the others turn white.
        picker.MissionClicked(2);
        Assert.Equal(Color.green, Obj("Mission 2").GetComponent<Image>().color);
        Assert.Equal(Color.white, Obj("Mission 1").GetComponent<Image>().color);
        // Left from level 1 wraps to level 10, which is locked: lock shown, next hidden.
        picker.LeftArrowPressed();
        Assert.Equal("10/10", picker.totalLevel_txt.text);
        Assert.True(picker.lockBtn.activeSelf);
        Assert.False(picker.nextBtn.activeSelf);
        picker.RightArrowPressed();
        Assert.Equal("1/10", picker.totalLevel_txt.text);
        // Two rights from level 1 reach level 3, the highest unlocked, so next is offered.
        picker.RightArrowPressed();
        picker.RightArrowPressed();
        Assert.True(picker.nextBtn.activeSelf);
        Assert.False(picker.lockBtn.activeSelf);
        // Level 4 is past the unlock, yet SelectedLevel still follows the browsing.
        picker.RightArrowPressed();
        Assert.Equal("4/10", picker.totalLevel_txt.text);
        Assert.Equal("Eliminate the suspects of level 4.\n Targets: 4", picker.Msg.text);
        Assert.True(picker.lockBtn.activeSelf);
        Assert.Equal(4, Game.SelectedLevel);

        UIHandler ui = Find<UIHandler>();
        picker.homePressed();
        // Home fades back faster than Play opens: the main panel is up by 0.9 s.
        Engine.Run(0.9f);
        Assert.True(ui.mainMenuPanel.activeSelf);
        Assert.False(ui.missionSelectionPanel.activeSelf);

        menu.Play();
        Engine.Run(1.1f);
        picker.ContinuePressed();
        List<float> sizes = new List<float>();
        // Records the loading slider each frame until the level scene loads, for at most 30
        // frames. The slider passes 0.3 and reads 0.9 on the last frame.
        for (int i = 0; i < 30 && Application.loadedLevel != 2; i++)
        {
            Engine.Frame();
            sizes.Add(menu.progressSlider.size);
        }
        Assert.Equal(2, Application.loadedLevel);
        Assert.Contains(0.3f, sizes);
        Assert.Equal(0.9f, sizes[sizes.Count - 1], 3);
        Assert.NotNull(Find<UIManager>());
    }

    [Fact]
    public void LevelSelectLocksStagesAndLoadsOtherScenes()
    {
        Menu();
        GameObject panel = Panel("LevelSelectPanel");
        panel.SetActive(true);
        Engine.Frame();
        LevelUIController levels = panel.GetComponent<LevelUIController>();
        for (int j = 0; j < 10; j++)
        {
            // Only the first stage is playable. Every later stage shows its lock image, and its
            // parent button is not interactable.
            Assert.Equal(j > 0, levels.stagesArray[j].activeSelf);
            Assert.Equal(j == 0, levels.stagesArray[j].transform.parent.GetComponent<Button>().interactable);
        }
        // SelectedMission and SelectedLevel count from one while MissionHandler counts from zero,
        // so 2 and 3 become 1 and 2.
        Game.SelectedMission = 2;
        Game.SelectedLevel = 3;
        levels.Play();
        Assert.True(levels.loadingPanel.activeSelf);
        Engine.Run(0.15f);
        Assert.NotNull(Find<UIManager>());
        MissionHandler handler = Find<MissionHandler>();
        Assert.Equal((1, 2), (handler.MissionNo, handler.LevelNo));

        Menu();
        panel = Panel("LevelSelectPanel");
        panel.SetActive(true);
        MainMenuUiController menu = Find<MainMenuUiController>();
        // Back reloads the menu scene, so a new controller instance replaces the old one.
        panel.GetComponent<LevelUIController>().BackClicked();
        Engine.Run(0.15f);
        Assert.NotNull(Find<MainMenuUiController>());
        Assert.NotSame(menu, Find<MainMenuUiController>());

        Menu();
        Panel("LevelSelectPanel").SetActive(true);
        menu = Find<MainMenuUiController>();
        // Escape on the level select panel also reloads the menu, and no log line may contain the
        // text is not registered.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Escape, false);
        Assert.NotNull(Find<MainMenuUiController>());
        Assert.NotSame(menu, Find<MainMenuUiController>());
        Assert.DoesNotContain("is not registered", Log);
    }
}
