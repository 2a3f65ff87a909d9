using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 21 and 22: the campaign map and the battle, from a new game started at the main menu, by clicks and keys.</summary>
public class CampaignTests
{
    /// <summary>What a battle showed: the actions taken (source: action), the knight's statuses, the waves, whether
    /// the boss wave's warning played.</summary>
    private class Seen
    {
        public List<string> Actions = new List<string>();
        public List<StatusEffect> KnightStatuses = new List<StatusEffect>();
        public List<StatusEffect> SquireStatuses = new List<StatusEffect>();
        public bool Portrait;
        public int Waves;
        public bool Warned;
        public int Looted;
    }

    /// <summary>Main menu → New Game → the intro, to the farm (a walk into town would start the town's tutorial):
    /// the squire's room on the first morning.</summary>
    private static void NewGame()
    {
        UnityEngine.Random.InitState(7);
        Menu.NewGame("Lance");
        Play.Scene(out string next, 0);
        InTown();
    }

    /// <summary>Waits for the town's place screen (after a scene, a load or a new day) and its fades.</summary>
    private static void InTown()
    {
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null && !PopupService.Instance.CheckIfHasPopup(), 1000), "the town did not open");
        TownTests.Settle();
    }

    /// <summary>The save folder (slot files and PlayerPrefs) of the day stage 1 opens, played once.</summary>
    private static string stageOneOpen;

    /// <summary>A game continued (main menu → Continue) in the squire's room on the morning stage 1 opens, from a
    /// copy of its own of a save folder played once by clicks and keys: a new game, the tutorial battle and its scene,
    /// home to rest and save; the next day's line, the afternoon skipped on the map, home to rest and save again. The
    /// first night puts the campaign on its cooldown (`campafter`), the second opens it (`campOpen`, TownController's
    /// ProcessEndDay). A test may bring a first stage of its own (a mod's file).</summary>
    private static void ContinueOnTheDayStageOneOpens(string stageOne = null)
    {
        if (stageOneOpen == null)
        {
            NewGame();
            ToTheCampaign();
            Fight("Taunt");
            Play.Scene(out string next);
            InTown();
            TownTests.Click("Town/Places/OUTSKIRTS/Back");
            TownTests.Click("Town/Map/FARM_HOUSE");
            TownTests.Click("ConfirmationCanvas(Clone)/buttonComponent1");
            RestAndSave();
            Assert.Equal("A new day. The town is yours to explore.", TownController.Instance.townSayDialogue.storyText.text);
            Host.Press(KeyCode.Mouse0);
            TownTests.Settle();
            TownTests.Click("Town/Places/FARM_HOUSE_ROOM/Back");
            TownTests.Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
            TownTests.Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
            TownTests.Click("Town/TimeUI/SkipTime/Skip");
            for (int i = 1; i < 8; i++) TownTests.Click("SkipTimeCanvas(Clone)/Plus");
            TownTests.Click("SkipTimeCanvas(Clone)/OK");
            TownTests.Click("Town/Map/FARM_HOUSE");
            RestAndSave();
            stageOneOpen = Boot.Copy(Application.persistentDataPath);
        }
        string dir = Boot.Fresh(Boot.Copy(stageOneOpen));
        if (stageOne != null)
        {
            string campaign = Path.Combine(ModTests.DataPath(dir), "Campaign");
            Directory.CreateDirectory(campaign);
            File.WriteAllText(Path.Combine(campaign, "Campaign1.xml"), stageOne);
        }
        Boot.StartGame();
        Menu.Click(Menu.Ready(), "Continue");
        InTown();
        Assert.Equal((2, 6), (TimeDataContainer.Instance.CurrentDateTime.Day, TimeDataContainer.Instance.CurrentDateTime.Hour));
        UnityEngine.Random.InitState(7);
    }

    /// <summary>From the farm's yard: the squire's room, Rest, rest and save; the next morning in the room.</summary>
    private static void RestAndSave()
    {
        TownTests.Click("Town/Places/FARM_HOUSE_EXTERIOR/FARM_HOUSE_LIVINGROOM");
        TownTests.Click("Town/Places/FARM_HOUSE_LIVINGROOM/FARM_HOUSE_ROOM");
        TownTests.Click("Town/Places/FARM_HOUSE_ROOM/Rest");
        TownTests.Click("RestSelectionCanvas(Clone)/RestAndSave");
        InTown();
    }

    /// <summary>From the squire's room over the map to the outskirts, whose campaign button opens the map: Hugh
    /// greets, Let's go, the node of the next stage, Yes; the battle's scene comes up.</summary>
    private static void ToTheCampaign()
    {
        TownTests.Settle();
        TownTests.Click("Town/Places/FARM_HOUSE_ROOM/Back");
        TownTests.Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        TownTests.Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        TownTests.Click("Town/Map/OUTSKIRTS");
        TownTests.Click("ConfirmationCanvas(Clone)/buttonComponent1");
        Assert.Equal(SpecificLocations.OUTSKIRTS, NewTownPlacesController.Instance.CurrentSpecificLocation);

        TownTests.Click("Town/Places/OUTSKIRTS/Campaign");
        TownSayDialogue say = TownController.Instance.townSayDialogue;
        Assert.Equal("Ready to rake in some gold, kiddo?", say.storyText.text);
        Host.Press(KeyCode.Space);
        Host.RunFrames(3);
        Button letsGo = say.m_ChoicesContainer.GetComponentsInChildren<Button>().First(b => b.gameObject.activeSelf);
        Assert.Equal("Let's go!", letsGo.GetComponentInChildren<Text>().text);
        letsGo.OnPointerClick(new PointerEventData(EventSystem.current));
        Host.RunFrames(3);
        Assert.Equal("That is the spirit!", say.storyText.text);
        Host.Press(KeyCode.Space);
        TownTests.Settle();
        Button node = GameObject.Find("CampaignMapCanvas(Clone)/Map/Node1").GetComponent<Button>();
        Assert.False(GameObject.Find("CampaignMapCanvas(Clone)/Map/Node2").GetComponent<Button>().interactable);
        node.OnPointerClick(new PointerEventData(EventSystem.current));
        Host.RunFrames(3);
        TownTests.Click("ConfirmationCanvas(Clone)/buttonComponent1");
        Assert.True(Host.RunUntil(() => CampaignController.Instance != null && CampaignController.Instance.squire != null, 600), "the battle did not load");
    }

    /// <summary>Fights the battle as a player: reads each line (Space), clicks what the tutorial highlights, else the
    /// skill button the plan names for the next free turn (then Attack; "!Taunt": the limit break, then Taunt, once
    /// the limit-break button shows); until the battle's scene is left.</summary>
    private static Seen Fight(params string[] plan)
    {
        var seen = new Seen();
        CampaignController battle = CampaignController.Instance;
        CampaignUIController ui = battle.CampaignUIController;
        battle.OnAssignCurrentAction += a => seen.Actions.Add(a.Source.CharacterData.Name + ": " + a.Name);
        battle.knight.OnStatusEffectAppliedEvent.AddListener(s => seen.KnightStatuses.Add((StatusEffect)s));
        battle.squire.OnStatusEffectAppliedEvent.AddListener(s => seen.SquireStatuses.Add((StatusEffect)s));
        ui.WarningTransitionController.OnTransitionEndEvent.AddListener(() => seen.Warned = true);
        battle.OnLootEvent.AddListener(() => seen.Looted = battle.CurrentRecievedGold);
        int turn = 0;
        for (int frame = 0; frame < 20000 && SceneManager.GetActiveScene().name == "campaignScene2"; frame++)
        {
            Host.Frame();
            if (CampaignController.Instance == null) continue;
            seen.Waves = Math.Max(seen.Waves, battle.CurrentWave);
            seen.Portrait |= UnityEngine.Object.FindObjectOfType<CampaignPreLevel3Skill>() != null;
            if (frame % 25 != 0) continue;
            if (battle.sayDialogue.gameObject.activeSelf) Host.Press(KeyCode.Space);
            else if (battle.CampaignState == CampaignStates.SELECTING_ACTION && !ui.transform.Find("TransitionBlock").gameObject.activeSelf)
            {
                if (ui.MaskHandler.Mask) Press(ui.MaskHandler.maskObject);
                else
                {
                    string skill = turn < plan.Length ? plan[turn] : "Attack";
                    if (skill.StartsWith("!") && !ui.LimitBreakPanel.activeInHierarchy) skill = "Attack";
                    else turn++;
                    SkillButton button = ui.SkillButtons.First(b => b.nameText.text == skill.TrimStart('!'));
                    if (skill.StartsWith("!")) Press(ui.LimitBreakButton);
                    Press(button);
                }
            }
        }
        return seen;
    }

    private static void Press(Component button) { button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current)); }

    [Fact]
    public void ANewGamesTutorialBattleFollowsItsPhasesToHughsFallAndTheSceneAfterIt()
    {
        NewGame();
        ToTheCampaign();
        float gold = PlayerDataContainer.Instance.Gold;
        Assert.Equal(new[] { "Taunt", "Loot", "Heal", "Cheer", "Attack" }, CampaignController.Instance.CampaignUIController.SkillButtons.Select(b => b.nameText.text));

        Seen seen = Fight("Taunt");
        Assert.Equal(4, seen.Waves);
        Assert.True(seen.Warned);
        Assert.Contains(StatusEffect.Protected, seen.KnightStatuses);
        Assert.Contains(StatusEffect.Cheered, seen.KnightStatuses);
        Assert.True(seen.Looted > 0);
        Assert.True(seen.Actions.Contains("Wolf: Heal"), string.Join(" / ", seen.Actions));
        Assert.Equal("vnScene", SceneManager.GetActiveScene().name);

        List<string> lines = Play.Scene(out string next);
        Assert.Equal(new[] { "Hugh carries you back to town on his shoulder, grumbling all the way.",
            "At the gate he presses a few coins and a herb into your hand: your cut of the day.", "Obtained Healing Herb!", "Received 10 gold!" }, lines);
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300), "the town did not open");
        Assert.Equal((16, 0), (TimeDataContainer.Instance.CurrentDateTime.Hour, TimeDataContainer.Instance.CurrentDateTime.Mins));
        Assert.Equal(0, GameUtility.GetGamePlayer().CampaignClearedStages);
        Assert.True(VNDataManager.Instance.GetBool("campafter"));
        Assert.Equal(gold + 10, PlayerDataContainer.Instance.Gold);
        Assert.Equal(1, InventoryDataContainer.Instance.GetItem(3).Quantity);
    }

    [Fact]
    public void StageOneIsWonWithEachSkillAndItsRewardsReachTheTownAndTheBag()
    {
        ContinueOnTheDayStageOneOpens();
        ToTheCampaign();
        float gold = PlayerDataContainer.Instance.Gold;
        Seen seen = Fight("Attack", "Taunt", "Cheer", "Loot");
        foreach (string skill in new[] { "Attack", "Taunt", "Cheer", "Loot" }) Assert.Contains("Squire: " + skill, seen.Actions);
        Assert.True(seen.Warned);
        Assert.Contains(StatusEffect.Protected, seen.KnightStatuses);
        Assert.True(seen.Looted > 0);

        List<string> lines = Play.Scene(out string next);
        Assert.Contains("Stage 1 cleared!", lines);
        Assert.Contains("Obtained Healing Herb!", lines);
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300), "the town did not open");
        Assert.Equal((16, 0), (TimeDataContainer.Instance.CurrentDateTime.Hour, TimeDataContainer.Instance.CurrentDateTime.Mins));
        Assert.Equal(1, GameUtility.GetGamePlayer().CampaignClearedStages);
        Assert.Contains(lines, l => l.StartsWith("Mission reward: 200 gold"));
        Assert.Contains("Received " + (PlayerDataContainer.Instance.Gold - gold) + " gold!", lines);
        Assert.Equal(2, InventoryDataContainer.Instance.GetItem(3).Quantity);
    }

    /// <summary>A stage of one kind of unit, in waves of the given size.</summary>
    private static string Stage(int mobID, int waves, int units)
    {
        string wave = "<EnemyWave><Units>" + string.Concat(Enumerable.Repeat("<Unit mobID=\"" + mobID + "\" />", units)) + "</Units></EnemyWave>";
        return "<CampaignStage name=\"STAGE_1\" victoryGold=\"200\" defeatGold=\"20\">" + string.Concat(Enumerable.Repeat(wave, waves)) + "</CampaignStage>";
    }

    [Fact]
    public void AStrongSquiresFullChargeBreaksTheLimitOfHisTaunt()
    {
        ContinueOnTheDayStageOneOpens(Stage(3, 7, 2));
        // Set in code: training strength from 1 to 7 takes many days of play.
        PlayerDataContainer.Instance.GetStat(PlayerStats.STRENGTH).Level = 7;
        ToTheCampaign();
        Seen seen = Fight("!Taunt");
        Assert.True(seen.Portrait);
        Assert.Contains(StatusEffect.Bravado, seen.SquireStatuses);
        Assert.Contains(StatusEffect.Protected, seen.KnightStatuses);
        Assert.Equal(7, seen.Waves);
        Assert.Contains("Stage 1 cleared!", Play.Scene(out string next));
    }

    [Fact]
    public void ALostBattleEndsWithTheWelfareBonusAndTheTownAndClearsNothing()
    {
        ContinueOnTheDayStageOneOpens(Stage(17, 3, 3));
        ToTheCampaign();
        float gold = PlayerDataContainer.Instance.Gold;
        Fight();
        Assert.False(CampaignDataContainer.Instance.campaignResult.isVictory);
        List<string> lines = Play.Scene(out string next);
        Assert.DoesNotContain("Stage 1 cleared!", lines);
        Assert.Contains(lines, l => l.StartsWith("Welfare bonus: 20 gold"));
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300), "the town did not open");
        Assert.Equal((16, 0), (TimeDataContainer.Instance.CurrentDateTime.Hour, TimeDataContainer.Instance.CurrentDateTime.Mins));
        Assert.Equal(0, GameUtility.GetGamePlayer().CampaignClearedStages);
        Assert.Equal(gold, PlayerDataContainer.Instance.Gold);
    }
}
