/*
 * Checks progress, wallet and setting values that Game and Constants keep in PlayerPrefs, and
 * Game's helper that runs an action once a coroutine ends.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void FinishingTheHighestLevelUnlocksTheNextAndHomeOpensMissionSelection()
    {
        UIManager ui = Level(1, 1);
        ui.continueTutorial();
        // Reporting one kill per target completes the level, and the 5 s run lets completion
        // unlock level 2.
        int targets = ui.LevelsDetails.getTotalEnemies();
        for (int i = 0; i < targets; i++)
        {
            ui.UITargetStatus(1);
        }
        Engine.Run(5f);
        Assert.Equal(2, Game.GetUnlockLevels());

        // Home from the completion screen opens mission selection with the new level already
        // unlocked.
        Find<BaseUI>().Home();
        Engine.Frame();
        Assert.True(Find<UIHandler>().missionSelectionPanel.activeSelf);
        Assert.False(Find<UIHandler>().mainMenuPanel.activeSelf);
        Assert.False(Find<MissionSelectionUIController>().lockBtn.activeSelf);
    }

    [Fact]
    public void UnlockingStopsAtTenAndOlderLevelsUnlockNothing()
    {
        // Key 1_ holds mission 1's highest unlocked level; at 10, finishing level 10 keeps it at
        // 10.
        PlayerPrefs.SetInt("1_", 10);
        Game.SelectedLevel = 10;
        Game.SetUnlockLevels();
        Assert.Equal(10, Game.GetUnlockLevels());

        // Finishing level 2 while level 4 is unlocked changes nothing.
        PlayerPrefs.SetInt("1_", 4);
        Game.SelectedLevel = 2;
        Game.SetUnlockLevels();
        Assert.Equal(4, Game.GetUnlockLevels());

        // With mission 3 selected no Mission_3 key is written. Mission 2 writes Mission_2 as 0,
        // and the read's default of 1 proves the key exists.
        Game.SelectedMission = 3;
        Game.MissionUnLock();
        Assert.False(PlayerPrefs.HasKey("Mission_3"));
        Game.SelectedMission = 2;
        Game.MissionUnLock();
        Assert.Equal(0, PlayerPrefs.GetInt("Mission_2", 1));
    }

    [Fact]
    public void WalletNeverGoesBelowZeroAndScoreSharesCash()
    {
        // SetTotalCash adds to the total: 500 minus 800 would be -300, and the total is clamped to
        // 0.
        Constants.SetTotalCash(500);
        Constants.SetTotalCash(-800);
        Assert.Equal(0, Constants.GetTotalCash());
        // A score of 250 is also added to the cash total.
        Constants.SetTotalScore(250);
        Assert.Equal(250, Constants.GetTotalCash());

        // The missile count defaults to 3, and adding -5 clamps it to 0.
        Assert.Equal(3, Constants.GetTotalMissile());
        Constants.SetTotalMissile(-5);
        Assert.Equal(0, Constants.GetTotalMissile());

        Assert.True(Constants.isMusicOn() && Constants.isSoundOn());
        Constants.setMusic(1);
        Constants.setSound(1);
        Assert.False(Constants.isMusicOn() || Constants.isSoundOn());
    }

    [Fact]
    public void AnActionRunsAfterItsCoroutineEnds()
    {
        bool done = false;
        IEnumerator Wait()
        {
            yield return new WaitForSeconds(1f);
        }
        // The action runs only after the 1 s wait ends: it has not run at 0.5 s and has run by 1.1
        // s.
        Game.ExecuteAfterCoroutine(Wait(), () => done = true);
        Engine.Run(0.5f);
        Assert.False(done);
        Engine.Run(0.6f);
        Assert.True(done);
    }
}
