using ObriTro;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainMenuLoadsTheDataAndSeedsTheSettings()
    {
        Boot.MainMenu();

        Assert.True(SqlText.Instance.isInitialized);
        Assert.NotNull(GameLoader.Instance.CalendarData);
        Assert.NotNull(GameLoader.Instance.ItemData);
        Assert.NotNull(GameLoader.Instance.SettingsData);
        Assert.NotNull(GameLoader.Instance.CampaignMapDataParser);
        Assert.Equal(0.6f, PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "TextSpeed"));
        Assert.Equal(0.5f, PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "SFXVolume"));
        Assert.True(Host.RunUntil(() => !TransitionHandler.Instance.Transitioning && !TransitionHandler.Instance.IsScreenBlack(), 200), "the main menu did not fade in");
    }
}
