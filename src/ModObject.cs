/*
 * Holds one user mod's metadata and its install priority, and hands the actual install to the mod
 * service. The metadata comes from a config text of "key: value" lines, which ParseConfig reads
 * one line at a time into the fields. The priority is copied into PlayerPrefs whenever it is set,
 * so the choice outlasts a restart. Subclasses change the PlayerPrefs key the priority is stored
 * under and what installing means.
 */
using System;
using UnityEngine;

[Serializable]
public class ModObject
{
    [SerializeField]
    protected string _modName;
    [SerializeField]
    protected string _author;
    [SerializeField]
    protected string _description;
    //lower -> lower priority
    //higher -> higher priority
    //1 to MAX_INT
    //0 to not install
    [SerializeField]
    protected int _installPriority = 1;
    [SerializeField]
    protected string _sourcePath;
    [SerializeField]
    protected string _version;

    public string ModName { get => _modName; }
    public string Author { get => _author; }
    public string Description { get => _description; }
    /// <summary>
    /// Negative priorities also count as not installed, not only 0.
    /// </summary>
    public bool ToInstall { get
        {
            if (_installPriority < 1)
                return false;

            return true;
        }
    }
    public int InstallPriority { get => _installPriority; }
    public string SourcePath { get => _sourcePath; }
    public string Version { get => _version; }
    public string UpdateMessage { get => _updateMessage; }
    public string PublishID { get => _publishID; }
    
    #region legancy member for test-mods
    protected string _updateMessage = "";
    protected string _publishID = "";
    #endregion
    public void SetPriority(bool install)
    {
        if (install)
        {
            //will install, so set prio "on top"
            int currentHighestPrio = BELRENEXSingletonBase<ModService>.Instance.GetItemsToInstallNum() +1;
            SetPriority(currentHighestPrio); 
        }
        else
        {
            SetPriority(0); //wont install
        }
        
    }

    public void SetModNameAndDesc(string name, string desc)
    {
        _modName = name;
        _description = desc;
    }

    public void ExtractConfigFile(string configTxt)
    {
        ParseConfig(configTxt);
    }

    /// <summary>
    /// The base version keys the PlayerPrefs entry by ModName, so two mods with the same name share
    /// one stored priority; ZippedMod overrides this to key by SourcePath.
    /// </summary>
    public virtual void SetPriority(int prio)
    {
        Debug.Log("Priority " + prio);
        _installPriority = prio;
        PlayerPrefs.SetInt(ModName, prio);
    }

    /// <summary>
    /// Passes SourcePath to the mod service to decompress; PreInstalledMod and ZippedMod override
    /// this.
    /// </summary>
    public virtual void InstallMod()
    {
        Debug.Log("Copying " + SourcePath);
        BELRENEXSingletonBase<ModService>.Instance.DecompressMod(SourcePath);
    }

    public void SetSourcePath(string path)
    {
        _sourcePath = path;
    }

    protected void ParseConfig(string txt)
    {
        // Each line is one setting; a trailing carriage return from Windows line endings stays on
        // the line until Trim removes it from the key and the value.
        string[] splitted = txt.Split('\n');
        for (int i=0;i<splitted.Length;i++)
        {
            ParseConfigCols(splitted[i]);
        }
        
    }

    /// <summary>
    /// Parses one "key: value" line; the key is case-insensitive and whitespace is trimmed from
    /// both parts, so "  Name : My Mod" sets the name to "My Mod".
    /// </summary>
    protected void ParseConfigCols(string row)
    {
        string[] splitted = row.Split(':');
        // Lines without a colon, blank lines included, are skipped with a warning.
        if (splitted.Length < 2)
        {
            Debug.LogWarning("Wrong config col format " + row + " in mod ");
            return;
        }
        else if (splitted.Length > 2)
        {
            // Pieces after the second are appended to the value in order, so a value that itself
            // contains colons still ends up in splitted[1].
            for (int i=2;i<splitted.Length;i++)
            {
                splitted[1] += ":" + splitted[i];
            }
        }
        splitted[0] = splitted[0].Replace(":", "");
        splitted[0] = splitted[0].Trim();
        splitted[0] = splitted[0].ToLower();
        switch (splitted[0])
        {
            case "name":
                _modName = splitted[1].Trim();
                break;
            case "description":
                _description = splitted[1].Trim();
                break;
            case "author":
                _author = splitted[1].Trim();
                break;
            case "version":
                _version = splitted[1].Trim();
                break;
            //deprecated
            case "update-message":
                _updateMessage = splitted[1].Trim();
                break;
            //deprecated
            case "publish-id":
                _publishID = splitted[1].Trim();
                break;
            // Unknown keys are logged as errors, and the remaining lines are still parsed.
            default:
                Debug.LogError("Wrong token " + splitted[0]);
                break;
        }
    }
}
