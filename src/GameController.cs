/*
 * Keeps the selected mission, level and vehicle in a Singleton that other scenes reach, together
 * with flags for the end of a level, and keeps level unlock progress for each mission in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GameController : Singleton<GameController>
{
    [HideInInspector]
    public int SelectedMission = 1;
    [HideInInspector]
    public int SelectedLevel = 1;
    [HideInInspector]
    public int SelectedVehicle;

    public SoundController soundController;

    public bool isGameCompleted;
    public int cameFromLevelCompleted;

    public void MissionUnLock()
    {
        // Writes 0 to the key of mission 1 or 2; any other mission number writes nothing.
        if (Singleton<GameController>.Instance.SelectedMission == 1)
        {
            PlayerPrefs.SetInt("Mission_1", 0);
        }

        else if (Singleton<GameController>.Instance.SelectedMission == 2)
        {
            PlayerPrefs.SetInt("Mission_2", 0);
        }
    }

    public int GetUnlockLevels()
    {
        // The key is the mission number plus an underscore, e.g. "2_" for mission 2; an unset key
        // means one level unlocked.
        int lvlID = PlayerPrefs.GetInt(SelectedMission + "_", 1);
        print("levels unlock :" + lvlID);
        return lvlID;
    }

    public void SetUnlockLevels()
    {
        Debug.Log("Inside SetUnlockLevels...");
        // Only winning the highest unlocked level raises the count, capped at 10: unlocked 3 and
        // level 3 won stores 4, while winning level 2 stores nothing.
        if (SelectedLevel == GetUnlockLevels())
        {
            Debug.Log("Inside Level Unlock call");
            int currentLevels = GetUnlockLevels();
            Debug.Log("Unlock value : " + currentLevels);
            if (currentLevels != 10)
            {
                currentLevels++;
                Debug.Log("Updated unlock value : " + currentLevels);
                PlayerPrefs.SetInt(SelectedMission + "_", currentLevels);
                print("Total Levels Unlock = " + GetUnlockLevels());
            }
        }
    }
}
