using System.Linq;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The town's popups (stats, journal, calendar, skip time) and the new game's tutorial, clicked through.</summary>
public class TownScreensTests
{
    private static void Click(Component c) { c.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current)); }

    private static T Top<T>() where T : Component { return Object.FindObjectsOfType<T>().Last(); }

    private static void ClickIn<T>(string button) where T : Component
    {
        Click(Top<T>().transform.Find(button));
        Host.RunFrames(5);
    }

    private static (int, int, int) When() { var t = TimeDataContainer.Instance.CurrentDateTime; return (t.Month, t.Day, t.Hour); }

    /// <summary>The main menu, then a game on slot 1 at the given day, 6:00, in the town (as a continued game).</summary>
    private static void Town(int day, params string[] variables)
    {
        Boot.MainMenu();
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", 1);
        GameLoader.Instance.LoadGame(1);
        LEDataContainerManager.Instance.ManualLoad();
        foreach (string variable in variables) VNDataManager.Instance.SetData(variable, 1);
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(0, day, 6, 0));
        LEDataContainerManager.Instance.SetUpGame();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "gameSceneV2" && !TransitionHandler.Instance.Transitioning, 600), "the town did not load");
        Host.RunFrames(30);
    }

    [Fact]
    public void TheCalendarTurnsItsMonthsShowsADaysEventsAndSkipsToIt()
    {
        Town(5, "amy_clear", "Met_Amy");
        CalendarUIScript calendar = PopupService.Instance.ShowCalendarPopup();
        Host.RunFrames(5);
        Assert.Equal("I", calendar.monthText.text);
        Click(calendar.nextMonthButton);
        Host.RunFrames(5);
        Assert.Equal("II", calendar.monthText.text);
        Click(calendar.prevMonthButton);
        Host.RunFrames(5);
        Assert.Equal("I", calendar.monthText.text);
        Assert.False(calendar.prevMonthButton.interactable);

        Click(calendar.cellParent.GetChild(9));
        Host.RunFrames(5);
        CalendarEventDescScript day = Top<CalendarEventDescScript>();
        Assert.Equal(new[] { "Thursday 10, Month 1", "lake", "Lake festival" }, day.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));
        ClickIn<CalendarEventDescScript>("Skip");
        ClickIn<ConfirmationCanvasScript>("buttonComponent1");
        Assert.True(Host.RunUntil(() => When() == (0, 9, 0), 600));
    }
}
