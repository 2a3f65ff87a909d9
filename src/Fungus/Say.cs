/*
 * Runs one line of story dialogue. On entry it picks the active Say Dialog, rewrites custom tag
 * symbols, swaps in translated text keyed by the voice-over file name, and substitutes flowchart
 * variables. It then logs the line to the backlog and hands it to the dialog to write, continuing
 * the block when writing completes. From Execute until OnExit it listens to the VN manager's skip,
 * instant-skip and auto toggles. These can continue early or start an auto-advance coroutine that
 * also waits for the voice to stop. The remaining members fill the command from parsed script
 * variables, build a tab-separated script line, and supply localization ids and editor display.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using ObriTro;

namespace Fungus
{

    /// <summary>
    /// Writes text in a dialog box.
    /// </summary>
    [BELRENEXExtensionParseCall("say", typeof(SayVariables))]
    [CommandInfo("Narrative",
                 "Say",
                 "Writes text in a dialog box.")]
    [AddComponentMenu("")]
    public class Say : Command, ILocalizable
    {
        [Tooltip("Character that is speaking")]
        [SerializeField] protected Character character;

        [Tooltip("Portrait that represents speaking character")]
        [SerializeField] protected Sprite portrait;

        [TextArea(5, 10)]
        [SerializeField] protected string storyText = "";

        [Tooltip("The name that will appear in the text box instead nano")]
        [SerializeField] protected string nicknameText = "";

        [Tooltip("Notes about this story text for other authors, localization, etc.")]
        [SerializeField] protected string description = "";

        /// <summary>
        /// When false, the line is shown only for the first showCount executions counted in
        /// executionCount; later executions continue at once.
        /// </summary>
        [Tooltip("Always show this Say text when the command is executed multiple times")]
        [SerializeField] protected bool showAlways = true;

        [Tooltip("Number of times to show this Say text when the command is executed multiple times")]
        [SerializeField] protected int showCount = 1;

        [Tooltip("Fade out the dialog box when writing has finished and not waiting for input.")]
        [SerializeField] protected bool fadeWhenDone = true;

        [Tooltip("Wait for player to click before continuing.")]
        [SerializeField] protected bool waitForClick = true;

        [Tooltip("Stop playing voiceover when text finishes writing.")]
        [SerializeField] protected bool stopVoiceover = true;

        [Tooltip("Voiceover audio to play when writing the text")]
        [SerializeField] protected AudioClip voiceOverClip;

        /// <summary>
        /// Besides naming the voice clip, this is the key used to look up translated text when the
        /// game is not in its default language.
        /// </summary>
        [Tooltip("The filename of the voice over file")]
        [SerializeField] protected string voiceOverFileName = "";

        /// <summary>
        /// Passed negated to SayDialog.Say as its second argument, and it replaces the speaker
        /// prefix in GetSummary.
        /// </summary>
        [Tooltip("Type this text in the previous dialog box.")]
        [SerializeField] protected bool extendPrevious;

        /// <summary>
        /// GetDefaultSayDialog overwrites this on every entry whenever the VN manager has a default
        /// dialog.
        /// </summary>
        [Tooltip("Sets the active Say dialog with a reference to a Say Dialog object in the scene. All story text will now display using this Say Dialog.")]
        [SerializeField] protected SayDialog setSayDialog;

        /// <summary>
        /// Counts only executions that got past the showCount check; OnReset sets it back to zero.
        /// </summary>
        protected int executionCount;


        public virtual Character _Character
        {
            get { return character; }
        }

        public virtual Sprite Portrait
        {
            get { return portrait; }
            set { portrait = value; }
        }

        public virtual bool ExtendPrevious
        {
            get { return extendPrevious; }
        }

        public string VOFile
        {
            get
            {
                return voiceOverFileName;
            }
        }
        public string SayText
        {
            get
            {
                return storyText;
            }
        }

        /// <summary>
        /// Uses the VN manager's default Say Dialog, if one is available.
        /// </summary>
        void GetDefaultSayDialog()
        {
            // Use the default say dialog if none is provided
            if (VNManager.Instance != null && VNManager.Instance.DefaultSayDialog != null)
            {
                // This writes into the serialized field, so a default dialog replaces any dialog
                // assigned in the inspector.
                setSayDialog = VNManager.Instance.DefaultSayDialog;
            }
        }

        private VNManager vnManager;

        /// <summary>
        /// The final text shown by OnEnter or DoOnInstaSkip; AutoMode reads its length.
        /// </summary>
        private string subbedText;
        

        public override void Execute()
        {
            vnManager = VNManager.Instance;
            // Subscribed here, before base.Execute reaches OnEnter, so instant skip can end the
            // line while it is writing; OnExit removes all three handlers.
            vnManager.OnInstaSkipToggle += VnManager_OnInstaSkipToggle;

            base.Execute();
        }
        
        public override void OnEnter()
        {
            vnManager = VNManager.Instance;
            vnManager.OnSkipToggle += VnManager_OnSkipToggle;
            vnManager.OnAutoToggle += VnManager_OnAutoToggle;
            

            GetDefaultSayDialog();

            // With showAlways false and showCount 1, the first run shows the text and the second
            // run continues without showing it.
            if (!showAlways && executionCount >= showCount)
            {
                Continue();
                return;
            }

            ++executionCount;

            if (character != null &&
                character.SetSayDialog != null)
            {
                // The later setSayDialog check overrides this, so the character's own dialog wins
                // only when no default or assigned dialog exists.
                SayDialog.ActiveSayDialog = character.SetSayDialog;
            }

            if (setSayDialog != null)
            {
                SayDialog.ActiveSayDialog = setSayDialog;
            }

            SayDialog sayDialog = SayDialog.GetSayDialog();

            // With no dialog available, the line is neither shown nor logged.
            if (sayDialog == null)
            {
                Continue();
                return;
            }

            Flowchart flowchart = GetFlowchart();
            sayDialog.SetActive(true);
            sayDialog.SetNickname(nicknameText);
            sayDialog.SetCharacter(character);
            sayDialog.SetCharacterImage(portrait);

            string text = storyText;

            // Forces the field off on every entry, so the box stays visible after writing whatever
            // the inspector or config set.
            fadeWhenDone = false;

            // Replace tag symbols with valid ones, if necessary
            {
                var customTags = CustomTag.activeCustomTags;
                for (int i = 0; i < customTags.Count; i++)
                {
                    var tag = customTags[i];

                    // Each active tag's start symbol must be non-empty, because string.Replace
                    // throws on an empty search string.
                    text = text.Replace(tag.TagStartSymbol, tag.ReplaceTagStartWith);
                    // End symbols are rewritten only when both the symbol and its replacement are
                    // non-empty.
                    if (tag.TagEndSymbol != "" && tag.ReplaceTagEndWith != "")
                    {
                        text = text.Replace(tag.TagEndSymbol, tag.ReplaceTagEndWith);
                    }
                }
            }
            string charaSubbedName;
            bool defaultName = nicknameText.IsNullOrEmpty() && character != null && (character.NameText == "{$mcName}");
            // The backlog speaker name comes from the default dialog's component, or the active
            // dialog's when there is no default, not from the character field.
            LoveEsquireSayDialogue nameDialogue = (vnManager.DefaultSayDialog != null ? vnManager.DefaultSayDialog : sayDialog).GetComponent<LoveEsquireSayDialogue>();
            charaSubbedName = nameDialogue != null ? nameDialogue.charaSubbedName : nicknameText;
            subbedText = null;
            if (BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage == false)
            {
                // Translation is looked up by voice-over file name; an empty result falls back to
                // the tag-rewritten storyText on the next line.
                subbedText = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText(voiceOverFileName);
            }

            // Variables are substituted after translation, so translated text may contain variable
            // references. Tag rewriting is applied only to storyText.
            subbedText = flowchart.SubstituteVariables(string.IsNullOrEmpty(subbedText) ? text : subbedText);
            // Logged before writing starts, so a line that is skipped still reaches the backlog.
            AddBacklogData(charaSubbedName, subbedText, voiceOverFileName, portrait);
            if (VNManager.Instance.IsSkipping)
            {
                // Turns off waiting for this call only; the serialized field keeps its value for
                // later executions.
                bool skipWaitForClick = false;
                sayDialog.Say(subbedText, !extendPrevious, skipWaitForClick, fadeWhenDone, stopVoiceover, voiceOverClip, voiceOverFileName,()=> { Continue(); }, VNManager.Instance.skipWritingSpeed);
            }
            else
            {
                sayDialog.Say(subbedText, !extendPrevious, waitForClick, fadeWhenDone, stopVoiceover, voiceOverClip, voiceOverFileName,()=> { Continue(); }, vnManager.textSpeed);
            }
            // Auto mode starts alongside writing; AutoMode's own delay and voice check decide when
            // to continue.
            if (VNManager.Instance.IsAutoMode)
            {
                StartCoroutine(nameof(AutoMode));
            }
        }

        

        public override void DoOnInstaSkip()
        {
            // Like the skip path, this turns off waiting for this call only.
            bool skipWaitForClick = false;

            GetDefaultSayDialog();

            if (setSayDialog != null)
            {
                SayDialog.ActiveSayDialog = setSayDialog;
            }

            SayDialog sayDialog = SayDialog.GetSayDialog();

            Flowchart flowchart = GetFlowchart();

            // Uses storyText directly, with no tag rewriting or translation, before substituting
            // variables.
            string subbedText = storyText;
            
            this.subbedText = flowchart.SubstituteVariables (subbedText);

            string charaSubbedName = vnManager.DefaultSayDialog.GetComponent<LoveEsquireSayDialogue>().charaSubbedName;

            AddBacklogData(charaSubbedName, this.subbedText, voiceOverFileName, portrait);
            // The line is only drawn after a Menu command, presumably so the box is not left
            // showing the menu's state; otherwise it is just logged.
            if (ParentBlock.GetPreviousActiveCommandType() == typeof(Menu))
            {
                sayDialog.SetActive(true);
                sayDialog.SetNickname (nicknameText);
                sayDialog.SetCharacter (character);
                sayDialog.SetCharacterImage (portrait);

                // Written at speed 0 with no completion callback; Continue below advances
                // regardless.
                sayDialog.Say(this.subbedText, !extendPrevious, skipWaitForClick, false, stopVoiceover, voiceOverClip, voiceOverFileName, null, 0f);
            }

            

            Continue();
        }


        public override void OnExit()
        {
            vnManager = VNManager.Instance;

            // Each removal is guarded by the manager's flag for whether that event has
            // subscribers.
            if (vnManager.HasOnInstantSkipToggle)
            {
                vnManager.OnInstaSkipToggle -= VnManager_OnInstaSkipToggle;
            }
            if (vnManager.HasOnSkipToggle)
            {
                vnManager.OnSkipToggle -= VnManager_OnSkipToggle;
            }
            if (vnManager.HasOnAutoToggle)
            {
                vnManager.OnAutoToggle -= VnManager_OnAutoToggle;
            }

            // Stops the voice on exit so a playing clip does not run into the next command.
            if (SoundService.Instance != null)
            {
                SoundService.Instance.StopVoice();
            }

            base.OnExit();
        }

        private void VnManager_OnInstaSkipToggle(bool insta_skip)
        {
            if (insta_skip)
                Continue();
        }
        private void VnManager_OnSkipToggle(bool skip)
        {
            if (skip)
            {
                Continue();
            }
        }
        private void VnManager_OnAutoToggle(bool auto)
        {
            if (auto)
            {
                // Started by name because StopCoroutine(string) only stops coroutines that were
                // started with the same string.
                StartCoroutine(nameof(AutoMode));
            }
            else
            {
                StopCoroutine(nameof(AutoMode));
            }
        }

        public override void Continue()
        {
            base.Continue();
        }

        IEnumerator AutoMode()
        {
            // The stored auto-play speed is inverted, so a higher setting gives a shorter wait.
            // The default 0.67 gives pitch 0.33.
            float pitch = 1- PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "AutoPlaySpeed", 0.67f);

            float waitTime = 0;
            if (subbedText.Length>200)
            {
                waitTime = 20;
            }
            else
            if (subbedText.Length>150)
            {
                waitTime = 16;
            }
            else
            if(subbedText.Length > 100)
            {
                waitTime = 13;
            }else if(subbedText.Length > 50)
            {
                waitTime = 8;
            }
            else
            if(subbedText.Length > 10)
            {
                waitTime = 4;
            }
            else
            {
                waitTime = 2.5f;
            }
            
            waitTime = 2.5f;
            if (waitTime != 0)
            {
                // With waitTime 2.5 and the default setting, the wait is 7.5 × 0.33 + 0.25 ≈ 2.73
                // seconds.
                yield return new WaitForSeconds((waitTime + waitTime + waitTime) * pitch + waitTime / 10);
            }

            
            // After the delay, this polls once a second until no voice is playing, so auto-advance
            // never cuts a voice line short.
            while (true)
            {
                if (BELRENEXSingletonBase<SoundService>.Instance.isVoicePlaying() == false)
                {
                    break;
                }
                yield return new WaitForSeconds(1);
            }
            Continue ();
        }

        public void AddBacklogData(Character character, string storyText, string storyAudio, Sprite storySprite)
        {
            // Uses the character's NameText as the backlog name; character must not be null.
            AddBacklogData(character.NameText, storyText, storyAudio, storySprite);
        }
        public void AddBacklogData(string storyName, string storyText, string storyAudio, Sprite storySprite)
        {
            // Lazily strips {flash…} and {punch…} effect tags up to their first closing brace. For
            // example, "Hi{punch=1}!" becomes "Hi!".
            string pattern = "(\\{flash.*?\\})|(\\{punch.*?\\})";
            string substitution = "";

            string target = storyText;
            string result = Regex.Replace(target, pattern, substitution);


            // Text that is empty after stripping, such as a line made only of effect tags, is not
            // logged.
            if (string.IsNullOrEmpty(result)) return;


            if (BacklogManager.Instance != null)
            {
                BacklogManager.Instance.AddData(storyName, result, storyAudio, storySprite);
            }
            else
            {
                Debug.LogWarning("No Backlog manager exists- Floating~");
            }
        }

        /// <summary>
        /// Returns a text summary of the command
        /// </summary>
        public override string GetSummary()
        {
            // Produces, for example, Ann: "Hello", or EXTEND: "Hello" when extending, which drops
            // the speaker name.
            string namePrefix = "";
            if (character != null)
            {
                namePrefix = character.NameText + ": ";
            }
            if (extendPrevious)
            {
                namePrefix = "EXTEND: ";
            }
            return namePrefix + "\"" + storyText + "\"";
        }

        /// <summary>
        /// The color to be used for the command button in the Fungus Editor window.
        /// If no Character is assigned the button will be red, otherwise it will be light blue.
        /// </summary>
        public override Color GetButtonColor()
        {
            // Report an error if the Say command is missing a character
            if (character != null)
            {
                // A light blue button marks a command with a speaker; red marks one with no
                // character.
                Color buttonColor = new Color32(184, 210, 235, 255);
                return buttonColor;
            }
            return new Color32(205, 76, 76, 255);
        }

        public override void OnReset()
        {
            // Lets a non-showAlways line be shown again after the flowchart resets.
            executionCount = 0;
        }

        public override void OnStopExecuting()
        {
            // Stop any currently active story text
            SayDialog sayDialog = SayDialog.GetSayDialog();
            if (sayDialog == null)
            {
                return;
            }

            // Stops any text the active dialog is still writing when the block is stopped.
            sayDialog.Stop();
        }

        public override void SetConfig(CommandVariableBase config)
        {
            // A config that is not a SayVariables arrives as null, and the overload below then
            // dereferences it.
            SetConfig(config as SayVariables);
        }
        public void SetConfig(SayVariables config)
        {
            // Only these fields are set; portrait, extendPrevious, stopVoiceover and the others
            // keep their current values.
            this.character = config.AssignedCharacter;
            this.storyText = config.StoryText;
            this.nicknameText = config.Nickname;
            this.voiceOverClip = config.TextAudio;
            this.showAlways = config.ShowAlways;
            this.fadeWhenDone = config.FadeWhenDone;
            this.waitForClick = config.WaitForInput;
            this.voiceOverFileName = config.TextAudioName;
        }

        public override void TestAttrPrint()
        {
            Debug.LogWarning("At say");
        }
        public static string BuildCommand(string character, string nameToDisplay, string textToDispaly, string voFile)
        {
            // Builds 11 tab-separated fields: say, character, display name, text, an empty field,
            // the VO file, then five empty fields. For example, ("A","B","Hi","v1") gives
            // say\tA\tB\tHi\t\tv1 followed by five tabs. Arguments must not contain tabs, or the
            // columns shift.
            string cmd = "";
            cmd += "say";
            cmd += "\t" + character;
            cmd += "\t" + nameToDisplay;
            cmd += "\t" + textToDispaly;
            cmd += "\t";
            cmd += "\t" + voFile;
            cmd += "\t\t\t\t\t";
            return cmd;
        }


#region Localization
        public virtual string GetStandardText()
        {
            return storyText;
        }

        public virtual void SetStandardText(string standardText)
        {
            storyText = standardText;
        }

        
        public virtual string GetDescription()
        {
            return description;
        }

        public virtual string GetStringId()
        {
            // Produces "SAY.<flowchart id>.<item id>." with the character's NameText appended;
            // with no character, the id ends with the dot.
            string stringId = "SAY." + GetFlowchartLocalizationId() + "." + itemId + ".";
            
            if (character != null)
            {
                stringId += character.NameText;
            }

            return stringId;
        }
#endregion
    }

}
