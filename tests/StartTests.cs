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
    public void ArrowsAndEnterPressTheMenuButtonsAndExitAsksBeforeQuitting()
    {
        ActionSelectionScript menu = Menu.Up();
        Menu.Click(menu, "Exit");
        Assert.Equal("Do you really want to quit the game?", Menu.Answer(false));
        Assert.False(Host.QuitRequested);

        Menu.Ready();
        Host.Press(KeyCode.UpArrow);
        Host.RunFrames(2);
        Assert.Same(menu.transform.Find("NewGame").gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        for (int i = 0; i < 5; i++)
        {
            Host.Press(KeyCode.DownArrow);
            Host.RunFrames(2);
        }
        Assert.Same(menu.exitButton, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        Host.Press(KeyCode.Return);
        Menu.Screen<ConfirmationCanvasScript>();
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ConfirmationCanvasScript>() == null, 50), "Esc did not say no");
        Host.Press(KeyCode.Escape);
        Menu.Screen<ConfirmationCanvasScript>();
        Host.Press(KeyCode.Return);
        Assert.True(Host.RunUntil(() => Host.QuitRequested, 50), "Enter did not say yes");
    }
}
