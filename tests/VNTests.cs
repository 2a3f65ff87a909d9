using System.Collections.Generic;
using System.IO;
using Fungus;
using ObriTro;
using UnityEngine;
using Xunit;

/// <summary>Plays a VN scene as a player does: Space on a line that waits, after a second's reading, the given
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
            if (menu != null && menu.Options.Count > 0) menu.Options[choices[choice++]].onClick.Invoke();
            else if (say != null && say.GetComponent<Writer>().IsWaitingForInput && ++reading == 50)
            {
                reading = 0;
                Host.Press(KeyCode.Space);
            }
            Host.Frame();
        }
        next = fadedOut ? asked : null;
        return lines;
    }

    public static float Affection(Girls girl) { return GirlsDataContainer.Instance.GetGirl(girl).Affection; }
}

public class VNTests
{
    [Fact]
    public void NewGameStartsTheIntroScene()
    {
        Boot.MainMenu();
        GameLoader.Instance.LoadGame(99999);

        var player = (GamePlayer)GameStateManager.Instance.GamePlayer;
        Assert.Equal(1000, player.MCData["GOLD"]);
        Assert.Equal(-1, player.CampaignClearedStages);

        LEDataContainerManager.Instance.SetUpGame(false);
        Assert.Equal("vnScene/Intro", VNDataManager.Instance.SceneToLoad);
        Assert.True(Host.RunUntil(() => VNManager.Instance != null && VNManager.Instance.DefaultSayDialog.storyText.text
            == "The rooster crows. Your first morning as a squire begins.", 300), "the intro did not start");
        Assert.Equal(6, TimeDataContainer.Instance.CurrentDateTime.Hour);
    }

    [Fact]
    public void IntroPlaysItsLinesChoiceAndRewardsThenGoesBack()
    {
        Play.NewGame();
        LEDataContainerManager.Instance.SetUpGame(false);

        List<string> lines = Play.Scene(out string next, 0);

        Assert.Equal(new[]
        {
            "The rooster crows. Your first morning as a squire begins.",
            "Good morning, Lance! Did you sleep well?",
            "Where will you go first?",
            "Wonderful! Take this, it is fresh from the barn.",
            "Thank you for the help today!",
            "Obtained Fresh Milk!",
            "Amy's affection changed by 5. \n",
            "New topics to talk about with Amelie!",
        }, lines);
        Assert.Equal("gameSceneV2", next);
        Assert.Equal("1", VNDataManager.Instance.GetData("Met_Amy"));
        Assert.Equal("1", VNDataManager.Instance.GetData("Intro_Farm"));
        Assert.Equal(1, InventoryDataContainer.Instance.GetItem(1).Quantity);
        Assert.Equal(5f, Play.Affection(Girls.FARMER));
        Assert.Equal("1", GameUtility.GetGameData().GetGlobalVariable("[VNSCENE]vnScene/Intro:Intro_Thanks"));
        Assert.True(GameUtility.GetGameData().isGalleryUnlocked("FarmHouseRoom"));
        Assert.Equal(VN_STATUSES.ENDIING, VNManager.Instance.VN_Status);
        SplitCharacter amelie = Assert.Single(SplitCharacterController.Instance.Characters);
        Assert.Equal("happy", amelie.CurrentExpression);
        Assert.Equal("Middle", amelie.CurrentPosition);
    }

    [Fact]
    public void TheOtherChoiceTakesTheElseBranchAndPaysGold()
    {
        Play.NewGame();
        LEDataContainerManager.Instance.SetUpGame(false);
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
    public void AReplayFollowsItsRecordedPathAndGoesBackToTheMenu()
    {
        Play.NewGame();
        var replay = new SceneDataHolder();
        replay.conditionRequirements.Add("Intro_Thanks");
        VNDataManager.Instance.SetSceneData(replay);
        VNDataManager.Instance.LoadVNScene("vnScene", "Intro");

        List<string> lines = Play.Scene(out string next, 1);

        Assert.Contains("Here is some pocket money. Do not spend it all in one place.", lines);
        Assert.Equal("Thank you for the help today!", lines[lines.Count - 1]);
        Assert.Equal("mainMenuScene", next);
        Assert.False(VNDataManager.Instance.HasTargetSceneData);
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

    [Fact]
    public void StartOfDayShopCampaignAndTrainingScenesComeFromTheirRows()
    {
        Play.NewGame();
        EventScenesManager events = EventScenesManager.Instance;
        events.ParseFile(new[]
        {
            "sceneName,file,timing,hasPlayedVariable,condition,date,hours,location,girl,overridePosition,affection,campaignID,campaignEndStatus,trainingStat,trainingLevel",
            "Dawn,Amy/Dawn,START_DAY,,,1/3,,,,,,,,,",
            "Shop,Amy/Shop,SHOP_START,Shop_Done,,,,,,,,,,,",
            "Stage2,Amy/Stage2,CAMPAIGN_START,,,,,,,,,2,,,",
            "Won,Amy/Won,CAMPAIGN_END,,,,,,,,,,WIN,,",
            "Trained,Amy/Trained,TRAINING_END,,,,,,,,,,,STR,2",
        });
        System.Func<string> played = () => { events.PlayTopMostEvent(); return VNDataManager.Instance.SceneToLoad; };

        Day(0, 1, 6).GetEventStartOfDayScenes();
        Assert.False(events.HasPossibleScenes);
        Day(0, 2, 6).GetEventStartOfDayScenes();
        Assert.Equal("Amy/Dawn", played());

        events.GetPossibleShopScenes();
        Assert.Equal("Amy/Shop", played());
        VNDataManager.Instance.SetData("Shop_Done", 1);
        events.GetPossibleShopScenes();
        Assert.False(events.HasPossibleScenes);

        events.GetPossibleStartCampaignScenes(1);
        Assert.False(events.HasPossibleScenes);
        CampaignDataContainer.Instance.campaignResult = new CampaignResult { stageID = 2 };
        events.GetPossibleStartCampaignScenes(2);
        Assert.Equal("Amy/Stage2", played());

        events.GetPossibleEndCampaignScenes();
        Assert.False(events.HasPossibleScenes);
        CampaignDataContainer.Instance.campaignResult.isVictory = true;
        events.GetPossibleEndCampaignScenes();
        Assert.Equal("Amy/Won", played());

        events.GetPossibleTrainginEndEventScenes();
        Assert.Equal("Amy/Trained", played());
    }
}
