/*
 * Handles the main menu buttons. Each handler starts waitforSound with an id, which plays a click,
 * waits 0.2 s and then, for each known id, fades the screen through the Fading component on the
 * shared sound controller before opening a panel and reporting an event to AdsManager. Start shows
 * the banner, starts menu music and, after a won level, goes straight to mission selection. Update
 * mirrors the progress of ap into progressSlider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuUiController : MonoBehaviour
{
    public GameObject ExitUI;
    public GameObject SettingsUI;
    public GameObject StoreUI;
    public GameObject popUp;
    public GameObject SpinUI;
    public GameObject freeCashUI;
    public GameObject moreGames;
    UIHandler uiHandler;
    public GameObject exitBtn, backBtn;
    public GameObject loadingUI;
    public Scrollbar progressSlider;
    /// <summary>
    /// Scene load whose progress Update shows; while it is null the slider is left alone.
    /// </summary>
    AsyncOperation ap;
    // Start is called before the first frame update
    void Start()
    {
        uiHandler = FindObjectOfType<UIHandler>();
        // Start checks AdsManager.Instance for null before each use; the button handlers call it
        // directly.
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowBanner();
        }

        Singleton<GameController>.Instance.soundController.PlayMainMenuMusic();
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.SetEvent("Main Menu Screen");
        }
        // UIManager.GameCompleted sets this to 1 and the game scene's UIManager.Start resets it to
        // 0, so only returning from a won level opens mission selection in place of the main
        // panel.
        if (Singleton<GameController>.Instance.cameFromLevelCompleted == 1)
        {
            uiHandler.mainMenuPanel.SetActive(false);
            uiHandler.missionSelectionPanel.SetActive(true);
            exitBtn.SetActive(false);
            backBtn.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ap != null)
        {
            // AsyncOperation.progress runs from 0 to 1, the same range as a Scrollbar's size.
            progressSlider.size = ap.progress;
        }
    }

    public void Play()
    {
        // Id 0 leads to mission selection after the fade.
        StartCoroutine(waitforSound(0));
        AdsManager.Instance.SetEvent("Play Button");
        AdsManager.Instance.SetEvent("Coin Pack 1");
    }

    public void FreeCashPressed()
    {
        // Each press creates a new copy under StoreUI; passing false keeps its local layout
        // relative to StoreUI rather than its world position.
        GameObject cashUI = Instantiate(freeCashUI);
        cashUI.transform.SetParent(StoreUI.gameObject.transform, false);
    }

    public void moreGamesPresssed()
    {
        StartCoroutine(waitforSound(11));
    }

    public void settingPressed()
    {
        StartCoroutine(waitforSound(8));
    }

    public void CrossPressed()
    {
        StartCoroutine(waitforSound(7));
    }

    public void SpinCrossPressed()
    {
        // Closes the spin panel and its back button at once, with no click or fade, then asks for
        // an interstitial.
        SpinUI.SetActive(false);
        uiHandler.backSpin.SetActive(false);
        AdsManager.Instance.ShowAdmobInterstetials();
    }

    public void SpinPressed()
    {
        StartCoroutine(waitforSound(1));
    }

    IEnumerator waitforSound(int id)
    {
        // The click plays regardless of Constants.isSoundOn(), as long as a sound controller
        // exists.
        if (Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        yield return new WaitForSeconds(0.2f);

        // Ids used are 0 mission selection, 1 spin, 7 exit, 8 settings and 11 more games; any
        // other id ends after the click.
        switch (id)
        {
            // Enable Fading, reset alpha to 0, start a fade toward 1, wait the duration BeginFade
            // returns, then disable Fading, so the panel appears only after the fade; the other
            // cases repeat this sequence.
            case 0:
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0;
                float fadeTime = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                yield return new WaitForSeconds(fadeTime);
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;

                uiHandler.mainMenuPanel.SetActive(false);
                uiHandler.missionSelectionPanel.SetActive(true);
                exitBtn.SetActive(false);
                backBtn.SetActive(true);
                // Play also sends this event before starting the coroutine, so one press reports
                // it twice.
                AdsManager.Instance.SetEvent("Play Button");
                break;
            case 1:
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0;
                float fadeTime1 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                yield return new WaitForSeconds(fadeTime1);
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                SpinUI.SetActive(true);
                uiHandler.backSpin.SetActive(true);
                AdsManager.Instance.SetEvent("Spin Button");
                break;
            case 7:
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0;
                float fadeTime2 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                yield return new WaitForSeconds(fadeTime2);
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                ExitUI.SetActive(true);
                // Exit, settings and more games each also notify AdsManager through their own
                // screen call.
                AdsManager.Instance.OnExitScreen();
                AdsManager.Instance.SetEvent("Exit Screen");
                break;
            case 8:
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0;
                float fadeTime3 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                yield return new WaitForSeconds(fadeTime3);
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                SettingsUI.SetActive(true);
                AdsManager.Instance.OnSettingsScreen();
                AdsManager.Instance.SetEvent("Settings Button");
                break;
            case 11:
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = true;
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().alpha = 0;
                float fadeTime11 = Singleton<GameController>.Instance.soundController.GetComponent<Fading>().BeginFade(1);
                yield return new WaitForSeconds(fadeTime11);
                Singleton<GameController>.Instance.soundController.GetComponent<Fading>().enabled = false;
                moreGames.SetActive(true);
                AdsManager.Instance.OnMoreGames();
                AdsManager.Instance.SetEvent("More Games Button");
                break;
        }
    }
}
