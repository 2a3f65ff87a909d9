using System;
using System.Collections.Generic;
using System.Linq;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 21 and 22: the campaign map and the battle, from a new game's town by clicks and keys.</summary>
public class CampaignTests
{
    /// <summary>What a battle showed: the actions taken (source: action), the knight's statuses, the waves, whether
    /// the boss wave's warning played.</summary>
    private class Seen
    {
        public List<string> Actions = new List<string>();
        public List<StatusEffect> KnightStatuses = new List<StatusEffect>();
        public int Waves;
        public bool Warned;
        public int Looted;
    }

    /// <summary>A new game (the intro played) in the town, then to the campaign's next node; past the tutorial
    /// battle, the game is as that battle leaves it (its stage cleared, the campaign open again).</summary>
    private static void NewGameToTheCampaign(bool pastTheTutorial = false)
    {
        UnityEngine.Random.InitState(7);
        Play.NewGame();
        if (pastTheTutorial)
        {
            foreach (string variable in new[] { "campafter", "campOpen" }) VNDataManager.Instance.SetData(variable, 1);
            GameUtility.GetGamePlayer().CampaignClearedStages = 0;
        }
        LEDataContainerManager.Instance.SetUpGame(false);
        Play.Scene(out string next, 0);
        Assert.True(Host.RunUntil(() => NewTownPlacesController.Instance != null, 300), "the town did not open");
        ToTheCampaign();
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
    /// skill button the plan names for the next free turn (then Attack); until the battle's scene is left.</summary>
    private static Seen Fight(params string[] plan)
    {
        var seen = new Seen();
        CampaignController battle = CampaignController.Instance;
        CampaignUIController ui = battle.CampaignUIController;
        battle.OnAssignCurrentAction += a => seen.Actions.Add(a.Source.CharacterData.Name + ": " + a.Name);
        battle.knight.OnStatusEffectAppliedEvent.AddListener(s => seen.KnightStatuses.Add((StatusEffect)s));
        ui.WarningTransitionController.OnTransitionEndEvent.AddListener(() => seen.Warned = true);
        battle.OnLootEvent.AddListener(() => seen.Looted = battle.CurrentRecievedGold);
        int turn = 0;
        for (int frame = 0; frame < 20000 && SceneManager.GetActiveScene().name == "campaignScene2"; frame++)
        {
            Host.Frame();
            if (CampaignController.Instance == null) continue;
            seen.Waves = Math.Max(seen.Waves, battle.CurrentWave);
            if (frame % 25 != 0) continue;
            if (battle.sayDialogue.gameObject.activeSelf) Host.Press(KeyCode.Space);
            else if (battle.CampaignState == CampaignStates.SELECTING_ACTION && !ui.transform.Find("TransitionBlock").gameObject.activeSelf)
            {
                if (ui.MaskHandler.Mask) Press(ui.MaskHandler.maskObject);
                else
                {
                    string skill = turn < plan.Length ? plan[turn++] : "Attack";
                    Press(ui.SkillButtons.First(b => b.nameText.text == skill));
                }
            }
        }
        return seen;
    }

    private static void Press(Component button) { button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current)); }

    [Fact]
    public void ANewGamesTutorialBattleFollowsItsPhasesToHughsFallAndTheSceneAfterIt()
    {
        NewGameToTheCampaign();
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
        NewGameToTheCampaign(true);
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
        Assert.Equal(1, InventoryDataContainer.Instance.GetItem(3).Quantity);
    }
}
