/*
 * Checks the rules of the static Properties class against values stored in PlayerPrefs: level pass
 * scores, crediting score gains as points and coins, unlocking levels, buying items, the shop's
 * offer and first-run setup. Each test starts with Play.NewGame() or Engine.Reset() before it sets
 * or reads any state.
 */
using UnityEngine;
using Xunit;

/// <summary>Properties' rules for scores, unlocks, coins and the shop, on a new install's menu scene.</summary>
public class PropertiesTests
{
    /// <summary>
    /// Puts the game on a level and sets that level's stored best by hand, because addPoints
    /// measures gains against current_level_last_play_points.
    /// </summary>
    private static void OnLevel(int level, int bestSoFar)
    {
        Play.NewGame();
        Properties.set_current_level(level);
        Properties.current_level_points_key = "points_level_" + level;
        Properties.current_level_last_play_points = bestSoFar;
    }

    [Fact]
    public void AScoreEqualToThePassingScoreWinsAndOneLessLoses()
    {
        OnLevel(1, 0);
        // On level 1 the pass mark is 450. A score of 449 loses, and the highest unlocked level
        // stays 1.
        Properties.current_level_points = 449;
        Properties.end_level();
        Assert.False(Properties.won);
        Assert.Equal(1, Properties.getMaxUnlockedLevel());
        Properties.current_level_points = 450;
        Properties.end_level();
        Assert.True(Properties.won);
        Assert.True(Properties.has_it_ended);
    }

    [Fact]
    public void OnlyTheImprovementOverTheLevelsBestIsCreditedWithCoinsAtATenth()
    {
        OnLevel(3, 800);
        // Only the gain over the best is credited: 1055 − 800 = 255 points, and 255 / 10 = 25
        // coins, with the remainder dropped. The level's own record becomes the full 1055.
        Properties.addPoints(1055);
        Assert.Equal(255, Properties.remainingPoints);
        Assert.Equal(25, Properties.remainingCoins);
        Assert.Equal(255, Properties.getTotalPoints());
        Assert.Equal(25, Properties.getTotalCoins());
        Assert.Equal(1055, Properties.getLevelGainedPoints(3));

        Properties.current_level_last_play_points = 1055;
        // A score of 700 is below the best of 1055, so nothing is credited and the record stays
        // the same.
        Properties.addPoints(700);
        Assert.Equal(0, Properties.remainingPoints);
        Assert.Equal(255, Properties.getTotalPoints());
        Assert.Equal(1055, Properties.getLevelGainedPoints(3));
    }

    [Fact]
    public void OnlyWinningTheHighestUnlockedLevelUnlocksTheNext()
    {
        OnLevel(1, 0);
        Properties.unlock_next_level();
        Assert.Equal(2, Properties.getMaxUnlockedLevel());
        // Level 1 is no longer the highest unlocked level, so a second win there does not unlock
        // level 3.
        Properties.unlock_next_level();
        Assert.Equal(2, Properties.getMaxUnlockedLevel());
        Properties.set_current_level(2);
        Properties.unlock_next_level();
        Assert.Equal(3, Properties.getMaxUnlockedLevel());
    }

    [Fact]
    public void BuyingTakesThePriceAndNeedsEnoughCoins()
    {
        Play.NewGame();
        PlayerPrefs.SetInt("total_coins", 250);
        // item_05 costs more than 250, so nothing changes. item_04 costs 200, which leaves 50, and
        // buying it does not change gun_selected.
        Properties.buyItem("item_05");
        Assert.Equal(250, Properties.getTotalCoins());
        Assert.False(Properties.has_item("item_05"));
        Properties.buyItem("item_04");
        Assert.Equal(50, Properties.getTotalCoins());
        Assert.True(Properties.has_item("item_04"));
        Assert.Equal("item_01", PlayerPrefs.GetString("gun_selected"));
        PlayerPrefs.SetInt("total_coins", 100);
        // A balance exactly equal to the price is enough.
        Properties.buyItem("item_03");
        Assert.Equal(0, Properties.getTotalCoins());
    }

    [Fact]
    public void TheDearestAffordableGunNotOwnedIsOfferedFirst()
    {
        Play.NewGame();
        // "FALSE" means no item that isn't owned can be afforded.
        Assert.Equal("FALSE", Properties.getNewlyCanBuyItem());
        PlayerPrefs.SetInt("total_coins", 250);
        Assert.Equal("item_04", Properties.getNewlyCanBuyItem());
        PlayerPrefs.SetString("item_04", "True");
        Assert.Equal("item_03", Properties.getNewlyCanBuyItem());
    }

    [Fact]
    public void TheFirstRunClearsOldDataOnce()
    {
        Engine.Reset();
        PlayerPrefs.SetInt("total_points", 999);
        Host.Start();
        Assert.Equal(0, Properties.getTotalPoints());
        Assert.True(Properties.has_item("item_01"));
        PlayerPrefs.SetInt("total_points", 999);
        // A second setup call keeps the stored total, so the wipe happens only on the first run.
        Properties.prepareResources();
        Assert.Equal(999, Properties.total_points);
    }
}
