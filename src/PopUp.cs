/*
 * A generic dialog: setPopUp fills its texts and stores an action string, and the button calls
 * PopUpAction, which dispatches on that string to grant or deduct cash, unlock vehicles, buy
 * missiles, start a rewarded video or a spin, log an analytics event, and then close. Cash changes
 * go through Constants, and the top bar is refreshed with TotalCashUI after each one. The dialog
 * destroys its own object when closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PopUp : MonoBehaviour {

    public Text title, msg;
    public Text buttonText;
    public string action;
    public GameObject videobtn;

    public AudioClip clicked, popupSound;

    /// <summary>
    /// Found in Start, so setPopUp may run before it, but the branches of PopUpAction that refresh
    /// the top bar need Start to have run first.
    /// </summary>
    TopBarUI topBarUI;

    void Start ()
    {
        topBarUI = FindObjectOfType<TopBarUI>();
    }


    public void setPopUp(string label,string des,string btnText, string act)
    {
        action = act;
        title.text = label;
        msg.text = des;
        buttonText.text = btnText;

        // The video button is only ever switched on here; nothing in this class hides it again.
        if (action.Equals("StoreButton"))
        {
            videobtn.SetActive(true);
        }
    }

    void PopUpActionCallBack(RewardVideoResults result, RewardType type, int rewardAmount)
    {
        // Cash is granted only on a Completed result; every result removes this handler from the
        // event. The pop-up may already be gone when the video ends.
        AdsManager.Instance.OnRewardedVideoCallBack -= PopUpActionCallBack;
        if (result.Equals(RewardVideoResults.Completed))
        {
            Constants.SetTotalCash(100); //reward user here
            topBarUI.TotalCashUI();
            if (this) closePopUp();
        }


    }

    public void PopUpAction()
    {
        if(Singleton<GameController>.Instance.soundController != null) {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }

        // Action strings are matched exactly and case-sensitively, so an unknown string runs no
        // branch and leaves the dialog open.
        if (action.Equals("watch_video"))
        {
            // The handler is attached before the ad is requested so the result can reach it; the
            // pop-up then closes right away, and any cash is granted later from the callback.
            AdsManager.Instance.OnRewardedVideoCallBack += PopUpActionCallBack;
            AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.Cash, 100);

            AdsManager.Instance.SetEvent("WatchVideo Button");

            closePopUp();
        }
        else if (action.Equals("StoreButton"))
        {
            topBarUI.StoreBtnPressed();
            AdsManager.Instance.SetEvent("Store Button");

            closePopUp();
        }
        else if (action.Equals("Congrats"))
        {
            AdsManager.Instance.SetEvent("Congratulations Panel");
            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();
            closePopUp();
        }
        else if (action.Equals("Close"))
        {
            AdsManager.Instance.SetEvent("Close Panel");
            closePopUp();
        }
        else if (action.Equals("MissilePack0"))
        {
            // Purchases pass negative amounts: pack 0 costs 2000 for 3 missiles, pack 1 costs 5000
            // for 10, pack 2 costs 9000 for 15; no balance is checked here.
            Constants.SetTotalCash(-2000);
            topBarUI.TotalCashUI();
            Constants.SetTotalMissile(3);
            AdsManager.Instance.SetEvent("MissilePack1 buy");
            closePopUp();
        }
        else if (action.Equals("MissilePack1"))
        {
            Constants.SetTotalCash(-5000);
            topBarUI.TotalCashUI();
            Constants.SetTotalMissile(10);
            AdsManager.Instance.SetEvent("MissilePack2 buy");
            closePopUp();
        }
        else if (action.Equals("MissilePack2"))
        {
            Constants.SetTotalCash(-9000);
            topBarUI.TotalCashUI();
            Constants.SetTotalMissile(15);
            AdsManager.Instance.SetEvent("MissilePack3 buy");
            closePopUp();
        }

        // Vehicle - 1 button
        else if (action.Equals("Vehicle_1"))
        {
            AdsManager.Instance.SetEvent("Vehicle_1 Purchased");
                // The purchased flag is written as 0, then VehicleUI is called on the scene's
                // VehicleSelection so it can reflect the change.
                PlayerPrefs.SetInt("VehicleBuy_1" ,0);
                Constants.SetTotalCash(-1500);
                FindObjectOfType<VehicleSelection>().VehicleUI();
                topBarUI.TotalCashUI();

            closePopUp();

        }
        // Vehicle - 2 button
        else if (action.Equals("Vehicle_2"))
        {
            AdsManager.Instance.SetEvent("Vehicle_2 Purchased");
                PlayerPrefs.SetInt("VehicleBuy_2", 0);
                Constants.SetTotalCash(-10000);
                FindObjectOfType<VehicleSelection>().VehicleUI();
                topBarUI.TotalCashUI();
            closePopUp();
        }
        // Vehicle - 3 button
        else if (action.Equals("Vehicle_3"))
        {
            AdsManager.Instance.SetEvent("Vehicle_3 Purchased");
                PlayerPrefs.SetInt("VehicleBuy_3", 0);
                Constants.SetTotalCash(-25000);
                FindObjectOfType<VehicleSelection>().VehicleUI();
                topBarUI.TotalCashUI();
            closePopUp();
        }
        // Vehicle - 4 button
        else if (action.Equals("Vehicle_4"))
        {
            AdsManager.Instance.SetEvent("Vehicle_4 Purchased");
                PlayerPrefs.SetInt("VehicleBuy_4", 0);
                Constants.SetTotalCash(-55000);
                FindObjectOfType<VehicleSelection>().VehicleUI();
			    topBarUI.TotalCashUI();
            closePopUp();
        }

        // Notification panel
        if (action.Equals("Notification"))
        {
            AdsManager.Instance.SetEvent("Notification");
            Constants.SetTotalCash(100);
            topBarUI.TotalCashUI();
            closePopUp();
        }
        else if (action.Equals("FreeSpinVideo"))
        {
            closePopUp();

        }
		else if (action.Equals("IncCash")) {
			Constants.SetTotalCash (100);
			topBarUI.TotalCashUI ();
			closePopUp ();
		}
        else if (action.Equals("playSpin")) {
            // Assumes a DailySpinUIController is in the scene; FindObjectOfType returns null
            // otherwise.
            FindObjectOfType<DailySpinUIController>().checkAndSpin();
            closePopUp();
        }

        // OK button - default.
        if (action.Equals("ok"))
        {
            closePopUp();
        }
        if (action.Equals("FreeCashOk"))
        {
            Constants.SetTotalCash(100);
			topBarUI.TotalCashUI ();
			closePopUp();
        }
    }

    public void showRewardedAd()
    {
    }

    private void UIUpdate()
    {
        topBarUI.TotalCashUI();
    }

    public void closePopUp()
    {
        if(Singleton<GameController>.Instance.soundController != null) {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        // Destruction is deferred by 0.2 seconds; PopUpAction can call this right after queuing an
        // ad, so the object is gone before the ad result arrives.
        Destroy(this.gameObject, 0.2f);
    }
}
