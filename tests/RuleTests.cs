// Rules the jobs rest on: progression (GameManager) and the game's pause-aware clock.
using StandIn;
using UnityEngine;
using Xunit;

public class RuleTests : TestBase
{
    /// <summary>
    /// Goes through GameManager's public static setters, unlike TestBase.Select, which writes the
    /// backing fields by reflection.
    /// </summary>
    private static void SelectInScene(int planet, int zone, int hardness)
    {
        GameManager.selectedPlanet = planet;
        GameManager.selectedZone = zone;
        GameManager.selectedHardness = hardness;
    }

    /// <summary>
    /// A saved value of 2 is written first, then each unlocked key must read 0 and each locked key
    /// must be absent. For example, zone 9 of world 2 at hardness 1 opens hardnesses 0 to 2 of
    /// world 3's zone 0 but not hardness 3, and a prior save of stars_3_0_1 leaves that world's
    /// keys untouched.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 0, "", "stars_1_4_0", "stars_1_4_1")]
    [InlineData(2, 9, 1, "", "stars_3_0_1 stars_3_0_2 stars_3_0_0", "stars_3_0_3")]
    [InlineData(2, 9, 1, "stars_3_0_0", "stars_3_0_1 stars_3_0_2", "stars_2_9_1")]
    [InlineData(2, 9, 1, "stars_3_0_1", "", "stars_3_0_2 stars_3_0_0")]
    public void UnlockNextZoneOpensTheNextZoneAndANewWorldsLowerHardnesses(int planet, int zone, int hardness, string saved, string unlocked, string locked)
    {
        Home();
        // An empty string means nothing was saved beforehand.
        if (saved != "") { PlayerPrefs.SetInt(saved, 2); }
        SelectInScene(planet, zone, hardness);
        GameManager.Instance.unlockNextZone();
        foreach (string key in unlocked.Split(' '))
        {
            // Splitting "" gives one empty key, which is skipped here. A default of -1 tells a
            // missing key apart from an unlocked 0.
            if (key != "") { Assert.Equal(0, PlayerPrefs.GetInt(key, -1)); }
        }
        foreach (string key in locked.Split(' '))
        {
            Assert.Equal(-1, PlayerPrefs.GetInt(key, -1));
        }
        // The earlier save must keep its 2 and not be reset to 0.
        if (saved != "") { Assert.Equal(2, PlayerPrefs.GetInt(saved)); }
    }

    /// <summary>
    /// Zone 9 is the last of a world, so the next zone is zone 0 of the next world, and
    /// currentLevel follows the world.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 1, 4)]
    [InlineData(2, 9, 3, 0)]
    public void NextZoneWrapsIntoTheNextWorld(int planet, int zone, int nextPlanet, int nextZone)
    {
        Home();
        SelectInScene(planet, zone, 0);
        GameManager.Instance.nextZone();
        Assert.Equal(nextPlanet, GameManager.selectedPlanet);
        Assert.Equal(nextZone, GameManager.selectedZone);
        Assert.Equal(nextPlanet, GameManager.Instance.currentLevel);
    }

    [Theory]
    [InlineData(8, false, 1.25f, 1.2f, 0.6f)]
    [InlineData(9, true, 2f, 1.6f, 1f)]
    public void BossLevelsUseTheExtremeColumnAndSetTheirArenaBlock(int zone, bool boss, float fireRate, float bulletSpeed, float quantity)
    {
        Home();
        SelectInScene(1, zone, 1);
        Assert.Equal(boss, GameManager.Instance.isBossLevel());
        // Only the boss zone sets an arena block; other zones leave -1.
        Assert.Equal(boss ? 4 : -1, GameManager.bossBlocTarget);
        Assert.Equal(fireRate, GameManager.Instance.getEnemyFireRate());
        Assert.Equal(bulletSpeed, GameManager.Instance.getEnemyBulletSpeed());
        Assert.Equal(quantity, GameManager.Instance.getEnemyBulletQuantity());
        // Hardness 1 gives 150 health for a base of 100 on both boss and plain zones.
        Assert.Equal(150, GameManager.Instance.getEnemyHealth(100));
    }

    [Fact]
    public void TimerLeavesOutPausedTimeAndRestartsOnReset()
    {
        Home();
        // Resetting first keeps the three seconds that Home ran out of the count.
        Utils2.Timer.reset();
        Assert.Equal(0f, Utils2.Timer.getTime(), 3);
        Wait(1f);
        float before = Utils2.Timer.getTime();
        Utils2.Timer.pause();
        Wait(2f);
        // A second pause while already paused must not move the frozen time.
        Utils2.Timer.pause();
        Wait(1f);
        Assert.Equal(before, Utils2.Timer.getTime(), 3);
        Utils2.Timer.unpause();
        Utils2.Timer.unpause();
        Wait(1f);
        // After both unpauses, only the last second is counted. The last argument is the number of
        // decimal places compared.
        Assert.Equal(before + 1f, Utils2.Timer.getTime(), 1);
        Utils2.Timer.reset();
        Assert.Equal(0f, Utils2.Timer.getTime(), 3);
    }
}
