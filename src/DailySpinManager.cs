/*
 * Keeps one persistent instance that measures the time since the last free spin and turns it into
 * isSpinAvailable. LastSpin is stored in PlayerPrefs as DateTime.ToBinary text. Each frame, Update
 * first recomputes difference in CheckforDayNew and then has CheckatStart read it, so the flag
 * follows the clock. A separate day counter and per-day claim flags are kept by UpdateNextDay and
 * consumeTodaysBonus.
 */
using System;
using UnityEngine;

public class DailySpinManager : MonoBehaviour
{
    public int currentDay = 1;
    public bool isClaimed;
    public bool isSpinAvailable;

    private DateTime currentDate;
    private DateTime oldDate;
    private TimeSpan difference;

    /// <summary>
    /// Static, so it lasts across scene loads: the first instance sets it and stays, and any later
    /// copy destroys its own object.
    /// </summary>
    private static bool isCreated = false;

    private void Awake()
    {
        if (!isCreated)
        {
            isCreated = true;
            DontDestroyOnLoad(this);
            // Fills difference here so that Start's CheckatStart reads a current value.
            CheckforDayNew();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        CheckatStart();
    }

    
    public void CheckatStart()
    {
        if (!PlayerPrefs.HasKey("LastSpin"))
        {
            
            PlayerPrefs.SetString("LastSpin", System.DateTime.Now.ToBinary().ToString());
            isSpinAvailable = true;
        }
        else if (difference.TotalHours >= 23)
        {
            isSpinAvailable = true;
        }
        else
        {
            isSpinAvailable = false;
        }

        // SpinAvailable is first written by DailySpinUIController.rewardOK; until then, the spin
        // counts as available regardless of elapsed time.
        if(!PlayerPrefs.HasKey("SpinAvailable"))
        {
            isSpinAvailable = true;
        }
    }

    private void Update()
    {
        CheckforDayNew();
        CheckatStart();
    }

    public int hours()
    {
        // These return the components of the span, not totals: a span of 25 h 3 m gives hours() 1
        // and Min() 3.
        return difference.Hours;
    }
    public int Min()
    {
        return difference.Minutes;
    }
    public int Sec()
    {
        return difference.Seconds;
    }


    public void CheckforDayNew()
    {

        if (!PlayerPrefs.HasKey("LastSpin"))
        {
            PlayerPrefs.SetString("LastSpin", System.DateTime.Now.ToBinary().ToString());
        }


        currentDate = System.DateTime.Now;

        long tempDate = Convert.ToInt64(PlayerPrefs.GetString("LastSpin"));
        DateTime oldDate = DateTime.FromBinary(tempDate);

        difference = currentDate.Subtract(oldDate);
    }

    private void checkForDay()
    {
    }

    void initialize()
    {
        currentDay = PlayerPrefs.GetInt("DailyLoginDay", 1);

        if (PlayerPrefs.GetInt("DailyLoginDay" + currentDay.ToString() + "isClaimed", 0) == 0)
        {
            isClaimed = false;
        }
        else
        {
            isClaimed = true;
        }
    }
    public void UpdateNextDay()
    {
        consumeTodaysBonus();

        currentDay = PlayerPrefs.GetInt("DailyLoginDay", 1);
        currentDay++;
        PlayerPrefs.SetInt("DailyLoginDay", currentDay);
        PlayerPrefs.SetString("DailyLoginTime", DateTime.Now.ToBinary().ToString());

    }


    public void consumeTodaysBonus()
    {
        PlayerPrefs.SetInt("DailyLoginDay" + currentDay.ToString() + "isClaimed", 1);
        isClaimed = true;

    }
}
