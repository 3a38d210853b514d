/*
 * Static helpers over PlayerPrefs for the sound and music switches and for the running missile and
 * cash counters, where each setter takes a change and not a new total.
 */
using UnityEngine;

public static class Constants
{
    //Sound Controlles   
    public static bool isSoundOn()
    {
        // A stored 0 means on, and so does an unset key, since 0 is the default; setSound(1) turns
        // sound off.
        if (PlayerPrefs.GetInt("sound", 0) == 0)
        {
            return true;
        }
        return false;
    }

    //Music Controller
    public static bool isMusicOn()
    {
        if (PlayerPrefs.GetInt("music", 0) == 0)
        {
            return true;
        }
        return false;
    }

    // Music and Sound Set in PlayerPrefs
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
        // An unset key gives 3 missiles.
        return PlayerPrefs.GetInt("TotalMissile", 3);
    }

    public static void SetTotalMissile(int val)
    {
        // Adds the delta and floors at 0: with 3 stored, SetTotalMissile(-1) stores 2 and
        // SetTotalMissile(-5) stores 0.
        int tM = GetTotalMissile() + val;
        if (tM <= 0)
        {
            tM = 0;
        }
        PlayerPrefs.SetInt("TotalMissile", tM);
    }

    public static int GetTotalCash()
    {
        return PlayerPrefs.GetInt("TotalCash", 0);
    }

    public static void SetTotalCash(int val)
    {
        // Same delta rule as missiles, e.g. 10 stored plus -25 stores 0.
        int Tc = GetTotalCash() + val;
        if (Tc <= 0)
        {
            Tc = 0;
        }
        PlayerPrefs.SetInt("TotalCash", Tc);
    }

    public static int GetTotalScore()
    {
        return PlayerPrefs.GetInt("TotalCash", 0);
    }

    public static void SetTotalScore(int val)
    {
        int Tc = GetTotalScore() + val;
        if (Tc <= 0)
        {
            Tc = 0;
        }
        PlayerPrefs.SetInt("TotalCash", Tc);
    }
}
