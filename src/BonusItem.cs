/*
 * A serializable weighted entry whose inspector percentage (0 to 100) is read as a fraction, e.g.
 * 25 gives 0.25; instances sort by that fraction.
 */
using UnityEngine;
using System;

[Serializable]
public class BonusItem : IComparable
{
    public int ID;

    [Range(0, 100)]
    public float ProbabilityPercent;

    public float Angle;

    public float Percent
    {
        get
        {
            return ProbabilityPercent / 100;
        }
    }

    public int CompareTo(object obj)//implement IComparable
    {
        BonusItem other = (BonusItem)obj; //implement IComparable
        return Percent.CompareTo(other.Percent);
    }
}
