using System.Collections.Generic;
using System.Linq;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The town's jobs: time and days, girls and places, talk topics, gifts, shop, training, tutorials, calendar.</summary>
public class TownTests
{
    /// <summary>The main menu, then a game on slot 1 on its second day, 6:00: SetUpGame takes it to the town.</summary>
    private static string Town()
    {
        string dir = Boot.MainMenu();
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", 1);
        GameLoader.Instance.LoadGame(1);
        LEDataContainerManager.Instance.ManualLoad();
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(0, 1, 6, 0));
        LEDataContainerManager.Instance.SetUpGame();
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "gameSceneV2", 300), "the town did not load");
        return dir;
    }

    /// <summary>A fresh engine on the same save folder: the main menu, then slot 1 loaded as Continue does.</summary>
    private static void LoadSlot1(string dir)
    {
        Boot.MainMenu(dir);
        GameLoader.Instance.LoadGame(1);
        LEDataContainerManager.Instance.ManualLoad();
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

    /// <summary>A game continued on slot 1 on the given day (from 0) at 6:00, as a game that has played its intro
    /// saves it (Lance has met Amy; the given items are in the bag): the main menu, the slot's data, then the new day
    /// that opens in the squire's room.</summary>
    private static string Continued(int day, params int[] items)
    {
        Menu.Up();
        string dir = Application.persistentDataPath;
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", 1);
        GameLoader.Instance.LoadGame(1);
        LEDataContainerManager.Instance.ManualLoad();
        PlayerDataContainer.Instance.SquireName = "Lance";
        VNDataManager.Instance.SetData("Met_Amy", 1);
        foreach (int item in items) InventoryDataContainer.Instance.AddItem(item, 1);
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(0, day, 6, 0));
        LEDataContainerManager.Instance.SetUpGame();
        BackInTown();
        return dir;
    }

    /// <summary>Waits for the town's place screen (after a scene or a new day) and its fades.</summary>
    private static void BackInTown()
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
    private static string Confirm(bool yes = true)
    {
        var confirmation = Object.FindObjectOfType<ConfirmationCanvasScript>();
        Assert.True(confirmation != null, "nothing asked");
        string question = (confirmation.transform.Find("Text").GetComponent<Text>().text + " " + confirmation.transform.Find("SubText").GetComponent<Text>().text).Trim();
        Click("ConfirmationCanvas(Clone)/buttonComponent" + (yes ? 1 : 2));
        return question;
    }

    /// <summary>From the map: the time panel's skip button, the hours, OK.</summary>
    private static void SkipHours(int hours)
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

    /// <summary>From the squire's room: out to the map.</summary>
    private static void GoToMap()
    {
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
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

    private static SpecificLocations Place { get { return NewTownPlacesController.Instance.CurrentSpecificLocation; } }

    private static MedivalDateTime Now { get { return TimeDataContainer.Instance.CurrentDateTime; } }

    private static GirlController Amy { get { return GirlsDataContainer.Instance.GetGirl(Girls.FARMER); } }

    // 13. Time and days

    [Fact]
    public void RestWaitsForTheAfternoonAsksBeforeSleepingUnsavedAndRestAndSaveOpensASavedDay()
    {
        string dir = Continued(2);
        Assert.Equal(SpecificLocations.FARM_HOUSE_ROOM, Place);
        Click("Town/Places/FARM_HOUSE_ROOM/Rest");
        Assert.Equal("It is too early to sleep.", Line());
        Assert.Null(Object.FindObjectOfType<RestSelectionController>());

        GoToMap();
        SkipHours(8);
        GoToRoom();
        Assert.Equal((2, 14), (Now.Day, Now.Hour));
        Click("Town/Places/FARM_HOUSE_ROOM/Rest");
        Assert.Equal("What will you do?", TownController.Instance.townSayDialogue.storyText.text);
        Click("RestSelectionCanvas(Clone)/Rest");
        Assert.Equal("Go to sleep?", Confirm(false));
        Assert.Equal((2, 14), (Now.Day, Now.Hour));
        Click("RestSelectionCanvas(Clone)/RestAndSave");
        BackInTown();
        Assert.Equal((SpecificLocations.FARM_HOUSE_ROOM, 3, 6), (Place, Now.Day, Now.Hour));
        Assert.Equal(3, ((GamePlayer)new GamePlayerHandler().GetPlayer(1)).DateData["Day"]);

        ActionSelectionScript menu = Menu.Up(dir);
        Menu.Click(menu, "LoadGame");
        Menu.Click(Menu.Screen<LoadGame>().GetComponentInChildren<SlotComponentsHolder>().gameObject);
        Assert.Equal("Load the save in slot 1?", Menu.Answer(true));
        BackInTown();
        Assert.Equal((SpecificLocations.FARM_HOUSE_ROOM, 3, 6), (Place, Now.Day, Now.Hour));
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
        Town();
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

    // 14. Girls and places

    [Fact]
    public void GirlsKeepTheirScheduleAndTheScenesMoveThemAndThePlayer()
    {
        Town();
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
        Continued(2);
        Host.Press(KeyCode.DownArrow);
        Host.RunFrames(3);
        Assert.Equal("Back", EventSystem.current.currentSelectedGameObject.name);
        Host.Press(KeyCode.Return);
        Settle();
        Assert.Equal(SpecificLocations.FARM_HOUSE_LIVINGROOM, Place);
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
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
    public void FertilityDayGathersTheGirlsUntilOneIsChosenAndNightFindsNoSchedule()
    {
        Town();
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(2, 13, 6, 0));
        Assert.All(GirlsDataContainer.Instance.GirlsList, g => Assert.Equal(SpecificLocations.PLAZA, g._CurrentLocation));

        VNDataManager.Instance.SetData("fertility_amy", 1);
        TimeDataContainer.Instance.AddTime(60);
        Assert.Equal(SpecificLocations.FARM_HOUSE_EXTERIOR, Amy._CurrentLocation);

        TimeDataContainer.Instance.SetDateTime(22, 0);
        Assert.Equal(SpecificLocations.FARM_HOUSE_EXTERIOR, Amy._CurrentLocation);
        Assert.Equal(SpecificLocations.NONE, Amy.LookAheadSched(TimeDataContainer.Instance.CurrentDateTime));
    }

    // 15. Talk topics

    [Fact]
    public void AmysTalkEventComesFirstThenTheTopicScreenOpensATopic()
    {
        Continued(2);
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        Assert.Equal(new[] { "The cows have been restless lately.", "Thanks for listening. It means a lot.", "Amy's affection changed by 3. \n", "New topics to talk about with Amelie!" }, Scene());
        Assert.Equal((SpecificLocations.FARM_HOUSE_EXTERIOR, 7), (Place, Now.Hour));

        Click("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        Assert.Equal("Hello, Lance!", TownController.Instance.townSayDialogue.storyText.text);
        Assert.Equal(new[] { "The farm" }, Texts("TopicSelectionCanvas(Clone)/Topics"));
        Click("TopicSelectionCanvas(Clone)/Topics/Normal/Topic0");
        Assert.Equal(new[] { "The cows have been restless lately.", "You have heard this story before, have you not?" }, Scene());
    }

    [Fact]
    public void ATopicUnlocksOnceAndOnlyWhenItsVariableTurnsTrue()
    {
        Town();
        VNDataManager.Instance.SetData("Met_Amy", 0);
        VNDataManager.Instance.SetData("AmyTalkFarm_Done", 1);
        Assert.Empty(VNDataManager.Instance.unlockedTopics);

        VNDataManager.Instance.SetData("Met_Amy", 1);
        VNDataManager.Instance.SetData("Met_Amy", 1);
        Assert.Single(VNDataManager.Instance.unlockedTopics);
    }

    // 16. Gifts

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
        SkipHours(8);
        GoToRoom();
        Click("Town/Places/FARM_HOUSE_ROOM/Rest");
        Click("RestSelectionCanvas(Clone)/RestAndSave");
        BackInTown();
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
    }

    [Fact]
    public void GiftsChangeAffectionByHerLikingAndTheFirstLoveScenePlaysOnce()
    {
        Continued(2, 1, 4, 2, 2);
        VNDataManager.Instance.SetData("AmyTalkFarm_Done", 1);
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Assert.Contains("Milk! You know me too well.", GiveAmy("Fresh Milk"));
        Assert.Equal(4f, Amy.Affection);
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Girls/FARMER");
        Click("Town/TownSayDialogue/Action");
        Assert.Equal("You already gave her a gift today.", Confirm());
        Host.Press(KeyCode.Escape);
        Settle();
        Assert.Null(Object.FindObjectOfType<TopicsController>());

        NextDayInTheYard();
        Assert.Contains("Oh... I am not really fond of these.", GiveAmy("Sweet Bun"));
        Assert.Equal(4f, Amy.Affection);
        NextDayInTheYard();
        Assert.Contains("Thank you. I will keep them by my window.", GiveAmy("Wildflower Bouquet", 0));
        Assert.Equal(15f, Amy.Affection);
        NextDayInTheYard();
        Assert.Contains("Another one? Well, thank you anyway.", GiveAmy("Wildflower Bouquet"));
        Assert.Equal(70f, Amy.Affection);
        Assert.Empty(InventoryDataContainer.Instance.m_Items);
    }

    [Fact]
    public void AmyAnswersMilkWithTheLineItsConditionPicks()
    {
        Town();
        GiftResponsSet response = Amy.GiftResponsesCollection.GetGiftResponse(new ItemObject(1, 1));

        Assert.Equal(GiftResponseTypes.LIKE, response.ForResponseType);
        Assert.Equal("Milk! You know me too well.", response.ResponseText);
        Assert.Equal("0", VNDataManager.Instance.GetData("giftID"));
    }

    [Fact]
    public void ASecondGiftOfTheSameKindIsADupeAndFirstLoveWaitsForItsScene()
    {
        Town();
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

    // 17. Shop and inventory

    [Fact]
    public void SerenasShopSellsForGoldAndBuysBackAtHalfPriceByTheQuantityChosen()
    {
        Continued(2);
        GoToMap();
        Click("Town/Map/PLAZA");
        Confirm();
        Scene();
        Click("Town/Places/PLAZA/MARKET");
        Scene(1);
        Click("Town/Places/MARKET/Shop");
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
        Assert.Equal(2, InventoryDataContainer.Instance.GetItem(1).Quantity);

        Click("ShopCanvas(Clone)/Tabs/Sell");
        Assert.Equal(new[] { "Fresh Milk", "A bottle of milk from the farm.", "10", "x 2", "Sell" }, Texts("ShopCanvas(Clone)/Items/Content"));
        Click(items.GetChild(0).Find("Buy").gameObject);
        Assert.Equal(new[] { "1", "10", "Held: 2" }, Texts("SellItemCanvas(Clone)").Take(3));
        Click("SellItemCanvas(Clone)/NextButton");
        Assert.Equal(new[] { "2", "20", "Held: 2" }, Texts("SellItemCanvas(Clone)").Take(3));
        Click("SellItemCanvas(Clone)/Sell");
        Assert.Equal("Sell 2 Fresh Milk?", Confirm());
        Assert.Equal(980f, PlayerDataContainer.Instance.Gold);
        Assert.Null(InventoryDataContainer.Instance.GetItem(1));
        Assert.Equal("Thanks for the item.", say.storyText.text);
        Click("Town/TownSayDialogue/LeavePanel/Leave");
        Assert.Null(Object.FindObjectOfType<ShopController>());
        Assert.Equal(SpecificLocations.MARKET, Place);
    }

    [Fact]
    public void ItemsLeaveTheBagOneByOneAndAShopIsKeptOnce()
    {
        Town();
        InventoryDataContainer.Instance.AddItem(1, 2);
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
        Town();
        var saved = new System.Collections.Generic.Dictionary<string, object>
        {
            ["0"] = new ItemObject(2, 3).ToDict(),
            ["1"] = new ItemObject(99, 1).ToDict(),
        };
        InventoryDataContainer.Instance.Load(saved);
        Assert.Equal(2, Assert.Single(InventoryDataContainer.Instance.m_Items).ItemID);
    }

    // 18. Training and stats

    [Fact]
    public void LightTrainingLevelsStrengthUpWhichUnlocksTheHeavyOne()
    {
        Continued(2);
        PlayerStat strength = PlayerDataContainer.Instance.GetStat(PlayerStats.STRENGTH);
        strength.Level = 6;
        strength.CurrentExp = 190;
        GoToMap();
        Click("Town/Map/BARRACKS");
        Confirm();
        Click("Town/Places/BARRACKS/Train");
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
        Town();
        TrainingActivity archives = Object.FindObjectsOfType<TrainingActivity>().Single(a => a.StatToTrain == PlayerStats.INTELIGENCE);
        archives.Do();
        Assert.Equal((0, 1, 7, 0), When(TimeDataContainer.Instance.CurrentDateTime));
        Assert.Equal(0f, PlayerDataContainer.Instance.GetStat(PlayerStats.INTELIGENCE).CurrentExp);
    }

    // 19. Tutorials

    [Fact]
    public void ATutorialPhaseIsSavedAndResumedInTheTown()
    {
        string dir = Town();
        TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_FARM_VN_SCENE);
        Assert.IsType<GiftPlayFarmScene>(TutorialManager.Instance.ActivePhase);
        LEDataContainerManager.Instance.UpdateSaveDataOnNewDay(null);
        Host.RunFrames(5);

        LoadSlot1(dir);
        Assert.Equal(TUTORIAL_PHASES.GIFT_FARM_VN_SCENE, LEDataContainerManager.Instance.currentTutorialPhase);
        LEDataContainerManager.Instance.SetUpGame();
        Assert.True(Host.RunUntil(() => TutorialManager.Instance != null && TutorialManager.Instance.ActivePhase is GiftPlayFarmScene, 300));
        Assert.True(TutorialManager.Instance.IsTutorial);
    }

    [Fact]
    public void APhasePastTheTutorialIsKeptButIsNoTutorial()
    {
        Town();
        TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.GIFT_RECIEVE_GIFT_VN_SCENE);
        Assert.True(TutorialManager.Instance.IsTutorial);

        TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.FIRST_REST);
        Assert.Null(TutorialManager.Instance.ActivePhase);
        Assert.False(TutorialManager.Instance.IsTutorial);
        Assert.Equal(TUTORIAL_PHASES.GIFT_RECIEVE_GIFT_VN_SCENE, TutorialManager.Instance.LastTutorialPhase);
        Assert.Equal((int)TUTORIAL_PHASES.FIRST_REST, GameUtility.GetGamePlayer().TutorialPhase);
    }

    // 20. Calendar

    [Fact]
    public void ASetVariableMarksItsDayOnTheCalendar()
    {
        Town();
        Play("setVariable\tMet_Amy\t\t1");

        var calendar = CalendarDataContainer.Instance;
        Assert.Equal(new[] { "Met_Amy" }, calendar.GetEventsForDate(TimeDataContainer.Instance.CurrentDateTime));
        Assert.Equal("event_amy", GameLoader.Instance.CalendarData.DSEvents.Single(e => e.vnVariable == "Met_Amy").eventIcon);
        DSUnlockedEvent lake = GameLoader.Instance.CalendarData.DSUnlockedEvents.Single(e => e.date == "1|10");
        Assert.True(calendar.IsUnlocked(lake.variableUnlock));
        Assert.False(calendar.IsChanged(lake.variableChange));
    }

    [Fact]
    public void AnEventKeepsItsFirstDateThroughASave()
    {
        string dir = Town();
        CalendarDataContainer.Instance.UnlockCalendarDesc("Met_Amy");
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(0, 4, 6, 0));
        CalendarDataContainer.Instance.UnlockCalendarDesc("Met_Amy");
        LEDataContainerManager.Instance.UpdateSaveDataOnNewDay(null);
        Host.RunFrames(5);

        LoadSlot1(dir);
        Assert.True(CalendarDataContainer.Instance.IsUnlocked("Met_Amy", new MedivalDateTime(0, 1, 6, 0)));
        Assert.True(CalendarDataContainer.Instance.IsChanged("AmyMarketEvent_Done|Met_Amy"));
    }
}
