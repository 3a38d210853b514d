using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayServiceStartup : MonoBehaviour {

    public Image Bar;

    AsyncOperation LevelOp;

    // Use this for initialization
    void Start()
    {
        LevelOp = SceneManager.LoadSceneAsync("MainMenuScene");
    }

    // Update is called once per frame
    void Update()
    {
        // AsyncOperation.progress stops at 0.9 until the scene activates, so the bar does not show
        // full before the switch.
        Bar.fillAmount = LevelOp.progress;
    }
}
