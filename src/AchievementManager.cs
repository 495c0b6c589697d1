using UnityEngine;

/// <summary>
/// Reports achievements to the game services, each id once (reported ids are kept in PlayerPrefs).
/// </summary>
public static class AchievementManager
{
    private static readonly int[] MULTIPLIERS = { 5, 10, 20 };

    public static void submitAchievement(string id)
    {
        string key = "reported_" + id;
        if (PlayerPrefs.GetInt(key, 0) == 1)
        {
            return;
        }
        PlayerPrefs.SetInt(key, 1);
        AndroidPlugin.GameServices.unlockAchievement(id);
    }

    public static void checkMultiplyAchievements(float multiplier)
    {
        for (int i = 0; i < MULTIPLIERS.Length; i++)
        {
            if (multiplier >= MULTIPLIERS[i])
            {
                submitAchievement("achievement_multiplier_" + MULTIPLIERS[i]);
            }
        }
    }
}
