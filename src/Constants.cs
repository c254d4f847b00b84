/*
 * Static PlayerPrefs wrappers for the audio toggles and the persistent counters. Sound and music
 * read as on when their stored value is 0, which is also the default when the key is absent. The
 * Set methods for missiles, cash and score add a signed delta to the stored total instead of
 * overwriting it, and clamp the result at 0.
 */
using UnityEngine;


public static class Constants 
{
    public static bool isSoundOn()
    {
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            return true;
        }
        else
            return false;
    }

    public static bool isMusicOn()
    {
        if (PlayerPrefs.GetInt("music", 0) == 0)
        {
            return true;
        }
        else
            return false;
    }

    public static void setMusic(int val)
    {
        PlayerPrefs.SetInt("music", val);
    }

    public static void setSound(int val)
    {
        PlayerPrefs.SetInt("sound", val);
    }

    public static int GetTotalMissile()
    {
        return PlayerPrefs.GetInt("TotalMissile", 3);
    }

    public static void SetTotalMissile(int val)
    {
        // Example: with no key the total starts at 3, and SetTotalMissile(-1) stores 2.
        // SetTotalMissile(-5) from 2 stores 0.
        int TM = GetTotalMissile() + val;
        if (TM <= 0)
            TM = 0;
        PlayerPrefs.SetInt("TotalMissile", TM);
    }

    public static int GetTotalCash()
    {
        return PlayerPrefs.GetInt("TotalCash", 0);
    }

    public static void SetTotalCash(int val)
    {
        int Total = GetTotalCash() + val;
        if (Total <= 0)
            Total = 0;
        PlayerPrefs.SetInt("TotalCash", Total);
    }

    public static int GetTotalScore()
    {
        return PlayerPrefs.GetInt("TotalScore", 0);
    }

    public static void SetTotalScore(int val)
    {
        int Total = GetTotalScore() + val;
        if (Total <= 0)
            Total = 0;
        PlayerPrefs.SetInt("TotalScore", Total);
    }
}
