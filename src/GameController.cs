/*
 * Shared game state reached through Singleton<GameController>: the chosen vehicle, mission and
 * level, the sound controller, and flags that the UI scripts read and reset. Unlock progress is
 * stored per mission in PlayerPrefs under a key made of the mission number followed by an
 * underscore. When that key is absent, one level counts as unlocked.
 */
using UnityEngine;

public class GameController : Singleton<GameController>
{
    public int SelectedVehicle = 0;
    public int SelectedMission = 1;
    public int SelectedLevel = 1;
    public SoundController soundController;
	
	public bool isGameCompleted;
	public int cameFromLevelCompleted;

    public void MissionUnLock()
    {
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
        int totalLevels = PlayerPrefs.GetInt(SelectedMission + "_", 1);
        print("levels unlock :" + totalLevels);
        return totalLevels;
    }
    public void SetUnlockLevels()
    {
        Debug.Log("Inside SetUnlockLevels...");

        // Progress moves on only when the level just played is the highest unlocked one, and it
        // stops at 10. Example: mission 2 with a stored 4 and SelectedLevel 4 stores 5.
        if (SelectedLevel == GetUnlockLevels())
        {
            Debug.Log("Inside Level Unlock call");
            int totalLevels = GetUnlockLevels();
            Debug.Log("Unlock value : " + totalLevels);
            if (totalLevels != 10)
            {
                totalLevels = totalLevels + 1;
                Debug.Log("Updated unlock value : " + totalLevels);
                PlayerPrefs.SetInt(SelectedMission + "_", totalLevels);
                print("Total Levels Unlock = " + GetUnlockLevels());
            }
        }
    }
}
