/*
 * Drives an in-game debug overlay that stays alive across scene loads. Every frame it rebuilds a
 * text block and shows it in debugText: the build type, save version, active scene, device id,
 * FPS, and the strings from any DebugObject in the scene. OnEnable subscribes to
 * SceneService.OnSceneLoaded, so each new scene finds its DebugObject again and decides again
 * which debug-only tools are visible; OnDisable removes that handler. Button handlers copy the
 * text, set a VN variable, change or reset the mixer volume, jump to a VN or campaign scene, or
 * upload a mod. Some of them start countdowns that Update uses to show a confirmation label for a
 * few seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using FennoFen;
using UnityEngine.Audio;

public class DebugInfoController : MonoBehaviour 
{
	[SerializeField]
	private Text debugText;

	[SerializeField]
	private Text copiedText;

	[SerializeField]
	private Text addedText;

	[SerializeField]
	private Text volumeModText;

	public InputField variableToAdd;
	public InputField sceneToLoad;
	public InputField volumeText;

	//Main Debug Panel
	public GameObject DebugPanel;
	//Minimized View
	public GameObject MaximizeButtonPanel;

	[SerializeField]
	public GameObject AddVariableObject;
	[SerializeField]
	public GameObject LoadSceneObject;
	[SerializeField]
	public GameObject LoadCampaignObject;
	[SerializeField]
	public GameObject ModifyVolumeObject;
    public GameObject SteamUploadButton;

	[SerializeField]
	private AudioMixer debugMixer;

	/// <summary>
	/// Seconds a confirmation label stays visible. CopyToClipboard, AddVariableClick,
	/// ModifyDecibels and ClearMixer all reload their countdowns from this value.
	/// </summary>
	float copyTimer = 3f;
	/// <summary>
	/// Each curr*Timer counts down toward zero in UpdateTimers, and its label is shown while it is
	/// above zero; for example, 3 seconds at 60 FPS keeps the label up for about 180 frames.
	/// </summary>
	float currCopyTimer = 0f;

	float currAddedVarTimer = 0f;

	float currVolumeTimer = 0f;

    /// <summary>
    /// Cached per scene. Null means the object must be looked up again, and Update does that every
    /// frame until one is found.
    /// </summary>
    DebugObject currentDebugObject;
    SceneService sceneService;

	bool isMinimized;

	// Use this for initialization
	void Start () 
	{
		// Keeps the overlay through scene changes, so the OnSceneLoaded subscription is what
		// refreshes its per-scene state.
		GameObject.DontDestroyOnLoad (gameObject);
    }

	void OnEnable()
	{
        // SceneService.Instance may still be null here. In that case no scene-load handler is
        // attached, and the null check on currentDebugObject in Update is the only refresh path.
        if(sceneService == null)
        {
            sceneService = SceneService.Instance;
        }
        
        isMinimized = false;
		RefreshPanels();
        // Cleared so the next Update searches for the current scene's DebugObject.
        currentDebugObject = null;
        currCopyTimer = 0;
        if (sceneService != null)
        {
            // Paired with the removal in OnDisable, so repeated enable and disable cycles leave a
            // single subscription.
            sceneService.OnSceneLoaded += SceneService_OnSceneLoaded;
        }
        SteamUploadButton.SetActive(true);
	}

	void OnDisable()
	{
        if(sceneService != null)
        {
            sceneService.OnSceneLoaded -= SceneService_OnSceneLoaded;
        }
    }

    void LoadDebugObjectForScene()
    {
        currentDebugObject = GameObject.FindObjectOfType<DebugObject>();

        // Tools that change game state are shown only in DEBUG builds. The volume tool also needs
        // the current scene to be vnScene.
        AddVariableObject.SetActive(GameData.isBuildType(BUILD_TYPE_ENUM.DEBUG));
        LoadSceneObject.SetActive(GameData.isBuildType(BUILD_TYPE_ENUM.DEBUG));
        LoadCampaignObject.SetActive(GameData.isBuildType(BUILD_TYPE_ENUM.DEBUG));
        ModifyVolumeObject.SetActive(GameData.isBuildType(BUILD_TYPE_ENUM.DEBUG) && SceneService.Instance.CurrentScene == "vnScene");
    }

    private void SceneService_OnSceneLoaded(UnityEngine.SceneManagement.Scene scene)
    {
        LoadDebugObjectForScene();
    }

    /// <summary>
    /// Shows txtObj while the timer is positive and subtracts the frame time from it. Both checks
    /// run in the same call, so the frame that takes the timer to zero or below also hides the
    /// label. activeSelf is checked first so SetActive is not called every frame.
    /// </summary>
    void UpdateTimers(ref float currTimerVar, GameObject txtObj, float deltaTime)
	{
		//Reduce timers
		if(currTimerVar > 0f)
		{
			if(!txtObj.activeSelf)
            {
				txtObj.SetActive(true);
			}

			currTimerVar -= deltaTime;
		}

		if(currTimerVar <= 0f)
        {
			if(txtObj.activeSelf)
            {
				txtObj.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update ()
    {

        #region TIMERS UPDATES
        // The three countdowns tick with the same frame delta but run independently of one
        // another.
        UpdateTimers(ref currCopyTimer, copiedText.gameObject, Time.deltaTime);
		UpdateTimers(ref currAddedVarTimer, addedText.gameObject, Time.deltaTime);
		UpdateTimers(ref currVolumeTimer, volumeModText.gameObject, Time.deltaTime);
        #endregion

        string displayString = "";

		displayString += "Build Type: " + ((GameData.isBuildType(BUILD_TYPE_ENUM.DEBUG)) ? "Debug" : "Normal") + "\n";
		displayString += "Save: " + LEDataContainerManager.Instance.GameSaveVer + "\n";
		displayString += "GameScene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name + "\n";
		displayString += "Device: " + SystemInfo.deviceUniqueIdentifier + "\n";
		// smoothDeltaTime is averaged over frames, so this readout is steadier than 1/deltaTime
		// would be; for example, 0.0166 s gives CeilToInt(60.24) = 61.
		displayString += "FPS: " + Mathf.CeilToInt (1f / Time.smoothDeltaTime) + "\n";

        // The lookup is retried each frame while no DebugObject exists, which covers scenes that
        // create one after loading.
        if (currentDebugObject == null)
        {
            LoadDebugObjectForScene();
        }

        // Appends one line per string from the DebugObject, in the order it returns them.
        BuildDebugString(ref displayString);

        debugText.text = displayString;
    }

    void BuildDebugString(ref string finalString)
    {
        if(currentDebugObject != null)
        {
            string[] debugStrings = currentDebugObject.GetStringDebugProperties();

            for(int i = 0; i < debugStrings.Length; i++)
            {
                finalString += debugStrings[i] + "\n"; 
            }
        }
    }

    /// <summary>
    /// Lists each executing block of the current VN scene with its active command type and a
    /// 1-based command index. The block entries are appended without a trailing newline.
    /// </summary>
    void BuildVNSceneDebug(ref string finalString)
    {
        if (VNManager.Instance.CurrentVNScene != null)
        {
            var blocks = VNManager.Instance.CurrentVNScene.GetExecutingBlocks();
            finalString += "Current Scene name: " + VNDataManager.Instance.SceneToLoad + "\n";

            if (blocks.Count > 0)
            {
                finalString += "Current Running Blocks: \n";

                for (int i = 0; i < blocks.Count; i++)
                {
                    var commandName = blocks[i].ActiveCommand.GetType().ToString();

                    finalString += "\t" + blocks[i].BlockName + " :\n" +
                        "\t\t" + commandName + 
						" - " + (blocks[i].ActiveCommand.CommandIndex + 1); //increment for original VN representation
                }
            }
        }
    }

    public void CopyToClipboard()
    {
        // Restarts the "copied" label countdown, then copies the whole overlay text to the system
        // clipboard.
        currCopyTimer = copyTimer;
        GUIUtility.systemCopyBuffer = debugText.text;
    }

    public void AddVariableClick()
    {
        // Input is either name=value or just name. For example, " flag = 2 " gives name "flag" and
        // value "2". Only the first two '=' pieces are read, so "a=b=c" stores "b".
        var splitVar = variableToAdd.text.Trim().Split('=');

        string name = splitVar[0].Trim();
        string value = "";

        if(splitVar.Length > 1)
        {
            value = splitVar[1].Trim();
        }

        // A missing or empty value, as in "flag" or "flag=", stores the boolean true instead of a
        // string.
        if(string.IsNullOrEmpty(value))
        {
            VNDataManager.Instance.SetData(name, true);
        }
        else
        {
            VNDataManager.Instance.SetData(name, value);
        }
        
        variableToAdd.text = "";
        currAddedVarTimer = copyTimer;
    }

    public void ModifyDecibels()
    {
		// Routes both voice sources to the debug mixer's first group matching "Master", so the
		// MasterVolume parameter reaches them. ClearMixer undoes this routing.
		if(SoundService.Instance.VoiceSource != null)
		{
			SoundService.Instance.VoiceSource.outputAudioMixerGroup = debugMixer.FindMatchingGroups("Master")[0];
		}
		if(SoundService.Instance.BacklogVoiceSource != null)
		{
			SoundService.Instance.BacklogVoiceSource.outputAudioMixerGroup = debugMixer.FindMatchingGroups("Master")[0];
		}
		try
        {
            // The text is parsed with the invariant culture, so "-10.5" works on any locale. A
            // parse failure is logged and leaves the countdown unstarted.
            debugMixer.SetFloat("MasterVolume", float.Parse(volumeText.text, System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            currVolumeTimer = copyTimer;
        }
        catch
        {
            Debug.LogError("Cant parse volume text: " + volumeText.text);
        }
    }

	public void ClearMixer()
	{
		if(SoundService.Instance.VoiceSource != null)
		{
			SoundService.Instance.VoiceSource.outputAudioMixerGroup = null;
		}
		if(SoundService.Instance.BacklogVoiceSource != null)
		{
			SoundService.Instance.BacklogVoiceSource.outputAudioMixerGroup = null;
		}
		currVolumeTimer = copyTimer;
		// Sets MasterVolume back to 0 after the voice sources are detached from the mixer.
		debugMixer.SetFloat("MasterVolume", 0f);
	}

    public void LoadSceneClick()
    {
        // Expects "day/scene". Pieces after the second are ignored, and fewer than two pieces
        // aborts with a logged error.
        var iVar = sceneToLoad.text.Trim().Split('/');
        if (iVar.Length < 2)
        {
            Debug.LogError("Cant parse scene text: " + sceneToLoad.text);
            return;
        }

        string day = iVar[0];
        string scene = iVar[1];

        PlayerDataContainer.Instance.SquireName = "From Debug";

		// The VN day and scene are handed to VNDataManager before vnScene is loaded.
		VNDataManager.Instance.LoadVNScene(day, scene, false, true);

		SceneService.Instance.LoadScene("vnScene", null, null, true, true);
    }

    public void LoadCampaginClick()
    {
		SceneService.Instance.LoadScene("campaignMapTestScene", null, null, true, true);
    }

	public void MinimizePanel()
	{
		isMinimized = true;
		RefreshPanels();
	}
	public void MaximizePanel()
	{
		isMinimized = false;
		RefreshPanels();
	}
	/// <summary>
	/// Exactly one of the full panel and the maximize button is active, chosen by isMinimized.
	/// </summary>
	public void RefreshPanels()
	{
		DebugPanel.SetActive(!isMinimized);
		MaximizeButtonPanel.SetActive(isMinimized);
	}
    public void UploadMod()
    {
        ModService.Instance.UploadMod();
    }
}
