/*
 * Low and medium quality always report false, so IsHighQuality always returns true.
 */
using UnityEngine;

public static class QualityHelper
{
    public static bool IsLowQuality()
    {
        return false;
    }

    public static bool IsMediumQuality()
    {
        return false;
    }

    public static bool IsHighQuality()
    {
        return !IsMediumQuality() && !IsLowQuality();
    }
}
