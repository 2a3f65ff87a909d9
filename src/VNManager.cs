/*
 * Runs a Fungus visual novel scene: when enabled it claims the shared Instance, initializes the
 * boolean parser, creates the default say and menu dialogs, applies the saved text settings and
 * loads the scene that VNDataManager names. Scene text comes from a pending dynamic scene, an
 * asset-bundle string or a TextAsset, and it is parsed into a new flowchart object; without text,
 * an existing Flowchart is looked up, its portraits are cached and it is started with the start
 * message. One display-mode field backs the skip, instant-skip and auto flags, and each toggle
 * raises events so UI handlers can follow. Block starts are recorded in persisted game data, and
 * relationship deltas accumulate per girl until they are popped one at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using System.Reflection;
using ObriTro;

/// <summary>
/// Prefabs instantiated once in OnEnable; either one may be left null, which skips creating that
/// dialog.
/// </summary>
[Serializable]
public class UIElements
{
    public GameObject DefualtSayDialog;
    public GameObject DefaultMenuDialog;
}

/// <summary>
/// One girl and her summed relationship delta, as handed out by GetAndPopRelationshipChangedGirl.
/// </summary>
public class VNGirlRelationshipContainer
{
    public Girls girl;
    public int value;
    public VNGirlRelationshipContainer(Girls g, int v)
    {
        girl = g;
        value = v;
    }
}

public class VNManager : MonoBehaviour
{
    /// <summary>
    /// The saved text speed is a float scaled by this and truncated; for example, 0.456 becomes 45.
    /// </summary>
    public const int TEXT_SPEED_MULTIPLIER = 100;
    /// <summary>
    /// Pause used only while the stylized transition setting is on; otherwise the pause is 0.
    /// </summary>
    public const float PUNCTUATION_PAUSE_TIME = 0.05f;

    /// <summary>
    /// When redirecting back to current scene, say this message to fungus to clear the screen of sprites first.
    /// </summary>
    public const string SceneStartMessage = "StartScene";
    public string prevScene;

    public UIElements _UIElements;


    //Objects:
    public delegate void OnSkipToggleHandler(bool skip);
    /// <summary>
    /// Toggle events pass the new flag value, read after the mode has already changed.
    /// </summary>
    public event OnSkipToggleHandler OnSkipToggle;
    public delegate void OnAutoToggleHandler(bool auto);
    public event OnAutoToggleHandler OnAutoToggle;

    public delegate void OnDisplayModeChangedHandler();
    /// <summary>
    /// Raised after skip, auto and instant-skip changes; SetNormalFlow does not raise it.
    /// </summary>
    public event OnDisplayModeChangedHandler OnDisplayModeChange;

    public delegate void OnInstantSkipToggleHandler(bool insta_skip);
    public event OnInstantSkipToggleHandler OnInstaSkipToggle;

    public GameObject TimeUI;

    /// <summary>
    /// Set only by the first VNManager enabled while it is null; it is not cleared in OnDisable.
    /// </summary>
    public static VNManager Instance;

    /// <summary>
    /// Running sum of relationship changes per girl, drained by GetAndPopRelationshipChangedGirl.
    /// </summary>
    private Dictionary<Girls, int> girlsWithRelationShipChanges = new Dictionary<Girls, int>();


    public TextAsset vnSceneFile;
    public GameObject vnSceneObject;
    [SerializeField]
    private SingleUnityLayer stageLayer;

    
    [SerializeField]
    private string defaultSpeaker="Narrator";
    public float skipDelay = 0.4f;
    public float skipWritingSpeed = 100000000;

    public int textSpeed = 60;
    public float punctuationPause = PUNCTUATION_PAUSE_TIME;
    public bool willPauseAtPunctuations = true;

    /*
     * For saving- I have a list to save the item receieved using ItemObject.
     */
    public List<ItemObject> itemRecieved = new List<ItemObject>();
    public int totalGoldReceived;

    public VN_STATUSES VN_Status;

    [HideInInspector]
    public SayDialog DefaultSayDialog;
    [HideInInspector]
    public MenuDialog DefaultMenuDialog;

    public List<Character> _VNCharacters = new List<Character>();

    private Flowchart currentVNScene;
    //The VN data manager which handles the saving and loading of a vn scene system
    private VNDataManager vnDataManager;

    /// <summary>
    /// Once a dynamic scene is loaded this stays true, so block starts are no longer recorded and
    /// OnDisable skips the unsubscribe.
    /// </summary>
    private bool fromDynamicScene=false;

    //Property to identify the current "narrator" of the scene.
    public string DefaultSpeaker
    {
        get { return defaultSpeaker; }
    }
    public SingleUnityLayer StageLayer
    {
        get { return stageLayer; }
    }
    /// <summary>
    /// Single source for every Is* flag, so only one mode holds at a time; entering skip, for
    /// instance, ends auto mode.
    /// </summary>
    private DisplayMode _displayMode;

    public bool IsSkipping { get { return _displayMode == DisplayMode.SKIP; } }
    public bool IsInstantSkip { get { return _displayMode == DisplayMode.INSTANT_SKIP; } }
    public bool IsAutoMode { get { return _displayMode == DisplayMode.AUTO; } }
    public bool IsNormalMode { get { return _displayMode == DisplayMode.NORMAL; } }
    public DisplayMode CurrentDisplayMode { get { return _displayMode; } }
    public Flowchart CurrentVNScene
    {
        get
        {
            return currentVNScene;
        }
    }
    /// <summary>
    /// VNDataManager must be found or created before LoadVNScene, because loading reads its
    /// DynamicSceneRaw.
    /// </summary>
    private void OnEnable()
    {
        if (Instance == null)
            Instance = this;
        LoadBoolParser();
        if (_UIElements.DefualtSayDialog != null)
        {
            DefaultSayDialog = (Instantiate(_UIElements.DefualtSayDialog)).GetComponent<SayDialog>();
        }
        if (_UIElements.DefaultMenuDialog != null)
        {
            DefaultMenuDialog = (Instantiate(_UIElements.DefaultMenuDialog)).GetComponent<MenuDialog>();
        }
        M_Instance_OnSettingsSaved();
        if (PopupService.Instance != null)
        {
            PopupService.Instance.OnPopupSpawn += Instance_OnPopupSpawn;
        }
        CheckVNDataManager();
        // With no shared VNDataManager the name is empty, and LoadVNScene then falls back to
        // searching for any Flowchart.
        LoadVNScene(DataContainerBase<VNDataManager>.Instance == null ? "" : DataContainerBase<VNDataManager>.Instance.SceneToLoad);
    }

    /// <summary>
    /// Dynamic loads never subscribed to block starts, so only non-dynamic loads have a handler to
    /// remove.
    /// </summary>
    private void OnDisable()
    {
        if (PopupService.Instance != null)
        {
            PopupService.Instance.OnPopupSpawn -= Instance_OnPopupSpawn;
        }
        if (!fromDynamicScene)
        {
            BlockSignals.OnBlockStart -= BlockSignals_OnBlockStart;
        }
    }

    /// <summary>
    /// Each options popup gets a listener, so saved text settings take effect without reloading the
    /// scene.
    /// </summary>
    void Instance_OnPopupSpawn(MonoBehaviour popup)
    {
        if (popup is OptionsController)
        {
            OptionsController options = popup as OptionsController;
            if (options != null)
            {
                options.OnSettingsSaved.AddListener(M_Instance_OnSettingsSaved);
            }
        }
    }

    /// <summary>
    /// Asks every SplitCharacter among the listed characters to fetch its sprite parts, passing
    /// false.
    /// </summary>
    void InitializeCharacters()
    {
        Debug.Log("Initializing modded emotes");
        for (int i = 0; i < _VNCharacters.Count; i++)
        {
            if (_VNCharacters[i] is SplitCharacter)
            {
                (_VNCharacters[i] as SplitCharacter).GetSpriteParts(false);
            }
        }
    }

    /// <summary>
    /// Missing PlayerPrefs keys read as 0, which leaves textSpeed 0 and the punctuation pause 0.
    /// </summary>
    void M_Instance_OnSettingsSaved()
    {
        textSpeed = (int)(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "TextSpeed") * TEXT_SPEED_MULTIPLIER);

        bool stylizedTransition = PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "StylizedTransition") == 1 ? true : false;
        punctuationPause = stylizedTransition ? PUNCTUATION_PAUSE_TIME : 0;
    }

    //Could it be that we don't have a vn data manager to load in the individual scenes?
    void CheckVNDataManager()
    {
        // Any VNDataManager in the scene is used; if there is none, one is added to this
        // GameObject, so later code can rely on it.
        vnDataManager = FindObjectOfType<VNDataManager>();
        if (vnDataManager == null)
        {
                Debug.LogWarning("No VN Data manager found- creating one");
                vnDataManager = gameObject.AddComponent<VNDataManager>();
        }
    }

    private void LoadBoolParser()
    {
        Debug.Log("Initializing boolean parser");
        com.calitha.goldparser.MyParser.InitParser(Application.streamingAssetsPath + "/belrenex-bool-parser.cgt");
    }
    /// <summary>
    /// Calls the singleton flowchart with the specific init name.
    /// </summary>
    /// <param name="vnScene"></param>
    public void LoadVNScene(string vnScene)
    {
        // Order of precedence: pending dynamic text, then a string asset, then a TextAsset, then a
        // Flowchart lookup. A name such as "day1/intro" uses "day1" as the folder under VN_SCENES
        // and "intro" as the asset name; the TextAsset lookup lowercases the folder.
        string[] splitParams = vnScene.Split('/');
        string stringToParse = "";
        if (!string.IsNullOrEmpty(vnDataManager.DynamicSceneRaw))
        {
            stringToParse = vnDataManager.DynamicSceneRaw;
            fromDynamicScene = true;
            // Clearing it makes the dynamic text load only once; the next call goes back to the
            // named scene.
            vnDataManager.ClearDynamicScene();
        }
        else if (!string.IsNullOrEmpty(vnScene))
        {
            stringToParse = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset(AssetBundleConstants.VN_SCENES + "/" + splitParams[0], splitParams[1]);
            if (string.IsNullOrEmpty(stringToParse))
            {
                Debug.Log("No to custom text to parse");
                vnSceneFile = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.VN_SCENES+"/"+ splitParams[0].ToLower(), splitParams[1]);
                if (vnSceneFile != null)
                {
                    stringToParse = vnSceneFile.text;
                }
            }
        }
        // Removing the handler first keeps repeated loads from stacking it, and it is re-added
        // only for non-dynamic scenes.
        BlockSignals.OnBlockStart -= BlockSignals_OnBlockStart;
        if (!fromDynamicScene)
        {
            BlockSignals.OnBlockStart += BlockSignals_OnBlockStart;
        }
        // Parsed text goes into a fresh flowchart object and the method returns, leaving
        // currentVNScene unchanged and skipping portrait caching and start.
        if (!string.IsNullOrEmpty(stringToParse))
        {
            GameObject flowcharObj = Instantiate(vnSceneObject);
            BELRENEXFlowchartExtension flowChart = flowcharObj.GetComponent<BELRENEXFlowchartExtension>();
            flowChart.ParseFlowchartString(stringToParse);
            return;
        }
        else
        {
            // "/" splits into two empty parts, so it is treated like no name at all.
            if (!string.IsNullOrEmpty(vnScene) && vnScene != "/")
            {
                Debug.Log("Loading scene " + vnScene);
                // If the data manager has no flowchart for the name, any Flowchart in the scene is
                // used instead.
                currentVNScene = vnDataManager.GetFlowchart(vnScene);
                if (currentVNScene == null)
                {
                    currentVNScene = FindObjectOfType<Flowchart>();
                }
            }
            else if (currentVNScene == null)
            {
                currentVNScene = FindObjectOfType<Flowchart>();
                if (currentVNScene != null)
                    Debug.Log("Found scene " + currentVNScene.name);
            }
        }
        if (currentVNScene != null)
        {
            CachePortraits();
            StartVNScene();
        }
    }

    /// <summary>
    /// Marks a block as run by setting a global variable to "1" and persisting at once; for
    /// example, block Start of scene day1/intro gives the key [VNSCENE]day1/intro:Start.
    /// </summary>
    private void BlockSignals_OnBlockStart(Block block)
    {
        string blockKey = "[VNSCENE]" + vnDataManager.SceneToLoad + ":" + block.BlockName;
        Debug.LogWarning("Running block "+ blockKey);
        GameData playerData = GameUtility.GetGameData();
        playerData.SetGlobalVariable(blockKey, "1");
        BELRENEXSingletonBase<GameStateManager>.Instance.PersistGameData();

    }

    /// <summary>
    /// Does a parse of all the commands, and stores the sprites as necessary in cache, to save time in Show Split Character Commands later on when querying by asset resource manager
    /// </summary>
    public void CachePortraits(Flowchart toCheck = null)
    {
        // Uses the given flowchart or, by default, the current scene, which must then be non-null.
        Block[] scriptBlocks;
        if (toCheck == null)
        {
            scriptBlocks = currentVNScene.GetComponents<Block>();
        }
        else
        {
            scriptBlocks = toCheck.GetComponents<Block>();
        }
        //Dictionary<Split body part, list of corresponding body parts to pull
        Dictionary<string, HashSet<string>> cachedSpritesPath = new Dictionary<string, HashSet<string>>();
        // Per part root, a HashSet collects the distinct body-part strings, so each sprite is
        // requested only once however many commands show it.
        foreach(Block block in scriptBlocks)
        {
            List<Command> commandlist = block.CommandList;
            Debug.Log("Found "+block.CommandList.Count+" commands");
            foreach(Command command in commandlist)
            {
                if(command.GetType().IsAssignableFrom(typeof(ShowSplitCharacterCommand)))
                {
                    ShowSplitCharacterCommand current = command as ShowSplitCharacterCommand;
                    string partRoot = current.SplitCharacter.CharacterPartRoot;
                    if (cachedSpritesPath.ContainsKey(partRoot))
                    {
                        cachedSpritesPath[partRoot].Add(current.GetBodyPartString());
                    }
                    else
                    {
                        HashSet<string> cachedSpriteParts = new HashSet<string>();
                        cachedSpriteParts.Add(current.GetBodyPartString());
                        cachedSpritesPath.Add(partRoot, cachedSpriteParts);
                    }
                }
            }
        }
        // Each request passes true to the asset service; empty part strings are skipped.
        foreach(KeyValuePair<string, HashSet<string>> pair in cachedSpritesPath)
        {
            foreach(string path in pair.Value)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(pair.Key, path, true);
                }
            }
        }
    }

    /// <summary>
    /// Status becomes RUNNING before the start message is sent, so handlers reached by that message
    /// already see a running scene.
    /// </summary>
    public void StartVNScene(Flowchart toPlay=null)
    {
        if (toPlay != null)
        {
            currentVNScene = toPlay;
        }
        if (CurrentVNScene != null)
        {
            BELRENEXSingletonBase<AnalyticsService>.Instance.StartVNScene(vnDataManager.SceneToLoad);
            Debug.Log("Starting " + CurrentVNScene.name);
            VN_Status = VN_STATUSES.RUNNING;
            CurrentVNScene.SendFungusMessage(SceneStartMessage);
        }
        else
        {
            Debug.LogError("No scene found");
        }
    }


    /// <summary>
    /// Loads a flowchart prefab from Resources by path and instantiates it; returns null and logs
    /// if nothing is there.
    /// </summary>
    Flowchart ForceLoadScene(string sceneName) 
    {
        Flowchart flowChart = null;
        string path = sceneName;
        GameObject vnFlowChart = Resources.Load<GameObject>(path);
        if (vnFlowChart != null)
        {
            GameObject objInstnace = Instantiate(vnFlowChart);
            flowChart = objInstnace.GetComponent<Flowchart>();
        }
        else {
            Debug.Log("No flowchart " + path + " found");
        }
        return flowChart;
    }

    /// <summary>
    /// Starts a fungus flowchart VN Scene.
    /// </summary>
    /// <param name="scene"></param>
    public void StartVNScene(string scene, bool startScene)
    {
        // LoadVNScene already starts any flowchart it finds; with startScene true, StartVNScene
        // runs again afterwards and logs an error if nothing was found.
        DeleteCurrentScene();
        LoadVNScene(scene);
        if (startScene)
        {
            StartVNScene();
        }
    }
    /// <summary>
    /// Destroys the flowchart's object and clears the reference, so the next load searches afresh.
    /// </summary>
    public void DeleteCurrentScene()
    {
        if (currentVNScene != null && currentVNScene.gameObject != null)
        {
            Destroy(currentVNScene.gameObject);
            currentVNScene = null;
        }
    }
    /// <summary>
    /// Pending target-scene data is cleared and leads to the main menu; otherwise the previous
    /// scene loads, except for debug starts, which also go to the main menu.
    /// </summary>
    public void EndVNScene()
    {
        if (DataContainerBase<VNDataManager>.Instance.HasTargetSceneData)
        {
            DataContainerBase<VNDataManager>.Instance.ClearSceneData();
            BELRENEXSingletonBase<SceneService>.Instance.LoadScene("mainMenuScene");
        }
        else
        {
            if (!DataContainerBase<VNDataManager>.Instance.FromDebug)
            {
                BELRENEXSingletonBase<SceneService>.Instance.LoadScene(prevScene);
            }
            else
            {
                BELRENEXSingletonBase<SceneService>.Instance.LoadScene("mainMenuScene");
            }
        }
    }

    #region Insta-Skip

    /// <summary>
    /// Unsubscribes itself first, so it fires once per fade; the events are raised only when the
    /// fade-out finishes.
    /// </summary>
    private void FadeInstaSkip()
    {
        TransitionHandler.Instance.OnFadeOutDone -= FadeInstaSkip;
        _displayMode = DisplayMode.INSTANT_SKIP;
        if (OnInstaSkipToggle != null)
        {
            OnInstaSkipToggle(IsInstantSkip) ;
        }
        if (OnDisplayModeChange != null)
        {
            OnDisplayModeChange();
        }
    }

    public void SetNormalFlow()
    {
        _displayMode = DisplayMode.NORMAL;
    }

    /// <summary>
    /// Turning on sets the mode at once but fades out before notifying. Turning off removes any
    /// pending fade handler, so a fade still in progress cannot raise the insta-skip events again.
    /// </summary>
    public void ToggleInstaSkip()
    {
        if (IsInstantSkip)
        {
            _displayMode= DisplayMode.NORMAL;
            TransitionHandler.Instance.OnFadeOutDone -= FadeInstaSkip;
            if (OnInstaSkipToggle != null)
            {
                OnInstaSkipToggle(IsInstantSkip);
            }
            if (OnDisplayModeChange != null)
            {
                OnDisplayModeChange();
            }
        }
        else
        {
            _displayMode = DisplayMode.INSTANT_SKIP;
            TransitionHandler.Instance.OnFadeOutDone += FadeInstaSkip;
            TransitionHandler.Instance.FadeOutScene(false);
        }
    }
    #endregion

    #region Skip
    /// <summary>
    /// Any mode other than skip, including auto or instant skip, switches to skip.
    /// </summary>
    public void ToggleSkip()
    {
        if (IsSkipping)
        {
            _displayMode = DisplayMode.NORMAL;
        }
        else
        {
            _displayMode = DisplayMode.SKIP;
        }
        if (OnSkipToggle != null)
        {
            OnSkipToggle(IsSkipping);
        }
        if (OnDisplayModeChange != null)
        {
            OnDisplayModeChange();
        }
    }
    #endregion
    #region Auto Next
    /// <summary>
    /// Needs DefaultSayDialog with a LoveEsquireSayDialogue; its indicator is shown only while auto
    /// mode is on.
    /// </summary>
    public void ToggleAutoNext()
    {
        _displayMode = IsAutoMode ? DisplayMode.NORMAL : DisplayMode.AUTO;
        DefaultSayDialog.GetComponent<LoveEsquireSayDialogue>().autoNextIndicator.SetActive(IsAutoMode);
        if (OnAutoToggle != null)
        {
            OnAutoToggle(IsAutoMode);
        }
        if (OnDisplayModeChange != null)
        {
            OnDisplayModeChange();
        }
    }
    #endregion


    /// <summary>
    /// Changes add up; for example, +5 then -2 for the same girl leaves 3.
    /// </summary>
    public void AddRelationshipChanged(Girls girl, int value)
    {
        if (!girlsWithRelationShipChanges.ContainsKey(girl))
        {
            girlsWithRelationShipChanges.Add(girl, value);
        }
        else
        {
            girlsWithRelationShipChanges[girl] += value;
        }
    }


    /// <summary>
    /// Returns null when empty. Otherwise it removes and returns the entry the dictionary
    /// enumerates first, which is not guaranteed to be the earliest added.
    /// </summary>
    public VNGirlRelationshipContainer GetAndPopRelationshipChangedGirl()
    {
        if (girlsWithRelationShipChanges.Count == 0)
        {
            return null;
        }
        else
        {
            // The enumerator is read once and then dropped before Remove, so changing the
            // dictionary does not disturb any enumeration still in use.
            var enumerator = girlsWithRelationShipChanges.GetEnumerator();
            enumerator.MoveNext();
            KeyValuePair<Girls, int> pair = enumerator.Current;
            VNGirlRelationshipContainer container = new VNGirlRelationshipContainer(pair.Key, pair.Value);
            girlsWithRelationShipChanges.Remove(pair.Key);
            return container;
        }
    }


    public bool HasGirlWithRelationshipChanges()
    {
        return girlsWithRelationShipChanges.Count > 0;
    }

    /// <summary>
    /// Parses downloaded text from a WWW request into a new flowchart object, in the same way as
    /// the parsed-text path in LoadVNScene.
    /// </summary>
    void LoadVNSceneFromFile(WWW www)
    {
        GameObject flowcharObj = Instantiate(vnSceneObject);
        BELRENEXFlowchartExtension flowChart = flowcharObj.GetComponent<BELRENEXFlowchartExtension>();
        Debug.Log("Loaded " + www.url + " parsing");
        flowChart.ParseFlowchartString(www.text);

    }

    /// <summary>
    /// Lets callers check whether anyone listens before relying on the toggle events.
    /// </summary>
    public bool HasOnSkipToggle
    {
        get
        {
            return OnSkipToggle != null;
        }
    }

    public bool HasOnAutoToggle
    {
        get
        {
            return OnAutoToggle != null;
        }
    }


    public bool HasOnInstantSkipToggle
    {
        get
        {
            return OnInstaSkipToggle != null;
        }
    }
}
