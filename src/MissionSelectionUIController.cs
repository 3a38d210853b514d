/*
 * Drives the level-picker screen where the player cycles through levels with arrow buttons, picks
 * a mission, and then goes on to gameplay or back to the main menu. ArrowCounter is the 1-based
 * level on display, and every selection change copies it into the shared GameController. LevelUI
 * writes the level text and LevelUnlockUI chooses between the next and lock buttons, and both run
 * after every change. Button actions go through the waitforSound coroutine, which plays a click
 * and waits briefly before the scene or panel changes; when the gameplay scene is loaded, Update
 * shows its progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Serializable so the entries can be filled in the Inspector; LevelUI shows Msg for the matching
/// level.
/// </summary>
[Serializable]
public class LevelInfo
{
	public string Name;
	public string Msg;
}
public class MissionSelectionUIController : MonoBehaviour {

    public GameObject loadingUI;

	/// <summary>
	/// Index 0 is the colour for mission tiles that are not selected and index 1 is the colour for
	/// the selected one, so at least two entries are required.
	/// </summary>
	public Color[] missionhover_color;

	public GameObject[] missionLock_Img, mission_Img;
	public AudioClip clickClip;
	UIHandler uiHandler;

		public Text totalLevel_txt, Msg;

        [HideInInspector]
        public int ArrowCounter = 1;
        /// <summary>
        /// TotalNoOfLevel is the point where the arrows wrap and the denominator in the "n/total"
        /// text.
        /// </summary>
        public int totalMissions, TotalNoOfLevel = 10;
        /// <summary>
        /// Target counts indexed by level minus one, read next to levelInfo in LevelUI.
        /// </summary>
        public int[] NoOfTargetToKill;

    /// <summary>
    /// Set only when gameplay loading begins; Update treats a non-null value as the sign that a
    /// load is in progress.
    /// </summary>
    AsyncOperation ap;
    public Scrollbar progressSlider;

    public GameObject nextBtn,lockBtn;

	public LevelInfo[] levelInfo;

    void Awake()
    {
    }

    void Start () 
	{
		// The screen opens on the highest unlocked level, so the next button is visible at first.
		ArrowCounter = Singleton<GameController>.Instance.GetUnlockLevels ();

		Singleton<GameController>.Instance.SelectedLevel = ArrowCounter;

		uiHandler = FindObjectOfType<UIHandler> ();

		LevelUI ();
		LevelUnlockUI ();

		AdsManager.Instance.SetEvent("Mission Selection Screen");
		// SelectedMission is 1-based, because ShowPressedState subtracts one.
		ShowPressedState(Singleton<GameController>.Instance.SelectedMission);
	}

    void Update()
    {
        if (ap != null)
        {
            // AsyncOperation.progress runs from 0 to 1, which matches the scrollbar size range.
            progressSlider.size = ap.progress;
        }
    }

	void InitMission()
	{
	}

	public void MissionUI()
	{
	}

	public void MissionClicked(int missionNumber)
	{

		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

		print ("Mission No : " + missionNumber);
        Singleton<GameController>.Instance.SelectedMission = missionNumber;
		AdsManager.Instance.SetEvent("SelectedMission is : " + Singleton<GameController>.Instance.SelectedMission);
		ShowPressedState(missionNumber);
		// Level text and lock state are refreshed so the panel stays current after a mission is
		// chosen.
		LevelUI ();
		LevelUnlockUI ();
	}

	/// <summary>
	/// Puts every tile back to the normal colour and then highlights tile missionNum-1; for
	/// example, mission 3 highlights mission_Img[2].
	/// </summary>
	void ShowPressedState(int  missionNum)
	{
		for (int i = 0; i < mission_Img.Length; i++) {
			mission_Img [i].GetComponent<Image> ().color = missionhover_color[0];
		}

		mission_Img [missionNum - 1].GetComponent<Image> ().color = missionhover_color[1];

	}

	IEnumerator waitforSound(int id)
	{
		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

        // The short pause gives the click sound time to start before the scene or panel changes.
        yield return new WaitForSeconds(0.05f);

        switch (id)
		{
            case 1:
                // Id 1 only frees unused assets.
                Resources.UnloadUnusedAssets();
                break;
            case 2: //For continue

                loadingUI.SetActive(true);

                // The handle is stored so that Update can show load progress while the loading UI
                // is visible.
                ap = 	SceneManager.LoadSceneAsync("GamePlayScene");

				AdsManager.Instance.HideBanner();
				AdsManager.Instance.OnLoading();
				AdsManager.Instance.SetEvent("GamePlay Loading");
                 Resources.UnloadUnusedAssets();
                break;
		case 3: //For Home
			
				// The fade uses the Fading component on the persistent sound controller; its
				// length comes from BeginFade, and the panels are switched only after that time
				// has passed.
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0f;
				float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
				yield return new WaitForSeconds(fadeTime);
				Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;

				uiHandler.mainMenuPanel.SetActive(true);
				uiHandler.missionSelectionPanel.SetActive(false);

				uiHandler.backMissionSelectionBtn.SetActive(false);
				uiHandler.backExitBtn.SetActive(true);

				AdsManager.Instance.SetEvent("Go to Main Menu From Mission Selection");
                Resources.UnloadUnusedAssets();
                break;

        }

	}


    public void LeftArrowPressed()
    {
		if (Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

        // Wraps backward: from level 1, the counter becomes TotalNoOfLevel+1 and the decrement
        // then lands on TotalNoOfLevel (1 → 10 with the default).
        if (ArrowCounter == 1)
        {
            ArrowCounter = TotalNoOfLevel + 1;
        }
        ArrowCounter--;

        LevelUI();
		LevelUnlockUI ();

        Singleton<GameController>.Instance.SelectedLevel = ArrowCounter;
    }

    public void RightArrowPressed()
    {
		if (Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

        // Wraps forward: at TotalNoOfLevel, the counter is reset to 0 so the increment lands on
        // level 1 (10 → 1).
        if (ArrowCounter == TotalNoOfLevel)
        {
            ArrowCounter = 0;
        }
        ArrowCounter++;

        LevelUI();
		LevelUnlockUI ();

        Singleton<GameController>.Instance.SelectedLevel = ArrowCounter; 
    }

    void LevelUnlockUI()
    {
        // Levels above the unlocked count show the lock button in place of next; for example, with
        // 3 levels unlocked, level 4 is locked.
        if (ArrowCounter > Singleton<GameController>.Instance.GetUnlockLevels())
        {
            nextBtn.SetActive(false);
            lockBtn.SetActive(true);
        }

        else {
            nextBtn.SetActive(true);
            lockBtn.SetActive(false);
        }


        print("total level unlock " + Singleton<GameController>.Instance.GetUnlockLevels());

        print("Arrow Counter " + ArrowCounter);
    }

    void LevelUI()
    {
        // Shows text such as "4/10".
        totalLevel_txt.text = ArrowCounter +"/"+TotalNoOfLevel;


		// Cases 1 to 10 all index levelInfo and NoOfTargetToKill with ArrowCounter-1, so both
		// arrays need at least ten entries; the default branch is reached only for values outside
		// 1..10.
		switch (ArrowCounter) {
		case 1:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 2:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 3:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 4:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 5:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 6:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 7:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 8:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 9:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;
		case 10:
			Msg.text = levelInfo[ArrowCounter-1].Msg + "\n Targets: " + NoOfTargetToKill [ArrowCounter - 1];
			break;

		default: Msg.text = " No Targets: ";
			break;
		}

    }
    public void homePressed()
    {
        // Id 3 fades out and returns to the main menu panel.
        StartCoroutine(waitforSound(3));
    }

    public void ContinuePressed()
    {
        // Id 2 begins the asynchronous gameplay scene load.
        StartCoroutine(waitforSound(2));
    }

		
}
