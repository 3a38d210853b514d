/*
 * Exercises the menu scene's vehicle shop, its PopUp actions and the daily spin, judged by the
 * money they move. Each test sets the cash through Constants, then drives a controller or a pop-up
 * built by Pop. It checks the Constants totals, the PlayerPrefs flags and the TotalCash text in
 * the top bar. Panels switch after a fade, so checks after Back or Play wait 0.9 s.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The vehicle shop, the pop-ups' actions and the daily spin.</summary>
public class ShopTests : GameTest
{
    /// <summary>
    /// Reads the top bar's cash label, to check that the display follows each change.
    /// </summary>
    static string TopBar => Obj("TotalCash").GetComponent<Text>().text;

    /// <summary>The menu's pop-up, shown with an action (after its Start), and its button pressed.</summary>
    static PopUp Pop(string action)
    {
        PopUp popUp = UnityEngine.Object.Instantiate(Find<MainMenuUiController>().popUp).GetComponent<PopUp>();
        popUp.action = action;
        // One frame lets Start run before the action is pressed.
        Engine.Frame();
        popUp.PopUpAction();
        return popUp;
    }

    /// <summary>The vehicle panel opened as its button does, with the menu loaded.</summary>
    static VehicleSelection Shop()
    {
        Menu();
        UIHandler ui = Find<UIHandler>();
        ui.missionSelectionPanel.SetActive(false);
        ui.vehicleSelectionPanel.SetActive(true);
        Engine.Frame();
        return Find<VehicleSelection>();
    }

    [Fact]
    public void ShopBrowsesWithWrapOffersToBuyAndMovesOn()
    {
        Constants.SetTotalCash(1500);
        VehicleSelection shop = Shop();
        UIHandler ui = Find<UIHandler>();
        // The starting vehicle is owned: cash is shown, race is offered and buy is hidden.
        Assert.Equal("1500", shop.totalcoin_txt.text);
        Assert.True(shop.raceBtn.activeSelf);
        Assert.False(shop.BuyBtn.activeSelf);

        // Buying an owned vehicle opens no pop-up.
        shop.VehiclePurchasedPressed();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<PopUp>());

        // Left from the first vehicle wraps to Vehicle 5, priced 55000. Only the shown vehicle and
        // its stats object exist.
        shop.LeftArrowPressed();
        Assert.True(Obj("Vehicle 5") && Obj("Vehicle 5 Stats"));
        Assert.Null(Obj("Vehicle 1"));
        Assert.Equal("55000", shop.price_txt.GetComponent<Text>().text);
        shop.RightArrowPressed();
        shop.RightArrowPressed();
        Assert.True(Obj("Vehicle 2") && Obj("Vehicle 2 Stats"));
        Assert.Null(Obj("Vehicle 1 Stats"));
        // Vehicle 2 costs 1500 and is locked, so buy and lock show while race hides;
        // SelectedVehicle is 1, counting from zero.
        Assert.Equal("1500", shop.price_txt.GetComponent<Text>().text);
        Assert.True(shop.BuyBtn.activeSelf && shop.lockImg.activeSelf);
        Assert.False(shop.raceBtn.activeSelf);
        Assert.Equal(1, Game.SelectedVehicle);

        // Cash equal to the price is enough: the pop-up asks for confirmation with action
        // Vehicle_1.
        shop.VehiclePurchasedPressed();
        PopUp popUp = Find<PopUp>();
        Assert.Equal("CONFIRMATION", popUp.title.text);
        Assert.Equal("Vehicle_1", popUp.action);
        UnityEngine.Object.Destroy(popUp.gameObject);
        shop.RightArrowPressed();
        // Vehicle 3 costs more than the 1500 held, so the pop-up points to the store and offers a
        // video.
        shop.VehiclePurchasedPressed();
        popUp = Find<PopUp>();
        Assert.Equal("NOT ENOUGH CASH", popUp.title.text);
        Assert.Equal("StoreButton", popUp.action);
        Assert.True(popUp.videobtn.activeSelf);

        // Back returns to mission selection and Play goes on to the missile screen, each after the
        // fade.
        shop.BackBtnPressed();
        Engine.Run(0.9f);
        Assert.True(ui.missionSelectionPanel.activeSelf && ui.backMissionSelectionBtn.activeSelf);
        Assert.False(ui.vehicleSelectionPanel.activeSelf);

        ui.vehicleSelectionPanel.SetActive(true);
        shop.PlayBtnPressed();
        Engine.Run(0.9f);
        Assert.True(ui.missileScreenUI.activeSelf && ui.backMissileScreenBtn.activeSelf);
        Assert.False(ui.vehicleSelectionPanel.activeSelf);
    }

    [Fact]
    public void PopUpActionsBuyPayOpenCloseAndSpin()
    {
        // 107600 pays for vehicles 1 to 4 and the three missile packs, leaving 100.
        Constants.SetTotalCash(107600);
        Shop();
        for (int n = 1; n <= 4; n++) Pop("Vehicle_" + n);
        for (int n = 0; n < 3; n++) Pop("MissilePack" + n);
        Assert.Equal(100, Constants.GetTotalCash());
        Assert.Equal("100", TopBar);
        // Missiles: 3 at the start plus packs of 3, 10 and 15, 31 in all.
        Assert.Equal(3 + 3 + 10 + 15, Constants.GetTotalMissile());
        // A 0 under VehicleBuy_n marks a bought vehicle.
        for (int n = 1; n <= 4; n++) Assert.Equal(0, PlayerPrefs.GetInt("VehicleBuy_" + n));

        // Notification adds 100, and Congrats, IncCash and FreeCashOk add 300 between them.
        Pop("Notification");
        Assert.Equal("200", TopBar);
        foreach (string action in new[] { "Congrats", "IncCash", "FreeCashOk" }) Pop(action);
        Assert.Equal(500, Constants.GetTotalCash());
        Assert.Equal("500", TopBar);

        MainMenuUiController menu = Find<MainMenuUiController>();
        Pop("StoreButton");
        Assert.True(menu.StoreUI.activeSelf);
        // ok and Close each close their pop-up after a delay: it is still there at 0.1 s and gone
        // by 0.25 s.
        PopUp ok = Pop("ok"), close = Pop("Close");
        Engine.Run(0.1f);
        Assert.True(ok && close);
        Engine.Run(0.15f);
        Assert.False(ok || close);

        menu.SpinUI.SetActive(true);
        Pop("playSpin");
        // The spin's win, the cash above the 500 held before it, is one of prizeCash, and the free
        // spin is marked as used.
        Assert.Contains(Constants.GetTotalCash() - 500, menu.SpinUI.GetComponent<DailySpinUIController>().prizeCash);
        Assert.Equal(0, PlayerPrefs.GetInt("SpinAvailable", 1));

        // A video that isn't completed pays nothing, then or when a later video completes.
        int cash = Constants.GetTotalCash();
        Pop("watch_video");
        Engine.Run(0.3f);
        Assert.Equal(cash, Constants.GetTotalCash());
        // A completed video pays 100 once, nothing more for the earlier unfinished one, and the
        // callback is cleared.
        AdsManager.Instance.rewardedVideoResult = RewardVideoResults.Completed;
        Pop("watch_video");
        Assert.Equal(cash + 100, Constants.GetTotalCash());
        Assert.Equal((cash + 100).ToString(), TopBar);
        Assert.Null(AdsManager.Instance.OnRewardedVideoCallBack);
    }

    [Fact]
    public void DailySpinIsFreeFirstThenEvery23Hours()
    {
        Menu();
        MainMenuUiController menu = Find<MainMenuUiController>();
        menu.SpinPressed();
        Engine.Run(1.1f);
        DailySpinUIController spin = Find<DailySpinUIController>();
        // Item 3 is made the only possible prize, so every spin pays 300.
        foreach (BonusItem item in spin.items) item.ProbabilityPercent = item.ID == 3 ? 100 : 0;

        spin.checkAndSpin();
        Assert.Equal(300, Constants.GetTotalCash());
        // LastSpin holds DateTime.ToBinary as a string and is set to the time of the spin.
        TimeSpan since = DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("LastSpin")));
        Assert.InRange(since.TotalSeconds, 0, 5);

        // 22 h after a spin nothing is paid, and the label shows the 1 h left until the 23 h mark.
        PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-22).ToBinary().ToString());
        spin.checkAndSpin();
        Assert.Equal(300, Constants.GetTotalCash());
        Assert.Equal("Next spin in 01:00:00", spin.timeLeft_txt.text);

        // At 23 h the spin is available again and pays another 300.
        PlayerPrefs.SetString("LastSpin", DateTime.Now.AddHours(-23).ToBinary().ToString());
        spin.checkAndSpin();
        Assert.Equal(600, Constants.GetTotalCash());

        // UpdateNextDay marks day 1 as claimed and moves the counter to day 2.
        Find<DailySpinManager>().UpdateNextDay();
        Assert.Equal(1, PlayerPrefs.GetInt("DailyLoginDay1isClaimed"));
        Assert.Equal(2, PlayerPrefs.GetInt("DailyLoginDay"));
    }
}
