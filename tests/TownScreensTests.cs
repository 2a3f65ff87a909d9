using System.Linq;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The town's popups (stats, journal, calendar, skip time) and the new game's tutorials, clicked through.</summary>
public class TownScreensTests
{
    /// <summary>Runs frames until the fades and the time transition are over, as a player waits.</summary>
    private static void Settle()
    {
        Host.RunFrames(3);
        Assert.True(Host.RunUntil(() => !TransitionHandler.Instance.Transitioning && PopupService.Instance.timeTransitionObj == null, 900), "the screen stayed in a fade");
        Host.RunFrames(3);
    }

    /// <summary>Clicks the button at that path of the scene or of a popup and waits for its fades.</summary>
    private static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path + " is not on screen");
        go.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        Settle();
    }

    private static T Top<T>() where T : Component { return Object.FindObjectsOfType<T>().Last(); }

    private static (int, int, int) When() { var t = TimeDataContainer.Instance.CurrentDateTime; return (t.Month, t.Day, t.Hour); }

    [Fact]
    public void TheCalendarTurnsItsMonthsShowsADaysEventsAndSkipsToIt()
    {
        // The next game of a New Game+ opens on 1/5 with the clear data that lets its calendar skip to a later date.
        TownTests.NewGamePlus(TownTests.EndOfTheDemo());
        Click("Town/Places/FARM_HOUSE_ROOM/Calendar");
        CalendarUIScript calendar = Top<CalendarUIScript>();
        Assert.Equal("I", calendar.monthText.text);
        Click("CalendarCanvas(Clone)/NextMonth");
        Assert.Equal("II", calendar.monthText.text);
        Click("CalendarCanvas(Clone)/PrevMonth");
        Assert.Equal("I", calendar.monthText.text);
        Assert.False(calendar.prevMonthButton.interactable);

        calendar.cellParent.GetChild(9).GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        Settle();
        CalendarEventDescScript day = Top<CalendarEventDescScript>();
        Assert.Equal(new[] { "Thursday 10, Month 1", "lake", "Lake festival" }, day.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != ""));
        Click("CalendarEventDescCanvas(Clone)/Skip");
        Assert.Equal("Skip ahead to this date?", Menu.Answer(true));
        Assert.True(Host.RunUntil(() => When() == (0, 9, 0), 600));
    }

    [Fact]
    public void SkipTimeOnTheMapPassesTheHoursChosen()
    {
        TownTests.NewGame();
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        Click("Town/TimeUI/SkipTime/Skip");
        Click("SkipTimeCanvas(Clone)/Plus");
        Click("SkipTimeCanvas(Clone)/Plus");
        Assert.Equal("3", GameObject.Find("SkipTimeCanvas(Clone)/Hours").GetComponent<Text>().text);
        Click("SkipTimeCanvas(Clone)/OK");
        Assert.True(Host.RunUntil(() => GameObject.Find("SkipTimeCanvas(Clone)") == null, 600), "the skip-time popup stayed");
        Assert.Equal((0, 0, 9), When());
        Assert.Equal(SpecificLocations.NONE, NewTownPlacesController.Instance.CurrentSpecificLocation);
    }

    [Fact]
    public void StatsShowTheSquireAndTheGirlsAndTheJournalTheirHearts()
    {
        TownTests.NewGame();
        Click("Town/Places/FARM_HOUSE_ROOM/Stats");
        Transform stats = Top<StatsUIScript>().transform;
        Assert.Equal(new[] { "Lance", "12", "1", "0/30", "1000" }, new[] { "playerName", "charaHP", "charaStr", "strExp", "goldText" }
            .Select(t => stats.Find("StatsPanel/" + t).GetComponent<Text>().text));
        Click("StatsCanvas(Clone)/RelationshipTab");
        Assert.True(stats.Find("RelationshipPanel").gameObject.activeSelf);
        Assert.False(stats.Find("StatsPanel").gameObject.activeSelf);
        Assert.Equal(5, stats.GetComponentsInChildren<GirlHeartScript>().Length);
        Assert.True(Host.RunUntil(() => InputService.Instance.isKBNavActive, 100), "the keys stayed blocked");
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => GameObject.Find("StatsCanvas(Clone)") == null, 100), "Esc did not close the stats");

        Click("Town/Places/FARM_HOUSE_ROOM/Journal");
        Assert.Equal(5, Top<JournalUIScript>().GetComponentsInChildren<GirlHeartScript>().Length);
        Click("JournalCanvas(Clone)/Close");
        Assert.True(Host.RunUntil(() => GameObject.Find("JournalCanvas(Clone)") == null, 100), "the journal stayed");
    }

    /// <summary>Clicks what the tutorial highlights (its circle mask's target, the one at that path) and waits.</summary>
    private static void Follow(string path)
    {
        Assert.True(CircleMaskHandler.Instance.Mask, "nothing is highlighted");
        Assert.Equal(GameObject.Find(path), CircleMaskHandler.Instance._target);
        Click(path);
    }

    /// <summary>Plays the scene a tutorial phase opened and waits for the town it returns to.</summary>
    private static void SceneBackToTown()
    {
        Assert.Equal("vnScene", SceneManager.GetActiveScene().name);
        global::Play.Scene(out string next);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "gameSceneV2" && NewTownPlacesController.Instance != null, 300), "the town did not come back");
        Settle();
    }

    private static void NextLine()
    {
        Host.Press(KeyCode.Mouse0);
        Settle();
    }

    private static TUTORIAL_PHASES Phase { get { return TutorialManager.Instance.CurrentTutorialPhase; } }

    [Fact]
    public void ANewGamesTutorialIsFollowedByClickingWhatItHighlightsAndResumedAfterEachScene()
    {
        FollowTheFirstDay();
        Assert.Equal("A new day. The town is yours to explore.", TownController.Instance.townSayDialogue.storyText.text);
        NextLine();
        Assert.Equal(TUTORIAL_PHASES.ZERO, Phase);
        Assert.False(CircleMaskHandler.Instance.Mask);
        Assert.True(GameObject.Find("Town/TimeUI/SkipTime/Skip").GetComponent<Button>().interactable);
        Assert.Equal(1, ((GamePlayer)new GamePlayerHandler().GetPlayer(PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded"))).DateData["Day"]);
    }

    /// <summary>A new game that walks into town, its first day's tutorial followed by what it highlights to the
    /// rest, and the second morning's line up.</summary>
    private static void FollowTheFirstDay()
    {
        Menu.NewGame("Lance");
        global::Play.Scene(out string next, 1);
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300), "the town did not open");
        Settle();
        Assert.Equal("Your calendar hangs by the bed. Open it to see what the month holds.", TownController.Instance.townSayDialogue.storyText.text);
        Assert.False(GameObject.Find("Town/Places/FARM_HOUSE_ROOM/Rest").GetComponent<Button>().interactable);
        Follow("Town/Places/FARM_HOUSE_ROOM/Calendar");
        Assert.Equal("18", CircleMaskHandler.Instance._target.GetComponent<CalendarCellUI>().date.text);
        CircleMaskHandler.Instance._target.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        Settle();
        Assert.Equal(TUTORIAL_PHASES.SECONDFIRST, Phase);
        NextLine();
        Assert.Null(GameObject.Find("CalendarCanvas(Clone)"));

        TutorialManager first = TutorialManager.Instance;
        Follow("Town/Places/FARM_HOUSE_ROOM/Back");
        SceneBackToTown();
        Assert.NotEqual(first, TutorialManager.Instance);
        Assert.Equal((TUTORIAL_PHASES.FIFTH, 5), (Phase, GameUtility.GetGamePlayer().TutorialPhase));
        Follow("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Follow("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        Assert.False(GameObject.Find("Town/Map/PLAZA").GetComponent<Button>().interactable);
        Follow("Town/Map/TAVERN");
        Click("ConfirmationCanvas(Clone)/buttonComponent1");
        SceneBackToTown();
        Assert.Equal((TUTORIAL_PHASES.TWELFTH, SpecificLocations.TAVERN), (Phase, NewTownPlacesController.Instance.CurrentSpecificLocation));

        Follow("Town/Places/TAVERN/Train");
        Follow("Town/TrainingWindow/Start");
        Assert.True(Host.RunUntil(() => Phase == TUTORIAL_PHASES.FIFTEENTH, 600), "the training did not end");
        Settle();
        Follow("Town/TrainingWindow/Result/OK");
        SceneBackToTown();
        Assert.Equal(TUTORIAL_PHASES.SEVENTEENTH, Phase);
        Follow("Town/Places/TAVERN/Back");
        Follow("Town/Map/FARM_HOUSE");
        Click("ConfirmationCanvas(Clone)/buttonComponent1");
        Follow("Town/Places/FARM_HOUSE_EXTERIOR/FARM_HOUSE_LIVINGROOM");
        Follow("Town/Places/FARM_HOUSE_LIVINGROOM/FARM_HOUSE_ROOM");
        Follow("Town/Places/FARM_HOUSE_ROOM/Stats");
        Assert.Equal("Your stats grow as you train. Close them when you are done.", TownController.Instance.townSayDialogue.storyText.text);
        NextLine();
        Click("StatsCanvas(Clone)/Close");
        Assert.Equal(15, TimeDataContainer.Instance.CurrentDateTime.Hour);
        Follow("Town/Places/FARM_HOUSE_ROOM/Rest");
        Assert.False(GameObject.Find("RestSelectionCanvas(Clone)/Rest").GetComponent<Button>().interactable);
        Click("RestSelectionCanvas(Clone)/RestAndSave");
        Assert.True(Host.RunUntil(() => Phase == TUTORIAL_PHASES.DAY_2_START_SCENE, 900), "day two did not open");
        Settle();
    }

    /// <summary>The save folders of that game on its second morning and of its third, after the gift and skip-time
    /// tutorials and the first rest, each played once.</summary>
    private static string tutorialDayTwo, tutorialDayThree;

    /// <summary>The walk-into-town game on its second morning in the squire's room, the narration read.</summary>
    private static void TutorialSecondMorning()
    {
        if (tutorialDayTwo == null)
        {
            FollowTheFirstDay();
            tutorialDayTwo = Boot.Copy(Application.persistentDataPath);
        }
        Menu.Click(Menu.Up(Boot.Copy(tutorialDayTwo)), "Continue");
        Assert.True(Host.RunUntil(() => TutorialManager.Instance != null && Phase == TUTORIAL_PHASES.DAY_2_START_SCENE, 900), "the second morning did not open");
        Settle();
        Assert.Equal("A new day. The town is yours to explore.", TownController.Instance.townSayDialogue.storyText.text);
        NextLine();
    }

    /// <summary>From the second morning's room: down to the living room, where Amy's scene starts the gift
    /// tutorial, then what it highlights: the yard, Bessy, Amy, the gift button, the milk; Amy's thanks, the
    /// narration after it.</summary>
    private static void FollowTheGift()
    {
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        SceneBackToTown();
        Assert.Equal(TUTORIAL_PHASES.GIFT_GO_TO_FARM, Phase);
        Follow("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        SceneBackToTown();
        Assert.Equal((TUTORIAL_PHASES.GIFT_CLICK_BESSY, SpecificLocations.FARM_HOUSE_EXTERIOR), (Phase, NewTownPlacesController.Instance.CurrentSpecificLocation));
        Assert.Equal(GameObject.Find(TownTests.YardHotspots + "Bessy/Image"), CircleMaskHandler.Instance._target);
        Click(TownTests.YardHotspots + "Bessy");
        Assert.Equal("You got a bottle of Bessy's milk!", TownController.Instance.townSayDialogue.storyText.text);
        NextLine();
        NextLine();
        Follow("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        Follow("Town/TownSayDialogue/Action");
        Assert.Equal("Bessy's Milk", GameObject.Find("TopicSelectionCanvas(Clone)/Gifts/Scroll/Content/Cell(Clone)/Name").GetComponent<Text>().text);
        Follow("TopicSelectionCanvas(Clone)/Gifts/Scroll/Content/Cell(Clone)");
        SceneBackToTown();
        Assert.Equal(TUTORIAL_PHASES.GIFT_END_SCENE_BANTER, Phase);
        NextLine();
    }

    [Fact]
    public void TheSecondMorningsGiftTutorialIsFollowedFromBessyToAmysThanks()
    {
        TutorialSecondMorning();
        FollowTheGift();
        Assert.Equal(TUTORIAL_PHASES.ZERO, Phase);
        Assert.True(GameObject.Find("Town/TimeUI/SkipTime/Skip") != null, "the skip-time panel stayed hidden");
        Assert.DoesNotContain(InventoryDataContainer.Instance.m_Items, i => i.ItemID == 92);
        Click(TownTests.YardHotspots + "Bessy");
        Assert.Equal("There is nothing here.", TownController.Instance.townSayDialogue.storyText.text);
    }

    /// <summary>From the yard after the gift tutorial: the tavern, whose keeper's scene starts the skip-time
    /// tutorial, then what it highlights: out, the map's clock, the popup's OK, the tavern again; its scene sends
    /// the squire home, where the first rest and save asks for the slot: slot 1 again, overwritten.</summary>
    private static void FollowTheSkipTimeToTheFirstRest()
    {
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        Click("Town/Map/TAVERN");
        Click("ConfirmationCanvas(Clone)/buttonComponent1");
        SceneBackToTown();
        Assert.Equal(TUTORIAL_PHASES.SKIP_OUT_OF_TAVERN, Phase);
        Follow("Town/Places/TAVERN/Back");
        Follow("Town/TimeUI/SkipTime/Skip");
        Assert.False(GameObject.Find("SkipTimeCanvas(Clone)/Cancel").GetComponent<Button>().interactable);
        Click("SkipTimeCanvas(Clone)/Plus");
        Click("SkipTimeCanvas(Clone)/OK");
        Assert.True(Host.RunUntil(() => GameObject.Find("SkipTimeCanvas(Clone)") == null, 600), "the skip-time popup stayed");
        Settle();
        Follow("Town/Map/TAVERN");
        SceneBackToTown();
        Assert.Equal((TUTORIAL_PHASES.FIRST_REST, 15), (Phase, TimeDataContainer.Instance.CurrentDateTime.Hour));
        Assert.Null(TutorialManager.Instance.ActivePhase);
        Assert.False(TutorialManager.Instance.IsTutorial);
        Click("Town/Places/TAVERN/Back");
        Click("Town/Map/FARM_HOUSE");
        Click("ConfirmationCanvas(Clone)/buttonComponent1");
        Click("Town/Places/FARM_HOUSE_EXTERIOR/FARM_HOUSE_LIVINGROOM");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/FARM_HOUSE_ROOM");
        Click("Town/Places/FARM_HOUSE_ROOM/Rest");
        Click("RestSelectionCanvas(Clone)/RestAndSave");
        Menu.Click(Menu.Screen<LoadGame>().GetComponentInChildren<SlotComponentsHolder>().gameObject);
        Assert.Equal("Overwrite the save in slot 1?", Menu.Answer(true));
        Assert.True(Host.RunUntil(() => VNManager.Instance != null, 900), "the third morning's scene did not start");
    }

    [Fact]
    public void TheSkipTimeTutorialStartsAtTheTavernAndTheFirstRestAsksForTheSlot()
    {
        TutorialSecondMorning();
        FollowTheGift();
        FollowTheSkipTimeToTheFirstRest();
        Assert.Equal((2, 6), (TimeDataContainer.Instance.CurrentDateTime.Day, TimeDataContainer.Instance.CurrentDateTime.Hour));
        Assert.Equal((int)TUTORIAL_PHASES.FIRST_REST, ((GamePlayer)new GamePlayerHandler().GetPlayer(1)).TutorialPhase);
        tutorialDayThree = tutorialDayThree ?? Boot.Copy(Application.persistentDataPath);
    }

    [Fact]
    public void TheThirdMorningsTutorialLeadsFromBreakfastToTheJournal()
    {
        if (tutorialDayThree == null) TheSkipTimeTutorialStartsAtTheTavernAndTheFirstRestAsksForTheSlot();
        Menu.Click(Menu.Up(Boot.Copy(tutorialDayThree)), "Continue");
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 900), "the town did not open");
        Assert.Equal(TUTORIAL_PHASES.FIRST_REST, Phase);
        Assert.True(Host.RunUntil(() => VNManager.Instance != null, 900), "the morning's scene did not start");
        SceneBackToTown();
        Assert.Equal(TUTORIAL_PHASES.TWENTYTHIRD, Phase);
        Follow("Town/Places/FARM_HOUSE_ROOM/Back");
        SceneBackToTown();
        Assert.Equal((TUTORIAL_PHASES.TWENTYFIFTH, false), (Phase, CircleMaskHandler.Instance.Mask));
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/FARM_HOUSE_ROOM");
        SceneBackToTown();
        Assert.Equal((TUTORIAL_PHASES.TWENTYSIXTH, SpecificLocations.FARM_HOUSE_LIVINGROOM), (Phase, NewTownPlacesController.Instance.CurrentSpecificLocation));
        Follow("Town/Places/FARM_HOUSE_LIVINGROOM/FARM_HOUSE_ROOM");
        Assert.Equal("Your journal keeps what you know of the girls you meet.", TownController.Instance.townSayDialogue.storyText.text);
        NextLine();
        Follow("Town/Places/FARM_HOUSE_ROOM/Journal");
        Click("JournalCanvas(Clone)/Close");
        Assert.Equal(TUTORIAL_PHASES.ZERO, Phase);
        Assert.False(CircleMaskHandler.Instance.Mask);
    }
}
