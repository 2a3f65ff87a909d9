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

    /// <summary>A new game: the intro played with its first choice (Amy met, milk given), then the town as it opens
    /// after it, in the squire's room.</summary>
    private static void NewGameInTown()
    {
        global::Play.NewGame();
        LEDataContainerManager.Instance.SetUpGame(false);
        global::Play.Scene(out string next, 0);
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300), "the town did not open");
        Settle();
    }

    /// <summary>Runs frames until the fades are over and the keys work again, as a player waits.</summary>
    internal static void Settle()
    {
        Host.RunFrames(3);
        Assert.True(Host.RunUntil(() => !TransitionHandler.Instance.Transitioning && !TransitionHandler.Instance.HasInputBlock(), 600), "the screen stayed in a fade");
        Host.RunFrames(3);
    }

    /// <summary>Clicks the button at that path of the scene (or of the topmost popup) and waits for its fades.</summary>
    internal static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path + " is not on screen");
        go.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
        Settle();
    }

    /// <summary>The confirmation's question, answered with its first button.</summary>
    private static string Confirm()
    {
        var confirmation = Object.FindObjectOfType<ConfirmationCanvasScript>();
        Assert.True(confirmation != null, "nothing asked");
        string question = confirmation.transform.Find("Text").GetComponent<Text>().text + " " + confirmation.transform.Find("SubText").GetComponent<Text>().text;
        Click("ConfirmationCanvas(Clone)/buttonComponent1");
        return question;
    }

    private static SpecificLocations Place { get { return NewTownPlacesController.Instance.CurrentSpecificLocation; } }

    private static MedivalDateTime Now { get { return TimeDataContainer.Instance.CurrentDateTime; } }

    private static GirlController Amy { get { return GirlsDataContainer.Instance.GetGirl(Girls.FARMER); } }

    // 13. Time and days

    [Fact]
    public void TimeRunsIntoANewDayThatIsSaved()
    {
        Town();
        Amy.alreadySpokeToday = true;

        TimeDataContainer.Instance.AddTime(20 * 60);
        LEDataContainerManager.Instance.UpdateSaveDataOnNewDay(new object[] { true });
        Host.RunFrames(5);

        Assert.Equal((0, 2, 2, 0), When(TimeDataContainer.Instance.CurrentDateTime));
        Assert.True(TimeDataContainer.Instance.IsDayEnded);
        Assert.False(Amy.alreadySpokeToday);
        Assert.Equal("2", LEDataContainerManager.Instance.SaveDataContainer.day);
        Assert.Equal(2, ((GamePlayer)new GamePlayerHandler().GetPlayer(1)).DateData["Day"]);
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
        NewGameInTown();
        Assert.Equal(SpecificLocations.FARM_HOUSE_ROOM, Place);
        Click("Town/Places/FARM_HOUSE_ROOM/Back");
        Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        Assert.Equal(SpecificLocations.FARM_HOUSE_EXTERIOR, Place);
        Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        Assert.Equal(SpecificLocations.NONE, Place);

        Click("Town/Map/PLAZA");
        Assert.Equal("goToText <color=cyan>plazaText</color>? (arrivalTimeText: 07:15 AM)", Confirm());
        Assert.Equal("vnScene", SceneManager.GetActiveScene().name);
        Assert.Contains("Welcome to town, Lance! I am Serena, and my shop is in the market, just past the plaza.", global::Play.Scene(out string next));
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300));
        Settle();
        Assert.Equal((SpecificLocations.PLAZA, 7, 15), (Place, Now.Hour, Now.Mins));

        Click("Town/Places/PLAZA/MARKET");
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
    public void MeetingAmyUnlocksHerTopicWhichOpensItsScene()
    {
        Town();
        VNDataManager.Instance.SetData("Met_Amy", 1);

        TopicGirlTopics unlocked = Assert.Single(VNDataManager.Instance.unlockedTopics);
        Assert.Equal((int)Girls.FARMER, unlocked.grillID);
        Topic topic = Assert.Single(unlocked.topics);
        Assert.Equal("amy_farm", topic.id);

        VNDataManager.Instance.LoadVNScene(Amy.GreetingCollection.TalksRoot, topic.assetName, false);
        Assert.Equal("Amy/AmyTalkFarm", VNDataManager.Instance.SceneToLoad);
        var script = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.VN_SCENES + "/amy", topic.assetName);
        Assert.StartsWith("AmyTalkFarm", script.text);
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

    [Fact]
    public void AGiftChangesAffectionByHerPreferenceAndLeavesTheBag()
    {
        Town();
        InventoryDataContainer.Instance.AddItem(3, 1);
        InventoryDataContainer.Instance.AddItem(4, 1);
        GiftActivity gift = GirlsDataContainer.Instance.GetGiftActivity(Girls.FARMER);

        gift.Gift = new ItemObject(3, 1);
        gift.Do();
        Assert.Equal(11f, Amy.Affection);
        gift.Gift = new ItemObject(4, 1);
        gift.Do();
        Assert.Equal(8f, Amy.Affection);

        Assert.Empty(InventoryDataContainer.Instance.m_Items);
        Assert.Equal((0, 1, 7, 0), When(TimeDataContainer.Instance.CurrentDateTime));
        Assert.Equal("Farmer/AmyGiftThanks", VNDataManager.Instance.SceneToLoad);
    }

    // 17. Shop and inventory

    [Fact]
    public void TheMarketShopStocksItsXmlAndABuyTradesGoldForTheItem()
    {
        Town();
        Shop shop = ShopsManager.Instance.GetShop("MarketShop");
        Assert.Equal(new[] { 1, 2, 3, 4 }, shop.itemObjects.Select(i => i.ItemID));

        Item milk = shop.GetItemObject(1).GetItem();
        PlayerDataContainer.Instance.RemoveGold(milk.itemPrice);
        InventoryDataContainer.Instance.AddItemFromShop(milk.id, 1);
        PlayerDataContainer.Instance.RemoveGold(milk.itemPrice);
        InventoryDataContainer.Instance.AddItemFromShop(milk.id, 1);

        Assert.Equal(960f, PlayerDataContainer.Instance.Gold);
        Assert.Equal(2, Assert.Single(InventoryDataContainer.Instance.m_Items).Quantity);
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
    public void TrainingAtTheBarracksTakesTimeAndRaisesStrength()
    {
        Town();
        TrainingActivity barracks = Object.FindObjectsOfType<TrainingActivity>().Single(a => a.StatToTrain == PlayerStats.STRENGTH);
        barracks.selectedTrainingType = TrainingTypes.LIGHT;

        for (int i = 0; i < 3; i++) barracks.Do();

        Assert.Equal((0, 1, 9, 0), When(TimeDataContainer.Instance.CurrentDateTime));
        PlayerStat strength = PlayerDataContainer.Instance.GetStat(PlayerStats.STRENGTH);
        Assert.Equal((2, 0f), (strength.Level, strength.CurrentExp));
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
        SceneService.Instance.LoadScene("gameSceneV2");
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
