/*
 * Loads banter groups from XML at start and plays dialogue queues through the campaign controller.
 * Generic banter passes a random chance roll and then picks random lines. Story and special
 * dialogue sets come from the campaign data container, are swapped for localized text outside the
 * default language, and set a tracking variable when they play, which makes each story set play
 * once. `isDialogPlaying` is set whenever a queue is handed off and is cleared only by the
 * controller's dialogue-ended event, which `Start` subscribes to. `isActive` must be turned on
 * through `Init` or `SetActive` before generic or story dialogue will play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.IO;
using ObriTro;

public class BanterSystem : MonoBehaviour
{
    /// <summary>
    /// Filled only by `InitializeBanterData`, which runs in `Start`. `PlayGenericBanter` reads it
    /// without a null check, so banter must not be requested before `Start` has run.
    /// </summary>
    private BanterData banterData;  

    [SerializeField]
    private bool isActive;
    /// <summary>
    /// Cleared only by `OnDialogueEnded`. While it is true, `PlayGenericBanter` refuses to play.
    /// </summary>
    [SerializeField]
    private bool isDialogPlaying;
    /// <summary>
    /// True after generic banter and false after story or special dialogue. Nothing in this class
    /// reads it.
    /// </summary>
    [SerializeField]
    private bool isDialogPlayingStoppable;

    void Start()
    {
        InitializeBanterData();
        if (CampaignController.Instance != null)
        {
            // Without this subscription `isDialogPlaying` would stay true after the first banter
            // and block every later generic banter.
            CampaignController.Instance.sayDialogue.OnCampaignDialogueEnded += OnDialogueEnded;
        }
    }

    /// <summary>
    /// Writes the same flag as `SetActive(true)`. Generic and story dialogue check this flag;
    /// special dialogue does not.
    /// </summary>
    public void Init()
    {
        isActive = true;
    }

    public void SetActive(bool active)
    {
        isActive = active;
    }

    void OnDestroy()
    {        
        if (CampaignController.Instance != null)
        {
            CampaignController.Instance.sayDialogue.OnCampaignDialogueEnded -= OnDialogueEnded;
        }
    }

    public void OnDialogueEnded()
    {
        isDialogPlaying = false;
    }
    /// <summary>
    /// Play a dialogue from the banter file (Banters)
    /// </summary>
    public bool PlayGenericBanter(string banterID, bool userInput = false)
    {
        Debug.Log(banterID);
        // Returning false tells the caller nothing was queued, either because a sequence is still
        // running or because the system is inactive.
        if (isDialogPlaying || !isActive)
        {
            return false;
        }

        // Takes the first group whose ID matches, so later groups with a duplicate ID are never
        // used.
        BanterGroup group = banterData.banterGroups.Find(x => x.banterID == banterID);

        if (group == null)
        {
            return false;
        }
        // The float `Random.Range(0f, 1f)` can return exactly 0, so a rate of 0 is rejected
        // explicitly. Example: with rate 0.3, a roll of 0.5 skips the banter and a roll of 0.2
        // plays it. A rate of 1 always plays.
        if (UnityEngine.Random.Range(0f, 1f) > group.rate || group.rate == 0)
        {
            return false;
        }
        

        Queue<CampaignSayParams> dialogueQueue = new Queue<CampaignSayParams>();
        Dialogue tempDialogue;
        int index;

        // In "mix-match", the starter and the response are drawn independently. For example, 3
        // starters and 2 responses allow any of 6 pairings.
        if (group.type == "mix-match")
        {
            if (group.starterDialogues.Count > 0)
            {
                index = UnityEngine.Random.Range(0, group.starterDialogues.Count);
                tempDialogue = (Dialogue)group.starterDialogues[index];
                dialogueQueue.Enqueue(new CampaignSayParams(tempDialogue.speaker, tempDialogue.line, tempDialogue.va));

                if (group.responseDialogues.Count > 0)
                {
                    index = UnityEngine.Random.Range(0, group.responseDialogues.Count);
                    tempDialogue = (Dialogue)group.responseDialogues[index];
                    dialogueQueue.Enqueue(new CampaignSayParams(tempDialogue.speaker, tempDialogue.line, tempDialogue.va));
                }
            }
        }
        else if (group.type == "set")
        {
            if (group.starterDialogues.Count > 0)
            {
                index = UnityEngine.Random.Range(0, group.starterDialogues.Count);
                tempDialogue = (Dialogue)group.starterDialogues[index];
                dialogueQueue.Enqueue(new CampaignSayParams(tempDialogue.speaker, tempDialogue.line, tempDialogue.va));

                if (group.responseDialogues.Count > 0 && index < group.responseDialogues.Count)
                {
                    tempDialogue = (Dialogue)group.responseDialogues[index];
                    dialogueQueue.Enqueue(new CampaignSayParams(tempDialogue.speaker, tempDialogue.line, tempDialogue.va));
                }
            }
        }

        // `userInput` is passed straight through. The flags below are set after the hand-off,
        // regardless of how many lines were queued.
        CampaignController.Instance.SayDialogue(dialogueQueue, userInput);
        isDialogPlaying = true;
        isDialogPlayingStoppable = true;
        return true;
    }

    /// <summary>
    /// Unlike generic banter, this does not check `isDialogPlaying`. It plays the whole set for a
    /// trigger point, skipping lines whose condition is false.
    /// </summary>
    public bool PlayStageStoryDialogue(string triggerPointID)
    {
        if (!IsStoryDialoguePlayable(triggerPointID) || !isActive)
        {
            return false;
        }

        Debug.Log(triggerPointID);
        // Non-null here, because `IsStoryDialoguePlayable` has already confirmed the set exists.
        DialogueSet dSet = DataContainerBase<CampaignDataContainer>.Instance.campaignStageDialogue.GetDialogueSet(triggerPointID);
        Queue<CampaignSayParams> dialogueQueue = new Queue<CampaignSayParams>();

        for (int i = 0; i < dSet.dialogues.Count; i++)
        {
            // A line with an empty condition always plays. Otherwise the named bool in
            // `VNDataManager` must be true.
            if (string.IsNullOrEmpty(((Dialogue)dSet.dialogues[i]).condition) ||
                DataContainerBase<VNDataManager>.Instance.GetBool(((Dialogue)dSet.dialogues[i]).condition))
            {
                string line = ((Dialogue)dSet.dialogues[i]).line;
                // Outside the game's default language, the line's `va` value is used as the
                // localization key, and the XML `line` text is replaced.
                if (!BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage)
                {
                    line = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText(((Dialogue)dSet.dialogues[i]).va);
                }

                dialogueQueue.Enqueue(new CampaignSayParams(((Dialogue)dSet.dialogues[i]).speaker, line, ((Dialogue)dSet.dialogues[i]).va));
            }

        }

        CampaignController.Instance.SayDialogue(dialogueQueue, true, false, true);
        // Marking the set's variable true makes `IsStoryDialoguePlayable` return false for this
        // trigger from now on, so each story set plays once.
        DataContainerBase<VNDataManager>.Instance.SetData(dSet.variable, true);
        isDialogPlaying = true;
        isDialogPlayingStoppable = false;
        return true;
    }

    /// <summary>
    /// Checks neither `isActive`, `isDialogPlaying`, line conditions nor the set's variable before
    /// playing. It still sets the variable afterwards. It returns false only when no set has this
    /// name.
    /// </summary>
    public bool PlaySpecialDialogue(string name)
    {
        DialogueSet dSet = DataContainerBase<CampaignDataContainer>.Instance.specialDialogues.GetDialogueSet(name);

        Debug.Log("SpecialDialogue " + name);

        if (dSet == null)
        {
            return false;
        }

        Queue<CampaignSayParams> dialogueQueue = new Queue<CampaignSayParams>();

        for (int i = 0; i < dSet.dialogues.Count; i++)
        {
            string line = ((Dialogue)dSet.dialogues[i]).line;
            if (!BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage)
            {
                line = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText(((Dialogue)dSet.dialogues[i]).va);
            }

            dialogueQueue.Enqueue(new CampaignSayParams(((Dialogue)dSet.dialogues[i]).speaker, line, ((Dialogue)dSet.dialogues[i]).va));
        }

        CampaignController.Instance.SayDialogue(dialogueQueue, true, false, true);
        DataContainerBase<VNDataManager>.Instance.SetData(dSet.variable, true);
        isDialogPlaying = true;
        isDialogPlayingStoppable = false;
        return true;
    }

    /// <summary>
    /// True only when stage dialogue is loaded, the system is active, a set exists for the ID, and
    /// that set's variable is not yet true.
    /// </summary>
    public bool IsStoryDialoguePlayable(string triggerPointID)
    {
        if (DataContainerBase<CampaignDataContainer>.Instance.campaignStageDialogue == null || !isActive)
        {
            return false;
        }

        DialogueSet dSet = DataContainerBase<CampaignDataContainer>.Instance.campaignStageDialogue.GetDialogueSet(triggerPointID);

        if (dSet != null && !DataContainerBase<VNDataManager>.Instance.GetBool(dSet.variable))
        {
            Debug.Log("IsStoryDialoguePlayable " + triggerPointID + " true.");
            return true;
        }
        Debug.Log("IsStoryDialoguePlayable " + triggerPointID + " false.");
        return false;
    }

    /// <summary>
    /// Sources are tried in order: externally loaded XML first, then the campaign asset bundle,
    /// then `Resources`. The first non-empty source wins.
    /// </summary>
    public void InitializeBanterData()
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(BanterData));
        TextReader reader = null;

        // check AssetService
        string data = BELRENEXSingletonBase<AssetService>.Instance.TryLoadXMLExternally("Campaign/BanterData");
        // if nothing was found
        if (string.IsNullOrEmpty(data))
        {
            TextAsset tAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "BanterData");
            if (tAsset == null)
            {
                tAsset = Resources.Load<TextAsset>("BanterData");
            }

            reader = new StringReader(tAsset.text);
        }
        else
        {
            reader = new StringReader(data);
        }

        // The XML root must be `BanterData`, matching the `XmlRoot` attribute on `BanterData`.
        banterData = (BanterData)xmlSerializer.Deserialize(reader);
    }



    public bool IsDialogPlaying
    {
        get
        {
            return isDialogPlaying;
        }
    }
}

/// <summary>
/// Expects `&lt;BanterData&gt;&lt;BanterGroups&gt;&lt;BanterGroup
/// .../&gt;&lt;/BanterGroups&gt;&lt;/BanterData&gt;`.
/// </summary>
[Serializable]
[XmlRoot("BanterData")]
public class BanterData
{
    [XmlArrayItem("BanterGroup")]
    [XmlArray("BanterGroups")]
    public List<BanterGroup> banterGroups;
}

/// <summary>
/// Every field is read from an XML attribute. `va` also serves as the localization key, and
/// `condition` names a `VNDataManager` bool that gates the line in story sets.
/// </summary>
public class Dialogue
{
    [XmlAttribute("speaker")]
    public string speaker;

    [XmlAttribute("line")]
    public string line;

    [XmlAttribute("va")]
    public string va;

    [XmlAttribute("condition")]
    public string condition;   
}

/// <summary>
/// Expects `&lt;DialogueData&gt;&lt;DialogueSets&gt;&lt;DialogueSet
/// .../&gt;&lt;/DialogueSets&gt;&lt;/DialogueData&gt;`. The list starts empty, so lookups on an
/// empty document return nothing rather than throwing.
/// </summary>
[Serializable]
[XmlRoot("DialogueData")]
public class DialogueData
{
    [XmlArrayItem("DialogueSet")]
    [XmlArray("DialogueSets")]
    public List<DialogueSet> dialogueGroups = new List<DialogueSet>();
    
    /// <summary>
    /// Returns true if a dialogue set exists for the ID
    /// </summary>
    public bool HasDialogueSet(string triggerID)
    {
        if (dialogueGroups.Find(x => x.triggerPointID == triggerID) != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the dialogue set by the id
    /// </summary>
    public DialogueSet GetDialogueSet(string triggerID)
    {
        // Returns null when no set matches, and callers check for that. With duplicate IDs only
        // the first set is found.
        return dialogueGroups.Find(x => x.triggerPointID == triggerID);
    }
}

/// <summary>
/// `triggerPointID` is the lookup key. `variable` names the `VNDataManager` flag that is set to
/// true once the set has played.
/// </summary>
public class DialogueSet
{
    [XmlAttribute("variable")]
    public string variable;

    [XmlAttribute("triggerPointID")]
    public string triggerPointID;

    [XmlArrayItem("Dialogue")]
    [XmlArray("Dialogues")]
    public List<Dialogue> dialogues = new List<Dialogue>();    
}
