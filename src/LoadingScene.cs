using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen: loads a scene asynchronously and fills its bar from the load's progress.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public GameObject loadingObj;
    public Image Bar;

    AsyncOperation LevelOp;

    /// <summary>
    /// flag asks the ad service for its loading ad; network names the ad network that shows it.
    /// </summary>
    public void startScene(string sceneName, bool flag, string network)
    {
        if (loadingObj)
        {
            loadingObj.SetActive(true);
        }
        LevelOp = SceneManager.LoadSceneAsync(sceneName);
        Debug.Log("Loading " + sceneName + (flag ? " with " + network + " loading ad" : ""));
        if (flag && AdsManager.Instance)
        {
            AdsManager.Instance.OnLoading();
        }
    }

    void Update()
    {
        // Progress holds at 0.9 until the scene activates, as on the boot screen.
        if (LevelOp != null && Bar)
        {
            Bar.fillAmount = LevelOp.progress;
        }
    }
}
