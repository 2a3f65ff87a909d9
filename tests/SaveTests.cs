using System;
using System.Collections.Generic;
using System.IO;
using ObriTro;
using UnityEngine;
using Xunit;

/// <summary>The slot file, the saves list and the global game data that GameStateManager's coroutines
/// write, read back through the game's own handlers.</summary>
public class SaveTests
{
    /// <summary>A new game in slot 1 as the slot page starts one (LoadGame.SetupData), saved on the given day.</summary>
    private static string NewGameSaved(int month, int day)
    {
        string dir = Boot.MainMenu();
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", 1);
        PlayerPrefs.Save();
        GameLoader.Instance.LoadGame(99999);
        LEDataContainerManager.Instance.SaveSlot = 1;
        SaveOn(month, day);
        return dir;
    }

    /// <summary>The day's save (TownController's end of day), then frames until its coroutines have written.</summary>
    private static void SaveOn(int month, int day)
    {
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(month, day, 6, 0));
        LEDataContainerManager.Instance.UpdateSaveDataOnNewDay(null);
        Written();
    }

    private static void Written()
    {
        Assert.True(Host.RunUntil(() => File.Exists(State("Saves")) && File.Exists(State("gameDataV2"))
            && !File.Exists(State("Saves.new")) && !File.Exists(State("gameDataV2.new")), 100), "the save was not written");
        Host.RunFrames(5);
    }

    private static string State(string name)
    {
        return LocalPath.GameStatePath + ObriTroUtilities.GameStateFileName() + name;
    }

    /// <summary>Quits and starts the game again on the same save folder, up to the main menu.</summary>
    private static ActionSelectionScript Restart(string dir)
    {
        PlayerPrefs.Save();
        return Menu.Up(dir);
    }

    private static string SavedDay(DictionaryExtended saves)
    {
        var slots = saves.Get<Dictionary<string, object>>("saveData");
        return slots.ContainsKey("1") ? (string)((Dictionary<string, object>)slots["1"])["day"] : null;
    }

    [Fact]
    public void SaveWritesTheSlotTheSavesListAndTheGameData()
    {
        NewGameSaved(1, 5);

        Assert.Equal(5, ((GamePlayer)new GamePlayerHandler().GetPlayer(1)).GetDateDay());
        Assert.Equal("5", SavedDay(new GameDataV2Handler().GetDataSaves()));
        Assert.Equal(GameData.GAME_VERSION + "_" + GameData.BUILD_TYPE, new GameDataV2Handler().GetDataGame().Get<string>("saveVersion"));
        Assert.False(File.Exists(State("Saves.bak")));

        SaveOn(1, 6);

        Assert.Equal("6", SavedDay(new GameDataV2Handler().GetDataSaves()));
        Assert.Equal("5", SavedDay(new GameDataV2Handler().GetDataSaves(true)));
        Assert.True(File.Exists(State("gameDataV2.bak")));
        Assert.Equal(6, ((GamePlayer)new GamePlayerHandler().GetPlayer(1)).GetDateDay());
        Assert.False(File.Exists(State("1.bak")));
    }

    [Fact]
    public void ContinueBringsBackTheSavedGame()
    {
        string dir = Boot.MainMenu();
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", 1);
        GameLoader.Instance.LoadGame(99999);
        LEDataContainerManager.Instance.SaveSlot = 1;
        PlayerDataContainer.Instance.AddGold(250);
        float gold = PlayerDataContainer.Instance.Gold;
        InventoryDataContainer.Instance.AddItem(1, 2);
        VNDataManager.Instance.SetData("Amy_FirstLove", "1");
        List<GirlController> girls = GirlsDataContainer.Instance.GirlsList;
        for (int i = 0; i < girls.Count; i++) girls[i].SetAffection(41 + i);
        SaveOn(1, 5);

        ActionSelectionScript menu = Restart(dir);
        string asked = null;
        SceneService.Instance.OnSceneLoading += (next, current) => asked = next;
        Menu.Click(menu, "Continue");

        Assert.Equal(1, TimeDataContainer.Instance.CurrentDateTime.Month);
        Assert.Equal(5, TimeDataContainer.Instance.CurrentDateTime.Day);
        Assert.Equal(gold, PlayerDataContainer.Instance.Gold);
        Assert.Equal(2, InventoryDataContainer.Instance.GetItem(1).Quantity);
        Assert.True(VNDataManager.Instance.GetBool("Amy_FirstLove"));
        girls = GirlsDataContainer.Instance.GirlsList;
        for (int i = 0; i < girls.Count; i++) Assert.Equal(41 + i, girls[i].Affection);
        Assert.Equal("gameSceneV2", asked);
    }

    [Fact]
    public void GameDataKeepsUnlocksScenesAndGlobals()
    {
        string dir = Boot.MainMenu();
        GameData data = GameUtility.GetGameData();
        data.setGalleryUnlocked("cgAmy1");
        data.SetAchievementUnlocked("7");
        data.AddPlayedScene("Intro");
        data.SetGlobalVariable("Has_Clear_Data", "1");
        Assert.True(Host.RunUntil(() => File.Exists(State("gameDataV2")), 100));
        Host.RunFrames(5);

        Restart(dir);
        data = GameUtility.GetGameData();
        Assert.True(data.isAchievementUnlocked("7"));
        Assert.False(data.isAchievementUnlocked("8"));
        Assert.Equal("1", data.GetGlobalVariable("Has_Clear_Data"));
        Assert.True(((Dictionary<string, object>)data.ToDict()["galleryData"]).ContainsKey("cgAmy1"));
        Assert.True(((Dictionary<string, object>)data.ToDict()["playedScenesData"]).ContainsKey("Intro"));
    }

    [Fact]
    public void DamagedGameDataFallsBackToTheBackupThenToFreshData()
    {
        NewGameSaved(1, 5);
        GameUtility.GetGameData().SetGlobalVariable("SavedOn", "5");
        SaveOn(1, 6);
        GameUtility.GetGameData().SetGlobalVariable("SavedOn", "6");
        Written();

        File.WriteAllText(State("Saves"), "damaged");
        File.WriteAllText(State("gameDataV2"), "damaged");
        GameLoader.Instance.LoadGameData();
        Assert.Equal("5", (string)GameUtility.GetGameData().GetSaveData(1)["day"]);
        Assert.Equal("5", GameUtility.GetGameData().GetGlobalVariable("SavedOn"));

        File.WriteAllText(State("Saves.bak"), "damaged");
        File.WriteAllText(State("gameDataV2.bak"), "damaged");
        GameLoader.Instance.LoadGameData();
        Assert.False(GameUtility.GetGameData().ContainsSaveData(1));
        Assert.Equal("0", GameUtility.GetGameData().GetGlobalVariable("SavedOn"));
    }

    [Fact]
    public void ContinueOnADamagedSlotFileLoadsNothing()
    {
        string dir = NewGameSaved(1, 5);
        File.WriteAllText(State("1"), "damaged");

        ActionSelectionScript menu = Restart(dir);
        string asked = null;
        SceneService.Instance.OnSceneLoading += (next, current) => asked = next;
        Assert.Throws<ArgumentNullException>(() => Menu.Click(menu, "Continue"));

        Assert.Equal(0, TimeDataContainer.Instance.CurrentDateTime.Day);
        Assert.Null(asked);
    }
}
