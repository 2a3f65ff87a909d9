// Stand-in for the game's modified Fungus: the say dialog (text handed to its writer, which writes it at once
// and calls back, waiting first for the next-line input when asked to), the dialog input, the menu dialog
// (choices as buttons that start their block) and custom text tags. Nothing is drawn. Written from the game's
// calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fungus
{
    [RequireComponent(typeof(Writer))]
    [RequireComponent(typeof(DialogInput))]
    public class SayDialog : MonoBehaviour
    {
        public static SayDialog ActiveSayDialog { get; set; }

        /// <summary>The character speaking the current line.</summary>
        public static Character speakingCharacter;

        public Text storyText;
        public Text nameText;

        protected Writer writer;
        protected StringSubstituter stringSubstituter = new StringSubstituter();
        protected float targetAlpha = 1f;
        protected bool contIndicator;
        protected string nickname = "";

        public bool isUIHidden { get; protected set; }

        /// <summary>The speaker's image for the current line.</summary>
        public Sprite CharacterImage { get; protected set; }

        public static SayDialog GetSayDialog()
        {
            if (ActiveSayDialog == null) ActiveSayDialog = FindObjectOfType<SayDialog>();
            return ActiveSayDialog;
        }

        private void Awake()
        {
            writer = GetComponent<Writer>();
        }

        protected virtual void OnEnable() { }

        /// <summary>Brings the dialog's canvas group to the alpha it fades to (at once).</summary>
        protected virtual void Update()
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group != null) group.alpha = targetAlpha;
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        protected virtual void HideUI()
        {
            isUIHidden = true;
            targetAlpha = 0f;
        }

        protected virtual void ShowUI()
        {
            isUIHidden = false;
            targetAlpha = 1f;
        }

        /// <summary>The name shown instead of the character's, for the next lines (empty: the character's).</summary>
        public void SetNickname(string name)
        {
            nickname = name ?? "";
        }

        public void SetCharacter(Character character)
        {
            speakingCharacter = character;
            if (character == null)
            {
                SetCharacterName("", Color.white);
                return;
            }
            SetCharacterName(string.IsNullOrEmpty(nickname) ? character.NameText : nickname, character.NameColor);
        }

        public virtual void SetCharacterName(string name, Color color)
        {
            if (nameText == null) return;
            nameText.text = name;
            nameText.color = color;
        }

        public void SetCharacterImage(Sprite image)
        {
            CharacterImage = image;
        }

        public void Clear()
        {
            if (storyText != null) storyText.text = "";
        }

        public void Stop()
        {
            if (writer != null) writer.Stop();
        }

        /// <summary>Writes the text (at once) and calls back when done: after the next-line input if waitForInput.</summary>
        public void Say(string text, bool clearPrevious = true, bool waitForInput = true, bool fadeWhenDone = true,
            bool stopVoiceover = true, AudioClip voiceOverClip = null, string voiceOverFileName = "",
            Action callBack = null, float continuelength = 60f)
        {
            targetAlpha = 1f;
            if (writer == null) writer = GetComponent<Writer>();
            writer.Write(storyText, text, clearPrevious, waitForInput, continuelength, () =>
            {
                if (fadeWhenDone) targetAlpha = 0f;
                if (callBack != null) callBack();
            });
        }
    }

    /// <summary>Writes a dialog's text. Writing is at once; when asked to, it then waits for the next-line input.</summary>
    public class Writer : MonoBehaviour
    {
        private Action onDone;

        public float PunctuationPause { get; set; }

        /// <summary>Characters per second asked for by the last line (writing is at once here).</summary>
        public float WritingSpeed { get; private set; }

        public bool IsWaitingForInput { get; private set; }

        public void Write(Text target, string content, bool clear, bool waitForInput, float speed, Action onComplete)
        {
            Stop();
            WritingSpeed = speed;
            if (target != null) target.text = clear ? content : target.text + content;
            if (waitForInput)
            {
                IsWaitingForInput = true;
                onDone = onComplete;
            }
            else if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>The next-line input: ends the wait and calls back.</summary>
        public void OnNextLine()
        {
            if (!IsWaitingForInput) return;
            Action done = onDone;
            Stop();
            if (done != null) done();
        }

        /// <summary>Stops writing and waiting; nothing is called back.</summary>
        public void Stop()
        {
            IsWaitingForInput = false;
            onDone = null;
        }

        public void ForceStopWriter()
        {
            Stop();
        }
    }

    /// <summary>Passes the next-line input (a click or Return, or the game's flags: its own Space key sets one) to the
    /// writer.</summary>
    public class DialogInput : MonoBehaviour
    {
        private bool nextLine;

        public void SetNextLineFlag() { nextLine = true; }

        public void SetDialogClickedFlag(PointerEventData data) { nextLine = true; }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return)) nextLine = true;
            if (!nextLine) return;
            nextLine = false;
            Writer writer = GetComponent<Writer>();
            if (writer != null) writer.OnNextLine();
        }
    }

    /// <summary>Shows the choices as buttons; clicking one stops the flowchart's blocks and starts its block.</summary>
    public class MenuDialog : MonoBehaviour
    {
        public static MenuDialog ActiveMenuDialog { get; set; }

        private List<Button> options = new List<Button>();

        public IList<Button> Options { get { return options.AsReadOnly(); } }

        /// <summary>The menu dialog last brought into the scene, else any active one.</summary>
        public static MenuDialog GetMenuDialog()
        {
            if (ActiveMenuDialog == null) ActiveMenuDialog = FindObjectOfType<MenuDialog>();
            return ActiveMenuDialog;
        }

        private void Awake()
        {
            ActiveMenuDialog = this;
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public bool AddOption(string text, bool interactable, Block targetBlock)
        {
            var option = new GameObject("Option" + options.Count);
            option.transform.SetParent(transform, false);
            Button button = option.AddComponent<Button>();
            button.interactable = interactable;
            var label = new GameObject("Text");
            label.transform.SetParent(option.transform, false);
            label.AddComponent<Text>().text = text;
            button.onClick.AddListener(() =>
            {
                Clear();
                SetActive(false);
                if (targetBlock == null) return;
                Flowchart flowchart = targetBlock.GetFlowchart();
                if (flowchart != null) flowchart.StopAllBlocks();
                targetBlock.Execute();
            });
            options.Add(button);
            return true;
        }

        public void Clear()
        {
            foreach (Button option in options) Destroy(option.gameObject);
            options.Clear();
        }
    }

    /// <summary>A text tag whose symbols the say command rewrites.</summary>
    public class CustomTag : MonoBehaviour
    {
        public static List<CustomTag> activeCustomTags = new List<CustomTag>();

        public string TagStartSymbol { get; set; } = "";
        public string TagEndSymbol { get; set; } = "";
        public string ReplaceTagStartWith { get; set; } = "";
        public string ReplaceTagEndWith { get; set; } = "";

        private void OnEnable()
        {
            if (!activeCustomTags.Contains(this)) activeCustomTags.Add(this);
        }

        private void OnDisable()
        {
            activeCustomTags.Remove(this);
        }
    }
}
