/*
 * Keeps saved progress in PlayerPrefs under keys built from a name, planet, zone and hardness, and
 * keeps a per-planet summary array rebuilt only by refreshPlanetsData. The static constructor
 * builds that summary on first use. After stars are written, refreshPlanetsData must run again
 * before the summary lookups show the change. The ask-for-rate counters are saved on every call.
 */
using UnityEngine;

/// <summary>
/// Saved progress on PlayerPrefs: stars (-1 = locked) and best score per planet, zone and hardness,
/// plus a few flags and counters. getHigherZone, isPlanetUnlocked and getPercentCompletion read the
/// data of the last refreshPlanetsData.
/// </summary>
public static class PrefManager
{
    private const int ASK4RATE_LAUNCH_EVERY = 3;
    private const int ASK4RATE_GOODJOB_EVERY = 5;

    /// <summary>
    /// Slot planet - 1 holds the summary of one-based planet; every slot is filled for planets 1 to
    /// MAX_WORLD.
    /// </summary>
    private static WorldData[] _planets = new WorldData[GameManager.MAX_WORLD];

    static PrefManager()
    {
        refreshPlanetsData();
    }

    public static bool isFirstSignIn
    {
        get { return PlayerPrefs.GetInt("first_sign_in", 1) == 1; }
        set { PlayerPrefs.SetInt("first_sign_in", value ? 1 : 0); }
    }

    public static bool isFirstGame
    {
        get { return PlayerPrefs.GetInt("first_game", 1) == 1; }
        set { PlayerPrefs.SetInt("first_game", value ? 1 : 0); }
    }

    public static void addBossDestroyed()
    {
        PlayerPrefs.SetInt("bosses_destroyed", PlayerPrefs.GetInt("bosses_destroyed", 0) + 1);
    }

    private static string zoneKey(string name, int planet, int zone, int hardness)
    {
        // For example, zoneKey("stars", 2, 3, 1) gives "stars_2_3_1".
        return name + "_" + planet + "_" + zone + "_" + hardness;
    }

    public static int getZoneStars(int planet, int zone, int hardness)
    {
        // A new player starts with planet 1, zone 0 unlocked at every hardness.
        int locked = (planet == 1 && zone == 0) ? 0 : -1;
        return PlayerPrefs.GetInt(zoneKey("stars", planet, zone, hardness), locked);
    }

    public static void setZoneStars(int stars, int planet, int zone, int hardness)
    {
        PlayerPrefs.SetInt(zoneKey("stars", planet, zone, hardness), stars);
    }

    public static int getZoneScore(int planet, int zone, int hardness)
    {
        return PlayerPrefs.GetInt(zoneKey("score", planet, zone, hardness), 0);
    }

    public static void setZoneScore(int score, int planet, int zone, int hardness)
    {
        PlayerPrefs.SetInt(zoneKey("score", planet, zone, hardness), score);
    }

    private static bool countAsk4Rate(string key, int every)
    {
        // The counter is incremented and saved on each call, and true comes back on each multiple
        // of every; with every = 3, calls 3, 6 and 9 return true.
        int count = PlayerPrefs.GetInt(key, 0) + 1;
        PlayerPrefs.SetInt(key, count);
        return count % every == 0;
    }

    public static bool showAsk4RateAtGoodJob()
    {
        return countAsk4Rate("ask4rate_goodjob", ASK4RATE_GOODJOB_EVERY);
    }

    public static bool showAsk4RateAtLaunch()
    {
        return countAsk4Rate("ask4rate_launch", ASK4RATE_LAUNCH_EVERY);
    }

    public static void refreshPlanetsData()
    {
        int hardnesses = GameManager.HARDNESS.Length;
        for (int planet = 1; planet <= GameManager.MAX_WORLD; planet++)
        {
            WorldData data = new WorldData();
            data.higherZone = new int[hardnesses];
            data.stars = new int[hardnesses];
            for (int hardness = 0; hardness < hardnesses; hardness++)
            {
                // It stays -1 when no zone of this hardness is unlocked; otherwise the upward scan
                // leaves the highest unlocked zone index, even if lower zones are locked.
                data.higherZone[hardness] = -1;
                for (int zone = 0; zone < GameManager.MAX_ZONE; zone++)
                {
                    int stars = getZoneStars(planet, zone, hardness);
                    if (stars >= 0)
                    {
                        data.higherZone[hardness] = zone;
                        // Locked zones (-1) are skipped so they don't lower the star counts.
                        data.stars[hardness] += stars;
                    }
                }
                // A planet counts as unlocked when zone 0 is unlocked at any of its hardnesses.
                if (getZoneStars(planet, 0, hardness) >= 0)
                {
                    data.unlocked = true;
                }
                data.totalStars += data.stars[hardness];
            }
            _planets[planet - 1] = data;
        }
    }

    public static int getHigherZone(int planet, int hardness)
    {
        return _planets[planet - 1].higherZone[hardness];
    }

    public static bool isPlanetUnlocked(int planet)
    {
        // Planet numbers outside 1 to MAX_WORLD return false instead of indexing outside the
        // array.
        return planet >= 1 && planet <= GameManager.MAX_WORLD && _planets[planet - 1].unlocked;
    }

    public static float getPercentCompletion(int planetIndex)
    {
        int maxStars = GameManager.MAX_ZONE * GameManager.ZONE_STARS * GameManager.HARDNESS.Length;
        // planetIndex is zero-based here, unlike the other lookups; multiplying by 100f first
        // makes the division a float one.
        return _planets[planetIndex].totalStars * 100f / maxStars;
    }
}
