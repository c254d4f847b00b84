/*
 * Drives the spin wheel screen. It shows the stored spin count and a countdown from
 * DailySpinManager, and starts a spin through DailyBonusController, either free on Play or for 100
 * cash on buySpin. A spin runs as Play or checkAndSpin, then spinComplete with the chosen slot ID,
 * then rewardOK. That last step restamps LastSpin for free spins and forces the manager's flag
 * off. Spin counts and cash live in StoreManager and Constants; this class only reads and adjusts
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailySpinUIController : MonoBehaviour {
    public DailyBonusController refBonus;
    public Button playBtn;
    public Button buyspinBtn;
    public GameObject rewardPanel;
    public GameObject ClaimPanel;
    public GameObject FreeSpinPanel;
    DailySpinManager manager;
    StoreManager storeManager;
    public Text rewardText;
    public Text rewardText2;
    private int spinsAvailable;
    public Text RemaingingSpins;
    public GameObject BuyPanel;
    public GameObject TimerPanel;
    public Text HR;
    public Text Min;
    public Text Sec;
    public GameObject backSpin;
    public GameObject popUp;
    public GameObject popUpParent;
    public bool isFreeSpin;
    private void Awake()
    {
        // Both lookups run in Awake so that Start and Update can use them; with no such object in
        // the scene, FindObjectOfType leaves the field null.
        manager = FindObjectOfType<DailySpinManager>();
        storeManager = FindObjectOfType<StoreManager>();
    }
    void Start()
    {
       

        if (!PlayerPrefs.HasKey("TotalSpins"))
        {
            // A first run seeds one stored spin.
            PlayerPrefs.SetInt("TotalSpins", 1);
            RemaingingSpins.text = "Remaining Spins  " +  storeManager.GetTotalSpins();
        }

        if(PlayerPrefs.GetInt("TotalSpins") < 1)
        {
            playBtn.interactable = false;
            RemaingingSpins.text = "Remaining Spins  " +0;
        }
        else
        {
            RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        }

        Debug.LogError("Play total spins " + storeManager.GetTotalSpins());
    
    }

    private void Update()
    {
        Debug.Log("Play total spins " + storeManager.GetTotalSpins());
        // The label is rewritten every frame, so any change to the stored count shows without
        // another refresh.
        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();

        if(!PlayerPrefs.HasKey("TotalSpins"))
        {
            PlayerPrefs.SetInt("TotalSpins", 1);
            RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
        }

        

        // While the free spin is locked, the countdown and the buy panel show; once it is
        // available, both switch to zeros and the free-spin panel.
        if (manager.isSpinAvailable == false)
        {
            // The countdown is what is left of 23 hours. 5 h 10 m 20 s elapsed shows 17 :49 :40.
            int left = 23 * 3600 - (manager.hours() * 3600 + manager.Min() * 60 + manager.Sec());
            HR.text = ((left / 3600).ToString());
            // Minutes and seconds are not zero-padded, so 5 minutes shows as ":5".
            Min.text = ":" + (left / 60 % 60).ToString();
            Sec.text = ":" + (left % 60).ToString();
            FreeSpinPanel.SetActive(false);
            BuyPanel.SetActive(true);
        }
        else
        {
            HR.text = "00";
            Min.text = ":00";
            Sec.text = ":00";
            FreeSpinPanel.SetActive(true);
            BuyPanel.SetActive(false);
        }

        Debug.Log("isSpinAvailable =" + manager.isSpinAvailable);

    }

    public void ButtonPressed(string action)
    {
        switch (action)
        {
            case "Exit":
                IntegrationManager.Instance.ShowAdmobInterstetials();
                break;
            case "Play":
                Debug.Log("ButtonPressed " + storeManager.GetTotalSpins());
                // Play disables both spin buttons and the back button until spinComplete
                // re-enables them; isFreeSpin tells rewardOK to restamp LastSpin.
                playBtn.interactable = false;
                buyspinBtn.interactable = false;
                refBonus.ChoiceRandom(true);
                isFreeSpin = true;
                backSpin.GetComponent<Button>().interactable = false;
                break;
            case "buySpin":
                    // A bought spin leaves LastSpin untouched in rewardOK, so the free-spin timer
                    // keeps running.
                    isFreeSpin = false;
                    checkAndSpin();
                backSpin.GetComponent<Button>().interactable = false;
                break;
            default:
                break;
        }
    }
    public void PurchaseSpingByPlay()
    {
        // Only shows a popup carrying the action name playSpin; no spin starts here.
        GameObject popInfo = Instantiate(popUp) as GameObject;
        popInfo.GetComponent<GenericPopUp>().setPopUp("No spin available", "Do you want to Spin for 100 Cash?", "YES", "playSpin");
        popInfo.gameObject.transform.SetParent(popUpParent.transform, false);
    }

    public void checkAndSpin()

    {
        // With less than 100 cash, nothing is deducted, no spin starts, and a popup offers a video
        // instead.
        if(Constants.GetTotalCash()>=100)
        {
           
            refBonus.ChoiceRandom(false);
            buyspinBtn.interactable = false;
            playBtn.interactable = false;
            Constants.SetTotalCash(-100);
            FindObjectOfType<TopBarUI>().TotalCashUI();
        }
        else
        {
            GameObject popInfo = Instantiate(popUp) as GameObject;
            popInfo.GetComponent<GenericPopUp>().setPopUp("Warning", "Sorry ! \n You are out of Cash now.\nWatch Video to earn Free Spin.", "Watch Video", "FreeSpinVideo");
            popInfo.gameObject.transform.SetParent(popUpParent.transform, false);
        }
    }

    /// <summary>
    /// With val false, the spin bookkeeping is skipped. A counted spin uses a stored spin while
    /// one is left, else it goes to UpdateNextDay.
    /// </summary>
    public void spinComplete(int choice, bool val = true)
    {
        if (val)
        {
            spinsAvailable = storeManager.GetTotalSpins();
            if (spinsAvailable <= 0)
            {
                manager.UpdateNextDay();
            }
            else
            {
                storeManager.consumeSpin();
                spinsAvailable = storeManager.GetTotalSpins();
            }
        }
       // Play comes back if the free spin is still available or, below, if stored spins remain;
       // buy is always re-enabled.
       if(manager.isSpinAvailable)
        {
            playBtn.interactable = true;
        }

        buyspinBtn.interactable = true;
       
        // The reward is applied before the spin-count check, so a won free spin can re-enable
        // Play.
        showRewardPopUp(choice);
        if (storeManager.GetTotalSpins() > 0)
            playBtn.interactable = true;
        Debug.Log("Spin Complete");
        backSpin.GetComponent<Button>().interactable = true;
    }

    void showRewardPopUp(int id)
    {
        // IDs 2 and 6 both give one spin; an ID outside 1–8 grants nothing and shows the panel
        // with the previous text.
        switch (id)
        {
            // Cash rewards also refresh the top bar; missile and spin rewards do not.
            case 5:
                rewardText2.text = "you have got 300 Cash";
                storeManager.addCash(300);
                FindObjectOfType<TopBarUI>().TotalCashUI();
                break;
            case 8:
                rewardText2.text = "you have got 100 Cash";
                storeManager.addCash(100);
                FindObjectOfType<TopBarUI>().TotalCashUI();
                break;
            case 3:
                rewardText2.text = "you have got 200 Cash";
                storeManager.addCash(200);
                FindObjectOfType<TopBarUI>().TotalCashUI();
                break;
            case 4:
                rewardText2.text = "You have got 1 Missiles";
                storeManager.addMissile(1);
                break;
            case 1:
                rewardText2.text = "You have got 2 Missiles";
                storeManager.addMissile(2);
                break;
            case 2:
                rewardText2.text = "you have got 1 free Spin";
                storeManager.addSpins(1);
                break;
            case 7:
                rewardText2.text = "You have got 3 Missile";
                storeManager.addMissile(3);
                break;
            case 6:
                rewardText2.text = "You have got 1 free spin";
                storeManager.addSpins(1);
                break;
        }
        rewardPanel.SetActive(true);
        RemaingingSpins.text = "Remaining Spins  " + storeManager.GetTotalSpins();
    }

    public void rewardOK()
    {
        rewardPanel.SetActive(false);
        ClaimPanel.SetActive(true);
        if(isFreeSpin)
        {
            // Only a free spin restarts the 23-hour timer.
            PlayerPrefs.SetString("LastSpin", System.DateTime.Now.ToBinary().ToString());
        }
        // Writing this key ends the first-run always-available case in CheckatStart.
        PlayerPrefs.SetString("SpinAvailable", "true");
        manager.CheckatStart();
        // Set after CheckatStart, which may compute true from the difference taken before LastSpin
        // changed; the next Update recomputes it from the new stamp.
        manager.isSpinAvailable = false;
    }
    public void ClaimPanelOff()
    {
        ClaimPanel.SetActive(false);
    }

    public void BackSpin()
    {
        // Hiding this object also stops its Update until it is activated again.
        backSpin.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
