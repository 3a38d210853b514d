/*
 * Runs the settings panel: music and sound toggles with on/off sprites, and a two-way car control
 * choice between BUTTON and TILT. The control choice is saved to PlayerPrefs each time it is
 * shown, including at Start. The toggles show onOffSprite[0] when on and onOffSprite[1] when off,
 * and pass 0 or 1 to Constants.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsUIController : MonoBehaviour {

    /// <summary>
    /// Index 0 is the sprite for the on state and index 1 is the sprite for the off state.
    /// </summary>
    public Sprite[] onOffSprite;

    public Image Music;

    public Image Sound;

    public Text carControl_lbl;

    /// <summary>
    /// Car control choice: 0 is BUTTON and 1 is TILT.
    /// </summary>
    int counter;

    void Awake()
    {
    }

    void Start () 
	{
        setBtns();
        InitCarControlLbl();
    }

    public void LeftArrowClick()
    {
		if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick ();

        // With only two choices, both arrows simply swap between 0 and 1.
        if (counter == 0)
        {
            counter = 1;
        }
        else
            counter--;

        print("LEFT ARROW CLICK " + counter);

        ShowControlName(counter);

    }
    public void RightArrowClick()
    {
		if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick ();

        if (counter == 1)
        {
            counter = 0;
        }
        else
            counter++;

        print("RIGHT ARROW CLICK " + counter);

        ShowControlName(counter);
    }

    void ShowControlName(int count)
    {
        // The value is saved before the label is set, so every change made with the arrows
        // persists right away; any other value leaves the label as it is.
        PlayerPrefs.SetInt("WhichCarControlSelect", count);
        switch (count)
        {
            case 0:
                carControl_lbl.text = "BUTTON";
                break;
            case 1:
                carControl_lbl.text = "TILT";
                break;
        }
    }

    void InitCarControlLbl()
    {

        // Falls back to 0 (BUTTON) when nothing has been saved yet.
        counter = PlayerPrefs.GetInt("WhichCarControlSelect", 0);
        ShowControlName(counter);

        
    }

    void setBtns()
    {
        // On first run the key is written as 0 and the on sprite is shown, the same state that
        // MusicClicked sets with setMusic(0).
        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 0);
            Music.sprite = onOffSprite[0];
        }

        else

        {
            if (!Constants.isMusicOn())
                Music.sprite = onOffSprite[1];
            else
                Music.sprite = onOffSprite[0];
        }
        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 0);
            Sound.sprite = onOffSprite[0];
        }
        else
        {
            if (Constants.isSoundOn())
                Sound.sprite = onOffSprite[0];
            else
                Sound.sprite = onOffSprite[1];
        }

    }

    public void MusicClicked()
    {
        // Toggling off writes 1 and stops every music source; toggling on writes 0 and restarts
        // the menu music.
        if (Constants.isMusicOn())
        {
            Music.sprite = onOffSprite[1];
            Constants.setMusic(1);

			if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.StopMusic();

        }
        else
        {
            Music.sprite = onOffSprite[0];
            Constants.setMusic(0);

			if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.PlayMainMenuMusic();

        }

		AdsManager.Instance.SetEvent("Music Button");
    }

    public void SoundClicked()
    {
        // Same 1-for-off and 0-for-on scheme as music; there is no controller call here because
        // each sound method checks isSoundOn when it plays.
        if (Constants.isSoundOn())
        {
            Sound.sprite = onOffSprite[1];
            Constants.setSound(1);
        }
        else
        {
            Sound.sprite = onOffSprite[0];
            Constants.setSound(0);
        }

		AdsManager.Instance.SetEvent("Sound Button");
    }
	public void BackPressed()
	{
		if (Singleton<GameController>.Instance.soundController != null)
			Singleton<GameController>.Instance.soundController.ButtonClick ();

		// The panel is only hidden, not destroyed, so it can be shown again.
		this.gameObject.SetActive (false);
        Resources.UnloadUnusedAssets();

		AdsManager.Instance.SetEvent("Setting Back Button");
	}
		
}
