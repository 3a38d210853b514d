using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily spin wheel: draws a prize by the items' probabilities and pays it, or shows the time left
/// until DailySpinManager offers the next spin.
/// </summary>
public class DailySpinUIController : MonoBehaviour
{
    public BonusItem[] items;
    public DailySpinManager manager;
    public Transform wheel;
    /// <summary>
    /// Cash paid for each item, indexed by BonusItem.ID.
    /// </summary>
    public int[] prizeCash;
    public Text timeLeft_txt;

    public void checkAndSpin()
    {
        // The manager persists across scenes, so a reference to a destroyed copy is looked up again.
        if (!manager)
        {
            manager = FindObjectOfType<DailySpinManager>();
        }
        manager.CheckforDayNew();
        manager.CheckatStart();

        if (manager.isSpinAvailable)
        {
            BonusItem won = Draw();
            wheel.rotation = Quaternion.Euler(0, 0, won.Angle);
            int prize = won.ID >= 0 && won.ID < prizeCash.Length ? prizeCash[won.ID] : 0;
            Constants.SetTotalCash(prize);
            Debug.Log("Spin won item " + won.ID + " : " + prize + " cash");

            PlayerPrefs.SetString("LastSpin", DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetInt("SpinAvailable", 0);
            manager.CheckforDayNew();
            manager.CheckatStart();
        }
        else
        {
            // The manager gives the time since the last spin; the next spin comes 23 hours after it.
            TimeSpan elapsed = new TimeSpan(manager.hours(), manager.Min(), manager.Sec());
            TimeSpan left = TimeSpan.FromHours(23) - elapsed;
            timeLeft_txt.text = "Next spin in " + string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
        }
    }

    /// <summary>
    /// Items sorted by probability, lowest first; the draw falls into the first item whose cumulative
    /// Percent reaches it, or the last item if the percents sum below the draw.
    /// </summary>
    BonusItem Draw()
    {
        BonusItem[] sorted = (BonusItem[])items.Clone();
        Array.Sort(sorted);
        float draw = UnityEngine.Random.Range(0f, 1f);
        float cumulative = 0f;
        foreach (BonusItem item in sorted)
        {
            cumulative += item.Percent;
            if (draw <= cumulative)
            {
                return item;
            }
        }
        return sorted[sorted.Length - 1];
    }
}
