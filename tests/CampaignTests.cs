using System;
using System.Collections.Generic;
using System.Linq;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The campaign map and the battle, from a new game started at the main menu, by clicks and keys.</summary>
public class CampaignTests
{
    /// <summary>What a battle showed: the actions taken (source: action), the knight's statuses, the waves, whether
    /// the boss wave's warning played, the lines said, the enemies seen invulnerable, the button that the arrow keys
    /// select while the tutorial's mask is up.</summary>
    private class Seen
    {
        public List<string> Actions = new List<string>();
        public List<StatusEffect> KnightStatuses = new List<StatusEffect>();
        public List<StatusEffect> SquireStatuses = new List<StatusEffect>();
        public bool Portrait;
        public int Waves;
        public bool Warned;
        public int Looted;
        public List<string> Lines = new List<string>();
        public HashSet<string> Invulnerable = new HashSet<string>();
        public List<string> Highlighted = new List<string>();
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

    /// <summary>The save folders (slot files and PlayerPrefs) of the days stage 1 and stage 2 open, each played once.</summary>
    private static string stageOneOpen, stageTwoOpen;

    /// <summary>A game continued (main menu → Continue) in the squire's room on the morning stage 1 opens, from a
    /// copy of its own of a save folder played once by clicks and keys: a new game, the tutorial battle and its scene,
    /// home to rest and save; the next day's line, the afternoon skipped on the map, home to rest and save again. The
    /// first night puts the campaign on its cooldown (`campafter`), the second opens it (`campOpen`, TownController's
    /// ProcessEndDay).</summary>
    private static void ContinueOnTheDayStageOneOpens()
    {
        if (stageOneOpen == null)
        {
            NewGame();
            ToTheCampaign();
            Fight("Taunt");
            Play.Scene(out string next);
            InTown();
            HomeToRest();
            Assert.Equal("A new day. The town is yours to explore.", TownController.Instance.townSayDialogue.storyText.text);
            Host.Press(KeyCode.Mouse0);
            TownTests.Settle();
            TownTests.GoToMap();
            TownTests.ToTheNextMorning();
            InTown();
            stageOneOpen = Boot.Copy(Application.persistentDataPath);
        }
        Continue(stageOneOpen, 2);
    }

    /// <summary>A game continued in the squire's room on the morning stage 2 opens: the game of the day stage 1
    /// opens, stage 1 won by Attack, home to rest and save.</summary>
    private static void ContinueOnTheDayStageTwoOpens()
    {
        if (stageTwoOpen == null)
        {
            ContinueOnTheDayStageOneOpens();
            ToTheCampaign();
            Fight();
            Play.Scene(out string next);
            InTown();
            HomeToRest();
            stageTwoOpen = Boot.Copy(Application.persistentDataPath);
        }
        Continue(stageTwoOpen, 3);
    }

    /// <summary>The game started again on a copy of the save folder, main menu → Continue: the town on that day's
    /// morning.</summary>
    private static void Continue(string saved, int day)
    {
        Boot.Fresh(Boot.Copy(saved));
        Boot.StartGame();
        Menu.Click(Menu.Ready(), "Continue");
        InTown();
        Assert.Equal((day, 6), (TimeDataContainer.Instance.CurrentDateTime.Day, TimeDataContainer.Instance.CurrentDateTime.Hour));
        UnityEngine.Random.InitState(7);
    }

    /// <summary>From the outskirts back over the map to the farm, where the squire rests and saves.</summary>
    private static void HomeToRest()
    {
        TownTests.Click("Town/Places/OUTSKIRTS/Back");
        TownTests.Click("Town/Map/FARM_HOUSE");
        TownTests.Click("ConfirmationCanvas(Clone)/buttonComponent1");
        RestAndSave();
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

    /// <summary>From the squire's room over the map to the outskirts.</summary>
    private static void ToTheOutskirts()
    {
        TownTests.Settle();
        TownTests.Click("Town/Places/FARM_HOUSE_ROOM/Back");
        TownTests.Click("Town/Places/FARM_HOUSE_LIVINGROOM/Back");
        TownTests.Click("Town/Places/FARM_HOUSE_EXTERIOR/Back");
        TownTests.Click("Town/Map/OUTSKIRTS");
        TownTests.Click("ConfirmationCanvas(Clone)/buttonComponent1");
        Assert.Equal(SpecificLocations.OUTSKIRTS, NewTownPlacesController.Instance.CurrentSpecificLocation);
    }

    /// <summary>From the squire's room to the outskirts, whose campaign button opens the map, and on to the battle
    /// of the next stage.</summary>
    private static void ToTheCampaign()
    {
        ToTheOutskirts();
        ToTheBattle(1);
    }

    /// <summary>The outskirts' campaign button opens the map: Hugh greets, Let's go, the node of the stage (the
    /// next one locked), Yes; the battle's scene comes up.</summary>
    private static void ToTheBattle(int stage)
    {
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
        Button node = GameObject.Find("CampaignMapCanvas(Clone)/Map/Node" + stage).GetComponent<Button>();
        Assert.False(GameObject.Find("CampaignMapCanvas(Clone)/Map/Node" + (stage + 1)).GetComponent<Button>().interactable);
        node.OnPointerClick(new PointerEventData(EventSystem.current));
        Host.RunFrames(3);
        TownTests.Click("ConfirmationCanvas(Clone)/buttonComponent1");
        Assert.True(Host.RunUntil(() => CampaignController.Instance != null && CampaignController.Instance.squire != null, 600), "the battle did not load");
    }

    /// <summary>On the morning stage 2 opens, the outskirts' campaign button first plays the scene before stage 2
    /// (its lines), back to the outskirts; then the map and the battle of stage 2.</summary>
    private static List<string> ToStageTwo()
    {
        ToTheOutskirts();
        TownTests.Click("Town/Places/OUTSKIRTS/Campaign");
        List<string> lines = Play.Scene(out string next);
        InTown();
        Assert.Equal(SpecificLocations.OUTSKIRTS, NewTownPlacesController.Instance.CurrentSpecificLocation);
        ToTheBattle(2);
        return lines;
    }

    /// <summary>Fights the battle as a player: reads each line (Space), clicks what the tutorial highlights, else the
    /// skill button the plan names for the next free turn (then Attack; "!Taunt": the limit break, unless already on,
    /// then Taunt, once the limit-break button shows); until the battle's scene is left.</summary>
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
            seen.Invulnerable.UnionWith(battle.GetCharactersOfSide(BattleSide.ENEMY).Where(e => e.CharacterData.CharacterActiveStatusEffects
                .FindStatusEffectObject(StatusEffect.Invulnerable) != null).Select(e => e.CharacterData.Name));
            if (battle.sayDialogue.gameObject.activeSelf)
            {
                if (!seen.Lines.Contains(battle.sayDialogue.m_textbox.text)) seen.Lines.Add(battle.sayDialogue.m_textbox.text);
                Host.Press(KeyCode.Space);
            }
            else if (battle.CampaignState == CampaignStates.SELECTING_ACTION && !ui.transform.Find("TransitionBlock").gameObject.activeSelf)
            {
                if (ui.MaskHandler.Mask)
                {
                    Host.Press(KeyCode.DownArrow);
                    Host.Frame();
                    seen.Highlighted.Add(EventSystem.current.currentSelectedGameObject?.name);
                    Press(ui.MaskHandler.maskObject);
                }
                else
                {
                    string skill = turn < plan.Length ? plan[turn] : "Attack";
                    if (skill.StartsWith("!") && !ui.LimitBreakPanel.activeInHierarchy) skill = "Attack";
                    else turn++;
                    if (skill.StartsWith("!") && ui.LimitBreakButton.nameText.text != "Cancel") Press(ui.LimitBreakButton);
                    Press(ui.SkillButtons[battle.squire.actions.FindIndex(a => a.Name == skill.TrimStart('!'))]);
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

    [Fact]
    public void AStrongSquiresFullChargeBreaksTheLimitOfHisTauntAndWinsStageTwoOnceTheWolfLeaderHasCalledItsPack()
    {
        ContinueOnTheDayStageTwoOpens();
        // Set in code: training strength from 1 to 7 takes many days of play.
        PlayerDataContainer.Instance.GetStat(PlayerStats.STRENGTH).Level = 7;
        ToStageTwo();
        Seen seen = Fight("!Taunt");
        // The limit break tutorial: its narration at the first full charge, the button it highlights, its narration after the use.
        int charged = seen.Lines.IndexOf("Do it! I believe in you!");
        Assert.Equal(new[] { "Hyaargh! Hugh, I can feel something… I'm feelin' it!", "Whoa! Kiddo! That was something!", "Look out world, here we come!" },
            new[] { -5, 1, 6 }.Select(i => seen.Lines.ElementAtOrDefault(charged + i)));
        Assert.Equal(new[] { "LimitBreakButton" }, seen.Highlighted);
        Assert.True(seen.Portrait);
        Assert.Contains(StatusEffect.Bravado, seen.SquireStatuses);
        Assert.Contains(StatusEffect.Protected, seen.KnightStatuses);
        Assert.True(seen.Actions.Count(a => a == "Wolf Leader: Summon") >= 3);
        Assert.Equal(new[] { "Wolf Leader" }, seen.Invulnerable);
        Assert.True(CampaignDataContainer.Instance.campaignResult.isVictory);
        List<string> lines = Play.Scene(out string next);
        Assert.Contains("Stage 2 cleared!", lines);
        Assert.DoesNotContain("Hugh limps back to town beside you, his shield arm hanging.", lines);
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300), "the town did not open");
        Assert.Equal(2, GameUtility.GetGamePlayer().CampaignClearedStages);
        HomeToRest();
        Continue(Application.persistentDataPath, 4);
        Assert.True(VNDataManager.Instance.GetBool("campaign_limit_break_tutorial_1") && VNDataManager.Instance.GetBool("campaign_limit_break_tutorial_2"));
    }

    [Fact]
    public void AFreshSquireLosesStageTwoBetweenItsScenesWithTheWelfareBonusAndTheTownAndClearsNothing()
    {
        ContinueOnTheDayStageTwoOpens();
        Assert.Equal(new[] { "Hugh waits at the edge of the woods, frowning at the north road.",
            "Wolves, he says. A whole pack, and a leader that lets the others bleed for it." }, ToStageTwo());
        float gold = PlayerDataContainer.Instance.Gold;
        Seen seen = Fight("Taunt", "Heal", "Cheer", "Loot");
        Assert.Contains("Wolf Leader: Summon", seen.Actions);
        Assert.Contains("Wolf Leader", seen.Invulnerable);
        Assert.Equal("Fall back! We will try again.", seen.Lines.Last());
        Assert.False(CampaignDataContainer.Instance.campaignResult.isVictory);

        List<string> lines = Play.Scene(out string next);
        Assert.Equal(new[] { "Hugh limps back to town beside you, his shield arm hanging.",
            "That leader will not fall to a green squire, he says. Train first, then we go back." }, lines.Take(2));
        Assert.DoesNotContain("Stage 2 cleared!", lines);
        Assert.Contains(lines, l => l.StartsWith("Welfare bonus: 30 gold"));
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300), "the town did not open");
        Assert.Equal((16, 0), (TimeDataContainer.Instance.CurrentDateTime.Hour, TimeDataContainer.Instance.CurrentDateTime.Mins));
        Assert.Equal(1, GameUtility.GetGamePlayer().CampaignClearedStages);
        Assert.Equal(gold, PlayerDataContainer.Instance.Gold);
    }
}
