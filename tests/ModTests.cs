using System.IO;
using System.IO.Compression;
using System.Linq;
using ObriTro;
using UnityEngine;
using Xunit;

/// <summary>Mods. Each test gives the game a data folder of its own, whose Mods folder it fills.</summary>
public class ModTests
{
    private const string ModdedMobs = "<MobData><Mob id=\"1\" name=\"Modded Squire\" voice=\"SquireVoice\" /></MobData>";

    [Fact]
    public void ZippedModsInstallByPriorityAndOverrideScriptsXmlAndSprites()
    {
        string persistent = Boot.Fresh();
        string mods = DataPath(persistent);
        string first = Zip(mods, "First.zip", "config.txt", "name: First\nauthor: Someone",
            "VNScenes/amy/AmyTalkFarm.txt", "first", "Campaign/MobData.xml", ModdedMobs, "Images/backgrounds/Market.png", "png");
        string second = Zip(mods, "Second.zip", "config.txt", "name: Second", "VNScenes/amy/AmyTalkFarm.txt", "second");
        PlayerPrefs.SetInt(first, 2);
        PlayerPrefs.SetInt(second, 1);
        Boot.StartGame();

        Assert.Equal(new[] { "First", "Preinstalled Mods", "Second" }, ModService.Instance.modObjects.Select(m => m.ModName).OrderBy(n => n));
        Assert.Equal("second", File.ReadAllText(Path.Combine(persistent, "Mods", "VNScenes", "amy", "AmyTalkFarm.txt")));
        Assert.False(File.Exists(Path.Combine(persistent, "Mods", "config.txt")));
        Assert.Equal("second", AssetService.Instance.GetRegularAsset("vnscenes/amy", "AmyTalkFarm"));
        Assert.Equal("Modded Squire", GameLoader.Instance.CampaignMapDataParser.GetMob(1).name);
        Assert.Equal("Market", AssetService.Instance.GetRegularAsset<Sprite>("backgrounds", "Market").name);
    }

    [Fact]
    public void EachStartInstallsAnewTheEnabledModsAndTheLooseFiles()
    {
        string persistent = Boot.Fresh();
        string mods = DataPath(persistent);
        string off = Zip(mods, "Off.zip", "Campaign/MobData.xml", ModdedMobs);
        PlayerPrefs.SetInt(off, 0);
        Directory.CreateDirectory(Path.Combine(mods, "VNScenes", "amy"));
        File.WriteAllText(Path.Combine(mods, "VNScenes", "amy", "AmyTalkFarm.txt"), "loose");
        Directory.CreateDirectory(Path.Combine(persistent, "Mods"));
        File.WriteAllText(Path.Combine(persistent, "Mods", "Stale.txt"), "from an earlier start");
        Boot.StartGame();

        Assert.Equal("loose", AssetService.Instance.GetRegularAsset("vnscenes/amy", "AmyTalkFarm"));
        Assert.Equal("Squire", GameLoader.Instance.CampaignMapDataParser.GetMob(1).name);
        Assert.False(File.Exists(Path.Combine(persistent, "Mods", "Stale.txt")));
        Assert.False(File.Exists(Path.Combine(persistent, "Mods", "Off.zip")));
    }

    /// <summary>Points the game's data folder at a new one beside the save folder, with the shipped Resources and
    /// StreamingAssets linked in; returns its (empty) Mods folder.</summary>
    internal static string DataPath(string persistent)
    {
        string shipped = Application.dataPath;
        string data = Path.Combine(persistent, "Game", "Assets");
        Directory.CreateDirectory(Path.Combine(data, "Mods"));
        Directory.CreateSymbolicLink(Path.Combine(data, "Resources"), Path.Combine(shipped, "Resources"));
        Directory.CreateSymbolicLink(Path.Combine(data, "StreamingAssets"), Path.Combine(shipped, "StreamingAssets"));
        Application.dataPath = data;
        return Path.Combine(data, "Mods");
    }

    /// <summary>Writes a zip archive of the given entry names and texts; returns its path.</summary>
    internal static string Zip(string folder, string name, params string[] entries)
    {
        string path = Path.Combine(folder, name);
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            for (int i = 0; i < entries.Length; i += 2)
                using (var writer = new StreamWriter(zip.CreateEntry(entries[i]).Open()))
                    writer.Write(entries[i + 1]);
        return path;
    }
}
