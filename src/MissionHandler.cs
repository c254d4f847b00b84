/*
 * Activates the selected mission and level at scene start. Awake takes the one-based selection
 * from GameController, unless Test is set, and passes it to ActivatMission, which switches each
 * mission's and each level's objects on or off.
 */
using UnityEngine;

public class MissionHandler : MonoBehaviour {

    public bool Test;
    [Header("\tGame Progression")]
    public int MissionNo;
    /// <summary>
    /// Zero-based; LevelProperties.Start reads it to choose the tutorial step.
    /// </summary>
    public int LevelNo;

    public Mission[] Missions;
    public bool Tutorial;
    public GameObject TutorialLevel;
    
    void Awake()
    {
        if (GameController.Instance && Test == false)
        {
            // Example: SelectedMission 2 and SelectedLevel 3 give MissionNo 1 and LevelNo 2.
            MissionNo = GameController.Instance.SelectedMission - 1;
            LevelNo = GameController.Instance.SelectedLevel - 1;
        }         
        ActivatMission(MissionNo , LevelNo);
    }

    void ActiveTutorial()
    {
        ActivatMission(10, 0);
        UIManager manager = FindObjectOfType<UIManager>();
        manager.openTutorialStep(0);
        // The flag is set before activation so that, if the object starts inactive,
        // LevelProperties.Awake already sees it when SetActive runs it.
        TutorialLevel.GetComponent<LevelProperties>().setTutorial(true);
        TutorialLevel.SetActive(true);
    }

    /// <summary>
    /// The chosen mission's MissionGame is enabled only when lvl matches one of its levels, and
    /// that mission's own ActiveObjects and DeactiveObjects are left as they are. A msn outside the
    /// array deactivates every mission.
    /// </summary>
    void ActivatMission(int msn , int lvl)
    {
        print("Mission NO : " + msn + " Level NO: " + lvl);
        for (int i = 0; i < Missions.Length; i++)
        {
            
            if (i == msn)
            {
                
                
                for (int j = 0; j < Missions[i].Levels.Length; j++)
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

    void Update()
    {
    }
}
