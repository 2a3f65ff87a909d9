/*
 * Plays a queue of spoken lines in a speech bubble placed over the speaking character.
 * CampaignSayParams holds one line's speaker, text and voice file. CampaignSayDialogue takes a
 * queue through InitAndPlayText and shows each line with PrintTextBubble. Lines advance on Space
 * or left click, or, in auto-play, after a timer set by line length. Start and end events are
 * raised around the conversation, LateUpdate keeps the bubble over the speaker, and saving the
 * options popup reloads the text settings.
 */
using System;
using System.Collections.Generic;
using Fungus;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

[Serializable]
public class CampaignSayParams
{
    [SerializeField]
    string targetSpeaker;

    [SerializeField]
    string toSay;

    [SerializeField]
    string va;

    public CampaignSayParams(string target, string txt, string vaFile = "")
    {
        toSay = txt;
        targetSpeaker = target;
        va = vaFile;

        // Outside the default language the given text is discarded and the line is looked up by
        // its voice file name, so vaFile also serves as the localization key.
        if (!BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage)
        {
            toSay = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText(va);
        }
    }

    #region Properties

    public string TargetSpeaker
    {
        get { return targetSpeaker; }
    }

    public string ToSay
    {
        get { return toSay; }
    }

    public string VA
    {
        get { return va; }
    }

    #endregion
}

public class CampaignSayDialogue : MonoBehaviour
{
    public RectTransform bubbleObject;

    /// <summary>
    /// Holds the caller's own Queue object, so each dequeue here also empties the caller's queue.
    /// </summary>
    private Queue<CampaignSayParams> sayConfig;

    private Writer dialogueWriter;

    public Camera targetCam;

    private Transform speechBubbleTargetTransform;

    private RectTransform canvasRect;

    /// <summary>
    /// When true, lines advance when autoPlayTimer reaches autoPlayDuration rather than on input.
    /// </summary>
    private bool autoPlay;

    private int TextSpeed = 60;
    private bool WillPauseAtPunctuations = true;

    private float autoPlayDuration = 3f;
    private float autoPlayTimer = 0;

    public Text m_textbox;

    Canvas dialogeCanvas;

    public GameObject textCarat;

    public delegate void OnCampaignDialogueStartedHandler();

    public delegate void OnCampaignDialogueEndedHander();

    public event OnCampaignDialogueStartedHandler OnCampaignDialogueStarted;

    public event OnCampaignDialogueEndedHander OnCampaignDialogueEnded;

    void Awake()
    {
        // The dialogue starts hidden; PublicShowUI reveals it.
        gameObject.SetActive(false);
    }

    public void InitAndPlayText(Queue<CampaignSayParams> toPrint, bool userInput = true, bool autoPlay = false, bool forcePlay = false)
    {
        PublicShowUI();
        // While a previous conversation still has lines queued, a new queue is ignored unless
        // forcePlay is set. The UI has already been shown by then.
        if (sayConfig != null)
        {
            if (sayConfig.Count > 0)
            {
                if (!forcePlay)
                {
                    return;
                }
            }
        }

        dialogeCanvas = GetComponent<Canvas>();

        sayConfig = toPrint;

        // Loads text speed and punctuation pause now, so the Writer uses the current options.
        GetSaySettings();

        if (OnCampaignDialogueStarted != null)
        {
            OnCampaignDialogueStarted();
        }

        this.autoPlay = autoPlay;

        // Auto-play hides the continue caret; in manual mode Update blinks it instead.
        if (autoPlay) textCarat.SetActive(false);

        // Shows the first line at once; later lines come from Update.
        PrintTextBubble();
    }

    public void PublicShowUI()
    {
        gameObject.SetActive(true);
        this.GetComponent<CanvasGroup>().alpha = 1;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void PrintTextBubble()
    {
        // An empty queue ends the conversation: auto-play stops, the UI hides and
        // OnCampaignDialogueEnded fires.
        if (sayConfig.Count > 0)
        {
            var first = sayConfig.Dequeue();

            // init character and position
            speechBubbleTargetTransform = GetSpeechBubblePosition(first.TargetSpeaker);

            // Auto-play time per line depends on length: over 50 characters gives 5 s, 16 to 50
            // gives 3.5 s, and 15 or fewer gives 2 s. For example, a 20-character line stays 3.5
            // s.
            if (first.ToSay.Length > 50)
            {
                autoPlayDuration = 5.0f;
            }
            else if (first.ToSay.Length > 15)
            {
                autoPlayDuration = 3.5f;
            }
            else
            {
                autoPlayDuration = 2f;
            }

            autoPlayTimer = 0;

            string textToSay = first.ToSay;
            // Strips the italic markers and substitutes the squire's name for the {$mcName}
            // placeholder before display.
            textToSay = textToSay.Replace("{i}", "");
            textToSay = textToSay.Replace("{/i}", "");

            textToSay = textToSay.Replace("{$mcName}", DataContainerBase<PlayerDataContainer>.Instance.SquireName);

            m_textbox.text = textToSay;

            // The voice folder is the VA name up to its first underscore, lowercased, so
            // "Knight_01" would play from "va/knight".
            BELRENEXSingletonBase<SoundService>.Instance.PlayVoice("va/" + first.VA.Split(new char[] { '_' })[0].ToLower(), first.VA, null, false);
        }
        else
        {
            autoPlay = false;
            Debug.Log("End Convo");

            Close();

            if (OnCampaignDialogueEnded != null)
            {
                OnCampaignDialogueEnded();
            }
        }
    }

    void OnEnable()
    {
        // Subscribes only while enabled, so an options popup opened mid-dialogue can report saved
        // settings; OnDisable removes the handler.
        if (BELRENEXSingletonBase<PopupService>.Instance != null)
        {
            BELRENEXSingletonBase<PopupService>.Instance.OnPopupSpawn += Instance_OnPopupSpawn;

        }
    }
    
	// Update is called once per frame
	void Update ()
    {
        if (!autoPlay)
        {
            // Truncated seconds since level load show the caret on even seconds, so it blinks one
            // second on and one second off.
            textCarat.SetActive((int)Time.timeSinceLevelLoad % 2 == 0);
            if (BELRENEXSingletonBase<InputService>.Instance.InControlActions.spaceButtonAction.WasPressed || Input.GetMouseButtonDown(0))
            {
                PrintTextBubble();
            }
        }

        // Frame time accumulates until it reaches the current line's duration; then the next line
        // prints and the timer restarts.
        if (autoPlay)
        {
            if (autoPlayTimer >= autoPlayDuration)
            {
                PrintTextBubble();
                autoPlayTimer = 0;
            }
            else
            {
                autoPlayTimer += Time.deltaTime;
            }
        }
	}

    /// <summary>
    /// Runs after every Update this frame, so the bubble uses the speaker's latest position.
    /// </summary>
    void LateUpdate()
    {
        if (speechBubbleTargetTransform != null)
        {
            // cast position to canvas reference res
            canvasRect = dialogeCanvas.GetComponent<RectTransform>();

            Vector3 viewportPoint = targetCam.WorldToViewportPoint(speechBubbleTargetTransform.position);

            // Viewport coordinates run 0..1 from the bottom-left. Scaling by the canvas size and
            // subtracting half gives an offset from the canvas centre. For example, viewport
            // (0.75, 0.5) on a 1920x1080 canvas gives (480, 0).
            Vector2 vXY = new Vector2(
                        (viewportPoint.x * canvasRect.sizeDelta.x) - (canvasRect.sizeDelta.x * 0.5f),
                        (viewportPoint.y * canvasRect.sizeDelta.y) - (canvasRect.sizeDelta.y * 0.5f)
                );

            bubbleObject.anchoredPosition = vXY;
        }
    }

    void OnDisable()
    {
        if (BELRENEXSingletonBase<PopupService>.Instance != null)
        {
            BELRENEXSingletonBase<PopupService>.Instance.OnPopupSpawn -= Instance_OnPopupSpawn;
        }
    }

    void Instance_OnPopupSpawn(MonoBehaviour popup)
    {
        // Only options popups are handled: their OnSettingsSaved event is hooked so GetSaySettings
        // reruns after a save.
        if (popup is OptionsController)
        {
            OptionsController _popup = popup as OptionsController;

            if (_popup != null)
            {
                _popup.OnSettingsSaved.AddListener(M_Instance_OnSettingsSaved);
            }

        }
    }

    void M_Instance_OnSettingsSaved()
    {
        GetSaySettings();
    }

    public void GetSaySettings()
    {
        // The stored speed float is scaled by VNManager.TEXT_SPEED_MULTIPLIER and truncated to
        // int; a missing key reads as 0.
        TextSpeed = (int)(PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "TextSpeed") * VNManager.TEXT_SPEED_MULTIPLIER);
        // Punctuation pauses are on only when the stored flag is exactly 1.
        WillPauseAtPunctuations = PlayerPrefs.GetInt (GameData.PLAYER_PREFS_VERSION + "StylizedTransition") == 1 ? true : false;

        if (dialogueWriter == null)
        {
            dialogueWriter = GetComponent<Writer>();
        }

        if (dialogueWriter != null)
        {
            dialogueWriter.PunctuationPause = WillPauseAtPunctuations ? VNManager.PUNCTUATION_PAUSE_TIME : 0f;
        }
    }

    public Transform GetSpeechBubblePosition(string name)
    {
        // Falls back to the UI's default bubble anchor when no battle character has exactly this
        // name.
        Transform t = CampaignController.Instance.CampaignUIController.DefaultSpeechBubblePosition;

        // Find returns the first character whose data name matches, or null.
        var List = CampaignController.Instance.battleCharacters.Find(x => x.CharacterData.Name == name);

        if (List != null)
        {
            t = List.characterSpriteController.SpeechBubbleReference;

            return t;
        }

        return t;
    }
}
