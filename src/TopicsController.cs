/*
 * Drives the topic panel for one selected character: it spawns the character's portrait, shows a
 * greeting in the town dialogue box, lists topics as buttons that load a visual-novel scene, and
 * switches to a gift panel. OnEnable must run before Init, because Init relies on the
 * townSayDialogue and greetings it prepares. Init sets the static Instance, picks the character
 * config, greeting and topics, then builds buttons and optional keyboard bindings. isGiftPanel is
 * shared state: ToggleActionPanels flips it and CheckDialogueButtonEnabled reads it to choose the
 * action button's label and handler.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ObriTro;

[Serializable]
public class TopicsSelectionGreeting
{
    [SerializeField]
    private string characterExpression;

    [SerializeField]
    private string greetingDialogue;

    [SerializeField]
    private SpecificLocations targetLocation;

    [SerializeField]
    private DayStatuses targetTime = DayStatuses.NAN;

    public string CharacterExpression => characterExpression;
    public string GreetingDialogue => greetingDialogue;
    public SpecificLocations TargetLocation => targetLocation;
    public DayStatuses TargetTime => targetTime;

    public TopicsSelectionGreeting()
        : this("", "", SpecificLocations.NONE, DayStatuses.NAN) { }

    public TopicsSelectionGreeting(
        string targetExpression,
        string dialogue,
        SpecificLocations location = SpecificLocations.NONE,
        DayStatuses time = DayStatuses.NAN
    )
    {
        characterExpression = targetExpression;
        greetingDialogue = dialogue;
        targetLocation = location;
        targetTime = time;
    }

    /// <summary>
    /// The condition row is applied first, then the dialogue row; both are comma-separated.
    /// </summary>
    public void ImportSettings(string rowCondition, string rowDialogue)
    {
        ImportConditionSettings(rowCondition);
        ImportDialogueSettings(rowDialogue);
    }

    private void ImportConditionSettings(string rowRaw)
    {
        var options = rowRaw.Split(',');
        for (int i = 0; i < options.Length; i++)
            options[i] = options[i].Trim();

        // Only the second field is used, e.g. "a, b" gives "b" as the location. targetTime is left
        // as it was, and a row without a comma throws.
        targetLocation = LEStringConvUtils.StringToLocation(options[1]);
    }

    private void ImportDialogueSettings(string rowRaw)
    {
        var options = rowRaw.Split(',');
        // The expression is trimmed but the dialogue is not, and text after a second comma is
        // dropped: "x, Hi, there" gives expression "x" and dialogue " Hi".
        characterExpression = options[0].Trim();
        greetingDialogue = options[1];
    }
}

/// <summary>
/// Handles the topic selection dialogue
/// </summary>
public class TopicsController : MonoBehaviour
{
    /// <summary>
    /// Set in Init rather than on load, so it stays null until the first Init call.
    /// </summary>
    public static TopicsController Instance;
    public Girls selectedGrill;
    public List<TopicCharacterDisplay> Characters
    {
        get { return characters; }
    }

    [SerializeField]
    private List<TopicCharacterDisplay> characters = new List<TopicCharacterDisplay>();
    /// <summary>
    /// Rebuilt on every Init from the batches chosen there.
    /// </summary>
    private List<Topic> m_Topics = new List<Topic>();
    private GirlController girlController;

    public TownSayDialogue townSayDialogue;

    public GameObject TopicSelectionPanel;
    public GameObject GiftSelectionPanel;
    public Transform splitCharacterHolder;

    [SerializeField]
    private TopicButton[] topicButtons;

    [SerializeField]
    private TextAsset topicsTxt;

    /// <summary>
    /// Fallback expression and text, used when DisplaySelectedCharacter or DisplayCharacterMessage
    /// receives an empty string; Init replaces it on every call.
    /// </summary>
    private TopicsSelectionGreeting dialogueConfig = new TopicsSelectionGreeting(
        "",
        "",
        SpecificLocations.NONE,
        DayStatuses.NAN
    );

    private SplitCharacter currentCharacter;
    private TopicCharacterDisplay charaConfig;

    [SerializeField]
    public InputManager inpManager;

    [HideInInspector]
    public bool willInitInput = true;

    [HideInInspector]
    public InputManager tutInputManager;

    public GameObject normalPanel;
    public GameObject scrollablePanel;

    public GameObject topicButton;
    public Transform buttonsHolder;

    /// <summary>
    /// False means the topic panel is the active one; ToggleActionPanels flips it.
    /// </summary>
    private bool isGiftPanel;

    private void OnEnable()
    {
        // Needs a Canvas on the same object.
        Canvas canvas = GetComponent<Canvas>();
        canvas.worldCamera = PopupService.Instance.mainCamera;

        for (int i = 0; i < characters.Count; i++)
            characters[i].LoadGreetings();

        townSayDialogue = TownController.Instance.townSayDialogue;
        tutInputManager = townSayDialogue.m_InputManager;
    }

    private void OnDisable()
    {
        // Requires a portrait spawned by Init, because currentCharacter is dereferenced here.
        Destroy(currentCharacter.gameObject);
        currentCharacter = null;
        townSayDialogue.SetActive(false);
    }

    /// <summary>
    /// Initializes the whole panel
    /// </summary>
    /// <param name="girlID">The unique ID of the girl</param>
    public void Init(int girlID, bool initInputManager)
    {
        // Destroys the previous portrait so that calling Init again does not stack portraits.
        if (currentCharacter != null)
        {
            Destroy(currentCharacter.gameObject);
        }

        Instance = this;
        selectedGrill = (Girls)girlID;
        willInitInput = initInputManager;
        // The config is matched by girl ID; the greeting, portrait and scene root all come from
        // it.
        charaConfig = characters.Find(x => (int)x.GirlID == girlID);

        girlController = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(selectedGrill);
        // The second argument is true while the character has not been spoken to today.
        dialogueConfig = BELRENEXSingletonBase<SelectableGrillsPoolScript>.Instance.GetGreeting(
            selectedGrill,
            !girlController.alreadySpokeToday
        );

        // A negative highest arc is clamped to 0 before the greeting is picked.
        int arc = (int)girlController.girlData.GetHighestArc();
        if (arc < 0)
            arc = 0;
        GreetingSet greeting = charaConfig.GetGreeting(arc);

        DisplaySelectedCharacter(greeting.Expression);

        string greetingText = greeting.GreetingText;
        // In other languages the text is replaced by the VN text localized under the VO file key.
        if (!BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage)
        {
            greetingText = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText(
                greeting.VOFile
            );
        }

        // For example, "Hi {$mcName}" becomes "Hi " followed by the player character's name.
        greetingText = greetingText.Replace(
            "{$mcName}",
            DataContainerBase<PlayerDataContainer>.Instance.MCData.CharacterName
        );

        DisplayCharacterMessage(greetingText, greeting.VOFile);

        // Indexed by position, so the XML entry at index n must belong to girl ID n.
        List<TopicBatch> topicBatch = GameLoader
            .Instance
            .TopicsData
            .topicGirls[girlID]
            .topicBatch;

        // Sets isUnlocked on every topic and returns the highest batch index with an unlocked
        // topic.
        int unlocked = CheckUnlocked(ref topicBatch);

        m_Topics.Clear();

        // Uncleared characters get only that batch. Cleared ones get every batch in order, locked
        // topics included, which their buttons show disabled.
        if (! girlController.Cleared)
        {
            for (int i = 0; i < topicBatch[unlocked].topics.Count; i++)
                m_Topics.Add(topicBatch[unlocked].topics[i]);
        }
        else
        {
            for (int i = 0; i < topicBatch.Count; i++)
            {
                for (int j = 0; j < topicBatch[i].topics.Count; j++)
                    m_Topics.Add(topicBatch[i].topics[j]);
            }
        }

        // Buttons read m_Topics, so they are built only after it is filled.
        InitButtons();
        if (willInitInput)
            InitInputManager();
    }

    private void InitInputManager()
    {
        if (inpManager != null)
        {
            inpManager.Init(null, true);
            // Escape closes the panel and Backspace switches between the topic and gift panels.
            inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, CloseTopics, "closeText");
            inpManager.AssignFunctions(
                KBKeyTypes.OnBackspacePressed,
                ToggleActionPanels,
                "giftsText"
            );
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    /// <summary>
    /// Display the selected character
    /// </summary>
    /// <param name="expression">The character expression name</param>
    public void DisplaySelectedCharacter(string expression = "")
    {
        // Spawned under the holder without keeping world position, then centred at local zero.
        currentCharacter = Instantiate(
                charaConfig.CharacterObject.gameObject,
                splitCharacterHolder,
                false
            )
            .GetComponent<SplitCharacter>();
        currentCharacter.transform.localPosition = Vector3.zero;

        if (expression == "")
            currentCharacter.SetExpressionConfig(dialogueConfig.CharacterExpression);
        else
            currentCharacter.SetExpressionConfig(expression);

        currentCharacter.SetBody(0);

        var specificLocation = DataContainerBase<PlayerDataContainer>
            .Instance
            .LastPlayerSpecificLocation;
    }

    /// <summary>
    /// Displays the greeting message
    /// </summary>
    /// <param name="message">(optional) Message to override from the XML or TXT</param>
    public void DisplayCharacterMessage(string message = "", string voFile = "")
    {
        townSayDialogue.SetActive(true);
        townSayDialogue.TownShowUI();
        townSayDialogue.SetCharacter(charaConfig.CharacterObject);
        townSayDialogue.SetNextMaskActive(false);

        // Runs before Say so the action button matches the current panel.
        CheckDialogueButtonEnabled();

        // An empty message falls back to the stored greeting text.
        string rawMessage = (message == "") ? dialogueConfig.GreetingDialogue : message;
        townSayDialogue.Say(rawMessage, true, false, false, true, null, voFile, () => { }, 60.0f);

        townSayDialogue.SetLeaveButton(true, CloseTopics);

        NavStartProfile navProfile = new NavStartProfile(
            townSayDialogue.m_ActionButton,
            townSayDialogue.m_ActionButton,
            townSayDialogue.m_ActionButton,
            townSayDialogue.m_ActionButton
        );

        tutInputManager.navProfile = navProfile;
        NavigatableButton navButton = new NavigatableButton();
        navButton.buttonObj = townSayDialogue.m_ActionButton.gameObject;
        // Each call appends one more navigation entry to the tutorial input manager.
        tutInputManager.navButtons.Add(navButton);
    }

    private void CheckDialogueButtonEnabled()
    {
        if (isGiftPanel)
        {
            // With the gift panel open, the button offers talking only while today's talk remains;
            // otherwise it is disabled.
            if (!girlController.alreadySpokeToday)
                townSayDialogue.SetDialogueAction(
                    charaConfig.GirlID,
                    true,
                    LocalizationService.Instance.GetLocalizedText("talkText"),
                    ToggleActionPanels
                );
            else
                townSayDialogue.SetDialogueAction(charaConfig.GirlID, false, "", null);
        }
        else
        {
            // With topics open, the gift button is always enabled; once today's gift is used it
            // opens a notice instead of switching panels.
            if (!girlController.alreadyGiftedToday)
                townSayDialogue.SetDialogueAction(
                    charaConfig.GirlID,
                    true,
                    LocalizationService.Instance.GetLocalizedText("giftText"),
                    ToggleActionPanels
                );
            else
                townSayDialogue.SetDialogueAction(
                    charaConfig.GirlID,
                    true,
                    LocalizationService.Instance.GetLocalizedText("giftText"),
                    ShowAlreadyGiftedPrompt
                );
        }
    }

    private void ShowAlreadyGiftedPrompt()
    {
        GameObject infoPopup = PopupService.Instance.ShowConfirmationPopup(
            null,
            LocalizationService.Instance.GetLocalizedText("alreadyGiftedText"),
            "",
            LocalizationService.Instance.GetLocalizedText("abbrOKText")
        );

        // Raising the sorting order by 2 makes the popup canvas draw over canvases with a lower
        // order.
        infoPopup.GetComponent<Canvas>().sortingOrder += 2;
    }

    private void CloseTopics()
    {
        // prevents from closing when gift panel is open on first time gifting
        if (
            TutorialManager.Instance.CurrentTutorialPhase != TUTORIAL_PHASES.GIFT_SELECT_GIFT_BUTTON
            && TutorialManager.Instance.CurrentTutorialPhase != TUTORIAL_PHASES.GIFT_SELECT_MILK_GIFT
        )
        {
            // Clears the dialogue box and closes the topmost popup before hiding the box.
            townSayDialogue.Clear();
            PopupService.Instance.CloseTopestPopup(true, true);

            townSayDialogue.TownHideUI();
            townSayDialogue.SetActive(false);
        }
    }

    /// <summary>
    /// Initializes the buttons
    /// </summary>
    private void InitButtons()
    {
        // The whole topic panel is hidden once the character has been spoken to today.
        TopicSelectionPanel.SetActive(!girlController.alreadySpokeToday);

        // Up to four topics reuse the fixed topicButtons array, which must hold at least four
        // entries. More than four, e.g. six, spawn six prefab buttons in the scrollable holder.
        if (m_Topics.Count <= 4)
        {
            normalPanel.SetActive(true);
            scrollablePanel.SetActive(false);
            for (int i = 0; i < m_Topics.Count; i++)
            {
                topicButtons[i].gameObject.SetActive(true);
                // Buttons are clickable only while today's talk is still available.
                topicButtons[i].Init(
                    m_Topics[i],
                    GetVNSceneFunction(
                        charaConfig.TalksRoot,
                        m_Topics[i].assetName,
                        m_Topics[i].limitVariable
                    ),
                    !girlController.alreadySpokeToday
                );
            }
        }
        else
        {
            normalPanel.SetActive(false);
            scrollablePanel.SetActive(true);
            for (int i = 0; i < m_Topics.Count; i++)
            {
                GameObject btnObject = Instantiate(topicButton, buttonsHolder, false);
                TopicButton topicBtn = btnObject.GetComponent<TopicButton>();
                topicBtn.Init(
                    m_Topics[i],
                    GetVNSceneFunction(
                        charaConfig.TalksRoot,
                        m_Topics[i].assetName,
                        m_Topics[i].limitVariable
                    ),
                    !girlController.alreadySpokeToday
                );
                btnObject.SetActive(true);
            }
        }
        CheckDialogueButtonEnabled();
    }

    public void DisableTopicButtons()
    {
        // Covers only the fixed array, not buttons spawned for the scrollable panel.
        foreach (TopicButton btn in topicButtons)
            btn.SetButtonDisabled();
    }

    private UnityAction GetVNSceneFunction(string root, string assetName, string endFlag)
    {
        // The closure captures the root, asset and end flag and runs on click.
        return () =>
        {
            if (SoundService.Instance != null)
            {
                SoundService.Instance.DontStopSoundOnUnload();
            }

            // The speak-today flag is set only while endFlag is false; once it is true, opening
            // the topic does not use up the day's talk.
            if (!DataContainerBase<VNDataManager>.Instance.GetBool(endFlag))
            {
                DataContainerBase<GirlsDataContainer>
                    .Instance
                    .SetSpeakTodayFlag(selectedGrill, true);
            }

            // The scene is queued in the data manager before switching to the VN scene that reads
            // it.
            DataContainerBase<VNDataManager>.Instance.LoadVNScene(root, assetName, false, false);

            SceneService.Instance.LoadScene("vnScene", null, null, true, true, 0.0f, 0.0f);
        };
    }

    public void ToggleActionPanels()
    {
        isGiftPanel = !isGiftPanel;

        // A panel opens only if its daily action is still unused, so both can end up hidden.
        TopicSelectionPanel.SetActive(!isGiftPanel && !girlController.alreadySpokeToday);
        GiftSelectionPanel.SetActive(isGiftPanel && !girlController.alreadyGiftedToday);

        CheckDialogueButtonEnabled();
    }

    private int CheckUnlocked(ref List<TopicBatch> topicBatch)
    {
        // Stays 0 when the list is empty or no batch has an unlocked topic.
        int currentBatch = 0;

        for (int i = 0; i < topicBatch.Count; i++)
        {
            bool unlockedBatch = false;

            for (int j = 0; j < topicBatch[i].topics.Count; j++)
            {
                // Topics without an unlock variable are always unlocked and unlock their batch.
                if (string.IsNullOrEmpty(topicBatch[i].topics[j].unlockVariable))
                {
                    unlockedBatch = true;
                    topicBatch[i].topics[j].isUnlocked = true;
                }
                else
                {
                    topicBatch[i].topics[j].isUnlocked = DataContainerBase<
                        VNDataManager
                    >.Instance.GetBool(topicBatch[i].topics[j].unlockVariable);
                    if (topicBatch[i].topics[j].isUnlocked)
                        unlockedBatch = true;
                }
            }

            // Later batches overwrite earlier ones. With batch 0 always open, batch 1 unlocked and
            // batch 2 locked, the result is 1.
            if (unlockedBatch)
                currentBatch = i;
        }

        return currentBatch;
    }

    public void Close()
    {
        // Unlike CloseTopics, this skips the tutorial check and leaves the dialogue box as it is.
        PopupService.Instance.CloseTopestPopup(true, true);
    }
}
