using System.Collections.Generic;
using System.Linq;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The town's jobs: time and days, girls and places, talk topics, gifts, shop, training, calendar.</summary>
public class TownTests
{
    /// <summary>Main menu → New Game (Lance) → the intro, to the farm (a walk into town would start the tutorial):
    /// the squire's room on the first morning at 6:00, Amy met, her milk in the bag. The save folder.</summary>
    internal static string NewGame(bool easy = false)
    {
        string dir = Menu.NewGame("Lance", null, easy);
        Scene(0);
        return dir;
    }

    /// <summary>A fresh engine on the save folder: the main menu, Continue, the town of the last slot played.</summary>
    private static void Continue(string dir)
    {
        Menu.Click(Menu.Up(dir), "Continue");
        BackInTown();
    }

    /// <summary>The save folder of the second morning, played once.</summary>
    private static string secondMorning;

    /// <summary>A game continued (main menu → Continue) on its second morning, 6:00 in the squire's room, its opening
    /// line read, from a copy of its own of a save folder played once by clicks: a new game, out to the map, the
    /// afternoon skipped, home, rest and save. The day's events are pooled at its start, so Amy's talk and market
    /// events, which wait for her first meeting in the intro, play from this day on. The copy's folder.</summary>
    internal static string SecondMorning()
    {
        if (secondMorning == null)
        {
            NewGame();
            GoToMap();
            ToTheNextMorning();
            BackInTown();
            secondMorning = Boot.Copy(Application.persistentDataPath);
        }
        string dir = Boot.Copy(secondMorning);
        Continue(dir);
        SecondDaysLine();
        return dir;
    }

    /// <summary>The save folder of the demo's last morning, played once.</summary>
    private static string lastDay;

    /// <summary>The end of the demo, its keys live, reached by play: the morning of the demo's last day (the eighth,
    /// 1/8) plays its scene, whose last line loads endDemoScene. The game is played once from its second morning, each
    /// day out to the map, the afternoon skipped, home to rest and save; later calls continue (main menu → Continue)
    /// a copy of that folder, whose last save is that morning.</summary>
    internal static EndDemoScript EndOfTheDemo()
    {
        if (lastDay == null)
        {
            SecondMorning();
            for (int day = 1; day < 7; day++)
            {
                GoToMap();
                ToTheNextMorning();
                if (day < 6) BackInTown();
            }
        }
        else Menu.Click(Menu.Up(Boot.Copy(lastDay)), "Continue");
        Assert.True(Host.RunUntil(() => VNManager.Instance != null, 1000), "the last morning's scene did not play");
        lastDay = lastDay ?? Boot.Copy(Application.persistentDataPath);
        Assert.Equal((0, 7), (TimeDataContainer.Instance.CurrentDateTime.Month, TimeDataContainer.Instance.CurrentDateTime.Day));
        Assert.Equal("A week has passed since you came to the farm. Here the demo ends: thank you for playing!", global::Play.Scene(out string next).Last());
        Assert.Equal("endDemoScene", next);
        EndDemoScript end = null;
        Assert.True(Host.RunUntil(() => (end = Object.FindObjectOfType<EndDemoScript>()) != null && InputService.Instance.isKBNavActive
            && !TransitionHandler.Instance.Transitioning, 300), "the end of the demo did not come up");
        return end;
    }

    /// <summary>New Game+ from the end of the demo: the thank-you screen's Back, Yes to New Game+, OK to the slot
    /// reminder, slot 2; the next game's first morning (1/5) in the squire's room, the New Game+ tutorial's line read.</summary>
    internal static void NewGamePlus(EndDemoScript end)
    {
        EndDemoButton("OnBackFromTYScreen");
        Assert.Equal("Start a New Game+ that keeps your progress?", Menu.Answer(true));
        Assert.Equal("Select a slot for your New Game+ save.", Menu.Answer(true));
        Menu.Click(Menu.Screen<LoadGame>().GetComponentsInChildren<SlotComponentsHolder>()[1].gameObject);
        BackInTown();
        Assert.Equal((0, 4, 6, 0), When(TimeDataContainer.Instance.CurrentDateTime));
        Assert.Equal("A new game+: what you saw before stays on your calendar.", Line());
        Settle();
    }

    /// <summary>The end of the demo's arrow down to the named button, top to bottom (the links, Back, the thank-you
    /// screen's Back), and Enter on it.</summary>
    internal static void EndDemoButton(string name)
    {
        string selected = null;
        for (int i = 0; i < 11 && selected != name; i++) selected = Key(KeyCode.DownArrow);
        Assert.Equal(name, selected);
        Key(KeyCode.Return);
    }

    /// <summary>The line that opens the second day (the squire's room waits for it to be read), read.</summary>
    private static void SecondDaysLine()
    {
        Assert.Equal("A new day. The town is yours to explore.", Line());
        Settle();
    }

    /// <summary>Plays scene-script lines through the game's parser and its commands, as a VN scene's flowchart does.</summary>
    private static void Play(params string[] lines)
    {
        var scene = new GameObject("Scene");
        var flowchart = scene.AddComponent<Fungus.Flowchart>();
        Assert.True(scene.AddComponent<BELRENEXFlowchartExtension>().ParseSceneFileString("Test\ncreateBlock\tStart\n" + string.Join("\n", lines)));
        flowchart.SendFungusMessage(VNManager.SceneStartMessage);
        Host.RunFrames(2);
    }

    private static (int, int, int, int) When(MedivalDateTime t) { return (t.Month, t.Day, t.Hour, t.Mins); }

    /// <summary>Waits for the town's place screen (after a scene or a new day) and its fades.</summary>
    internal static void BackInTown()
    {
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null && !PopupService.Instance.CheckIfHasPopup(), 1000), "the town did not open");
        Settle();
    }

    /// <summary>The lines of the VN scene that plays now (the given choices taken), then the town again.</summary>
    private static List<string> Scene(params int[] choices)
    {
        Assert.True(Host.RunUntil(() => VNManager.Instance != null, 300), "no scene plays");
        List<string> lines = global::Play.Scene(out string next, choices);
        BackInTown();
        return lines;
    }

    /// <summary>Runs frames until the fades are over and the keys work again, as a player waits.</summary>
    internal static void Settle()
    {
        Host.RunFrames(3);
        Assert.True(Host.RunUntil(() => !TransitionHandler.Instance.Transitioning && !TransitionHandler.Instance.HasInputBlock(), 600), "the screen stayed in a fade");
        Host.RunFrames(3);
    }

    /// <summary>Clicks the button (or toggle) at that path of the scene or of a popup and waits for its fades.</summary>
    internal static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path + " is not on screen");
        Click(go);
    }

    private static void Click(GameObject go)
    {
        Assert.True(go.GetComponent<Selectable>().interactable, go.name + " cannot be clicked");
        ((IPointerClickHandler)go.GetComponent<Selectable>()).OnPointerClick(new PointerEventData(EventSystem.current));
        Settle();
    }

    /// <summary>The texts under that path.</summary>
    private static string[] Texts(string path)
    {
        return GameObject.Find(path).GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != "").ToArray();
    }

    /// <summary>The confirmation's question (and sub-question), answered with its first button (or the second).</summary>
    internal static string Confirm(bool yes = true)
    {
        var confirmation = Object.FindObjectOfType<ConfirmationCanvasScript>();
        Assert.True(confirmation != null, "nothing asked");
        string question = (confirmation.transform.Find("Text").GetComponent<Text>().text + " " + confirmation.transform.Find("SubText").GetComponent<Text>().text).Trim();
        Click("ConfirmationCanvas(Clone)/buttonComponent" + (yes ? 1 : 2));
        return question;
    }

    /// <summary>From the map: the time panel's skip button, the hours, OK.</summary>
    internal static void SkipHours(int hours)
    {
        Click("Town/TimeUI/SkipTime/Skip");
        for (int i = 1; i < hours; i++) Click("SkipTimeCanvas(Clone)/Plus");
        Click("SkipTimeCanvas(Clone)/OK");
    }

    /// <summary>From the map: home, inside, the squire's room.</summary>
    private static void GoToRoom()
    {
        Click("Town/Map/FARM_HOUSE");
        Click("Town/Places/FARM_HOUSE_EXTERIOR/FARM_HOUSE_LIVINGROOM");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/FARM_HOUSE_ROOM");
    }

    /// <summary>From the map: the afternoon skipped, home to the squire's room, rest and save.</summary>
    internal static void ToTheNextMorning()
    {
        SkipHours(8);
        GoToRoom();
        Click("Town/Places/FARM_HOUSE_ROOM/Rest");
        Click("RestSelectionCanvas(Clone)/RestAndSave");
    }

    /// <summary>From the squire's room: out to the map.</summary>
    internal static void GoToMap()
    {
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
    }

    /// <summary>From the squire's room: out to the map, the barracks, its training window.</summary>
    private static void ToTheBarracksTraining()
    {
        GoToMap();
        Click("Town/Map/BARRACKS");
        Confirm();
        Click("Town/Places/BARRACKS/Train");
    }

    /// <summary>The say dialogue's line, then a click that goes on.</summary>
    private static string Line()
    {
        TownSayDialogue say = TownController.Instance.townSayDialogue;
        Assert.True(say.gameObject.activeInHierarchy, "nothing is said");
        string text = say.storyText.text;
        Host.Press(KeyCode.Mouse0);
        Host.RunFrames(3);
        return text;
    }

    /// <summary>Presses the key once the keys work, as a player waits, and waits for what it opened; the selected
    /// button's name after it.</summary>
    internal static string Key(KeyCode key)
    {
        Assert.True(Host.RunUntil(() => InputService.Instance.isKBNavActive, 300), "the keys stayed blocked");
        Host.Press(key);
        Settle();
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        return selected == null ? null : selected.name;
    }

    private static SpecificLocations Place { get { return NewTownPlacesController.Instance.CurrentSpecificLocation; } }

    private static MedivalDateTime Now { get { return TimeDataContainer.Instance.CurrentDateTime; } }

    private static GirlController Amy { get { return GirlsDataContainer.Instance.GetGirl(Girls.FARMER); } }

    // Event scenes

    [Fact]
    public void AmysMorningVisitWaitsForHerMarketEventThenOpensTheNextDay()
    {
        SecondMorning();
        GoToMap();
        ToTheNextMorning();
        BackInTown();
        // Her visit's date has come, but its condition (her market event played) is false: the day opens with no scene.
        Assert.Equal((SpecificLocations.FARM_HOUSE_ROOM, 2, 6), (Place, Now.Day, Now.Hour));

        GoToMap();
        ToTheMarket();
        Click("Town/Places/MARKET/Back");
        Click("Town/Places/PLAZA/Back");
        Click("Town/Map/FARM_HOUSE");
        Confirm();
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        ToTheNextMorning();
        Assert.True(Host.RunUntil(() => VNManager.Instance != null, 900), "the morning's scene did not play");
        Assert.Equal(new[] { "Someone knocks at your door before the rooster is done.", "I had fun at the market, Lance. Come and find me on the farm today!" }, Scene());
        Assert.Equal((SpecificLocations.FARM_HOUSE_ROOM, 3, 6), (Place, Now.Day, Now.Hour));
    }

    [Fact]
    public void SerenasShopOpensWithHerSceneOnceFromTheSecondDay()
    {
        SecondMorning();
        GoToMap();
        ToTheShop();
        Assert.Equal(new[] { "You are early! Give me a moment to set out my wares.", "She lays out milk, flowers, herbs and buns on the counter." }, Scene());
        Assert.Equal(SpecificLocations.MARKET, Place);
        Click("Town/Places/MARKET/Shop");
        Assert.NotNull(Object.FindObjectOfType<ShopController>());
    }

    [Fact]
    public void ATrainingAtTheArchivesEndsWithTheArchivistsScene()
    {
        NewGame();
        GoToMap();
        Click("Town/Map/ARCHIVES");
        Confirm();
        Click("Town/Places/ARCHIVES/Train");
        Click("Town/TrainingWindow/Start");
        Assert.True(Host.RunUntil(() => GameObject.Find("Town/TrainingWindow/Result") != null, 600), "no result");
        Click("Town/TrainingWindow/Result/OK");
        Assert.Equal(new[] { "The old archivist looks over your notes and nods.", "He tells you to come back whenever you like: the books will wait." }, Scene());
        Assert.Equal(SpecificLocations.ARCHIVES, Place);
    }

    // Time and days

    [Fact]
    public void RestWaitsForTheAfternoonAsksBeforeSleepingUnsavedAndRestAndSaveOpensASavedDay()
    {
        string dir = NewGame();
        Assert.Equal((SpecificLocations.FARM_HOUSE_ROOM, 0, 6), (Place, Now.Day, Now.Hour));
        Click("Town/Places/FARM_HOUSE_ROOM/Rest");
        Assert.Equal("It is too early to sleep.", Line());
        Assert.Null(Object.FindObjectOfType<RestSelectionController>());

        GoToMap();
        SkipHours(8);
        GoToRoom();
        Assert.Equal((0, 14), (Now.Day, Now.Hour));
        Click("Town/Places/FARM_HOUSE_ROOM/Rest");
        Assert.Equal("What will you do?", TownController.Instance.townSayDialogue.storyText.text);
        Click("RestSelectionCanvas(Clone)/Rest");
        Assert.Equal("Go to sleep?", Confirm(false));
        Assert.Equal((0, 14), (Now.Day, Now.Hour));
        Click("RestSelectionCanvas(Clone)/RestAndSave");
        BackInTown();
        Assert.Equal((SpecificLocations.FARM_HOUSE_ROOM, 1, 6), (Place, Now.Day, Now.Hour));
        Assert.Equal(1, ((GamePlayer)new GamePlayerHandler().GetPlayer(1)).DateData["Day"]);

        ActionSelectionScript menu = Menu.Up(dir);
        Menu.Click(menu, "LoadGame");
        Menu.Click(Menu.Screen<LoadGame>().GetComponentInChildren<SlotComponentsHolder>().gameObject);
        Assert.Equal("Load the save in slot 1?", Menu.Answer(true));
        BackInTown();
        Assert.Equal((SpecificLocations.FARM_HOUSE_ROOM, 1, 6), (Place, Now.Day, Now.Hour));
        Assert.True(GameObject.Find("Town/Places/FARM_HOUSE_ROOM/Rest").GetComponent<Button>().interactable);
    }

    [Fact]
    public void DatesCarryOverAndTheEveningEndsTheDay()
    {
        Assert.Equal((1, 0, 0, 15), When(new MedivalDateTime(0, 29, 23, 30) + 45));
        Assert.Equal((0, 1, 1, 0), When(new MedivalDateTime(0, 0, 0, 1500)));
        var evening = new MedivalDateTime(0, 3, 20, 0);
        Assert.False(evening.CheckIfNewDay(60));
        Assert.True(evening.CheckIfNewDay(61));
        Assert.Equal(DayStatuses.EVENING, evening.DayStatus);
        Assert.Equal(Days.MONDAY, new MedivalDateTime(0, 6, 6, 0).CurrentDayOfWeek);
    }

    [Fact]
    public void OnlyAChangedDayIsANewDayAndARefusedSaveWritesNothing()
    {
        SecondMorning();
        int newDays = 0;
        TimeDataContainer.Instance.OnNewDayFound += () => newDays++;
        TimeDataContainer.Instance.IsDayEnded = false;

        TimeDataContainer.Instance.SetDateTime(20, 0);
        Assert.Equal(0, newDays);
        Assert.False(TimeDataContainer.Instance.IsDayEnded);

        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(0, 3, 6, 0));
        LEDataContainerManager.Instance.UpdateSaveDataOnNewDay(new object[] { false });
        Host.RunFrames(5);
        Assert.Equal(1, newDays);
        Assert.Equal(1, ((GamePlayer)new GamePlayerHandler().GetPlayer(1)).DateData["Day"]);
    }

    // Girls and places

    [Fact]
    public void GirlsKeepTheirScheduleAndTheScenesMoveThemAndThePlayer()
    {
        SecondMorning();
        Assert.Equal(SpecificLocations.FARM_HOUSE_EXTERIOR, Amy._CurrentLocation);

        TimeDataContainer.Instance.AddTime(6 * 60);
        Assert.Equal(new[] { Amy }, GirlsDataContainer.Instance.GetGirlsInArea(SpecificLocations.MARKET));

        Play("setGirlLocation\tAmy\tplaza", "setLocation\ttavern");
        Assert.Equal(SpecificLocations.MARKET, Amy._CurrentLocation);
        Assert.Equal(TownLocations.TAVERN, PlayerDataContainer.Instance.LastPlayerTownLocation);
        Assert.Equal(SpecificLocations.TAVERN, PlayerDataContainer.Instance.LastPlayerSpecificLocation);

        TimeDataContainer.Instance.AddTime(30);
        Assert.Equal(SpecificLocations.PLAZA, Amy._CurrentLocation);
        TimeDataContainer.Instance.AddTime(30);
        Assert.Equal(SpecificLocations.MARKET, Amy._CurrentLocation);
    }

    [Fact]
    public void TravelOverTheMapTakesTheRoadsTimeAndSerenaOpensTheMarket()
    {
        SecondMorning();
        Assert.Equal("Back", Key(KeyCode.UpArrow));
        Assert.Equal("Rest", Key(KeyCode.DownArrow));
        Assert.Equal("Stats", Key(KeyCode.DownArrow));
        Assert.Equal("Rest", Key(KeyCode.UpArrow));
        Assert.Equal("Back", Key(KeyCode.UpArrow));
        Key(KeyCode.Return);
        Assert.Equal(SpecificLocations.FARM_HOUSE_LIVINGROOM, Place);
        Assert.Equal("Back", Key(KeyCode.UpArrow));
        Assert.Equal("FARM_HOUSE_ROOM", Key(KeyCode.DownArrow));
        Assert.Equal("Back", Key(KeyCode.UpArrow));
        Key(KeyCode.Return);
        Assert.Equal(SpecificLocations.FARM_HOUSE_EXTERIOR, Place);
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        Assert.Equal(SpecificLocations.NONE, Place);
        Click("Town/Map/PLAZA");
        Assert.Equal("Go to <color=cyan>Plaza</color>? (Arrival: 07:15 AM)", Confirm());
        Assert.Contains("Welcome to town, Lance! I am Serena, and my shop is in the market, just past the plaza.", Scene());
        Assert.Equal((SpecificLocations.PLAZA, 7, 15), (Place, Now.Hour, Now.Mins));

        Click("Town/Places/PLAZA/MARKET");
        Assert.Contains("Maybe next time, then.", Scene(1));
        Assert.Equal(SpecificLocations.MARKET, Place);
        Click("Town/Places/MARKET/Back");
        Click("Town/Places/PLAZA/Back");
        Click("Town/Map/BARRACKS");
        Confirm();
        Assert.Equal((SpecificLocations.BARRACKS, 7, 45), (Place, Now.Hour, Now.Mins));
        Assert.True(GameObject.Find("Town/Places/BARRACKS/Girls/WARRIOR").activeInHierarchy);
    }

    [Fact]
    public void TheMapsArrowsGoFromPlaceToPlaceAndEnterTravelsThere()
    {
        NewGame();
        GoToMap();
        Assert.Equal("PLAZA", Key(KeyCode.UpArrow));
        Assert.Equal("BARRACKS", Key(KeyCode.RightArrow));
        Key(KeyCode.Return);
        Assert.NotNull(Object.FindObjectOfType<ConfirmationCanvasScript>());
        Key(KeyCode.Return);
        Assert.Equal(SpecificLocations.BARRACKS, Place);
    }

    [Fact]
    public void FertilityDayGathersTheGirlsUntilOneIsChosenAndNightFindsNoSchedule()
    {
        SecondMorning();
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(2, 13, 6, 0));
        Assert.All(GirlsDataContainer.Instance.GirlsList, g => Assert.Equal(SpecificLocations.PLAZA, g._CurrentLocation));

        VNDataManager.Instance.SetData("fertility_amy", 1);
        TimeDataContainer.Instance.AddTime(60);
        Assert.Equal(SpecificLocations.FARM_HOUSE_EXTERIOR, Amy._CurrentLocation);

        TimeDataContainer.Instance.SetDateTime(22, 0);
        Assert.Equal(SpecificLocations.FARM_HOUSE_EXTERIOR, Amy._CurrentLocation);
        Assert.Equal(SpecificLocations.NONE, Amy.LookAheadSched(TimeDataContainer.Instance.CurrentDateTime));
    }

    // Talk topics

    [Fact]
    public void AmysTalkEventComesFirstThenTheTopicScreenOpensATopic()
    {
        SecondMorning();
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        Assert.Equal(new[] { "The cows have been restless lately.", "Thanks for listening. It means a lot.", "Amy's affection changed by 3. \n" }, Scene());
        Assert.Equal((SpecificLocations.FARM_HOUSE_EXTERIOR, 7, 8f), (Place, Now.Hour, Amy.Affection));

        Click("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        TownSayDialogue say = TownController.Instance.townSayDialogue;
        Assert.Equal("Hello, Lance!", say.storyText.text);
        GameObject amyPanel = say.transform.Find("nameBotRect/WaifuNamePanel").gameObject;
        Assert.True(amyPanel.activeSelf);
        Assert.Equal("Amelie", amyPanel.transform.Find("NameText").GetComponent<Text>().text);
        Assert.NotNull(amyPanel.GetComponentInChildren<GirlHeartScript>());
        Assert.Equal(new[] { "The farm" }, Texts("TopicSelectionCanvas(Clone)/Topics"));
        Click("TopicSelectionCanvas(Clone)/Topics/Normal/Topic0");
        Assert.Equal(new[] { "The cows have been restless lately.", "You have heard this story before, have you not?" }, Scene());
    }

    [Fact]
    public void ATopicUnlocksOnceAndOnlyWhenItsVariableTurnsTrue()
    {
        SecondMorning();
        VNDataManager.Instance.SetData("Met_Amy", 0);
        VNDataManager.Instance.SetData("AmyTalkFarm_Done", 1);
        Assert.Empty(VNDataManager.Instance.unlockedTopics);

        VNDataManager.Instance.SetData("Met_Amy", 1);
        VNDataManager.Instance.SetData("Met_Amy", 1);
        Assert.Single(VNDataManager.Instance.unlockedTopics);
    }

    // Gifts

    /// <summary>From the farm's yard, Amy there: her topic screen, Gift, the item's cell; the scene it plays.</summary>
    private static List<string> GiveAmy(string item, params int[] choices)
    {
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        Assert.Equal("Gift", TownController.Instance.townSayDialogue.m_ActionButton.GetComponentInChildren<Text>().text);
        Click("Town/TownSayDialogue/Action");
        Transform cells = GameObject.Find("TopicSelectionCanvas(Clone)/Gifts/Scroll/Content").transform;
        Click(cells.Cast<Transform>().Single(c => c.Find("Name").GetComponent<Text>().text == item).gameObject);
        return Scene(choices);
    }

    /// <summary>From the farm's yard: out, the afternoon, home to the squire's room, rest and save, out again.</summary>
    private static void NextDayInTheYard()
    {
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        ToTheNextMorning();
        BackInTown();
        if (Now.Day == 1) SecondDaysLine();
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
    }

    [Fact]
    public void GiftsChangeAffectionByHerLikingAndTheFirstLoveScenePlaysOnce()
    {
        NewGame();
        GoToMap();
        ToTheShop();
        foreach (int item in new[] { 1, 1, 3 })
        {
            Click(GameObject.Find("ShopCanvas(Clone)/Items/Content").transform.GetChild(item).Find("Buy").gameObject);
            Confirm();
        }
        Click("Town/TownSayDialogue/LeavePanel/Leave");
        Click("Town/Places/MARKET/Back");
        Click("Town/Places/PLAZA/Back");
        Click("Town/Map/FARM_HOUSE");
        Confirm();
        Assert.Equal(5f, Amy.Affection);
        Assert.Contains("Thank you. I will keep them by my window.", GiveAmy("Wildflower Bouquet", 0));
        Assert.Equal(16f, Amy.Affection);
        Assert.True(GameUtility.GetGameData().isAchievementUnlocked("116"));
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        Click("Town/TownSayDialogue/Action");
        Assert.Equal("You already gave her a gift today.", Confirm());
        Host.Press(KeyCode.Escape);
        Settle();
        Assert.Null(Object.FindObjectOfType<TopicsController>());

        NextDayInTheYard();
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        Assert.Contains("The cows have been restless lately.", Scene());
        Assert.Equal(19f, Amy.Affection);
        Assert.Contains("Oh... I am not really fond of these.", GiveAmy("Sweet Bun"));
        Assert.Equal(19f, Amy.Affection);
        NextDayInTheYard();
        Assert.Contains("Flowers again? You really do spoil me, Lance.", GiveAmy("Wildflower Bouquet"));
        Assert.Equal(129f, Amy.Affection);
        Assert.Equal(1, Assert.Single(InventoryDataContainer.Instance.m_Items).ItemID);
    }

    /// <summary>How many of that item the bag holds.</summary>
    private static int InBag(int id) { return InventoryDataContainer.Instance.m_Items.Where(i => i.ItemID == id).Sum(i => i.Quantity); }

    /// <summary>The hotspots of the yard's morning background, as the time of day loads it.</summary>
    internal const string YardHotspots = "Town/Places/FARM_HOUSE_EXTERIOR/Animals/YardMorning(Clone)/Hotspots/";

    /// <summary>The yard played on from a new game without a reload: on the first morning Bessy is away and the flowers
    /// give their bouquet; the second morning Bessy is back, her milk and the flowers' bouquet by a click each (their
    /// achievements: the flower picker, and every moving object clicked), nothing from Bessy again that day; the next
    /// day her milk again.</summary>
    [Fact]
    public void BessyAndTheYardsFlowersGiveTheirItemByAClickOnceADay()
    {
        NewGame();
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Assert.Null(GameObject.Find(YardHotspots + "Bessy"));
        Click(YardHotspots + "Flowers");
        Assert.Equal("Obtained Wildflower Bouquet!", Line());

        NextDayInTheYard();
        Click(YardHotspots + "Bessy");
        Assert.Equal("Obtained Bessy's Milk!", Line());
        Click(YardHotspots + "Flowers");
        Assert.Equal("Obtained Wildflower Bouquet!", Line());
        Assert.True(GameUtility.GetGameData().isAchievementUnlocked("107") && GameUtility.GetGameData().isAchievementUnlocked("104"));
        Click(YardHotspots + "Bessy");
        Assert.Equal("There is nothing here.", Line());
        Assert.Equal((1, 2), (InBag(92), InBag(2)));

        NextDayInTheYard();
        Click(YardHotspots + "Bessy");
        Line();
        Assert.Equal((2, 2), (InBag(92), InBag(2)));
    }

    [Fact]
    public void AmyAnswersMilkWithTheLineItsConditionPicks()
    {
        SecondMorning();
        GiftResponsSet response = Amy.GiftResponsesCollection.GetGiftResponse(new ItemObject(1, 1));

        Assert.Equal(GiftResponseTypes.LIKE, response.ForResponseType);
        Assert.Equal("Milk! You know me too well.", response.ResponseText);
        Assert.Equal("0", VNDataManager.Instance.GetData("giftID"));
    }

    [Fact]
    public void ASecondGiftOfTheSameKindIsADupeAndFirstLoveWaitsForItsScene()
    {
        SecondMorning();
        var bun = new ItemObject(4, 1);
        Assert.Equal("Oh... I am not really fond of these.", Amy.GiftResponsesCollection.GetGiftResponse(bun).ResponseText);

        Amy.SetGift(bun.GetItem());
        GiftResponsSet dupe = Amy.GiftResponsesCollection.GetGiftResponse(bun);
        Assert.Equal(GiftResponseTypes.DUPE, dupe.ForResponseType);
        Assert.Equal(GiftResponseTypes.DISLIKE, dupe.PrevResponseType);

        Assert.Equal(GiftResponseTypes.VERY_LOVE, GameLoader.Instance.GirlPreferencesData.GetGiftResponse(Girls.FARMER, 2));
        Assert.Equal(GiftResponseTypes.NEUTRAL, GameLoader.Instance.GirlPreferencesData.GetGiftResponse(Girls.NOTGIRL, 2));
        Assert.Equal("AmyGiftLove", Amy.GiftResponsesCollection.FirstLoveScene);
        Assert.True(Amy.GiftResponsesCollection.IsFirstLove());
        VNDataManager.Instance.SetData("Amy_FirstLove", 1);
        Assert.False(Amy.GiftResponsesCollection.IsFirstLove());
    }

    // Shop and inventory

    /// <summary>From the map: the plaza (Serena's greeting, which opens the market), the market (from the second day
    /// Amy's market event first, her flowers not bought).</summary>
    private static void ToTheMarket()
    {
        Click("Town/Map/PLAZA");
        Confirm();
        Scene();
        Click("Town/Places/PLAZA/MARKET");
        if (Now.Day > 0) Assert.Contains("Maybe next time, then.", Scene(1));
    }

    /// <summary>From the map: the market, the shop.</summary>
    private static void ToTheShop()
    {
        ToTheMarket();
        Click("Town/Places/MARKET/Shop");
    }

    [Fact]
    public void SerenasShopSellsForGoldAndBuysBackAtHalfPriceByTheQuantityChosen()
    {
        NewGame();
        GoToMap();
        ToTheShop();
        TownSayDialogue say = TownController.Instance.townSayDialogue;
        Assert.Equal("Serena", say.nameText.text);
        Assert.Contains(say.storyText.text, new[] { "Welcome to my shop! Take a look around.", "Back again? I have just the thing for you." });
        Transform items = GameObject.Find("ShopCanvas(Clone)/Items/Content").transform;
        Assert.Equal(new[] { "Fresh Milk", "Wildflower Bouquet", "Healing Herb", "Sweet Bun" }, items.Cast<Transform>().Select(i => i.Find("m_NameText").GetComponent<Text>().text));

        for (int i = 0; i < 2; i++)
        {
            Click(items.GetChild(0).Find("Buy").gameObject);
            Assert.Equal("Buy Fresh Milk?", Confirm());
        }
        Assert.Contains(say.storyText.text, new[] { "Thank you kindly!", "A fine choice." });
        Assert.Equal(960f, PlayerDataContainer.Instance.Gold);
        Assert.Equal(3, InventoryDataContainer.Instance.GetItem(1).Quantity);

        Click("ShopCanvas(Clone)/Tabs/Sell");
        Assert.Equal(new[] { "Fresh Milk", "A bottle of milk from the farm.", "10", "x 3", "Sell" }, Texts("ShopCanvas(Clone)/Items/Content"));
        Click(items.GetChild(0).Find("Buy").gameObject);
        Assert.Equal(new[] { "1", "10", "Held: 3" }, Texts("SellItemCanvas(Clone)").Take(3));
        Click("SellItemCanvas(Clone)/NextButton");
        Assert.Equal(new[] { "2", "20", "Held: 3" }, Texts("SellItemCanvas(Clone)").Take(3));
        Click("SellItemCanvas(Clone)/Sell");
        Assert.Equal("Sell 2 Fresh Milk?", Confirm());
        Assert.Equal(980f, PlayerDataContainer.Instance.Gold);
        Assert.Equal(1, InventoryDataContainer.Instance.GetItem(1).Quantity);
        Assert.Equal("Thanks for the item.", say.storyText.text);
        Click("Town/TownSayDialogue/LeavePanel/Leave");
        Assert.Null(Object.FindObjectOfType<ShopController>());
        Assert.Equal(SpecificLocations.MARKET, Place);
    }

    [Fact]
    public void ItemsLeaveTheBagOneByOneAndAShopIsKeptOnce()
    {
        SecondMorning();
        InventoryDataContainer.Instance.AddItem(1, 1);
        Assert.Equal(2, InventoryDataContainer.Instance.GetItem(1).Quantity);
        InventoryDataContainer.Instance.RemoveItem(1, 1);
        Assert.Equal(1, InventoryDataContainer.Instance.GetItem(1).Quantity);
        InventoryDataContainer.Instance.RemoveItem(2, 1);
        InventoryDataContainer.Instance.RemoveItem(1, 1);
        Assert.Null(InventoryDataContainer.Instance.GetItem(1));

        PlayerDataContainer.Instance.RemoveGold(-50);
        PlayerDataContainer.Instance.AddGold(-20);
        Assert.Equal(970f, PlayerDataContainer.Instance.Gold);

        ShopsManager.Instance.GetShop("MarketShop");
        ShopsManager.Instance.GetShop("MarketShop");
        Assert.Single(ShopsManager.Instance.shops);
    }

    [Fact]
    public void ASavedBagDropsAnItemTheDataDoesNotKnow()
    {
        SecondMorning();
        var saved = new System.Collections.Generic.Dictionary<string, object>
        {
            ["0"] = new ItemObject(2, 3).ToDict(),
            ["1"] = new ItemObject(99, 1).ToDict(),
        };
        InventoryDataContainer.Instance.Load(saved);
        Assert.Equal(2, Assert.Single(InventoryDataContainer.Instance.m_Items).ItemID);
    }

    // Training and stats

    [Fact]
    public void LightTrainingLevelsStrengthUpWhichUnlocksTheHeavyOne()
    {
        NewGame();
        // Set in code: strength 6 with 190 experience is 56 light trainings (10 experience each) past the new game's 1.
        PlayerStat strength = PlayerDataContainer.Instance.GetStat(PlayerStats.STRENGTH);
        strength.Level = 6;
        strength.CurrentExp = 190;
        ToTheBarracksTraining();
        Assert.True(GameObject.Find("Town/TrainingWindow/Kinds/Light").GetComponent<Toggle>().isOn);
        Assert.False(GameObject.Find("Town/TrainingWindow/Kinds/Heavy").GetComponent<Toggle>().interactable);
        Assert.Equal("Training ends at <color=cyan>08:45 AM</color>", GameObject.Find("Town/TrainingWindow/timeEndText").GetComponent<Text>().text);

        Click("Town/TrainingWindow/Start");
        Assert.True(Host.RunUntil(() => GameObject.Find("Town/TrainingWindow/Result") != null, 600), "no result");
        Assert.Equal("CONGRATULATIONS!", GameObject.Find("Town/TrainingWindow/Result/resultHeader").GetComponent<Text>().text);
        Assert.Equal((7, 0f, 950f, 8, 45), (strength.Level, strength.CurrentExp, PlayerDataContainer.Instance.Gold, Now.Hour, Now.Mins));
        Click("Town/TrainingWindow/Result/OK");

        Click("Town/TrainingWindow/Kinds/Heavy");
        Assert.Equal("200", GameObject.Find("Town/TrainingWindow/windowCostText").GetComponent<Text>().text);
        Click("Town/TrainingWindow/Start");
        Assert.True(Host.RunUntil(() => GameObject.Find("Town/TrainingWindow/Result") != null, 600), "no result");
        Assert.Equal("NOTHING HAPPENED.", GameObject.Find("Town/TrainingWindow/Result/resultHeader").GetComponent<Text>().text);
        Assert.Equal((7, 50f, 750f, 11, 45), (strength.Level, strength.CurrentExp, PlayerDataContainer.Instance.Gold, Now.Hour, Now.Mins));
        Click("Town/TrainingWindow/Result/OK");
        Click("Town/TrainingWindow/Close");
        Assert.Null(GameObject.Find("Town/TrainingWindow"));
        Assert.Equal(SpecificLocations.BARRACKS, Place);
    }

    [Fact]
    public void EasyGivesHalfAgainTheTrainingExperienceOfNormal()
    {
        NewGame(easy: true);
        ToTheBarracksTraining();
        Click("Town/TrainingWindow/Start");
        Assert.True(Host.RunUntil(() => GameObject.Find("Town/TrainingWindow/Result") != null, 600), "no result");
        Assert.Equal(15f, PlayerDataContainer.Instance.GetStat(PlayerStats.STRENGTH).CurrentExp);
    }

    [Fact]
    public void ATrainingIsChosenAndStartedByKeys()
    {
        NewGame();
        ToTheBarracksTraining();
        Assert.Equal("Light", Key(KeyCode.DownArrow));
        Key(KeyCode.Return);
        Assert.True(GameObject.Find("Town/TrainingWindow/Kinds/Light").GetComponent<Toggle>().isOn);
        Assert.Equal("Light", Key(KeyCode.DownArrow));
        Assert.Equal("Start", Key(KeyCode.DownArrow));
        Key(KeyCode.Return);
        Assert.True(Host.RunUntil(() => GameObject.Find("Town/TrainingWindow/Result") != null, 600), "no result");
        Assert.Equal((10f, 950f), (PlayerDataContainer.Instance.GetStat(PlayerStats.STRENGTH).CurrentExp, PlayerDataContainer.Instance.Gold));
    }

    [Fact]
    public void ExperienceCarriesOverLevelsAndStopsAtTheTop()
    {
        var stat = new PlayerStat(1, 10, 0);
        stat.AddExp(100);
        Assert.Equal((3, 30f), (stat.Level, stat.CurrentExp));

        var top = new PlayerStat(9, 10, 0);
        top.AddExp(1000);
        Assert.Equal(10, top.Level);
        Assert.True(top.isMaxLevel());
    }

    [Fact]
    public void TrainingWithoutAKindOnlyPassesTime()
    {
        SecondMorning();
        TrainingActivity archives = Object.FindObjectsOfType<TrainingActivity>().Single(a => a.StatToTrain == PlayerStats.INTELIGENCE);
        archives.Do();
        Assert.Equal((0, 1, 7, 0), When(TimeDataContainer.Instance.CurrentDateTime));
        Assert.Equal(0f, PlayerDataContainer.Instance.GetStat(PlayerStats.INTELIGENCE).CurrentExp);
    }

    // Calendar

    [Fact]
    public void ASetVariableMarksItsDayOnTheCalendar()
    {
        SecondMorning();
        var calendar = CalendarDataContainer.Instance;
        DSUnlockedEvent lake = GameLoader.Instance.CalendarData.DSUnlockedEvents.Single(e => e.date == "1|10");
        Assert.True(calendar.IsUnlocked(lake.variableUnlock));
        Assert.False(calendar.IsChanged(lake.variableChange));

        Play("setVariable\tAmyMarketEvent_Done\t\t1");
        Assert.Equal(new[] { "AmyMarketEvent_Done" }, calendar.GetEventsForDate(Now));
        Assert.Equal("event_amy", GameLoader.Instance.CalendarData.DSEvents.Single(e => e.vnVariable == "AmyMarketEvent_Done").eventIcon);
        Assert.True(calendar.IsChanged(lake.variableChange));
    }

    [Fact]
    public void AnEventKeepsItsFirstDateThroughASave()
    {
        string dir = SecondMorning();
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(0, 4, 6, 0));
        CalendarDataContainer.Instance.UnlockCalendarDesc("Met_Amy");
        LEDataContainerManager.Instance.UpdateSaveDataOnNewDay(null);
        Host.RunFrames(5);

        Continue(dir);
        Assert.True(CalendarDataContainer.Instance.IsUnlocked("Met_Amy", new MedivalDateTime(0, 0, 6, 0)));
        Assert.True(CalendarDataContainer.Instance.IsChanged("AmyMarketEvent_Done|Met_Amy"));
    }
}
