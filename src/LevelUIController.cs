/*
 * Drives the level selection screen. At start, each stage below the unlocked count gets its lock
 * object hidden and its parent button enabled, and every other stage is locked. Buttons route
 * through waitforSound, which plays a click, waits briefly, then loads a scene chosen by id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelUIController : MonoBehaviour
{

    public GameObject[] stagesArray;
    public GameObject loadingPanel;
    public GameObject StoreUI;
    /// <summary>
    /// Only stage indexes below this value are playable; with its initial 1, just stage 0.
    /// </summary>
    private int unlockedLevels = 1;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(InstantiateStages());
        print("uk : Level Selection");

    }

    private void Update()
    {
        // Escape returns to mission selection at once, with no click and no delay.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("MissionSelection");
            Resources.UnloadUnusedAssets();
        }
    }


    IEnumerator InstantiateStages()
    {
        Debug.Log("unlocked stages " + unlockedLevels);
        for (int i = 0; i < stagesArray.Length; i++)
        {
            // Each stagesArray entry is a lock overlay whose parent must carry a Button.
            if (i < unlockedLevels)
            {
                stagesArray[i].SetActive(false);
                stagesArray[i].transform.parent.GetComponent<Button>().interactable = true;
            }
            else
            {
                stagesArray[i].SetActive(true);
                stagesArray[i].transform.parent.GetComponent<Button>().interactable = false;
            }

        }
        yield return new WaitForSeconds(0.2f);
    }

    public void Play()
    {

        // Id 2 loads PlayScene; the loading panel shows at once while the coroutine waits out the
        // click.
        StartCoroutine(waitforSound(2));
        loadingPanel.SetActive(true);
    }

    IEnumerator waitforSound(int id)
    {
        if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        // The click plays only when Constants.isSoundOn() is true. Ids other than 1, 2 or 3 load
        // nothing.
        yield return new WaitForSeconds(0.08f);

        switch (id)
        {
            case 1:
                Application.LoadLevel("MissionSelection");
                Resources.UnloadUnusedAssets();
                break;
            case 2:

                Application.LoadLevel("PlayScene");
                Resources.UnloadUnusedAssets();
                break;
            case 3:
                Application.LoadLevel("MainMenu");
                Resources.UnloadUnusedAssets();
                break;
        }
    }

    public void BackClicked()
    {
        StartCoroutine(waitforSound(1));
    }
}
