using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ObriTro;
using UnityEngine;
using Xunit;

/// <summary>Campaign data, gallery data, achievements.</summary>
public class ExtrasTests
{
    [Fact]
    public void CampaignDataLoadsMobsVoicesStagesDialogueSkillsActionsStatusesAndBanter()
    {
        Boot.MainMenu();
        CampaignMapDataParser parser = GameLoader.Instance.CampaignMapDataParser;
        Mob king = parser.GetMob(17);
        Assert.Equal("Slime King", king.name);
        Assert.Equal("SFX_Slime_Attack", king.voiceData.voiceKeys[0].fileNames[0]);
        CampaignStage stage = parser.LoadCampaignStage(0);
        Assert.False(stage.waves[0].HasBoss());
        Assert.True(stage.waves[3].HasBoss());
        Assert.Equal("Met_Amy", parser.LoadCampaignNodeDialogue(0).GetDialogueSet("boss_encounter").dialogues[1].condition);
        Assert.True(parser.LoadCampaignSpecialDialogues().HasDialogueSet("first_barrier"));

        var spawner = new GameObject("Spawner").AddComponent<CampaignSpawner>();
        spawner.LoadSkillSetData();
        spawner.LoadRPGActions();
        SkillSetAction summon = Field<SkillSetData>(spawner, "skillSetData").skillsets.Find(s => s.key == "SlimeKingSkills").actions[1];
        Assert.Equal("0/3,3", summon.attribute);
        Assert.Equal("Horde", Field<RPGActions>(spawner, "rpgActions").actions.Find(a => a.key == summon.key).limitBreakName);

        var status = new StatusEffectObject { statusID = 3, value1 = 5, duration = 2 };
        Assert.Equal("Heals 5 each turn for 2 turns.", status.GetConvertedDescription());

        var banter = new GameObject("Banter").AddComponent<BanterSystem>();
        Host.Frame();
        Assert.Equal("mix-match", Field<BanterData>(banter, "banterData").banterGroups.Find(g => g.banterID == "idle").type);
    }

    [Fact]
    public void AStageStorySetPlaysOnceWhileTheBanterIsActive()
    {
        Boot.MainMenu();
        CampaignDataContainer.Instance.campaignStageDialogue = GameLoader.Instance.CampaignMapDataParser.LoadCampaignNodeDialogue(0);
        var banter = new GameObject("Banter").AddComponent<BanterSystem>();
        Assert.False(banter.IsStoryDialoguePlayable("start"));
        banter.Init();
        Assert.True(banter.IsStoryDialoguePlayable("start"));
        Assert.False(banter.IsStoryDialoguePlayable("no_such_point"));
        VNDataManager.Instance.SetData("Campaign0_Start_Seen", true);
        Assert.False(banter.IsStoryDialoguePlayable("start"));
        Assert.Null(GameLoader.Instance.CampaignMapDataParser.LoadCampaignStage(16));
        Assert.Null(GameLoader.Instance.CampaignMapDataParser.GetMob(99));
    }

    [Fact]
    public void GalleryDataMergesTheBaseTheModAndTheDlcCopies()
    {
        string persistent = Boot.Fresh();
        string mods = ModTests.DataPath(persistent);
        File.WriteAllText(Path.Combine(mods, "GalleryData.xml"), Gallery(Batch("Backgrounds", 0, "Farm", "Barn", "Market")));
        string dlc = Path.Combine(Application.dataPath, Host.Prefab("Probe").AddComponent<ModService>().DLC_BasePaths[0], "Textfiles");
        Directory.CreateDirectory(dlc);
        File.WriteAllText(Path.Combine(dlc, "GalleryData.xml"), Gallery(Batch("Amy", 1, "Amy", "AmyDanceCG"), Batch("Extras", 2, "Extras", "Sketch")));
        Boot.StartGame();

        GalleryData gallery = GameLoader.Instance.GalleryData;
        Assert.Equal(new[] { "Backgrounds", "Amy", "Extras" }, gallery.galleryBatches.Select(b => b.categoryName));
        Assert.Equal(new[] { "FarmHouseRoom", "Market", "Barn" }, gallery.galleryBatches[0].gallerySubGroups[0].galleryItems.Select(i => i.assetName));
        Assert.Equal(new[] { "AmyFlowersCG", "AmyDanceCG" }, gallery.galleryBatches[1].gallerySubGroups[0].galleryItems.Select(i => i.assetName));
    }

    [Fact]
    public void AGalleryItemUnlocksOnceSeenAndCountsInTheProgress()
    {
        Boot.MainMenu();
        GameData data = GameUtility.GetGameData();
        Assert.False(data.isGalleryUnlocked("Market"));
        Assert.Equal(0, ProgressTracker.GetGalleryUnlockedProgress());

        data.setGalleryUnlocked("Market");

        Assert.True(data.isGalleryUnlocked("Market"));
        Assert.Equal(50, ProgressTracker.GetGalleryUnlockedProgressByBatch(0));
        Assert.Equal(33, ProgressTracker.GetGalleryUnlockedProgress());
    }

    [Fact]
    public void AnUnlockedAchievementIsKeptInTheGameData()
    {
        Boot.MainMenu();
        AchievementService.Instance.UnlockAchievement(1);
        Assert.True(GameUtility.GetGameData().isAchievementUnlocked("1"));
        Host.Frame();
        Assert.Equal(LocalizationService.Instance.GetLocalizedText("achieveUnlockedText"), UnityEngine.Object.FindObjectOfType<NotifUIController>().titleText.text);
        Host.RunFrames(10);

        GameLoader.Instance.LoadGameData();
        Assert.True(GameUtility.GetGameData().isAchievementUnlocked("1"));
        AchievementService.Instance.UnlockAchievement(1);
        AchievementService.Instance.UnlockAchievement(999);
        Assert.False(GameUtility.GetGameData().isAchievementUnlocked("999"));
    }

    [Fact]
    public void AMissingAchievementUnlocksWhenEveryListedOneOrVariableIsThere()
    {
        Boot.MainMenu();
        GameData data = GameUtility.GetGameData();
        int[] listed = { 19, 26, 33, 40, 47, 72 };
        foreach (int id in listed.Skip(1)) data.SetAchievementUnlocked(id.ToString());
        AchievementService.Instance.CheckMissingAchievements(listed, 73);
        Assert.False(data.isAchievementUnlocked("73"));
        data.SetAchievementUnlocked("19");
        AchievementService.Instance.CheckMissingAchievements(listed, 73);
        Assert.True(data.isAchievementUnlocked("73"));

        string[] jealous = { "Global_AmyJealousy", "Global_VelJealousy" };
        data.SetGlobalVariable(jealous[0], "1");
        AchievementService.Instance.CheckMissingAchievements(jealous, 75);
        Assert.False(data.isAchievementUnlocked("75"));
        data.SetGlobalVariable(jealous[1], "1");
        AchievementService.Instance.CheckMissingAchievements(jealous, 75);
        Assert.True(data.isAchievementUnlocked("75"));
    }


    private static string Gallery(params string[] batches)
    {
        return "<GalleryData>" + string.Concat(batches) + "</GalleryData>";
    }

    private static string Batch(string category, int id, string group, params string[] items)
    {
        return "<GalleryBatch categoryName=\"" + category + "\" id=\"" + id + "\"><GallerySubGroup groupName=\"" + group + "\" id=\"0\">"
            + string.Concat(items.Select(i => "<GalleryItem assetName=\"" + i + "\" thumbnailName=\"" + i + "_Thumb\" itemType=\"0\" />"))
            + "</GallerySubGroup></GalleryBatch>";
    }

    private static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }
}
