/*
 * Holds one wheel slot's ID, chance and angle; Percent scales 0–100 to 0–1, and items compare by
 * that chance.
 */
using System;
using UnityEngine;

[Serializable]
public class BonusItem : IComparable
{
    public int      ID;
    [Range(0, 100)]
    public float    ProbabilityPercent;
    public float    Angle;

    public float Percent 
    {
        get { return ProbabilityPercent / 100f; }
    }

    public int CompareTo(object obj)
    {
        return Percent.CompareTo(((BonusItem)obj).Percent);
    }
}
