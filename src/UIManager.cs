/*
 * Runs the in-game HUD and the flow of a level. setLevel takes the level's time and enemy count,
 * starts the countdown and polls for the PlayerController; once found, its weapon launchers are
 * taken and the stored control mode is applied to its RCCCarControllerV2. Update drives the timer
 * and keyboard fire until the level ends. Kills reach UITargetStatus; hitting the enemy total
 * shows a message and, 1.5 s later, GameCompleted, while the countdown reaching 0 calls GameOver.
 * Both then run Fading, which waits, fades, adds the result prefab under UIParent and notifies
 * AdsManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class UIManager : MonoBehaviour
{
    public GameObject waitClimbUI;
    /// <summary>
    /// Seconds left, counted down by Timer from the level time.
    /// </summary>
    public float timerCounter;

    public GameObject rotateCamera;
    public RCCUIController gasPedalUi;
    public RCCUIController brakePedalUi;
    public RCCUIController leftArrowUi;
    public RCCUIController rightArrowUi;
    public RCCUIController handbrakeUi;
    public Transform pedalPosition;
    public Text uiTextLabel;
    public Text brakeLabel;
    public Text handBrakeLabel;
    public GameObject[] PlayerList;
    public RCCCarCamera rccCarCamera;

    public Text TargetStatus_lbl;
    public Text timer_lbl;
    public Text cashCollect_lbl;

    public GameObject pausePanel;
    public PlayerController playerController;

    private GameSceneController gameSceneController;

    /// <summary>
    /// Set by setLevel and cleared when time runs out; Timer does nothing while it is false.
    /// </summary>
    private bool IsGameStart = false;
    /// <summary>
    /// True while no refresh blur is running; RefreshBtn ignores presses during the 1 s blur.
    /// </summary>
    private bool MotionBlurStatus = true;

    public GameObject LevelComppleteUI_Prefab;
    public GameObject GameOverUI_Prefab;
    public GameObject UIParent;
    public int TotalCashEarn;

    /// <summary>
    /// Kills counted toward LevelsDetails.getTotalEnemies(); reset to 0 once the total is reached.
    /// </summary>
    public int TotalTargetKill;
    public GameObject MoneyPackTxt;

    //ControlUI_References
    [Header("UI Objects")]
    public Image PlayerHealthBar_Car;
    public Image Timer_Bar;
    public Text missileCount_txt;
    public Text EndingMsg_txt;
    public Text EndingMsg_Title_txt;
    public GameObject EndMessage;

    public WeaponLauncher[] playerWeaponLauncher;
    public GameObject LoadingSceneObj;

    public GameObject[] TutorialSteps;
    bool isFire;
    /// <summary>
    /// Time of the last shot, or of the press, used to space automatic fire 0.22 s apart.
    /// </summary>
    float fireTimer;
    //MissionDetail
    public LevelProperties LevelsDetails;
    /// <summary>
    /// Full level time, the divisor for the Timer_Bar fill.
    /// </summary>
    float totalTime;

    public GameObject CarPickerObj;

    public void AfterClimbWait()
    {
        waitClimbUI.SetActive(true);
        StartCoroutine(Wait());
    }

    /// <summary>
    /// Hides the climb-wait UI 3 s after AfterClimbWait shows it; the wait uses scaled time, so a
    /// pause stretches it.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3f);
        waitClimbUI.SetActive(false);
        StopCoroutine(Wait());
    }

    public void setPickupMoney(int value)
    {
        if (MoneyPackTxt)
        {
            // Each pickup spawns its own label under UIParent and destroys it after 1 s, so
            // overlapping pickups each show.
            GameObject MsgPopUp = Instantiate(MoneyPackTxt);
            MsgPopUp.GetComponent<Text>().text = "+" + value;
            MsgPopUp.transform.SetParent(UIParent.transform, false);
            Destroy(MsgPopUp, 1f);
        }
    }

    public void LoadMyScene(string sceneName)
    {
        if (LoadingSceneObj)
        {
            LoadingSceneObj.GetComponent<LoadingScene>().startScene(sceneName, true, "Unity");
        }
    }

    void Start()
    {
        rotateCamera.SetActive(true);

        // Clears the flags GameController carries across scenes, so Update runs and the menu only
        // jumps to mission selection if this level is won.
        Singleton<GameController>.Instance.cameFromLevelCompleted = 0;
        Singleton<GameController>.Instance.isGameCompleted = false;

        // Reads LevelsDetails, so it must already be set here; with zero enemies, 0 >= 0 completes
        // the level at once.
        UITargetStatus(0);
        MissileCountUI();
    }

    public void openTutorialStep(int tIndex)
    {
        // Shows only step tIndex; an out-of-range index hides every step and schedules no pause.
        // Time stops 0.5 s after a step opens, through setDelay.
        for (int i = 0; i < TutorialSteps.Length; i++)
        {
            if (i == tIndex)
            {
                TutorialSteps[i].SetActive(true);
                Invoke("setDelay", .5f);
            }
            else
            {
                TutorialSteps[i].SetActive(false);
            }
        }
    }

    private void setDelay()
    {
        Time.timeScale = 0;
    }

    public void continueTutorial()
    {
        // Cancels a pause still pending, so closing a step within 0.5 s does not leave time
        // frozen.
        CancelInvoke("setDelay");
        Time.timeScale = 1;
        for (int i = 0; i < TutorialSteps.Length; i++)
        {
            TutorialSteps[i].SetActive(false);
        }
    }

    /// <summary>
    /// Waits 0.5 s, then checks about once a second until a PlayerController exists; the launchers
    /// and control mode are only set after that, so firing is skipped and switching cannot reach
    /// the car before then.
    /// </summary>
    IEnumerator findVehicleController()
    {
        print("Started....");
        yield return new WaitForSeconds(.5f);
        while (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
            yield return null;
            yield return new WaitForSeconds(1f);
        }

        print("Completed....");

        playerWeaponLauncher = playerController.weaponLauncher;

        ControlSwitching();
        StopCoroutine(findVehicleController());
    }

    void Update()
    {
        // Once the level is won, the timer and all key input stop.
        if (Singleton<GameController>.Instance.isGameCompleted)
        {
            return;
        }

        Timer();

        if (Input.GetKeyDown(KeyCode.F))
        {
            FireBtn(true);
        }
        else if (Input.GetKeyUp(KeyCode.F))
        {
            FireBtn(false);
        }
        // GetKey is true on every frame G is held; MissileBtn shoots only when launcher 1 reports
        // isFireMissile and missiles remain.
        if (Input.GetKey(KeyCode.G))
        {
            MissileBtn();
        }

        // FireBtn(true) stamps fireTimer, so the first shot comes 0.22 s after the press and then
        // every 0.22 s while held.
        if (isFire && playerWeaponLauncher != null && Time.time - fireTimer > 0.22f)
        {
            SyrinexFire();
            fireTimer = Time.time;
        }
    }

    public void FireBtn(bool val)
    {
        isFire = val;
        if (val) fireTimer = Time.time;
    }

    public void SyrinexFire()
    {
        // Index 0 is used for regular fire and index 1 for missiles.
        if (playerWeaponLauncher.Length >= 1)
            playerWeaponLauncher[0].Shoot();
        else
            Debug.Log("No Player weapon launcher...");
    }

    public void RefreshBtn()
    {
        // Runs the refresh and turns on the camera's MotionBlur, which Delay turns off 1 s later.
        if (MotionBlurStatus)
        {
            playerController.RefreshClicked();
            rccCarCamera.GetComponent<MotionBlur>().enabled = true;
            MotionBlurStatus = false;
            Invoke("Delay", 1f);
        }
    }

    void Delay()
    {
        rccCarCamera.GetComponent<MotionBlur>().enabled = false;
        MotionBlurStatus = true;
    }

    public void MissileBtn()
    {
        if (playerWeaponLauncher.Length >= 2)
        {
            if (playerWeaponLauncher[1].isFireMissile)
            {
                // This method does not change the stored count; it refreshes the label after each
                // attempt, so a change made during Shoot shows at once.
                if (Constants.GetTotalMissile() > 0)
                {
                    playerWeaponLauncher[1].Shoot();
                }

                MissileCountUI();
            }
        }
        else
        {
            print("No player weapon luncher...");
        }
    }

    void MissileCountUI()
    {
        int totalMissile = Constants.GetTotalMissile();
        missileCount_txt.text = totalMissile.ToString();
    }

    public void GameCompleted()
    {
        // Setting isGameCompleted first stops Update and the timer; the next level unlocks only if
        // this was the highest one.
        Singleton<GameController>.Instance.isGameCompleted = true;
        Singleton<GameController>.Instance.SetUnlockLevels();
        Singleton<GameController>.Instance.cameFromLevelCompleted = 1;
        StartCoroutine(Fading(LevelComppleteUI_Prefab, 2f));
    }

    public void EndingMsg(string greeting, string title)
    {
        EndingMsg_txt.text = greeting;

        EndingMsg_Title_txt.text = title;
        EndMessage.SetActive(true);
    }

    public void GameOver()
    {
        // Game over uses the same message panel and delayed fade as a win, with the game-over
        // prefab.
        EndingMsg("Sorry! Get back to mission soon!", "Please! Handle the suspects again!");
        StartCoroutine(Fading(GameOverUI_Prefab, 2f));
    }

    /// <summary>
    /// Cycles the stored mode 0 buttons, 1 tilt, 2 steering wheel; any other stored value resets to
    /// 0.
    /// </summary>
    public void ControlSwitchingBtnClicked()
    {
        int switchId = PlayerPrefs.GetInt("WhichCarControlSelect");
        if (switchId == 0)
        {
            PlayerPrefs.SetInt("WhichCarControlSelect", 1);
        }
        else if (switchId == 1)
        {
            PlayerPrefs.SetInt("WhichCarControlSelect", 2);
        }
        else
        {
            PlayerPrefs.SetInt("WhichCarControlSelect", 0);
        }
        ControlSwitching();
    }

    /// <summary>
    /// Any value other than 0 or 1 falls to the steering wheel, and each branch writes its id back
    /// so the stored value becomes valid.
    /// </summary>
    void ControlSwitching()
    {
        print("Control Switching call ");
        int switchId = PlayerPrefs.GetInt("WhichCarControlSelect");
        if (switchId == 0)
        {
            ButtonsControl();
        }
        else if (switchId == 1)
        {
            TiltControl();
        }
        else
        {
            SteeringControl();
        }
    }

    void ButtonsControl()
    {
        SetValues(false, false);
        PlayerPrefs.SetInt("WhichCarControlSelect", 0);
    }

    void SteeringControl()
    {
        SetValues(false, true);
        PlayerPrefs.SetInt("WhichCarControlSelect", 2);
    }

    void TiltControl()
    {
        SetValues(true, false);
        PlayerPrefs.SetInt("WhichCarControlSelect", 1);
    }

    /// <summary>
    /// Both flags false means button controls. Both calls go through playerController, so it must
    /// be found first.
    /// </summary>
    void SetValues(bool tilt, bool steering)
    {
        playerController.gameObject.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer = tilt;
        playerController.gameObject.GetComponent<RCCCarControllerV2>().steeringWheelControl = steering;
    }

    /// <summary>
    /// Waits val seconds, fades the screen through the sound controller's Fading, then adds the
    /// prefab under UIParent. After a win on an even level it offers the rate popup only when
    /// RateUsClicked is stored as "false". isGameCompleted then picks the win or fail notification.
    /// </summary>
    IEnumerator Fading(GameObject objPrefab, float val)
    {
        yield return new WaitForSeconds(val);

        Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
        Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0;
        float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
        GameObject levelCompleteObj = Instantiate(objPrefab);
        levelCompleteObj.transform.SetParent(UIParent.transform, false);

        if ((Singleton<GameController>.Instance.SelectedLevel % 2 == 0) && PlayerPrefs.GetString("RateUsClicked").Equals("false") && Singleton<GameController>.Instance.isGameCompleted )
        {
            AdsManager.Instance.ShowRateUsPopUp();
        }

        if (AdsManager.Instance && Singleton<GameController>.Instance.isGameCompleted)
        {
            AdsManager.Instance.OnGameComplete();
        }
        else if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGameFail();
        }
    }

    public void setLevel(LevelProperties Lvl)
    {
        LevelsDetails = Lvl;
        // Countdown and full length both come from the level: 120 s starts a full bar that is half
        // empty at 60 s.
        timerCounter = totalTime = Lvl.getLevelTime();
        StartCoroutine(findVehicleController());
        IsGameStart = true;
        LevelsDetails.setActiveEndPoint(false);
        EndMessage.SetActive(false);
    }

    public void setCarPicker(bool act)
    {
        CarPickerObj.SetActive(act);
    }

    public void UITargetStatus(int val)
    {
        TotalTargetKill += val;
        // Label shows kills over the total, e.g. 3/5.
        TargetStatus_lbl.text = TotalTargetKill + "/" + LevelsDetails.getTotalEnemies();
        if (TotalTargetKill >= LevelsDetails.getTotalEnemies())
        {
            Debug.Log("task complete call in Ui...");
            EndingMsg("Great! You have eleminated the suspects.", "Get back to next mission");

            TargetStatus_lbl.text = TotalTargetKill + "/" + LevelsDetails.getTotalEnemies();
            TotalTargetKill = 0;
            // GameCompleted follows 1.5 s later through waitTuts.
            StartCoroutine(waitTuts());
        }
    }

    IEnumerator waitTuts()
    {
        yield return new WaitForSeconds(1.5f);
        GameCompleted();
        StopCoroutine(waitTuts());
    }

    public void UICollectCash()
    {
        cashCollect_lbl.text = TotalCashEarn.ToString();
    }

    void Timer()
    {
        if (!IsGameStart)
        {
            return;
        }

        timerCounter -= Time.deltaTime;

        // At 0 the countdown stops, the bar and label show zero and GameOver starts.
        if (timerCounter <= 0)
        {
            IsGameStart = false;
            if (Timer_Bar)
            {
                Timer_Bar.fillAmount = 0;
                timerCounter = 0;
            }
            timer_lbl.text = string.Format("{0:D2}h {1:D2}m {2:D2}s", 0, 0, 0);
            GameOver();
        }

        // E.g. 3725 s formats as 01h 02m 05s; Hours excludes whole days, so a day or more drops
        // the days.
        System.TimeSpan time = System.TimeSpan.FromSeconds(timerCounter);
        timer_lbl.text = string.Format("{0:D2}h {1:D2}m {2:D2}s", time.Hours, time.Minutes, time.Seconds);

        if (Timer_Bar)
        {
            Timer_Bar.fillAmount = timerCounter / totalTime;
        }
    }
    public void PauseBtnPressed()
    {
        // With timeScale at 0, deltaTime is 0, so the countdown freezes until Resume sets it back
        // to 1.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnGamePause();
            AdsManager.Instance.SetEvent("Pause  Screen");
        }
    }

    public void SwitchMode()
    {
        // The switch-mode tutorial step, index 25, opens only while the selected mission has one
        // level unlocked.
        if (Singleton<GameController>.Instance.GetUnlockLevels() == 1)
        {
            openTutorialStep(25);
            PlayerPrefs.SetInt("SwitchModeTut", 1);
        }
    }
}

/// <summary>
/// Buttons for the pause and result panels; each sets timeScale back to 1, so the next scene or the
/// resumed game is not frozen, and clicks only when sound is on.
/// </summary>
public class BaseUI : MonoBehaviour
{
    public void Replay()
    {
        if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        Time.timeScale = 1;

        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnReplayButton();
            AdsManager.Instance.SetEvent("Home Screen");
        }
        // Reloads the current scene by its index.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Home()
    {
        if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }

        Time.timeScale = 1;
        
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnHomeButton();
            AdsManager.Instance.SetEvent("Home Screen");
        }
        Application.LoadLevel("MainMenuScene");
    }

    public void Resume()
    {
        if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        Time.timeScale = 1;
        // Hides the object this component sits on.
        this.gameObject.SetActive(false);
    }
}
