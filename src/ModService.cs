/*
 * Gathers mods from zip archives in the game's data Mods folder, a preinstalled entry and
 * subscribed Steam Workshop items into the shared modObjects list, each with a numeric install
 * priority. OnEnable fills that list, renumbers the entries marked for install, wipes the
 * persistent install and temp folders and installs entries from the highest number down. The
 * upload path reads the data Upload folder and either creates a Workshop item before submitting
 * its content or submits to an existing published id. Cached path properties fix the folder
 * layout, and helpers resolve asset paths against the install root and sibling DLC folders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Steamworks;

public class ModService : BELRENEXSingletonBase<ModService>
{
    /// <summary>
    /// An empty string marks the value as not yet computed. Every path property below follows this
    /// pattern, so each path is built on first read and then cached for the object's lifetime.
    /// </summary>
    private string _modInstallPath = "";
    public string ModInstallPath
    {
        get
        {
            if (string.IsNullOrEmpty(_modInstallPath))
            {
                // The install root sits under the per-user persistent data folder. InstallMods
                // deletes and rebuilds this whole folder on every OnEnable, so nothing written
                // here survives a re-enable of the component.
                _modInstallPath = Path.Combine(Application.persistentDataPath, "Mods");
            }

            return _modInstallPath;
        }
    }

    private string _modTempPath = "";
    public string ModTempPath
    {
        get
        {
            if (string.IsNullOrEmpty(_modTempPath))
            {
                // This working folder sits beside the install root, and InstallMods deletes it
                // together with the install folder.
                _modTempPath = Path.Combine(Application.persistentDataPath, "mTemp");
            }

            return _modTempPath;
        }
    }

    private string _imagesPath = "";
    public string ImagesPath
    {
        get
        {
            if (string.IsNullOrEmpty(_imagesPath))
            {
                // Reading ModInstallPath rather than its field computes the root first if needed,
                // giving <persistent data>/Mods/Images.
                _imagesPath = Path.Combine(ModInstallPath, "Images");

            }

            return _imagesPath;
        }
    }

    private string _characterSpritePath = "";
    public string CharacterSpritePath
    {
        get
        {
            if (string.IsNullOrEmpty(_characterSpritePath))
            {
                _characterSpritePath = ImagesPath;
                // The result is <persistent data>/Mods/Images/Sprites, the root that
                // GetFullSpritePath builds sprite paths from.
                _characterSpritePath = Path.Combine(_characterSpritePath, "Sprites");
            }

            return _characterSpritePath;
        }
    }

    private string _vnScenePath = "";
    public string VNScenePath
    {
        get
        {
            if (string.IsNullOrEmpty(_vnScenePath))
            {
                _vnScenePath = Path.Combine(ModInstallPath, "VNScenes");

            }

            return _vnScenePath;
        }
    }

    private string _characterExpressions = "";
    public string CharacterExpressionsPath
    {
        get
        {
            if (string.IsNullOrEmpty(_characterExpressions))
            {
                _characterExpressions = Path.Combine(ModInstallPath, "Characters");
            }

            return _characterExpressions;
        }
    }

    private string _characterGreetings = "";
    public string CharacterGreetingPath
    {
        get
        {
            if (string.IsNullOrEmpty(_characterGreetings))
            {
                _characterGreetings = Path.Combine(ModInstallPath, "Greetings");
            }

            return _characterGreetings;
        }
    }

    private string _localModPath = "";
    public string LocalModPath
    {
        get
        {
            if (string.IsNullOrEmpty(_localModPath))
            {
                // Unlike ModInstallPath, this folder sits under Application.dataPath, the game's
                // own data folder. GetLocalMods reads zip archives from it, and
                // CopyLocalPreinstalledMods copies its loose files into the install root.
                _localModPath = Path.Combine(Application.dataPath, "Mods");
            }

            return _localModPath;
        }
    }

    [SerializeField]
    private int localModPriority = 99;


    private string _uploadModFolder = "";
    public string UploadModFolder
    {
        get
        {
            if (string.IsNullOrEmpty(_uploadModFolder))
            {
                // This is the source folder for UploadMod, also under the game's data folder.
                _uploadModFolder = Path.Combine(Application.dataPath, "Upload");
            }

            return _uploadModFolder;
        }
    }

  

    /// <summary>
    /// Animated CG configs, animated CG assets and sounds each get their own subfolder of the
    /// install root.
    /// </summary>
    private string _customAnimatedCGConfigFolder = "";
    public string CustomAnimatedCGConfigFolder
    {
        get
        {
            if (string.IsNullOrEmpty(_customAnimatedCGConfigFolder))
            {
                _customAnimatedCGConfigFolder = Path.Combine(ModInstallPath, "AnimatedConfigs");
            }

            return _customAnimatedCGConfigFolder;
        }
    }

    private string _customAnimatedCGAssetsFolder = "";
    public string CustomAnimatedCGAssetsFolder
    {
        get
        {
            if (string.IsNullOrEmpty(_customAnimatedCGAssetsFolder))
            {
                _customAnimatedCGAssetsFolder = Path.Combine(ModInstallPath, "AnimatedAssets");
            }

            return _customAnimatedCGAssetsFolder;
        }
    }

    private string _customSoundAssetsFolder = "";
    public string CustomSoundAssetsFolder
    {
        get
        {
            if (string.IsNullOrEmpty(_customSoundAssetsFolder))
            {
                _customSoundAssetsFolder = Path.Combine(ModInstallPath, "Sounds");
            }

            return _customSoundAssetsFolder;
        }
    }

    /// <summary>
    /// GetPathToUse and GetAllInstancesOfDLCPath resolve each entry relative to
    /// Application.dataPath, so the leading .. points to a folder next to the data folder.
    /// Path.GetFullPath in FileExists removes the .. segment.
    /// </summary>
    public string[] DLC_BasePaths = new string[]
            {
                "../Love Esquire - Greatest Pleasure",
            };

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Order matters here. The list is cleared so that re-enabling does not duplicate entries, then
    /// local mods and Steam items are gathered. CleanZippedMods sorts and renumbers them,
    /// InstallMods wipes and repopulates the install folder, and CleanModsFolder runs last so its
    /// deletions apply to the freshly installed folder.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        modObjects.Clear();
        GetLocalMods();
        GetSubscribedItems();
        CleanZippedMods();
        InstallMods();
        CleanModsFolder();

    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// These are the ids of the user's subscribed Workshop items from the last GetSubscribedItems
    /// call. SerializeField exposes the array in the inspector.
    /// </summary>
    [SerializeField]
    PublishedFileId_t[] _userSubscribedItems;


    Callback<DownloadItemResult_t> ItemDownloadedResult;

    /// <summary>
    /// Holds ids requested by DownloadItem whose result has not arrived yet; each id is held at
    /// most once.
    /// </summary>
    List<PublishedFileId_t> PendingItemDownloads = new List<PublishedFileId_t>();

    /// <summary>
    /// Records the id in PendingItemDownloads only if it is not already there, then asks Steam to
    /// fetch it. The false argument requests a normal-priority download, and OnDownloadWorkshopItem
    /// removes the id when the result arrives.
    /// </summary>
    void DownloadItem(PublishedFileId_t id)
    {
        if (!PendingItemDownloads.Exists(x => x == id))
        {
            PendingItemDownloads.Add(id);
        }
        SteamUGC.DownloadItem(id, false);
    }

    #region Upload and Download

    /// <summary>
    /// The CallResult objects are kept in fields so they stay referenced until Steam delivers the
    /// result. Each is recreated before its call is issued and then bound to the returned handle
    /// with Set.
    /// </summary>
    protected CallResult<CreateItemResult_t> m_itemCreated;
    protected CallResult<SubmitItemUpdateResult_t> m_itemSubmitted;


    /// <summary>
    /// Holds the mod between CreateItem and OnItemCreated, because the creation result carries only
    /// the new published id and not the mod it was made for.
    /// </summary>
    private ModObject _currentUploadingMod;

    /// <summary>
    /// This is the first step of uploading a mod that has no published id yet. It shows the loading
    /// popup, asks Steam to create an empty community item for this app and leaves the rest to
    /// OnItemCreated. If Steam is not initialized, it reports the error and stops before any
    /// request is made.
    /// </summary>
    public void CreateItem(ModObject mod)
    {
        BELRENEXSingletonBase<PopupService>.Instance.ShowLoadingMessagePopup(null, "Creating Mod Upload...", "","");
        _currentUploadingMod = mod;
        debugString = "";
        if (SteamManager.Initialized)
        {
            m_itemCreated = CallResult<CreateItemResult_t>.Create(OnItemCreated);
        }
        else
        {
            LoadingMessageCanvasScript.Instance.ChangeLoadingText("Creating Mod Item", "Error: Steam is not initialized");
            LoadingMessageCanvasScript.Instance.SetLoaded(true);
            return;
        }


        SteamAPICall_t handle = SteamUGC.CreateItem(SteamUtils.GetAppID(), EWorkshopFileType.k_EWorkshopFileTypeCommunity);
        m_itemCreated.Set(handle);
        Debug.LogError("Created Item");
        debugString += "Created Item\n";
    }

    /// <summary>
    /// Handles the CreateItem result, where an I/O failure ends the upload at once. Not-logged-on,
    /// timeout and insufficient-privilege codes get readable messages. Any other failed code leaves
    /// message empty, so the popup shows an empty detail line before being marked loaded.
    /// </summary>
    void OnItemCreated(CreateItemResult_t callback, bool ioFailure)
    {
        debugString = "";
        string _extendedDescription_ = "Creating Mod Item";
        string message = "";
        Debug.LogError("On item created: " + callback.m_eResult.ToString());
        debugString += "On item created: " + callback.m_eResult.ToString() + "\n";
        if (ioFailure)
        {
            message = "Error: I/O Failure! :(";
            Debug.LogError(message);

            debugString += message + "\n";
            LoadingMessageCanvasScript.Instance.ChangeLoadingText(_extendedDescription_, message);
            LoadingMessageCanvasScript.Instance.SetLoaded(true);
            return;
        }

        switch (callback.m_eResult)
        {
            case EResult.k_EResultNotLoggedOn:
                message = "Error: You are not logged into Steam!";
                Debug.LogError(message);
                break;
            case EResult.k_EResultTimeout:
                message = "Error: Item Creation timeout";
                Debug.LogError(message);
                break;
            case EResult.k_EResultInsufficientPrivilege:
                message = "You are currently banned from uploading mods";
                Debug.LogError(message);
                break;
        }

        // On success the popup is left open and the stored mod is submitted under the new id, so
        // UpdateItems continues the same upload.
        if (callback.m_eResult == EResult.k_EResultOK)
        {
            message = "Item creation successful! P-ID: " + callback.m_nPublishedFileId.ToString();
            Debug.LogError("Item created: Id: " + callback.m_nPublishedFileId.ToString());
            message = callback.m_nPublishedFileId.ToString();
            LoadingMessageCanvasScript.Instance.ChangeLoadingText(_extendedDescription_, message );
            UpdateItems(_currentUploadingMod, callback.m_nPublishedFileId.ToString());
        }
        else
        {
            LoadingMessageCanvasScript.Instance.ChangeLoadingText(_extendedDescription_, message);
            LoadingMessageCanvasScript.Instance.SetLoaded(true);
        }
        debugString += message + "\n";
    }

    /// <summary>
    /// Submits a mod's title, description, preview image and content folder to the Workshop item
    /// whose id is given as a decimal string. ulong.Parse throws on a non-numeric string such as an
    /// empty PublishID. The result arrives in OnItemSubmitted.
    /// </summary>
    public void UpdateItems(ModObject data, string pId)
    {
        if (SteamManager.Initialized)
        {
            m_itemSubmitted = CallResult<SubmitItemUpdateResult_t>.Create(OnItemSubmitted);
        }
        else
        {
            Debug.LogError("Steam not initialized- cannot update workshop item");
            if (LoadingMessageCanvasScript.Instance != null)
            {
                LoadingMessageCanvasScript.Instance.SetLoaded(true);
            }
            return;
        }
        ulong publishId = ulong.Parse(pId);
        PublishedFileId_t pID = new PublishedFileId_t(publishId);
        //When you are ready to save the changes to the ugc item.


        UGCUpdateHandle_t itemUpdateHandle = SteamUGC.StartItemUpdate(SteamUtils.GetAppID(), pID);

        Debug.LogWarning("Updating from game " + SteamUtils.GetAppID().ToString());
        debugString += "\nUpdating from game " + SteamUtils.GetAppID().ToString();
        SteamUGC.SetItemTitle(itemUpdateHandle, data.ModName);

        SteamUGC.SetItemDescription(itemUpdateHandle, data.Description);
        // Every submission sets the item private, including updates to an existing id.
        SteamUGC.SetItemVisibility(itemUpdateHandle, ERemoteStoragePublishedFileVisibility.k_ERemoteStoragePublishedFileVisibilityPrivate);
        // The preview must be img.png at the root of SourcePath, the same file name that
        // CleanModsFolder removes from the install root.
        SteamUGC.SetItemPreview(itemUpdateHandle, Path.Combine(data.SourcePath, "img.png"));
        debugString += "\nUpdating from game " + data.SourcePath;
        // When UploadMod calls this method directly with an existing id, no popup has been shown
        // yet, so one is opened here before its text is changed.
        if (LoadingMessageCanvasScript.Instance == null)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowLoadingMessagePopup(null, "Uploading Mod...", "","");
        }
        LoadingMessageCanvasScript.Instance.ChangeLoadingText("Uploading Mod...", "");


        // The whole SourcePath folder becomes the item's content, and UpdateMessage is the change
        // note for this submission.
        SteamUGC.SetItemContent(itemUpdateHandle, data.SourcePath);

        SteamAPICall_t handle = SteamUGC.SubmitItemUpdate(itemUpdateHandle, data.UpdateMessage);
        m_itemSubmitted.Set(handle);
    }

    /// <summary>
    /// Handles the submission result: OK reports DONE!, while an I/O failure or any non-OK code
    /// reports an error. In every path the popup is marked loaded.
    /// </summary>
    void OnItemSubmitted(SubmitItemUpdateResult_t callback, bool ioFailure)
    {
        debugString += "\n" + callback.m_eResult.ToString();
        string message = "";
        if (ioFailure)
        {
            Debug.Log("Error: I/O Failure! :(");
            debugString += "\nError: I/O Failure! :(";
            LoadingMessageCanvasScript.Instance.ChangeLoadingText("Uploading Mod", "I/O Failure");
            LoadingMessageCanvasScript.Instance.SetLoaded(true);
            return;
        }

        switch (callback.m_eResult)
        {
            case EResult.k_EResultOK:
                Debug.Log("SUCCESS! Item submitted! :D :D :D");
                debugString += "\nSUCCESS! Item submitted! :D :D :D";
                message = "DONE!";
                LoadingMessageCanvasScript.Instance.ChangeLoadingText("Uploading Mod", message);
                LoadingMessageCanvasScript.Instance.SetLoaded(true);
                break;
            default:
                message = "Error uploading mod";
                LoadingMessageCanvasScript.Instance.ChangeLoadingText("Uploading Mod", message);
                LoadingMessageCanvasScript.Instance.SetLoaded(true);
                break;
        }

        if (string.IsNullOrEmpty(message))
        {
            message = "Something went wrong- Code:" + callback.m_eResult;
            LoadingMessageCanvasScript.Instance.ChangeLoadingText("Uploading Mod", message);

        }
        LoadingMessageCanvasScript.Instance.SetLoaded(true);
    }

    #endregion
    /// <summary>
    /// The id leaves the pending list whatever the result. Only OK, AlreadyOwned or AlreadyRedeemed
    /// results register the item through GetSubscribedItemStatus, which adds it to modObjects.
    /// </summary>
    private void OnDownloadWorkshopItem(DownloadItemResult_t downloadResult)
    {
        PendingItemDownloads.Remove(downloadResult.m_nPublishedFileId);
        if (downloadResult.m_eResult == EResult.k_EResultOK || downloadResult.m_eResult == EResult.k_EResultAlreadyOwned || downloadResult.m_eResult == EResult.k_EResultAlreadyRedeemed)
        {
            GetSubscribedItemStatus(downloadResult.m_nPublishedFileId);
        }
    }


    #region GET localdata

    /// <summary>
    /// Fills _userSubscribedItems with this user's subscriptions and then registers each installed
    /// one. The array is sized from GetNumSubscribedItems, and the fill call returns how many ids
    /// it actually wrote. Without Steam, the array and modObjects are left unchanged.
    /// </summary>
    public void GetSubscribedItems()
    {
        debugString = "";
        if (SteamManager.Initialized)
        {
            debugString = ("Getting subscribed items");
            Debug.Log("Getting suubbscribed items");
           
            uint subbed = SteamUGC.GetNumSubscribedItems();

            debugString += "\nGot " + subbed + " subscribed items";
            Debug.Log("Got " + subbed + " subscribed items");

            _userSubscribedItems = new PublishedFileId_t[subbed];

            uint got = SteamUGC.GetSubscribedItems(_userSubscribedItems, subbed);

            debugString += ("\nSubscribed items "+ got);
            Debug.Log("Subscribed items " + got);
            GetSubscribedItemsStatus();



            
        }
        else
        {
            Debug.LogError("Steam not initialized- cannot check for steam workshop mods");
        }

    }

    /// <summary>
    /// Walks the whole array, so it relies on GetSubscribedItems having already filled it.
    /// </summary>
    public void GetSubscribedItemsStatus()
    {
        for (int i=0;i< _userSubscribedItems.Length; i++)
        {
            GetSubscribedItemStatus(_userSubscribedItems[i]);
        }
    }

    /// <summary>
    /// Adds one subscribed item to modObjects only if Steam reports it installed on disk. Items not
    /// yet downloaded are skipped without a download request.
    /// </summary>
    public void GetSubscribedItemStatus(PublishedFileId_t id)
    {
        ulong size = 0;
        string downloadedPath = "";
        // This is the buffer size Steam may use for the returned install folder path.
        uint length = 1024;
        uint timestamp = 0;

       

        if (SteamUGC.GetItemInstallInfo(id, out size, out downloadedPath, length, out timestamp))
        {
            Debug.Log("Downloaded in " + downloadedPath + " size " + size);

            // A folder holding at least one zip is registered as a STEAM ZippedMod built from the
            // first zip Directory.GetFiles returns. Otherwise the folder itself is the mod.
            string[] modPaths = GetValidFiles(downloadedPath);

            if (modPaths.Length == 0)
            {
                Debug.Log("No archives found in " + downloadedPath);
                // For a loose folder mod, config.txt supplies the details if present. Otherwise
                // the published id becomes the name, with From Steam as the description.
                ModObject mod=new ModObject();

                if (File.Exists(Path.Combine(downloadedPath, "config.txt")))
                {
                    mod.ExtractConfigFile(File.ReadAllText(Path.Combine(downloadedPath, "config.txt")));
                }
                else
                {
                    mod.SetModNameAndDesc(id.ToString(), "From Steam");
                }
   
                mod.SetSourcePath(downloadedPath);
                // The priority is one past the current list size, so items land after everything
                // already gathered. For example, with two local zips and the preinstalled entry
                // already listed, the first Steam item gets 4.
                mod.SetPriority(modObjects.Count + 1);
                modObjects.Add(mod);
            }
            else
            {
                Debug.Log("An Archive found: " + modPaths[0]);
                ZippedMod antoherMod = new ZippedMod(modPaths[0], ZippedMod.ZippedModTypes.STEAM, modObjects.Count+1);
                modObjects.Add(antoherMod);
            }
        }
    }

    /// <summary>
    /// Holds a text log of the latest Steam or upload step; several operations reset it at their
    /// start and append to it as they progress.
    /// </summary>
    public string debugString = "";
    #endregion

    /// <summary>
    /// This is the entry point for uploading from the Upload folder. A zip there takes precedence,
    /// and the first one found becomes a LOCAL ZippedMod. Otherwise the folder's loose files form
    /// the mod, with config.txt supplying its details. In both cases an empty PublishID starts
    /// CreateItem, while a set one goes straight to UpdateItems.
    /// </summary>
    public void UploadMod()
    {
        string[] _modPaths = GetValidFiles(UploadModFolder);
        debugString = "";
        if (_modPaths.Length > 0)
        {
            debugString = "\nUploading" + _modPaths[0];
            Debug.Log("Uploading " + _modPaths[0]);
            ZippedMod mod = new ZippedMod(_modPaths[0], ZippedMod.ZippedModTypes.LOCAL, modObjects.Count + 1);

            if (string.IsNullOrEmpty(mod.PublishID))
            {
                CreateItem(mod);
            }
            else
            {
                UpdateItems(mod, mod.PublishID);
            }

        }
        else
        {
            // With no Upload folder at all, the popup is opened and marked loaded at once, since
            // there is nothing further to wait for.
            if (!Directory.Exists(UploadModFolder))
            {
                BELRENEXSingletonBase<PopupService>.Instance.ShowLoadingMessagePopup(null, "No Mods folder detected", "","");
                LoadingMessageCanvasScript.Instance.SetLoaded(true);

                return;
            }
            // Any file counts as content here, including config.txt alone; subfolders are not
            // checked.
            string[] modFiles = Directory.GetFiles(UploadModFolder);

            if (modFiles.Length > 0)
            {
                string configContent = "";
                string configpath = Path.Combine(UploadModFolder, "config.txt");
                if (File.Exists(configpath))
                {
                    configContent = File.ReadAllText(configpath);
                }
                ModObject mod = new ModObject();
                mod.SetSourcePath(UploadModFolder);
                if (!string.IsNullOrEmpty(configContent))
                {
                    mod.ExtractConfigFile(configContent);
                }
                if (string.IsNullOrEmpty(mod.PublishID))
                {
                    CreateItem(mod);
                }
                else
                {
                    UpdateItems(mod, mod.PublishID);
                }
            }
            else
            {
                debugString = "\nNo mods found";
                BELRENEXSingletonBase<PopupService>.Instance.ShowLoadingMessagePopup(null, "No Mods in Mods folder", "","");
                LoadingMessageCanvasScript.Instance.SetLoaded(true);
            }
        }
    }

    /// <summary>
    /// Deletes config.txt and img.png directly under the install root, the names a mod folder uses
    /// for its details and preview. Files in subfolders are left untouched.
    /// </summary>
    public void CleanModsFolder()
    {
 
        string configpath = Path.Combine(ModInstallPath, "config.txt");
        string imagePath = Path.Combine(ModInstallPath, "img.png");

        if (File.Exists(configpath))
        {
            File.Delete(configpath);
        }
        if (File.Exists(imagePath))
        {
            File.Delete(imagePath);
        }

    }

    /// <summary>
    /// Starts from empty folders every time by deleting the install and temp folders recursively
    /// before any mod is installed.
    /// </summary>
    public void InstallMods()
    {
        if (Directory.Exists(ModInstallPath))
        {
            Directory.Delete(ModInstallPath, true);
        }
        if (Directory.Exists(ModTempPath))
        {
            Directory.Delete(ModTempPath, true);
        }

        
        // Iterates from the end of the list. After CleanZippedMods has sorted it ascending, the
        // entry with priority 1 is installed last. Entries not marked ToInstall are skipped.
        for (int i = modObjects.Count - 1; i >= 0; i--)
        {
            if (modObjects[i].ToInstall)
            {
                modObjects[i].InstallMod();
            }
        }

    }

    /// <summary>
    /// This is the shared registry of every gathered mod. OnEnable clears it, and the gathering
    /// methods append to it, with each new entry taking Count + 1 as its priority.
    /// </summary>
    [SerializeField]
    public List<ModObject> modObjects=new List<ModObject>();



    #region Local Mod Functions

    /// <summary>
    /// Each zip in LocalModPath becomes a LOCAL ZippedMod with priority Count + 1, so on a cleared
    /// list two zips get 1 and 2. The preinstalled entry is appended after them.
    /// </summary>
    public void GetLocalMods()
    {
        Debug.Log(LocalModPath + " mods pathssu");
        string[] _modPaths = GetValidFiles(LocalModPath);

        for (int i = 0; i < _modPaths.Length; i++)
        {
            modObjects.Add(new ZippedMod(_modPaths[i], ZippedMod.ZippedModTypes.LOCAL, modObjects.Count + 1));
        }

        modObjects.Add(new PreInstalledMod());
    }
    #endregion

    /// <summary>
    /// Cleans up mods based on installpriorities
    /// </summary>
    public void CleanZippedMods()
    {
        // Sorts ascending by InstallPriority, then renumbers only the ToInstall entries as 1, 2, 3
        // in that order. For example, priorities 3, 1, 5 with install flags true, false, true sort
        // to 1, 3, 5. The excluded entry keeps 1 while the others become 1 and 2, so an excluded
        // entry can share a number with an included one. List.Sort is not stable, so entries with
        // equal priorities may land in either order.
        modObjects.Sort((ModObject a, ModObject b) => { return a.InstallPriority.CompareTo(b.InstallPriority); });
        int currentPriority = 1;
        for (int i = 0; i< modObjects.Count; i++)
        {
            if (modObjects[i].ToInstall)
            {
                modObjects[i].SetPriority(currentPriority);
                currentPriority++;
            }
        }
        
    }

    /// <summary>
    /// Counts the entries marked ToInstall, the same set that CleanZippedMods numbers and
    /// InstallMods installs.
    /// </summary>
    public int GetItemsToInstallNum()
    {
        return modObjects.FindAll(x => x.ToInstall).Count;
    }

    /// <summary>
    /// These are the hooks for LoadFile: BeforeLoadDelegate runs before the request is made, and
    /// AfterLoadDelegate receives the completed loader.
    /// </summary>
    public delegate void BeforeLoadDelegate();

    public delegate void AfterLoadDelegate(WWW loader);

    /// <summary>
    /// Returns the .zip files directly in folderRoot, without searching subfolders. It returns an
    /// empty array when the folder does not exist, so callers can test Length without a null check.
    /// </summary>
    public string[] GetValidFiles(string folderRoot)
    {
        Debug.Log("Looking for compressed files in " + folderRoot);
        if (Directory.Exists(folderRoot))
        {
            return Directory.GetFiles(folderRoot, "*.zip");
        }

        return new string[] { };
    }

    /// <summary>
    /// Puts one mod into the install root. For a directory, only its first zip is extracted, or the
    /// whole directory is copied with subfolders if it holds no zip. Any other path is treated as
    /// an archive and extracted. modPath must exist, because File.GetAttributes throws otherwise.
    /// </summary>
    public void DecompressMod(string modPath)
    {
        if ((File.GetAttributes(modPath) & FileAttributes.Directory) == FileAttributes.Directory)
        {
            string[] zips = GetValidFiles(modPath);

            if (zips.Length > 0)
            {
                Debug.Log("Found archives " + modPath);
                string zipToInstall = zips[0];

                int[] res = new int[1];

                Debug.Log("Decompressing to " + ModInstallPath);
                lzip.decompress_File(zipToInstall, ModInstallPath, res, null, null, null);
            }
            else
            {
                DirectoryCopy(modPath, ModInstallPath, true);
            }
        }
        else
        {
            lzip.decompress_File(modPath, ModInstallPath, new int[1], null, null, null);
        }
    }

    /// <summary>
    /// Copies every non-archive file found anywhere under LocalModPath into the install root,
    /// keeping each file's relative folder. Files whose extension contains zip in any case, such as
    /// .ZIP, are left to GetLocalMods.
    /// </summary>
    public void CopyLocalPreinstalledMods()
    {
        Debug.Log("Gettting preinstalled mods " + LocalModPath);
        if (Directory.Exists(LocalModPath))
        {
            string[] modPaths = Directory.GetFiles(LocalModPath, "*", SearchOption.AllDirectories);

            foreach (string folderPath in modPaths)
            {
                if (!Path.GetExtension(folderPath).ToLower().Contains("zip"))
                {
                    Debug.Log("sanity " + folderPath);
                    CopyFileToModPath(folderPath);

                }
            }
        }
        else
        {
            Debug.Log("No preinstalled mods directory found");
        }
    }

    /// <summary>
    /// localPath must begin with LocalModPath, as paths from Directory.GetFiles on that folder do;
    /// the extra character skipped is the separator. For example, /g/Data/Mods/Images/a.png gives
    /// Images/a.png, which is copied to &lt;install root&gt;/Images/a.png. Missing folders are
    /// created and an existing file is overwritten.
    /// </summary>
    public void CopyFileToModPath(string localPath)
    {
        if (File.Exists(localPath))
        {
            string relativePath = localPath.Substring(LocalModPath.Length + 1);
            Debug.Log("Relative Path to copy " + relativePath);
            string finalPath = Path.Combine(ModInstallPath, relativePath);
            Debug.Log("Relative Path to copy " + relativePath + "->" + finalPath);
            string folderPath = Path.GetDirectoryName(finalPath);

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            File.Copy(localPath, finalPath,true);
        }
        else
        {
            Debug.LogError("Mod does not exists weirld enough " + localPath);
        }

    }

    /// <summary>
    /// Builds CharacterSpritePath/partDirectory/spriteName. If partDirectory is rooted,
    /// Path.Combine drops the sprite root and the result starts at partDirectory.
    /// </summary>
    public string GetFullSpritePath(string partDirectory, string spriteName)
    {
        string retStr = "";


        retStr = Path.Combine(partDirectory, spriteName);
        retStr = Path.Combine(CharacterSpritePath, retStr);

        return retStr;
    }

    public bool CheckSpriteExists(string partDirectory, string spriteName)
    {
        string retStr = GetFullSpritePath(partDirectory, spriteName);
        return FileExists(retStr);
    }

    /// <summary>
    /// Checks by name prefix and ignores the extension. After GetFullPath normalises the path, the
    /// directory part is the path minus its file name. For /a/b/hero.png, 13 characters minus 8 for
    /// hero.png leaves /a/b/, which is then searched for hero*. So hero.jpg and heroine.png also
    /// count as matches, and a missing directory gives false.
    /// </summary>
    public bool FileExists(string path)
    {
        path = Path.GetFullPath(path);

        string spritename = Path.GetFileNameWithoutExtension(path);
        int indexOf = path.Length - Path.GetFileName(path).Length;

        if (indexOf > 0)
        {
            string checkPath = path.Substring(0, indexOf);
            return Directory.Exists(checkPath) && Directory.GetFiles(checkPath, spritename + "*").Length > 0;
        }
        Debug.LogError("File not found on own Path whut: " + path + "-" + spritename);
        return false;
    }

    /// <summary>
    /// Returns the given path if it exists, otherwise the first DLC path that exists, otherwise the given path
    /// </summary>
    public string GetPathToUse(string pathTocheck, string toAppend)
    {
        if (FileExists(pathTocheck))
        {
            return pathTocheck;
        }
        else
        {
            // DLC folders are tried in array order, with toAppend rather than pathTocheck appended
            // to each, so toAppend must be the path relative to the DLC root.
            for (int i = 0; i < DLC_BasePaths.Length; i++)
            {
                string pathToCheck = Path.Combine(Application.dataPath, DLC_BasePaths[i], toAppend);
                if (FileExists(pathToCheck))
                {
                    return pathToCheck;
                }
            }
        }


        return pathTocheck;
    }

    /// <summary>
    /// Unlike GetPathToUse, this collects every DLC folder that holds appendPath, using the same
    /// prefix match as FileExists. An empty array means no DLC folder does.
    /// </summary>
    public string[] GetAllInstancesOfDLCPath(string appendPath)
    {
        List<string> returnList = new List<string>();
        for (int i = 0; i < DLC_BasePaths.Length; i++)
        {
            string pathToCheck = Path.Combine(Application.dataPath, DLC_BasePaths[i], appendPath);
            if (FileExists(pathToCheck))
            {
                returnList.Add(pathToCheck);
            }
        }

        return returnList.ToArray();
    }

    public void LoadFile(string path, BeforeLoadDelegate beforeDo = null, AfterLoadDelegate toDo = null)
    {
        StartCoroutine(LoadFileEnumerator(path, beforeDo, toDo));
    }

    /// <summary>
    /// Performs a recursive copy that creates the destination as needed and overwrites same-named
    /// files. A missing source throws DirectoryNotFoundException before anything is written.
    /// </summary>
    private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
    {
        // Get the subdirectories for the specified directory.
        DirectoryInfo dir = new DirectoryInfo(sourceDirName);

        if (!dir.Exists)
        {
            throw new DirectoryNotFoundException(
                "Source directory does not exist or could not be found: "
                + sourceDirName);
        }

        DirectoryInfo[] dirs = dir.GetDirectories();
        // If the destination directory doesn't exist, create it.
        if (!Directory.Exists(destDirName))
        {
            Directory.CreateDirectory(destDirName);
        }

        // Get the files in the directory and copy them to the new location.
        FileInfo[] files = dir.GetFiles();
        foreach (FileInfo file in files)
        {
            string temppath = Path.Combine(destDirName, file.Name);
            file.CopyTo(temppath, true);
        }

        // If copying subdirectories, copy them and their contents to new location.
        if (copySubDirs)
        {
            foreach (DirectoryInfo subdir in dirs)
            {
                string temppath = Path.Combine(destDirName, subdir.Name);
                DirectoryCopy(subdir.FullName, temppath, copySubDirs);
            }
        }
    }



    public IEnumerator LoadFileEnumerator(string path, BeforeLoadDelegate beforeDo = null, AfterLoadDelegate toDo = null)
    {
        if (beforeDo != null)
            beforeDo();
        path = path.Replace("\\\\", "\\");
        path = path.Replace("\\", "/");
        Debug.Log("Loading file from " + path);
        WWW loader = new WWW("file:///" + path);
        while(!loader.isDone)
        {
        }
        if (toDo != null)
            toDo(loader);
        yield return loader;
        loader.Dispose();
    }
}
