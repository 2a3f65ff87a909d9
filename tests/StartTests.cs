using System.Linq;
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
        Assert.Equal(new[] { "Continue", "New game", "Load game", "Gallery", "Extras", "Options", "Exit" },
            menu.mainMenuButtonsGroup.Select(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text));
    }

    [Fact]
    public void ArrowsAndEnterPressTheMenuButtonsAndExitAsksBeforeQuitting()
    {
        ActionSelectionScript menu = Menu.Up();
        Menu.Click(menu, "Exit");
        Assert.Equal("Do you really want to quit the game?", Menu.Answer(false));
        Assert.False(Host.QuitRequested);

        Menu.Ready();
        Press(KeyCode.DownArrow);
        Assert.Same(menu.transform.Find("NewGame").gameObject, Selected());
        for (int i = 0; i < 5; i++) Press(KeyCode.DownArrow);
        Assert.Same(menu.exitButton, Selected());
        Host.Press(KeyCode.Return);
        Menu.Screen<ConfirmationCanvasScript>();
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ConfirmationCanvasScript>() == null, 50), "Esc did not say no");
        Host.Press(KeyCode.Escape);
        var confirm = Menu.Screen<ConfirmationCanvasScript>();
        Press(KeyCode.RightArrow);
        Assert.Same(confirm.transform.Find("buttonComponent1").gameObject, Selected());
        Press(KeyCode.RightArrow);
        Assert.Same(confirm.transform.Find("buttonComponent2").gameObject, Selected());
        Press(KeyCode.Return);
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<ConfirmationCanvasScript>() == null, 50), "Enter did not press No");
        Assert.False(Host.QuitRequested);
        Host.Press(KeyCode.Escape);
        Menu.Screen<ConfirmationCanvasScript>();
        Host.Press(KeyCode.Return);
        Assert.True(Host.RunUntil(() => Host.QuitRequested, 50), "Enter did not say yes");
    }

    private static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.RunFrames(2);
    }

    private static GameObject Selected()
    {
        return UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
    }
}
