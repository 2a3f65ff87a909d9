using System.Collections.Generic;
using System.Linq;
using System.IO;
using Fungus;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>Plays a VN scene as a player does: a click on a line that waits, after a second's reading, the given
/// choices in turn on a menu.
/// Keeps each line the say dialog shows, until the screen has faded out for the scene that the game asks
/// SceneService for after the VN (it loads at the next frame).</summary>
public static class Play
{
    /// <summary>The main menu, then a new game's data as LoadGame's new-game slot gives it.</summary>
    public static string NewGame()
    {
        string dir = Boot.MainMenu();
        GameLoader.Instance.LoadGame(99999);
        PlayerDataContainer.Instance.SquireName = "Lance";
        return dir;
    }

    /// <summary>Main menu (on that save folder) → Extras → Scenes → the girl's tab: its one scene, of that name, clicked
    /// to replay it.</summary>
    public static void Replay(string tab, string name, string dir)
    {
        Menu.Click(Menu.Up(dir), "Extras");
        var extras = Menu.Screen<ExtrasController>();
        Menu.Click(extras, "Tabs/scenesButton");
        Menu.Click(extras, "Scenes/" + tab);
        SceneCellScript scene = Assert.Single(extras.GetComponentsInChildren<SceneCellScript>());
        Assert.Equal(name, scene.GetComponentInChildren<Text>().text);
        Menu.Click(scene.gameObject);
    }

    public static List<string> Scene(out string next, params int[] choices)
    {
        string asked = null;
        bool fadedOut = false;
        SceneService.Instance.OnSceneLoading += (scene, current) =>
        {
            if (scene == "vnScene") return;
            asked = scene;
            TransitionHandler.Instance.OnFadeOutDone += () => fadedOut = true;
        };
        var lines = new List<string>();
        int choice = 0, reading = 0;
        for (int i = 0; i < 5000 && !fadedOut; i++)
        {
            SayDialog say = VNManager.Instance != null ? VNManager.Instance.DefaultSayDialog : null;
            string text = say != null ? say.storyText.text : "";
            if (text != "" && (lines.Count == 0 || lines[lines.Count - 1] != text)) lines.Add(text);
            MenuDialog menu = MenuDialog.ActiveMenuDialog;
            if (menu != null && menu.Options.Count > 0) Click(menu.Options[choices[choice++]]);
            else if (say != null && say.GetComponent<Writer>().IsWaitingForInput && ++reading == 50)
            {
                reading = 0;
                Host.Press(KeyCode.Mouse0);
            }
            Host.Frame();
        }
        next = fadedOut ? asked : null;
        return lines;
    }

    /// <summary>The say dialog once a line waits for the player, no popup is up (but a focus object) and the keys
    /// work again.</summary>
    public static LoveEsquireSayDialogue Line()
    {
        Assert.True(Host.RunUntil(() => VNManager.Instance != null && VNManager.Instance.DefaultSayDialog.GetComponent<Writer>().IsWaitingForInput
            && InputService.Instance.isKBNavActive && (!PopupService.Instance.CheckIfHasPopup() || FocusObjectCanvasScript.Instance != null), 600),
            "no line waits");
        return (LoveEsquireSayDialogue)VNManager.Instance.DefaultSayDialog;
    }

    /// <summary>Presses the key (a click: Mouse0), then gives the line that waits next.</summary>
    public static string After(KeyCode key)
    {
        Host.Press(key);
        Host.Frame();
        return Line().storyText.text;
    }

    /// <summary>The choices once a menu offers them.</summary>
    public static IList<Button> Choices()
    {
        Assert.True(Host.RunUntil(() => MenuDialog.ActiveMenuDialog != null && MenuDialog.ActiveMenuDialog.Options.Count > 0, 1200), "no choice");
        return MenuDialog.ActiveMenuDialog.Options;
    }

    public static void Click(Selectable selectable) { ((IPointerClickHandler)selectable).OnPointerClick(new PointerEventData(EventSystem.current)); }

    public static void Click(string path) { Click(GameObject.Find(path).GetComponent<Selectable>()); }

    /// <summary>Runs frames until no popup with the component is left.</summary>
    public static bool Gone<T>() where T : Component { return Host.RunUntil(() => Object.FindObjectOfType<T>() == null, 60); }

    public static float Affection(Girls girl) { return GirlsDataContainer.Instance.GetGirl(girl).Affection; }
}

public class VNTests
{
    [Fact]
    public void ANewGamesIntroPlaysByClicksAndKeysShowsItsNoticesAndGoesToTheTown()
    {
        Menu.NewGame("Lance");
        LoveEsquireSayDialogue say = Play.Line();
        Assert.Equal("The rooster crows. Your first morning as a squire begins.", say.storyText.text);
        Assert.Equal(6, TimeDataContainer.Instance.CurrentDateTime.Hour);

        Assert.Equal("Good morning, Lance! Did you sleep well?", Play.After(KeyCode.Mouse0));
        GameObject amyPanel = say.transform.Find("WaifuNamePanel").gameObject;
        Assert.True(amyPanel.activeSelf);
        Assert.Equal("Amy", amyPanel.transform.Find("NameText").GetComponent<Text>().text);
        Assert.NotNull(amyPanel.GetComponentInChildren<GirlHeartScript>());

        Host.Press(KeyCode.Backspace);
        Assert.Equal(new[] { "The rooster crows. Your first morning as a squire begins.", "Amy: Good morning, Lance! Did you sleep well?" },
            Menu.Screen<BacklogUIScript>(30).GetComponentsInChildren<BacklogPartScript>().Select(part => part.backlogText.text));
        string log = Menu.Log(() => Assert.Equal("Audio", TownTests.Key(KeyCode.DownArrow)));
        Assert.DoesNotContain("Exception", log);
        Host.Press(KeyCode.Escape);
        Assert.True(Play.Gone<BacklogUIScript>(), "Esc left the backlog open");
        Play.Line();
        Play.Click("SayDialog(Clone)/Buttons/Backlog");
        Menu.Click(Menu.Screen<BacklogUIScript>(30), "Close");
        Assert.True(Play.Gone<BacklogUIScript>(), "the backlog's close button left it open");

        Play.Line();
        Play.Click("SayDialog(Clone)/Buttons/Hide");
        Host.Frame();
        Assert.True(say.isUIHidden);
        Assert.Equal(0f, say.GetComponent<CanvasGroup>().alpha);
        Assert.Equal("Where will you go first?", Play.After(KeyCode.Mouse0));
        Assert.False(say.isUIHidden);
        Assert.Equal(1f, say.GetComponent<CanvasGroup>().alpha);

        Play.Click(Play.Choices()[0]);
        Assert.Equal("Wonderful! Take this, it is fresh from the barn.", Play.Line().storyText.text);
        Assert.Equal("Thank you for the help today!", Play.After(KeyCode.Space));
        Assert.Equal("Obtained Fresh Milk!", Play.After(KeyCode.Mouse0));
        Assert.Equal("Amy's affection changed by 5. \n", Play.After(KeyCode.Mouse0));
        Assert.Contains(amyPanel.GetComponentsInChildren<ParticleSystem>(), heart => heart.name == "HeartIncrease(Clone)");
        Assert.Equal("New topics to talk about with Amelie!", Play.After(KeyCode.Mouse0));
        Host.Press(KeyCode.Mouse0);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "gameSceneV2", 600), "the intro did not go to the town");

        Assert.Equal("1", VNDataManager.Instance.GetData("Met_Amy"));
        Assert.Equal(1, InventoryDataContainer.Instance.GetItem(1).Quantity);
        Assert.Equal(5f, Play.Affection(Girls.FARMER));
        Assert.Equal("1", GameUtility.GetGameData().GetGlobalVariable("[VNSCENE]vnScene/Intro:Intro_Thanks"));
        Assert.True(GameUtility.GetGameData().isGalleryUnlocked("FarmHouseRoom"));
    }

    [Fact]
    public void BeatricesSceneAtTheCastleBouncesShakesShowsItsLetterAndRunsByAutoSkipAndInstaSkipBackToTheTown()
    {
        TownTests.NewGame();
        TownTests.GoToMap();
        TownTests.SkipHours(6);
        TownTests.Click("Town/Map/CASTLE");
        TownTests.Confirm();

        LoveEsquireSayDialogue say = Play.Line();
        Assert.Equal("The castle hall is quiet this afternoon.", say.storyText.text);
        Assert.Equal("So you are the new squire. I am Beatrice.", Play.After(KeyCode.Mouse0));
        Assert.Equal("Beatrice", say.transform.Find("WaifuNamePanel/NameText").GetComponent<Text>().text);
        SplitCharacter beatrice = SplitCharacterController.Instance.GetCharacterOnStage("Beatrice");
        Assert.Equal(("neutral", "Left"), (beatrice.CurrentExpression, beatrice.CurrentPosition));

        Assert.Equal("Good afternoon, Princess! We came to see you.", Play.After(KeyCode.Mouse0));
        var amy = SplitCharacterController.Instance.GetCharacterOnStage("Amelie").GetComponent<CharacterTweenHandler>();
        Assert.True(Host.RunUntil(() => amy.CurrentBounces == 2, 100), "Amy did not bounce twice");
        Assert.Equal("How thoughtful of you both.", Play.After(KeyCode.Mouse0));
        Assert.Equal("smile", beatrice.CurrentExpression);
        Assert.Equal("This letter came for you this morning, squire.", Play.After(KeyCode.Mouse0));
        Assert.Equal("BeatriceLetter", FocusObjectCanvasScript.Instance.imageHolder.sprite.name);
        Assert.True(Camera.main.GetComponent<BlurOptimized>().enabled);
        Assert.Equal("What does it say?", Play.After(KeyCode.Mouse0));
        Assert.Null(FocusObjectCanvasScript.Instance);
        Assert.False(Camera.main.GetComponent<BlurOptimized>().enabled);

        Play.Click(say.GetComponent<ExtraSayDialogueUIHandler>().autoToggle);
        Assert.Equal("Read it aloud", Play.Choices()[0].GetComponentInChildren<Text>().text);
        Play.Click(Play.Choices()[1]);
        Assert.Equal("Secrets, in my own hall? How rude!", Play.Line().storyText.text);
        Assert.Equal("annoyed", beatrice.CurrentExpression);
        Assert.NotNull(beatrice.GetComponent<CharacterTweenHandler>().SourceShakeCommand);

        Play.Click("SayDialog(Clone)/Buttons/Skip");
        Assert.Equal("Stay for tea", Play.Choices()[0].GetComponentInChildren<Text>().text);
        Play.Click("SayDialog(Clone)/Buttons/Skip");
        Play.Click(Play.Choices()[0]);
        Assert.Equal("Sit, then. The tea is on its way.", Play.Line().storyText.text);
        Play.Click("SayDialog(Clone)/Buttons/InstaSkip");
        Assert.Equal("Skip this scene?", Menu.Screen<ConfirmationCanvasScript>(30).transform.Find("Text").GetComponent<Text>().text);
        Host.Press(KeyCode.Return);
        TownTests.BackInTown();
        Assert.Equal(SpecificLocations.CASTLE_HALL, PlayerDataContainer.Instance.LastPlayerSpecificLocation);
    }

    [Fact]
    public void TheVNMenuOpensOptionsAndLoadAndReturnsToTheMainMenuOnceAsked()
    {
        Menu.NewGame("Lance");
        Play.Line();

        InputManager choices = GameMenuUI.Instance.choicesInputMan;
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => InputService.Instance.activeManager == choices, 60), "Esc did not open the menu");
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => InputService.Instance.activeManager != choices, 60), "Esc did not close the menu");
        Play.Click("UI/TimeUI/Menu");
        Assert.True(Host.RunUntil(() => InputService.Instance.activeManager == choices, 60), "the menu button did not open the menu");
        Play.Click("UI/TimeUI/Choices/Options");
        Menu.Click(Menu.Screen<OptionsController>(), "BottomButtons/Back");
        Assert.True(Play.Gone<OptionsController>(), "the options stayed open");
        Play.Click("UI/TimeUI/Choices/Load");
        Menu.Click(Menu.Screen<LoadGame>(), "Close");
        Assert.True(Play.Gone<LoadGame>(), "the load screen stayed open");
        Play.Click("UI/TimeUI/Choices/MainMenu");
        Assert.Equal("Return to the main menu? Unsaved progress will be lost.", Menu.Screen<ConfirmationCanvasScript>(30).transform.Find("Text").GetComponent<Text>().text);
        Host.Press(KeyCode.Return);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "mainMenuScene", 600), "the main menu did not come");
    }

    [Fact]
    public void TheVNMenusArrowsGoAlongItsChoicesAndEnterOpensTheOneSelected()
    {
        Menu.NewGame("Lance");
        Play.Line();

        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => InputService.Instance.activeManager == GameMenuUI.Instance.choicesInputMan, 60), "Esc did not open the menu");
        Assert.Equal("Load", TownTests.Key(KeyCode.DownArrow));
        Assert.Equal("Options", TownTests.Key(KeyCode.DownArrow));
        Assert.Equal("Load", TownTests.Key(KeyCode.UpArrow));
        Host.Press(KeyCode.Return);
        Menu.Screen<LoadGame>();
    }

    [Fact]
    public void TheOtherChoiceTakesTheElseBranchAndPaysGold()
    {
        Menu.NewGame("Lance");
        float gold = PlayerDataContainer.Instance.Gold;

        List<string> lines = Play.Scene(out string next, 1);

        Assert.Contains("See you tonight!", lines);
        Assert.DoesNotContain("Thank you for the help today!", lines);
        Assert.Contains("Received 100 gold!", lines);
        Assert.Equal(gold + 100, PlayerDataContainer.Instance.Gold);
        Assert.Equal("0", VNDataManager.Instance.GetData("Intro_Farm"));
        Assert.Equal("gameSceneV2", next);
    }

    [Fact]
    public void AModSceneFileComesFirstAndItsElseIfChainRuns()
    {
        string dir = Play.NewGame();
        string folder = Path.Combine(dir, "Mods", "VNScenes", "vnScene");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "Intro.txt"), string.Join("\n",
            "ModIntro",
            "createBlock\tStart",
            "setVariable\tGLOBAL_Seen_Mod\t\t2",
            "say\tNarrator\t\tA modded morning.\t\tMOD_001",
            "if\tSeen_Mod = 1\t\tAgain",
            "elseIf\t!Seen_Twice && GLOBAL_Seen_Mod = 2\t\tFirst",
            "else\t\t\tAgain",
            "createBlock\tFirst",
            "say\tNarrator\t\tFirst time here.\t\tMOD_002",
            "endScene",
            "createBlock\tAgain",
            "say\tNarrator\t\tBack again.\t\tMOD_003",
            "endScene"));
        LEDataContainerManager.Instance.SetUpGame(false);

        List<string> lines = Play.Scene(out string next);

        Assert.Equal(new[] { "A modded morning.", "First time here." }, lines);
        Assert.Equal("2", GameUtility.GetGameData().GetGlobalVariable("GLOBAL_Seen_Mod"));
        Assert.Equal("0", VNDataManager.Instance.VNData.GetData("GLOBAL_Seen_Mod"));
        Assert.Equal("gameSceneV2", next);
    }

    [Fact]
    public void AScenePlayedOnceReplaysItsRecordedPathAndGoesBackToExtras()
    {
        Play.Replay("NOTGIRL", "A morning on the farm", TownTests.NewGame());

        List<string> lines = Play.Scene(out string next, 0);

        Assert.Contains("Wonderful! Take this, it is fresh from the barn.", lines);
        Assert.Equal("Thank you for the help today!", lines[lines.Count - 1]);
        Assert.Equal("mainMenuScene", next);
        Assert.False(VNDataManager.Instance.HasTargetSceneData);
        Menu.Screen<ExtrasController>(300);
    }

    [Fact]
    public void VariablesAreReadFromGlobalsThenSpecialsThenTheScene()
    {
        Play.NewGame();
        VNDataManager vn = VNDataManager.Instance;

        Assert.Equal("0", vn.GetData("Unset"));
        vn.SetData("Met_Amy", true);
        Assert.True(vn.GetBool("Met_Amy"));
        GameUtility.GetGameData().SetGlobalVariable("Met_Amy", "0");
        Assert.False(vn.GetBool("Met_Amy"));

        GirlsDataContainer.Instance.ModifyAffection(Girls.FARMER, 12);
        vn.SetData("amyRelationship", "99");
        Assert.Equal("12", vn.GetData("amyRelationship"));
        Assert.Equal("0", vn.GetData("Can_FertilityDay_Amy"));
        Assert.Equal("0", vn.GetData("Can_FertilityDay_Beatrice"));
        vn.SetData("arc_beatrice_1-3", 1);
        Assert.Equal("1", vn.GetData("Can_FertilityDay_Beatrice"));
        TimeDataContainer.Instance.SetDateTime(8, 0);
        Assert.Equal("1", vn.GetData("isMorning"));
        Assert.Equal("0", vn.GetData("isNight"));

        vn.SetData("IsDebug", 1);
        Assert.Equal("99", vn.GetData("amyRelationship"));
    }

    [Fact]
    public void SettingAnUnlockVariableUnlocksItsTopicsOnce()
    {
        Play.NewGame();
        VNDataManager vn = VNDataManager.Instance;

        vn.SetData("Met_Amy", 1);
        vn.SetData("Met_Amy", 1);
        vn.SetData("Met_Amy", 0);

        Assert.Single(vn.unlockedTopics);
        Assert.Equal("AmyTalkFarm", vn.unlockedTopics[0].topics[0].assetName);
    }

    /// <summary>A new day as the town begins it: the date, then the day's pool of event scenes.</summary>
    private static EventScenesManager Day(int month, int day, int hour)
    {
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(month, day, hour, 0));
        EventScenesManager.Instance.GetPossibleEventScenes();
        return EventScenesManager.Instance;
    }

    [Fact]
    public void TheTalkSceneOfTheDayPlaysForAmy()
    {
        Play.NewGame();
        VNDataManager.Instance.SetData("Met_Amy", 1);
        EventScenesManager events = Day(0, 1, 10);

        events.GetPossibleTalkScenes(Girls.FARMER);
        Assert.True(events.HasPossibleScenes);
        events.PlayTopMostEvent(true);
        List<string> lines = Play.Scene(out string next);

        Assert.Equal("Amy/AmyTalkFarm", VNDataManager.Instance.SceneToLoad);
        Assert.Contains("Thanks for listening. It means a lot.", lines);
        Assert.Equal(11, TimeDataContainer.Instance.CurrentDateTime.Hour);
        Assert.Equal(3f, Play.Affection(Girls.FARMER));
        Assert.Equal("gameSceneV2", next);
        events.GetPossibleTalkScenes(Girls.FARMER);
        Assert.False(events.HasPossibleScenes);
    }

    [Fact]
    public void APlaceSceneNeedsItsDateHourPlaceAndCondition()
    {
        Play.NewGame();
        EventScenesManager events = Day(0, 1, 10);
        PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.MARKET);

        events.GetPossibleSpecificLocationScenes();
        Assert.False(events.HasPossibleScenes);

        VNDataManager.Instance.SetData("Met_Amy", 1);
        Day(0, 0, 10).GetPossibleSpecificLocationScenes();
        Assert.False(events.HasPossibleScenes);
        Day(0, 1, 19).GetPossibleSpecificLocationScenes();
        Assert.False(events.HasPossibleScenes);
        PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.FARM_HOUSE_ROOM);
        Day(0, 2, 10).GetPossibleSpecificLocationScenes();
        Assert.False(events.HasPossibleScenes);
        PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.MARKET);
        events.GetPossibleSpecificLocationScenes();
        Assert.True(events.HasPossibleScenes);
        events.PlayTopMostEvent();
        Assert.Equal("Amy/AmyMarketEvent", VNDataManager.Instance.SceneToLoad);
    }
}
