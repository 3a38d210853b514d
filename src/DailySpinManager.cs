/*
 * Keeps one persistent instance that measures, every frame, the time since the "LastSpin"
 * timestamp saved in PlayerPrefs, decides at startup whether a spin is available, and tracks a
 * daily-login day counter with per-day claimed flags. Timestamps are stored as DateTime.ToBinary
 * values written as strings and read back with FromBinary.
 */
using UnityEngine;
using System;

public class DailySpinManager : MonoBehaviour
{

    public bool isClaimed;
    public bool isSpinAvailable;
    public int currentDay = 1;
    DateTime currentDate;
    DateTime oldDate;
    TimeSpan difference;

    /// <summary>
    /// Static, so it holds across scene loads; Awake keeps only the first instance and destroys the
    /// whole object of any later copy.
    /// </summary>
    static private bool isCreated = false;

    void Awake()
    {
        if (!isCreated)
        {
            isCreated = true;
            DontDestroyOnLoad(this);
            CheckforDayNew();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        CheckatStart();
    }

    public void CheckatStart()
    {
        if (!PlayerPrefs.HasKey("LastSpin"))
        {
            PlayerPrefs.SetString("LastSpin", DateTime.Now.ToBinary().ToString());
            isSpinAvailable = true;
        }
        else
        {
            // Relies on difference having been computed by CheckforDayNew in Awake; 23 or more
            // hours since the last spin makes a spin available, e.g. 23.5 hours yes, 22.9 no.
            if (difference.TotalHours >= 23)
            {
                isSpinAvailable = true;
            }
            else
            {
                isSpinAvailable = false;
            }
        }

        if (!PlayerPrefs.HasKey("SpinAvailable"))
        {
            isSpinAvailable = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckforDayNew();
    }

    /// <summary>
    /// These return only the components of the elapsed span, not totals: after 1 day and 2 hours,
    /// hours() gives 2.
    /// </summary>
    public int hours()
    {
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
            PlayerPrefs.SetString("LastSpin", DateTime.Now.ToBinary().ToString());
        }

        currentDate = DateTime.Now;
        oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("LastSpin")));

        difference = currentDate.Subtract(oldDate);
    }

    void checkForDay()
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
