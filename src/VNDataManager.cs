using UnityEngine;
using System;
using System.Collections.Generic;
using Fungus;
using UnityEngine.SceneManagement;
/// <summary>
/// Holds the stats and items for the game.  Handles loading and saving local state.
/// </summary>
public class VNDataManager : DataContainerBase<VNDataManager>, IDataContainer
{
    //            This is all the information needed to keep track of who and where the player is.
    public VNDataDict VNData;

    [HideInInspector]
    public string DynamicSceneRaw = "";
    [HideInInspector]
    public List<ItemObject> ItemsRecieved = new List<ItemObject>();

    [HideInInspector]
    /// <summary>
    /// Topics unlocked by this script, only used to track new topics for notifications.
    /// </summary>
    public List<TopicGirlTopics> unlockedTopics = new List<TopicGirlTopics>();

    //CONST Strings
    public const string FlowchartRoot = "VN-Scenes";

    public string VNScene = "vnScene";

    //dictionaries
    public Dictionary<string, Type> VN_CommandsDictionary= new Dictionary<string, Type>();
    public Dictionary<string, ExtraVariableBase> VN_SpecialVariables = new Dictionary<string, ExtraVariableBase>();

    //Scene Info
    [SerializeField]
    private string characterSceneToLoad;
    [SerializeField]
    private string sceneToLoad;

    public string SceneToLoad { get { return characterSceneToLoad + "/" + sceneToLoad; } }

    private SceneDataHolder targetSceneData;

    public delegate void VN_VariableSetHandler(string variableSet, string valueSet, bool alreadyUnlocked);
    public event VN_VariableSetHandler VNVariableSet;

    public List<string> blockPath { get { return targetSceneData.conditionRequirements; } }

    /// <summary>
    /// Whether or not this is pulling from a target girl scene.
    /// </summary>
    public bool HasTargetSceneData { get { return targetSceneData != null; } }

    private bool fromDebug = false;

    /// <summary>
    /// Returns a bool saying whether or not this load is from the debug screen.
    /// </summary>
    public bool FromDebug { get { return fromDebug; } }

    public void SetSceneData(SceneDataHolder toSet)
    {
        targetSceneData = toSet;
    }

    public void ClearSceneData()
    {
        targetSceneData = null;
    }

    /// <summary>
    /// Returns the correct scene bundle name in the asset bundle for the desired scene.
    /// </summary>
    /// <returns></returns>
    public string GetSceneBundle()
    {
        string toTest = sceneToLoad.Equals("") ? "tutorial1-1" : sceneToLoad.ToLower();
        toTest = toTest.Replace("_", "");
        toTest = "va/" + toTest;
        return toTest;
    }
    public void LoadVNScene(Girls girl, string scene, bool unitySceneManager = true, bool isDebug = false)
    {
        string target = "";
        switch (girl)
        {
            case Girls.FARMER:
                target = "Farmer";
                break;
            case Girls.HANDMAIDEN:
                target = "Handmaiden";
                break;
            case Girls.NURSE:
                target = "Nurse";
                break;
            case Girls.PRINCESS:
                target = "Princess";
                break;
            case Girls.WARRIOR:
                target = "Warrior";
                break;
        }
        LoadVNScene(target, scene, unitySceneManager, false);
    }
    //
    //LOADS A NEW SCENE
    //

    public void LoadVNScene(string character, string scene, bool unitySceneManager = true, bool isDebug = false)
    {
        characterSceneToLoad = character;
        sceneToLoad = scene;
        Debug.Log("Loading scene with " + SceneToLoad + ": " + character + ": " + scene);

        //Set the debug, used for the shop
        fromDebug = isDebug;

        //This puts you into the actual unity vn scene.
        if (unitySceneManager)
            UnityEngine.SceneManagement.SceneManager.LoadScene(VNScene);
    }

    public Flowchart GetFlowchart(string character, string scene)
    {
        return GetFlowchart(character + "/" + scene);
    }

    public Flowchart GetFlowchart(string flowchart)
    {
        Fungus.Flowchart flow = null;
        string toLoad = FlowchartRoot + "/" + flowchart;
        GameObject flowchartObject = Resources.Load<GameObject>(toLoad);
        if (flowchartObject != null)
        {
            GameObject pointerObj = GameObject.Instantiate(flowchartObject) as GameObject;
            flow = pointerObj.GetComponent<Flowchart>();
        }
        else
        {

            Debug.Log("No flowchart " + toLoad + " found");
        }
        return flow;
    }



    //VN GAME SCENE DATA        ACCESSOR

    /// <summary>
    /// Shortcut to convert bools and ints passed in into a string, and modifying the VN Data with them.
    /// </summary>
    /// <param name="key">the name of the variable</param>
    /// <param name="data">the value of the variable</param>
    public void SetData(string key, int data)
    {
        SetData(key, data.ToString());
    }
    public void SetData(string key, bool data)
    {
        string boolString = data ? "1" : "0";
        SetData(key, boolString);
    }

    //these work on the SpreadSheet for the VN data for each game
    public void SetData(string key, string data)
    {
        if (string.IsNullOrEmpty(key.Trim()))
        {
            Debug.LogWarning("Settng empty variable- exiting");
            return;
        }
        if (VNData != null)
        {
            bool prevData = GetBool(key);
            VNData.SetVariable(key, data);
            if (this.VNVariableSet != null)
                VNVariableSet(key, data, prevData);
        }
        else
        {
            Debug.LogWarning("No VN Data availlable");
        }
    }
    public string GetData(string key)
    {
        if (VNData != null && !string.IsNullOrEmpty(key.Trim()))
        {
            //Some variables exist in the main game and not just the VN (gender that gets the booleans and such)
            //So check to see if we have a variable by this name and use it instead if so
            if (GameUtility.GetGameData() != null && GameUtility.GetGameData().HasGlobalVariable(key))
                return GameUtility.GetGameData().GetGlobalVariable(key);

            //the gold, etc seem to be stored and confirmed in the vn locally, but the game needs to know their value too.
            //the answer is having a class that hijacks those values and pulls them from the main game itself.
            //They still have to be in the CSV, for when it's run from debug (at that point we want the values in the VN to be zero
            // at the start, basically the exact same as what the values would be otherwise, so it tracks the beginning values indepenent of the save
            else if (HasSpecialVariable(key))
                return GetSpecialVariable(key);
            
                return VNData.GetData(key);
        }
        else
            return "0";
    }
    public bool GetBool(string key)
    {
        return GetData(key).Equals("1");
    }
    public override void OverrideInstance()
    {
        Instance = this;
        VNData = new VNDataDict();
    }

    public void BuildCommandDictionary()
    {
        VN_CommandsDictionary.Clear();
        foreach (var command in BELRENEXExtensionParseCallHelper.GetAllCommands())
        {
            string commandName = BELRENEXExtensionParseCallHelper.GetParseKey(command);
            VN_CommandsDictionary.Add(commandName, command);
        }
    }
    public void BuildSpecialVariablesDicionary()
    {
        VN_SpecialVariables.Clear();
        foreach (var variable in BELRENEXSpecialVariableCallHelper.GetAllVariables())
        {
            string variableName = BELRENEXSpecialVariableCallHelper.GetVariableName(variable);
            ExtraVariableBase newVariableBase = BELRENEXSpecialVariableCallHelper.CreateVariableInstance(variable);
            VN_SpecialVariables.Add(variableName, newVariableBase);
        }
    }

    /// <summary>
    /// Most recent VN Variables are stored in the the GameData, instead of in the vndata as they
    /// can change while in the shop.  So if it's a special variable, return the GameData (if it exist) or return the vnData.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool HasSpecialVariable(string key)
    {
        //if debug, all special variables are zero.
        if (VNData.GetData("IsDebug") == "1")
            return false;
        
        return VN_SpecialVariables.ContainsKey(key);
    }

    public string GetSpecialVariable(string key)
    {
        string varValue = "0";
        if (VN_SpecialVariables.ContainsKey(key))
            varValue = VN_SpecialVariables[key].ProcessVariable();
        return varValue;
    }

    public override void Init(IDataContainerManager parent)
    {
        base.Init(parent);
        LEDataContainerManager.Instance.vnDataContainer = this;
        BuildCommandDictionary();
        BuildSpecialVariablesDicionary();
        ClearDynamicScene();
    }
    public override Dictionary<string, object> ToDict()
    {
        Dictionary<string, string> vnDataDict = VNData.ConvertToDict();
        Dictionary<string, object> toReturn = new Dictionary<string, object>();
        foreach (var item in vnDataDict)
        {
            //We dont care if the key is already there, as we overrode it anyways already.  Just update it.
            if (!toReturn.ContainsKey(item.Key))
                toReturn.Add(item.Key, item.Value);
            else
                toReturn[item.Key] = item.Value;
        }
        return toReturn;
    }
    public override void Load(Dictionary<string, object> info)
    {
        characterSceneToLoad = "";
        sceneToLoad = "";

        VNData.FromDict(info);

        ClearDynamicScene();
        ItemsRecieved.Clear();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        VNVariableSet += new VN_VariableSetHandler(VNDataManager_VNVariableSet);
    }
    protected void OnDisable()
    {
        VNVariableSet -= VNDataManager_VNVariableSet;
    }

    private void VNDataManager_VNVariableSet(string variableSet, string valueSet, bool alreadyUnlocked)
    {
        if (GetBool(variableSet) && !alreadyUnlocked)
        {
            List<TopicGirlTopics> topics = ObriTro.GameLoader.Instance.TopicsData.GetUnlockedTopicsByUnlockVariable(variableSet);
            if (topics.Count > 0)
            {
                unlockedTopics.AddRange(topics);
            }
        }
    }

    public void TestBuildDynamicScene()
    {
        List<string> tempCommands = new List<string>();
        tempCommands.Add(ChangeToCurrentLocationBGCommand.BuildChangeToCurrentLocationBGCommand("", "0", "1.5", "Black"));
        tempCommands.Add(ShowSplitCharacterCommand.BuildCommand("Kamala", "concerned", "Show",
                                "Middle", "0", "Previous", "0", "0"));
        tempCommands.Add(Say.BuildCommand("Kamala", "Nano", "HARRO!", ""));

        GenerateDynamicScene(tempCommands.ToArray());
    }

    public void GenerateDynamicScene(string[] commandsToAdd)
    {
        string blockName = UnityEngine.Random.Range(1, 9999999).ToString();
        DynamicSceneRaw = "";
        DynamicSceneRaw += "Generated Scene\n";
        DynamicSceneRaw += Block.BuildCommand(blockName) + "\n";
        for (int i = 0; i < commandsToAdd.Length; i++)
        {
            DynamicSceneRaw += commandsToAdd[i] + "\n";
        }
        DynamicSceneRaw += ChangeBGCommand.BuildChangeBGCommand("endscenetimechange", "", "1", "0.5", "Fade") + "\n";
        DynamicSceneRaw += "endScene\n";
        DynamicSceneRaw += "endBlock";
    }

    public void ClearDynamicScene()
    {
        DynamicSceneRaw = "";
    }

}

/// <summary>
/// The converter requires a load of information in order to properly get things converted and accounted for.
/// </summary>
public static class BELRENEXCommandConverter
{
    #region Helper

    /// <summary>
    /// Removes all the message receieved events.
    /// Used in the auto imposed start block we put at the beginning of each scene
    /// in the ConvertCSVtoFlowchart methods.
    /// </summary>
    /// <param name="block"></param>
    private static void RemoveCurrentMessageRecievedEvents(Fungus.Block block)
    {
        MessageReceived[] mReceivedList = block.GetComponents<MessageReceived>();
        foreach (MessageReceived mReceievied in mReceivedList)
        {
            MonoBehaviour.Destroy(mReceievied);
        }
    }

    /// <summary>
    /// Adds the start scene event
    /// Used in the auto imposed start block we put at the beginning of each scene
    /// in the ConvertCSVtoFlowchart methods.
    /// </summary>
    /// <param name="block"></param>
    private static void AddMessageRecieveEvent(Fungus.Block block)
    {
        MessageReceived reciever = block.gameObject.AddComponent<MessageReceived>();
        reciever.SetMessage("StartScene");
        reciever.ParentBlock = (block);
        block._EventHandler = reciever;
    }

    //Sets up the block system, if no block of the given name exists, create one.
    public static Block CreateBlock(ref ConverterInfo converterInfo, string[] row)
    {
        Block block = null;
        string blockName = row[1];
        blockName = row[1].Replace(" ", "");
        blockName = blockName.Replace("\t", "");
        if (!converterInfo.BlockExists(blockName))
        {
            block = converterInfo.CreateBlockInFlowchart(blockName);
            block.BlockName = blockName;
            converterInfo.AddBlock(block);

            //We also imposed a fixed start scene event at the start of those scenes, and need to remove
            //any other ones that exist, and add one.
            if (converterInfo.Blocks == 1)
            {
                RemoveCurrentMessageRecievedEvents(block);
                AddMessageRecieveEvent(block);
            }
        }
        else
        {
            block = converterInfo.GetBlock(blockName);
        }

        return block;
    }

    #endregion

    #region Command Create

    public static void CreateShowFocusObjectCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<ShowFocusObjectCommand, ShowFocusObjectVariables>(ref converterInfo, row);
    }

    public static void CreateHideFocusObjectCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<HideFocusObjectCommand, CommandVariableBase>(ref converterInfo, row);
    }

    public static void CreateSetGirlLocationCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<SetGirlLocationCommand, SetGirlLocationVariables>(ref converterInfo, row);
    }

    public static void CreatePlayBGMCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<Fungus.PlayMusic, PlayBGMVariables>(ref converterInfo, row);
    }

    public static void CreatePlaySFXCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<Fungus.PlaySound, PlayBGMVariables>(ref converterInfo, row);
    }

    public static void CreateStopBGMCommand(ref ConverterInfo converterInfo)
    {
        converterInfo.AddCommandToCurrentBlock<Fungus.StopMusic>();
    }

    public static void CreateCommnad<TOne, TTwo>(ref ConverterInfo converterInfo, string[] row) where TTwo : CommandVariableBase, new() where TOne : Command
    {
        TTwo configInfo = new TTwo();
        configInfo.SetConfig(ref converterInfo, row);
        if (configInfo.Pass)
        {
            if (converterInfo == null)
            {
                Debug.LogError("Converter info null wat");
            }
            converterInfo.AddCommandToCurrentBlock<TOne>().SetConfig(configInfo);
            
        }
    }

    public static void CreateEndCommand(ref ConverterInfo converterInfo, string[] row)
    {
        string[] endScene = new string[2] { "", "End" };
        Block block = CreateBlock(ref converterInfo, endScene);
        converterInfo.AddCommandToBlock<EndScene>(block);
        CreateCallCommand(ref converterInfo, endScene);
    }

    public static void CreateSetVariableCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<SetVNVariableCommand, SetVNVariableVariables>(ref converterInfo, row);
    }

    public static void CreateCallCommand(ref ConverterInfo converterInfo, string[] row)
    {
        Flowchart flowchart = converterInfo.flowchart;
        Block blockTarget = CreateBlock(ref converterInfo, row);
        converterInfo.AddCommandToCurrentBlock<Fungus.Call>().SetVariables(flowchart, blockTarget, "", 0, Fungus.CallMode.Stop);
    }

    public static void CreateSayCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<Fungus.Say, SayVariables>(ref converterInfo, row);
    }

    public static void CreateQuestionCommand(ref ConverterInfo converterInfo, string[] row)
    {
        string[] rowToUse = new string[9];
        rowToUse[0] = row[0];
        rowToUse[1] = "";
        rowToUse[2] = "";
        rowToUse[3] = row[3];
        rowToUse[4] = "";
        rowToUse[5] = row[5];
        rowToUse[6] = "1";
        rowToUse[7] = "1";
        rowToUse[8] = "1";

        converterInfo.HasFloatingQuestion = true;
        converterInfo.QuestionRow = rowToUse;
    }


    public static void CreatePortraitCommand(ref ConverterInfo converterInfo, string[] row)
    {
        if (GetCharacter(row[1]) is SplitCharacter)
            CreateCommnad<ShowSplitCharacterCommand, SplitPortraitVariables>(ref converterInfo, row);
        else
            CreateCommnad<Portrait, PortraitVariables>(ref converterInfo, row);
    }
    public static void CreateChangeEmoteCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<ChangeEmoteCommand, ChangeEmoteVariables>(ref converterInfo, row);
    }


    public static void CreateGetCurrentBGCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<ChangeToCurrentLocationBGCommand, GetCurrentBGVariables>(ref converterInfo, row);
    }
    public static void CreateChangeBGCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<ChangeBGCommand, ChangeBGVariables>(ref converterInfo, row);
    }
    public static void CreateUnlockAchievementCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<UnlockAchievementCommand, UnlockAchievementCommandVariables>(ref converterInfo, row);
    }

    public static void CreateIfCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<BELRENEXIfCommand, IfCommandVariables>(ref converterInfo, row);
        string[] endScene = new string[2] { "", row[3] };
        CreateCallCommand(ref converterInfo, endScene);
    }

    public static void CreateElseCommand(ref ConverterInfo converterInfo, string[] row)
    {
        converterInfo.AddCommandToCurrentBlock<BELRENEXElseCommand>();
        string[] endScene = new string[2] { "", row[3] };
        CreateCallCommand(ref converterInfo, endScene);
    }

    public static void CreateElIfCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<BELRENEXElIfCommand, IfCommandVariables>(ref converterInfo, row);
        string[] endScene = new string[2] { "", row[3] };
        CreateCallCommand(ref converterInfo, endScene);
    }

    //Create Choices
    public static void CreateChoiceCommand(ref ConverterInfo converterInfo, string[] row)
    {
        Block prevBlock = converterInfo.CurrentBlock;
        //choices have blocks too, so set us right here
        string[] tempBlock = new string[2] { "", row[1] };
        CreateBlock(ref converterInfo, tempBlock);
        CreateCommnad<Menu, ChoiceVariables>(ref converterInfo, row);
        if (row.Length > 5)
        {
            converterInfo.CurrentBlock = converterInfo.GetBlock(row[1]);
            string[] varOne = new string[4] { "", row[1], "", "" };
            CreateSetVariableCommand(ref converterInfo, varOne);
        }

        converterInfo.CurrentBlock = prevBlock;
    }

    public static void CreateSkipTimeCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<TimeSkipCommand, SkipTimeVariables>(ref converterInfo, row);
    }

    public static void CreateBounceCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<BounceCharacterCommand, BounceCharacterVariables>(ref converterInfo, row);
    }

    public static void CreateShakeCommand(ref ConverterInfo conveterInfo, string[] row)
    {
        CreateCommnad<ShakeCharacterCommand, ShakeCharacterVariables>(ref conveterInfo, row);
    }

    public static void CreateChangeEyeDirectionCommand(ref ConverterInfo conveterInfo, string[] row)
    {
        CreateCommnad<ChangeEyeDirectionCommand, ChangeEyeDirectionVariables>(ref conveterInfo, row);
    }
    public static void CreateShakeCameraCommand(ref ConverterInfo conveterInfo, string[] row)
    {
        CreateCommnad<ShakeCamera, ShakeCameraVariables>(ref conveterInfo, row);
    }

    public static void CreateSetLocationCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<SetLocationCommand, SetLocationCommandVariables>(ref converterInfo, row);
    }

    public static void CreateModifyRelationshipCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<ModifyRelationshipCommand, ModifyRelationshipVariables>(ref converterInfo, row);
    }
    public static void CreateModifyGoldCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<GiveGoldCommand, ModifyGoldVariables>(ref converterInfo, row);
    }

    public static void CreatePlayTutorialPhaseCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<PlayTutorialPhaseOnReturn, PlayTutorialPhaseVariables>(ref converterInfo, row);
    }


    public static void CreateLoadSceneCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<LoadVNSceneCommand, LoadSceneVariables>(ref converterInfo, row);
    }
    public static void CreateBGActionCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<BGActionCommand, BGActionCommandVariables>(ref converterInfo, row);
    }
    public static void CreateOpenTopicsCommand(ref ConverterInfo converterInfo, string[] row)
    {
        CreateCommnad<OnReturnTopicsOpenCommand, OnReturnTopicsOpenCommandVariables>(ref converterInfo, row);
    }
    #endregion

    #region SpeakerVerify

    /// <summary>
    /// Finds a character that matches the one passed in.  Defaults to the the default speaker setting on the manager
    /// if the character isn't given or if the queried is empty.  If nothing is found,
    /// returns the manager's default speaker again, but this one should always be valid.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Character GetCharacter(string name, bool failsafe = true)
    {
        //see if the name exists
        VNManager manager = GameObject.FindObjectOfType<VNManager>();
        if (name == "" || name.ToLower().Equals("none"))
            name = manager.DefaultSpeaker;

        Fungus.Character foundCharacter = null;
        for (int i = 0; i < manager._VNCharacters.Count; i++)
        {
            if (manager._VNCharacters[i] != null && manager._VNCharacters[i].name == name)
            {
                foundCharacter = manager._VNCharacters[i];
                break;
            }
        }

        //If we haven't found a character yet, then we have a name that doesn't match a character
        //No defined speaker exits for it.
        if (foundCharacter == null & failsafe)
        {
            //return blank narrator
            foundCharacter = GetCharacter("", false);
        }
        else if (foundCharacter == null && !failsafe)
        {
            Debug.LogError("No character found- Even the default one");
        }
        return foundCharacter;
    }

    #endregion

    #region Utility
    public static bool GetBool(string toGet)
    {
        bool setToBool = true;
        toGet = toGet.Replace(" ", "");
        if (!string.IsNullOrEmpty(toGet))
        {
            setToBool = toGet == "1";
        }
        return setToBool;
    }

    #endregion

}

public class CommandVariableBase
{
    public virtual void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
    }
    public virtual bool Pass
    {
        get { return true; }
    }
    public virtual string ToCommand()
    {
        return "";
    }
}

public class SayVariables : CommandVariableBase
{
    private Character _assignedCharacter;

    public Character AssignedCharacter { get { return _assignedCharacter; } }

    private string _storyText;
    public string StoryText { get { return _storyText; } }

    private string _nickname;
    public string Nickname { get { return _nickname; } }

    private bool _showAlways = true;
    public bool ShowAlways { get { return _showAlways; } }

    private bool _fadeWhenDone = true;

    private string textAudioName;
    private AudioClip _textAudio;
    public string TextAudioName { get { return textAudioName; } }
    public AudioClip TextAudio { get { return _textAudio; } }

    public bool FadeWhenDone { get { return _fadeWhenDone; } }


    private bool _waitForInput = true;

    public bool WaitForInput { get { return _waitForInput; } }

    public SayVariables()
    {

    }
    public SayVariables(string[] config)
    {
        SetConfig(config);
    }
    public void SetConfig(string[] config)
    {
        _assignedCharacter = BELRENEXCommandConverter.GetCharacter(config[1]);
        _storyText = config[3];
        _nickname = config[2];

        textAudioName = config[5];
        _textAudio = null;
        if (6 < config.Length)
            _showAlways = BELRENEXCommandConverter.GetBool(config[6]);

        if (7 < config.Length)
            _fadeWhenDone = BELRENEXCommandConverter.GetBool(config[7]);

        if (8 < config.Length)
            _waitForInput = BELRENEXCommandConverter.GetBool(config[8]);


    }
    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        SetConfig(config);
    }
}

public class SetVNVariableVariables : CommandVariableBase
{
    private string _key;
    private string _data;

    public string Key { get { return _key; } }
    public string Data { get { return _data; } }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _key = config[1];
        if (!string.IsNullOrEmpty(config[3]))
        {
            _data = config[3];
        }
        else
        {
            //bools default to being TRUE
            _data = "1";
        }
    }
}

public class ChoiceVariables : CommandVariableBase
{
    private string choiceText;
    private string targetBlock;

    private string variableToSet;
    private string varibaleData;

    public ConverterInfo Config;

    public string ChoiceText { get { return choiceText; } }
    public string TargetBlock { get { return targetBlock; } }
    public string VariableToSet { get { return variableToSet; } }
    public string VariableData { get { return varibaleData; } }
    public string LocalizationTag { get { return _localizationTag; } }
    private string _localizationTag = "";


    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        choiceText = config[3];
        targetBlock = config[1];
        Config = conv_config;

        if (config.Length > 5)
        {
            _localizationTag = config[5];
        }
    }
}

public class GetCurrentBGVariables : CommandVariableBase
{
    private bool waitTillDone;
    private bool willFade;
    private float fadeTime;
    private int fadeType;

    public bool WaitTillDone { get { return waitTillDone; } }
    public bool WillFade { get { return willFade; } }
    public float FadeTime { get { return fadeTime; } }
    public int FadeType { get { return fadeType; } }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        waitTillDone = BELRENEXCommandConverter.GetBool(config[5]);
        willFade = BELRENEXCommandConverter.GetBool(config[6]);
        if (!float.TryParse(config[7], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fadeTime))
        {
            fadeTime = 0.5F;
        }

        fadeType = 0;
        //Default opens on fade
        if (!string.IsNullOrEmpty(config[8]))
        {
            if ((BGChangeFadeTypes)System.Enum.Parse(typeof(BGChangeFadeTypes), config[8].Trim().ToUpper()) == BGChangeFadeTypes.CROSS)
            {
                fadeType = 1;
            }
        }
    }
}

public class ChangeBGVariables : CommandVariableBase
{
    public string BGName {get { return _bgName; } }
    public bool WaitTillDone { get { return _waitTillDone; } }
    public bool Fade { get { return _fade; } }
    public float FadeTime { get { return _fadeTime; } }
    public int FadeType { get {
            return _fadeType;
        } }

    private string _bgName;
    private bool _waitTillDone;
    private bool _fade;
    private float _fadeTime;
    private int _fadeType;

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        _bgName = config[1];
        _waitTillDone = BELRENEXCommandConverter.GetBool(config[5]);
        _fade = BELRENEXCommandConverter.GetBool(config[6]);
        _fadeTime = 0.5F;
        if (!string.IsNullOrEmpty(config[7]))
        _fadeTime = float.Parse(config[7], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        _fadeType = 0;
        //Default opens on fade
        if (!string.IsNullOrEmpty(config[8]))
        {
            if ((BGChangeFadeTypes)System.Enum.Parse(typeof(BGChangeFadeTypes), config[8].Trim().ToUpper()) == BGChangeFadeTypes.CROSS)
            {
                _fadeType = 1;
            }
        }
    }
}

public class PortraitVariables : CommandVariableBase
{
    private Character _assingedCharacter;

    public Character AssignedCharacter { get { return _assingedCharacter; } }

    private string _portraitName;
    private Sprite _portraitSprite;
    private string _displayOptions;
    private string _initialPosition;
    private bool _waitTillFinished;

    private bool _move;
    private string _newPosition;
    private float _moveDuration;

    public string PortraitName { get { return _portraitName; } }
    public Sprite PortraitSprite { get { return _portraitSprite; } }
    public Fungus.DisplayType DisplayOptions { get { return (Fungus.DisplayType)System.Enum.Parse(typeof(Fungus.DisplayType), _displayOptions); } }
    public string InitialPosition { get { return _initialPosition; } }
    public bool WaitTillFinished { get { return _waitTillFinished; } }

    public bool Move { get { return _move; } }
    public string NewPosition { get { return _newPosition; } }
    public float MoveDuration { get { return _moveDuration; } }

    public PortraitVariables()
    {

    }

    public PortraitVariables(string[] config)
    {
        SetConfig(config);
    }

    public void SetConfig(string[] config)
    {
        _assingedCharacter = BELRENEXCommandConverter.GetCharacter(config[1]);
        _portraitName = config[2];
        _displayOptions = config[5];
        _initialPosition = config[8];
        _waitTillFinished = BELRENEXCommandConverter.GetBool(config[10]);


        _move = BELRENEXCommandConverter.GetBool(config[7]);
        _newPosition = config[6];
        _moveDuration = float.Parse(config[9], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

        Sprite charPortrait = _assingedCharacter.GetPortrait(PortraitName);
        if (charPortrait == null)
        {
            Debug.LogWarning("No Portrait " + PortraitName + " found for " + AssignedCharacter.NameText);
            Debug.Log("Chara has " + AssignedCharacter.Portraits.Count + " portraits");
            charPortrait = AssignedCharacter.Portraits[0];

        }
        _portraitSprite = charPortrait;
    }

    public override void SetConfig(ref ConverterInfo conv_config, string[] config)
    {
        SetConfig(config);
    }
}
