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
        var menu = Object.FindObjectOfType<ActionSelectionScript>();
        Assert.True(Host.RunUntil(() => menu.waifuAnimations.gameObject.activeSelf && !PopupService.Instance.CheckIfHasPopup(), 600), "the splash screen did not open the main menu");
        Assert.Same(menu.GetComponentInChildren<InputManager>(), InputService.Instance.activeManager);
        Assert.Equal(1, PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "OpeningVideoPlayed"));
    }

    [Fact]
    public void EscapeAsksToQuitEscapeAgainStaysAndEnterQuits()
    {
        Boot.MainMenu();
        Assert.True(Host.RunUntil(() => InputService.Instance.isKBNavActive, 200), "the keys stayed blocked");

        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ConfirmationCanvasScript>() != null, 50), "Esc asked nothing");
        Assert.Equal("Do you really want to quit the game?", Object.FindObjectOfType<ConfirmationCanvasScript>().GetComponentInChildren<UnityEngine.UI.Text>().text);
        Host.RunFrames(2);
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ConfirmationCanvasScript>() == null, 50), "Esc did not say no");
        Assert.False(Host.QuitRequested);

        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ConfirmationCanvasScript>() != null, 50));
        Host.RunFrames(2);
        Host.Press(KeyCode.Return);
        Assert.True(Host.RunUntil(() => Host.QuitRequested, 50), "Enter did not say yes");
    }
}
