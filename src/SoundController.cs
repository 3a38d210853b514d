/*
 * Plays music and sound effects from three AudioSources, with one persistent copy of the object
 * shared across scenes. In Awake the first instance marks itself as created, survives scene loads
 * and registers with GameController; any later copy destroys its own GameObject. Each play method
 * checks the music or sound setting in Constants first.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	/// <summary>
	/// Static, so the flag stays set across scene loads and later copies can see that an instance
	/// already exists.
	/// </summary>
	static bool isCreated = false;

    public AudioClip buttonClickClip;

    public AudioClip mainMenuBg, ingameBg,coinClip, winningSound, LossingSound,cashCollect;

    public AudioSource audioMainMenu, audioIngame, audioOthers;

    public AudioClip[] signal;
    void Awake()
    {
        if (!isCreated)
        {
            isCreated = true;

            DontDestroyOnLoad(this);
            Singleton<GameController>.Instance.soundController = this;

		} 
		else
		{
			// Removes the whole duplicate object, not only this component.
			Destroy(this.gameObject);
		}
	}

    public void PlayMainMenuMusic()
    {
        if(Constants.isMusicOn())
        {
            StopMusic();

            audioMainMenu.Play();
        }
    }

    public void PlayIngameMusic()
    {
        // Starts in-game music after five seconds; Invoke looks up the method by its name string,
        // so renaming DelayMusic stops the music from playing.
        Invoke("DelayMusic", 5);
    }

    void DelayMusic()
    {
        if (Constants.isMusicOn())
        {
            StopMusic();

            audioIngame.Play();
        }
    }

    public void StopMusic()
    {
        // Stops all three sources, so the next track never overlaps with another one.
        audioMainMenu.Stop();
        audioIngame.Stop();
        audioOthers.Stop();
    }

    public void ButtonClick()
    {
        // PlayOneShot on the menu source lays the click over the current music without replacing
        // it.
        if (Constants.isSoundOn())
            audioMainMenu.PlayOneShot(buttonClickClip, 1f);
    }

    public void SignalClick(AudioClip clip)
    {
        if (Constants.isSoundOn())
            audioIngame.PlayOneShot(clip);
    }

    public void ScoreCounterSound()
    {
        // Plays whatever clip is assigned to audioOthers instead of one of the clips in this
        // class.
        if (Constants.isSoundOn())
            audioOthers.Play();
    }

    public void CashCollectSound()
    {
        if (Constants.isSoundOn())
            audioIngame.PlayOneShot(cashCollect);
    }


    public AudioClip[] voiceList;
    public void VoiceSound()
    {
        if (Constants.isSoundOn())
            audioIngame.PlayOneShot(voiceList[Random.Range(0, voiceList.Length)]);
    }

    public void GameWinningSound()
    {
        if (Constants.isSoundOn())
            audioIngame.PlayOneShot(winningSound);
    }
    public void GameLossingSound()
    {
        if (Constants.isSoundOn())
            audioIngame.PlayOneShot(LossingSound);
    }
}
