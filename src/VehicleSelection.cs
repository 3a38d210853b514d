/*
 * Runs the vehicle picker: the arrows cycle through the vehicle models, stats panels and prices,
 * all indexed by the same ArrowCounter, and an owned vehicle shows the race button while others
 * show buy and lock. Ownership is kept in PlayerPrefs keys "VehicleBuy_n", where 0 means owned and
 * 1 means locked. A buy request opens a pop-up for confirmation or for lack of cash, and the back
 * and race buttons fade out before switching panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class VehicleSelection : MonoBehaviour {

    UIHandler uiHandler;
	public GameObject parent;
    public GameObject BuyBtn,price_txt,raceBtn,lockImg,popUp;

    /// <summary>
    /// vehiclePrice_val, vehicleStatsList and vehicleList are all indexed by ArrowCounter, so each
    /// needs at least as many entries as vehicleList.
    /// </summary>
    public int[] vehiclePrice_val;

    public GameObject[] vehicleStatsList;

    public GameObject[] vehicleList;

	public Text totalcoin_txt;

    [HideInInspector]
    public int ArrowCounter;

	void Start () 
	{
        ArrowCounter = 0;
        uiHandler = FindObjectOfType<UIHandler>();

        // Ownership keys are seeded before VehicleUI reads them.
        InitVehicle();
        // At Start the price text and SelectedVehicle are left as they are; VehiclePriceUI sets
        // them on the first arrow press.
        VehicleUI();

		TotalCoinsUI ();

        VehicleStats();

		AdsManager.Instance.SetEvent("Vehicle Selection Screen");

	}

	public void TotalCoinsUI()
	{
		totalcoin_txt.GetComponent<Text>().text = Constants.GetTotalCash().ToString();
	}

    void InitVehicle()
    {
        // Seeding happens only when none of the five keys exists, so any saved purchases are kept:
        // vehicle 0 starts owned and vehicles 1 to 4 start locked.
        if (!PlayerPrefs.HasKey("VehicleBuy_0") &&
            !PlayerPrefs.HasKey("VehicleBuy_1") &&
            !PlayerPrefs.HasKey("VehicleBuy_2") &&
            !PlayerPrefs.HasKey("VehicleBuy_3") &&
            !PlayerPrefs.HasKey("VehicleBuy_4")
       ) {
            PlayerPrefs.SetInt("VehicleBuy_0", 0);
            PlayerPrefs.SetInt("VehicleBuy_1", 1);
            PlayerPrefs.SetInt("VehicleBuy_2", 1);
            PlayerPrefs.SetInt("VehicleBuy_3", 1);
            PlayerPrefs.SetInt("VehicleBuy_4", 1);
        }
    }

    public void LeftArrowPressed()
    {
		if (Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

        // Wraps backward: index 0 becomes Length, and the decrement below then lands on the last
        // vehicle.
        if (ArrowCounter == 0)
        {
            ArrowCounter = vehicleList.Length;
        }

        // Every model is hidden first so that only the selected one stays active.
        for (int i = 0; i < vehicleList.Length; i++)
        {
            vehicleList[i].SetActive(false);
        }

        ArrowCounter--;

        vehicleList[ArrowCounter].SetActive(true);

        VehicleStats();
        VehiclePriceUI();
    }

    public void RightArrowPressed()
    {
		if (Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

        // Wraps forward: the last index is reset to -1, so the increment lands on 0.
        if (ArrowCounter == vehicleList.Length - 1)
        {
            ArrowCounter = -1;
        }

        for (int i = 0; i < vehicleList.Length; i++)
        {
            vehicleList[i].SetActive(false);
        }

        ArrowCounter++;

        vehicleList[ArrowCounter].SetActive(true);

        VehicleStats();
        VehiclePriceUI();
    }

    public void VehicleUI()
    {
        // A value of 0 means owned and allows racing; any other value, including a missing key
        // that reads as 0, is checked against that rule.
        if (PlayerPrefs.GetInt("VehicleBuy_" + ArrowCounter) == 0)
        {
            BuyBtn.SetActive(false);
            raceBtn.SetActive(true);
            lockImg.SetActive(false);
        }
        else
        {
            BuyBtn.SetActive(true);
            lockImg.SetActive(true);
            raceBtn.SetActive(false);
        }
    }
    public void VehicleStats()
    {
        for (int i = 0; i < vehicleStatsList.Length; i++)
        {
            vehicleStatsList[i].SetActive(false);
        }

        // Needs a stats panel for every vehicle index.
        vehicleStatsList[ArrowCounter].SetActive(true);
    }


    public void VehiclePriceUI()
    {
        price_txt.GetComponent<Text>().text = vehiclePrice_val[ArrowCounter].ToString();
        print("vehicle Price " + vehiclePrice_val[ArrowCounter]);

        VehicleUI();
        VehicleStats();

        // Records the vehicle on display as the selection, whether it is owned or not.
        Singleton<GameController>.Instance.SelectedVehicle = ArrowCounter;

        print("SelectedVehicle " + PlayerPrefs.GetInt("SelectedVehicle"));
    }

    public void VehiclePurchasedPressed()
    {
		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

        // Buying is possible only for a vehicle flagged 1 (locked); owned vehicles do nothing.
        if (PlayerPrefs.GetInt("VehicleBuy_" + ArrowCounter) == 1)
        {
            // A price equal to the current cash is enough; for example, price 500 with 500 cash
            // opens the confirmation.
            if (vehiclePrice_val[ArrowCounter] <= Constants.GetTotalCash())
            {
                GameObject clone = Instantiate(popUp);
                // The last argument, "Vehicle_n", tells the pop-up which vehicle to buy if the
                // player confirms.
                clone.GetComponent<PopUp>().setPopUp("CONFIRMATION", "Are You Sure?", "yes", "Vehicle_" + ArrowCounter);
                // Passing false keeps the pop-up's local layout under the parent instead of
                // keeping its world position.
                clone.transform.SetParent(parent.transform, false);

            }
            else
            {
                GameObject clone = Instantiate(popUp);
                clone.GetComponent<PopUp>().setPopUp("NOT ENOUGH CASH", "Go to store to buy cash.", "Store", "StoreButton");
                clone.transform.SetParent(parent.transform, false);

            }
        }
    }
    public void BackBtnPressed()
    {
        // Id 1 returns to mission selection.
        StartCoroutine(waitforSound(1));

		AdsManager.Instance.SetEvent("VehicleSelection Button");

    }

    public void PlayBtnPressed()
    {
        // Id 2 continues on to the missile screen.
        StartCoroutine(waitforSound(2));

		AdsManager.Instance.SetEvent("VehicleSelection Race Button");

    }

    IEnumerator waitforSound(int id)
    {
		
		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

        // The short pause lets the click start before the fade begins.
        yield return new WaitForSeconds(0.05f);

        switch (id)
        {
            case 1: //For back
                
                // Fades out using the Fading component on the persistent sound controller, waits
                // for the time BeginFade returns, then turns the fade off before switching panels.
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0f;
                float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                yield return new WaitForSeconds(fadeTime);
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;

                uiHandler.vehicleSelectionPanel.SetActive(false);
                // The mission selection back button takes over from the vehicle screen back
                // button.
                uiHandler.missionSelectionPanel.SetActive(true);

				uiHandler.backVehicleScreenBtn.SetActive(false);
				uiHandler.backMissionSelectionBtn.SetActive(true);

            Resources.UnloadUnusedAssets();
            break; 

            case 2:

                // Same fade sequence as case 1, followed by a switch to the missile screen.
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0f;
                float fadeTime2 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                yield return new WaitForSeconds(fadeTime2);
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;

                uiHandler.vehicleSelectionPanel.SetActive(false);
                uiHandler.missileScreenUI.SetActive(true);

				uiHandler.backVehicleScreenBtn.SetActive(false);
				uiHandler.backMissileScreenBtn.SetActive(true);

            Resources.UnloadUnusedAssets();
                break;


        }



    }
}
