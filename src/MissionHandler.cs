/*
 * Switches on one mission and one of its levels at scene start and switches the rest off. The
 * selection comes from GameController, converted from 1-based numbers to indices, unless Test is
 * set or no GameController exists. LevelProperties later reads LevelNo.
 */
using UnityEngine;

[System.Serializable]
public class Mission {
    public string Name;
    public GameObject MissionGame;
    public GameObject ActiveObjects;
    public GameObject DeactiveObjects;
    public Level[] Levels;
}

[System.Serializable]
public class Level
{
    public string Name;
    public GameObject LevelGame;
    public GameObject ActiveObjects;
    public GameObject DeactiveObjects;
   
}

public class MissionHandler : MonoBehaviour {

    public bool Test;

    [Header("\tGame Progression")]
    public int MissionNo;
    public int LevelNo;
    public Mission[] Missions;
    public bool Tutorial;
    public GameObject TutorialLevel;

    
    // Use this for initialization
    void Awake () {
        // For example, SelectedMission 2 and SelectedLevel 1 give MissionNo 1 and LevelNo 0.
        if (GameController.Instance && !Test)
        {
            MissionNo = GameController.Instance.SelectedMission-1;
            LevelNo = GameController.Instance.SelectedLevel - 1;
        }
    
        ActivateMission(MissionNo, LevelNo);
    }
    /// <summary>
    /// setTutorial runs before SetActive, so if TutorialLevel starts inactive, its Awake already
    /// sees the flag.
    /// </summary>
    void ActiveTutorial()
    {
        ActivateMission(10, 0);
        UIManager manager = FindObjectOfType<UIManager>();
        manager.openTutorialStep(0);
        TutorialLevel.GetComponent<LevelProperties>().setTutorial(true);
        TutorialLevel.SetActive(true);
    }
    /// <summary>
    /// Fully disables the other missions and the chosen mission's other levels. The chosen
    /// mission's own ActiveObjects and DeactiveObjects are left as they are. An index with no match
    /// switches every mission off.
    /// </summary>
    void ActivateMission(int msn, int lvl)
    {
        print("Mission NO : "+MissionNo+" Level NO: "+LevelNo);
        for (int i = 0; i < Missions.Length; i++)
        {
            if (i == msn)
            {
                for(int j=0; j<Missions[i].Levels.Length; j++)
                {
                    if (j == lvl)
                    {
                        
                        Missions[i].MissionGame.SetActive(true);
                        Missions[i].Levels[j].LevelGame.SetActive(true);
                        Missions[i].Levels[j].ActiveObjects.SetActive(true);
                        Missions[i].Levels[j].DeactiveObjects.SetActive(false);
                    }
                    else
                    {
                        Missions[i].Levels[j].LevelGame.SetActive(false);
                        Missions[i].Levels[j].ActiveObjects.SetActive(false);
                        Missions[i].Levels[j].DeactiveObjects.SetActive(false);
                    }
                }
                
                
            }
            else
            {
                Missions[i].MissionGame.SetActive(false);
                Missions[i].ActiveObjects.SetActive(false);
                Missions[i].DeactiveObjects.SetActive(false);
            }

        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
