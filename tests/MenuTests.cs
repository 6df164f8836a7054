/*
 * Clicks through the Settings and Shop menus, and through the shop offer shown after a won level.
 * Assertions check the audio source, Properties and the values written to PlayerPrefs.
 */
using UnityEngine;
using Xunit;

/// <summary>The Settings and Shop screens on the example's menu scene.</summary>
public class MenuTests
{
    [Fact]
    public void SettingsSwitchesMusicAndSoundEffectsOpensTheCreditsAndGoesBack()
    {
        Play.NewGame();
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        Play.Click("Setting");
        // Each button's label names the current state. Clicking "Music On" mutes and stops the
        // music, and its label then reads "Music Off". Clicking that starts the music again.
        Play.Click("Music On");
        Assert.False(Properties.hasSound);
        Assert.True(music.mute);
        Assert.False(music.isPlaying);
        Play.Click("Music Off");
        Assert.True(Properties.hasSound);
        Assert.True(music.isPlaying);

        // Sound effects are stored as SoundFX: 0 when off, 1 when on.
        Play.Click("Sound FX On");
        Assert.False(Properties.hasSoundFX);
        Assert.Equal(0, PlayerPrefs.GetInt("SoundFX"));
        Play.Click("Sound FX Off");
        Assert.True(Properties.hasSoundFX);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundFX"));

        Play.Click("Credits");
        Assert.True(Play.Menu<CreditsScript>().enabled);
        Assert.False(Play.Menu<Settings>().enabled);
        Play.Click("BackButtons");
        Assert.True(Play.HasButton("Credits"));
        Host.PressEscape();
        Assert.True(Play.HasButton("Setting"));
        Assert.False(Play.Menu<Settings>().enabled);
    }

    [Fact]
    public void TheShopBrowsesBuysWhenCoinsAreEnoughAndSelects()
    {
        Play.NewGame();
        PlayerPrefs.SetInt("total_coins", 100);
        Play.Click("Play");
        Play.Click("ShopButton");
        Assert.True(Play.Shows("Selected"));
        Assert.False(Play.HasButton("prev"));
        // With 100 coins, the second gun costs 60 and leaves 40. It becomes owned and can then be
        // selected, which stores item_02 as gun_selected.
        Play.Click("next");
        Assert.True(Play.Shows("Price: 60"));
        Play.Click("Buy");
        Assert.Equal(40, Properties.getTotalCoins());
        Assert.True(Properties.has_item("item_02"));
        Assert.True(Play.Shows("Owned"));
        Play.Click("Select");
        Assert.True(Play.Shows("Selected"));
        Assert.Equal("item_02", PlayerPrefs.GetString("gun_selected"));

        Play.Click("next");
        // The third gun's 100-coin price is drawn in the red status style because only 40 coins
        // are left. Buy then changes neither coins nor ownership.
        Assert.Equal(new[] { "100 Coins" }, Play.Texts("specBoxStatusRed"));
        Play.Click("Buy");
        Assert.Equal(40, Properties.getTotalCoins());
        Assert.False(Properties.has_item("item_03"));
        Host.PressEscape();
        Assert.True(Play.HasButton("ShopButton"));
    }

    [Fact]
    public void AWonLevelsOfferOpensTheShopOnThatGunOnce()
    {
        Play.IntoLevel1();
        PlayerPrefs.SetInt("total_coins", 100);
        Properties.current_level_points = 450;
        Engine.Frame();
        Play.Click("Next");
        Engine.Run(3f);
        // Clicking the item_03 offer opens the menu's Shop on that gun and clears
        // Properties.go_to_shop. That is why leaving Level_2 later with Escape lands on the main
        // menu, not the shop.
        Play.Click("item_03");
        Play.RunUntilScene("Menu");
        Engine.Run(0.1f);
        Assert.True(Play.Menu<Shop>().enabled);
        Assert.True(Play.Shows("Price: 100"));
        Assert.False(Properties.go_to_shop);

        Play.Click("Back");
        Play.Click("StoryModeButton");
        Play.Click("Play");
        Play.RunUntilScene("Level_2");
        Engine.Frame();
        Host.PressEscape();
        Play.RunUntilScene("Menu");
        Engine.Run(0.1f);
        Assert.False(Play.Menu<Shop>().enabled);
        Assert.True(Play.HasButton("Setting"));
    }
}
