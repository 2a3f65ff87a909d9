/*
 * Represents one mod archive. The constructor restores the priority saved in PlayerPrefs under the
 * archive path, or stores the given default. It then extracts config.txt and img.png into a new
 * folder under the mod temp path and loads the config into the inherited metadata fields.
 * Installing decompresses the archive through the mod service.
 */
using UnityEngine;
using System.IO;
using System;

[Serializable]
public class ZippedMod : ModObject
{

    [SerializeField]
    private string _zipName;
    [SerializeField]
    private string _configPath;

    public string ZipName { get => _zipName; }
    public string ConfigPath { get => _configPath; }
    public string ImagePath;
    public ZippedModTypes ZippedModType { get => _zippedModType; }

    [SerializeField]
    private ZippedModTypes _zippedModType = ZippedModTypes.NAN;

    public enum ZippedModTypes { STEAM, LOCAL, NAN }
    public ZippedMod(string zipPath, ZippedModTypes modType, int priority)
    {
        _zipName = Path.GetFileNameWithoutExtension(zipPath);
        _sourcePath = zipPath;
        _zippedModType = modType;

        // A priority saved earlier for the same archive path wins over the passed default; either
        // way the value is written back and saved, so the key exists next time.
        if (PlayerPrefs.HasKey(zipPath))
        {
            _installPriority = PlayerPrefs.GetInt(SourcePath);
            int modInstaltPreIns = InstallPriority;
            PlayerPrefs.SetInt(SourcePath, modInstaltPreIns);
        }
        else
        {
            _installPriority = priority;
            int modInstaltPreIns = InstallPriority;
            PlayerPrefs.SetInt(SourcePath, modInstaltPreIns);
        }
        PlayerPrefs.Save();
        ExtractConfig();
    }

    /// <summary>
    /// Keys the stored priority by archive path rather than by mod name, which matches the key the
    /// constructor reads.
    /// </summary>
    public override void SetPriority(int priority)
    {
        Debug.Log("Priority " + priority);
        _installPriority = priority;
        PlayerPrefs.SetInt(SourcePath, priority);
    }

    private void ExtractConfig()
    {
        if (CheckConfigExists())
        {
            string tempPath = Path.Combine(BELRENEXSingletonBase<ModService>.Instance.ModTempPath, ZipName);
            int count = 0;
            // Appends the counter to the already extended path until a free name turns up, giving
            // Temp/MyMod, then Temp/MyMod0, then Temp/MyMod01, so an earlier extraction is never
            // overwritten.
            while (Directory.Exists(tempPath))
            {
                tempPath += count;
                count++;
            }

            if (!Directory.Exists(tempPath))
            {
                Debug.Log("Creating Temp path in " + tempPath);
                Directory.CreateDirectory(tempPath);
            }

            _configPath = System.IO.Path.Combine(tempPath, "config.txt");
            ImagePath = System.IO.Path.Combine(tempPath, "img.png");
            // Both entries are extracted straight from the archive at SourcePath into the temp
            // folder; only config.txt is checked for beforehand.
            lzip.extract_entry(SourcePath, "config.txt", _configPath, null, null, null);
            lzip.extract_entry(SourcePath, "img.png", ImagePath, null, null, null);
            ParseConfig();
        }
        else
        {
            Debug.LogWarning("No config for " + ZipName);
        }
    }

    private bool CheckConfigExists()
    {
        return lzip.entryExists(SourcePath, "config.txt", null);
    }

    private void ParseConfig()
    {
        // The loaded text goes to the inherited string overload of ParseConfig, which fills in
        // name, description, author and version when the loader calls back.
        BELRENEXSingletonBase<ModService>.Instance.LoadFile(ConfigPath, null, delegate (WWW loader) { ParseConfig(loader.text); });
    }

    public override void InstallMod()
    {
        Debug.Log("Decompressing " + SourcePath);
        BELRENEXSingletonBase<ModService>.Instance.DecompressMod(SourcePath);
    }
}
