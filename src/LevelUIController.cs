/*
 * Level-select screen. On start it walks stagesArray: each stage index below unlockedLevels hides
 * its object and makes its parent Button clickable, and later stages show the object and disable
 * the button. Play hides the banner through a tagged object, shows the loading panel and, after a
 * short click delay, loads PlayScene. Back and the Escape key return to MissionSelection.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelUIController : MonoBehaviour
{

    public GameObject[] stagesArray;
    /// <summary>
    /// Fixed at 1 here, so only the first stage button starts enabled.
    /// </summary>
    int unlockedLevels = 1;
    public GameObject loadingPanel;
    public GameObject StoreUI;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(InstantiateStages());

        print("uk : Level Selection");
    }

    // Update is called once per frame
    void Update()
    {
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
            
            if (i < unlockedLevels)
            {
                stagesArray[i].SetActive(false);
                // Each stage object needs a parent carrying a Button; otherwise GetComponent
                // returns null and this line throws.
                stagesArray[i].transform.parent.GetComponent<Button>().interactable=true;
            }
            else
            {
                stagesArray[i].SetActive(true);
                stagesArray[i].transform.parent.GetComponent<Button>().interactable=false;
            }
        }
        yield return new WaitForSeconds(.2f);
    }

    public void Play()
    {
        // HideBanner is called by name through SendMessage, and only when an object tagged Admob
        // is found.
        GameObject AdmobControllerObj = GameObject.FindGameObjectWithTag("Admob");
        if (AdmobControllerObj != null)
        {
            AdmobControllerObj.SendMessage("HideBanner");
        }
        StartCoroutine(waitforSound(2));
        loadingPanel.SetActive(true);
    }

    /// <summary>
    /// Plays the click, waits 0.08 s, then loads a scene by id: 1 MissionSelection, 2 PlayScene, 3
    /// MainMenu. Any other id loads nothing.
    /// </summary>
    IEnumerator waitforSound(int id)
    {
        if (Constants.isSoundOn() && Singleton<GameController>.Instance.soundController != null)
        {
            Singleton<GameController>.Instance.soundController.ButtonClick();
        }
        yield return new WaitForSeconds(.08f);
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
