using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records each achievement once. The store that would show them is a sign-in service that is not
/// part of this build, so a new achievement is only logged.
/// </summary>
public static class AchievementsController
{
    public enum Achievements
    {
        FirstStep,
        Mittelspiel,
        Endspiel,
        LastStep,
        HalfLevels,
        AllLevels,
        IHaveTried
    }

    private static HashSet<Achievements> completed = new HashSet<Achievements>();

    public static void Complete(Achievements achievement)
    {
        if (completed.Add(achievement))
        {
            Debug.Log("Achievement: " + achievement);
        }
    }
}
