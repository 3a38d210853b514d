/*
 * Runs the quit dialog: yes closes the application, no hides the dialog, and three extra buttons
 * open external store pages. Every action plays a click when sound is on and logs an analytics
 * event through AdsManager.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuitUIController : MonoBehaviour {

	void Start () 
	{
		AdsManager.Instance.SetEvent("Quit Screen");
	}
	public void YesPressed()
	{
		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

		AdsManager.Instance.SetEvent("Quit Yes Button");

		// Application.Quit has no effect in the editor, so the event above is the only visible
		// result there.
		Application.Quit ();
	}

	public void NoPressed()
	{
		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

		// Hides the dialog without destroying it, which allows it to be reopened.
		this.gameObject.SetActive (false);

		AdsManager.Instance.SetEvent("Quit No Button");

        Resources.UnloadUnusedAssets();

	}

	public void Game1Pressed()
	{
		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

		// Opens the linked store page in the system browser or store app.
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zensavik.jet.ski.crazy.android.stunt");

		AdsManager.Instance.SetEvent("Game1Pressed Button");

	}

	public void Game2Pressed()
	{
		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zensavik.jetski.racing.mania");

		AdsManager.Instance.SetEvent("Game2Pressed Button");

	}

	public void Game3Pressed()
	{
		if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
		{
			Singleton<GameController>.Instance.soundController.ButtonClick ();
		}

		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.zensavik.skijet.rescue.simulator2016");

		AdsManager.Instance.SetEvent("Game3Pressed Button");

	}
}
