// Stand-in for the game's modified Fungus: the library commands that the game's scene parser creates (Menu,
// Portrait, PlayMusic, PlaySound, StopMusic, ShakeCamera) and the iTween command base of the game's character
// animations. Their SetConfig reads the game's parsed-row classes (ChoiceVariables, PortraitVariables ...).
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
    /// <summary>Adds a choice to the menu dialog; choosing it starts the target block.</summary>
    public class Menu : Command
    {
        protected string text = "";
        protected string targetBlockName = "";
        protected string localizationTag = "";
        protected bool interactable = true;

        public override void SetConfig(CommandVariableBase config)
        {
            var choice = (ChoiceVariables)config;
            text = choice.ChoiceText;
            targetBlockName = choice.TargetBlock;
            localizationTag = choice.LocalizationTag;
        }

        public override void OnEnter()
        {
            MenuDialog menuDialog = MenuDialog.GetMenuDialog();
            Flowchart flowchart = GetFlowchart();
            if (menuDialog != null)
            {
                menuDialog.SetActive(true);
                menuDialog.AddOption(flowchart.SubstituteVariables(LocalizedText()), interactable, flowchart.FindBlock(targetBlockName));
            }
            Continue();
        }

        /// <summary>As Say does by its voice file name, the choice's text is looked up by its localisation tag
        /// when the game is not in its default language; an empty result keeps the text.</summary>
        private string LocalizedText()
        {
            ObriTro.SqlText sqlText = ObriTro.SqlText.Instance;
            if (string.IsNullOrEmpty(localizationTag) || sqlText == null || sqlText.isGameDefaultLanguage) return text;
            ObriTro.LocalizationService localization = ObriTro.LocalizationService.Instance;
            string translated = localization != null ? localization.GetLocalizedVNText(localizationTag) : null;
            return string.IsNullOrEmpty(translated) ? text : translated;
        }
    }

    public enum DisplayType { Show, Hide }

    public class ControlWithDisplay<TDisplayEnum> : Command
    {
        [SerializeField] protected TDisplayEnum display;

        public virtual TDisplayEnum Display { get { return display; } }
    }

    /// <summary>Shows, hides or moves a character's portrait on the stage (its state; nothing is drawn).</summary>
    public class Portrait : ControlWithDisplay<DisplayType>
    {
        protected Character character;
        protected Sprite portrait;
        protected string fromPosition = "";
        protected bool move;
        protected string toPosition = "";

        public override void SetConfig(CommandVariableBase config)
        {
            var portraitConfig = (PortraitVariables)config;
            character = portraitConfig.AssignedCharacter;
            portrait = portraitConfig.PortraitSprite;
            display = portraitConfig.DisplayOptions;
            fromPosition = portraitConfig.InitialPosition;
            move = portraitConfig.Move;
            toPosition = portraitConfig.NewPosition;
        }

        public override void OnEnter()
        {
            if (character != null)
            {
                Stage stage = Stage.ActiveStages.Count > 0 ? Stage.ActiveStages[0] : null;
                PortraitState state = character.State;
                if (display == DisplayType.Show)
                {
                    state.onScreen = true;
                    if (portrait != null) state.portrait = portrait;
                    if (stage != null)
                    {
                        RectTransform position = stage.GetPosition(move ? toPosition : fromPosition);
                        if (position != null) state.position = position;
                        stage.ShowPortrait(character);
                    }
                }
                else if (display == DisplayType.Hide)
                {
                    state.onScreen = false;
                    if (state.portraitImage != null) state.portraitImage.gameObject.SetActive(false);
                }
            }
            Continue();
        }
    }

    /// <summary>Music and sound commands: the clip asked for is kept (nothing is played).</summary>
    public class PlayMusic : Command
    {
        /// <summary>The music last asked for, until StopMusic.</summary>
        public static string Playing { get; internal set; }

        protected string musicName;

        public override void SetConfig(CommandVariableBase config)
        {
            var music = (PlayBGMVariables)config;
            musicName = music.BGMName;
        }

        public override void OnEnter()
        {
            Playing = musicName;
            Continue();
        }
    }

    public class PlaySound : Command
    {
        protected string soundName;

        public override void SetConfig(CommandVariableBase config)
        {
            var sound = (PlayBGMVariables)config;
            soundName = sound.BGMName;
        }

        public override void OnEnter() { Continue(); }
    }

    public class StopMusic : Command
    {
        public override void OnEnter()
        {
            PlayMusic.Playing = null;
            Continue();
        }
    }

    /// <summary>Shakes the camera (nothing moves): goes on at once, or after the duration when told to wait.</summary>
    public class ShakeCamera : Command
    {
        protected float duration = 0.5f;
        protected bool waitUntilFinished = true;

        public override void SetConfig(CommandVariableBase config)
        {
            var shake = (ShakeCameraVariables)config;
            duration = shake.Duration;
            waitUntilFinished = shake.WaitTillDone;
        }

        public override void OnEnter()
        {
            if (waitUntilFinished) StartCoroutine(ContinueAfter(duration));
            else Continue();
        }

        private IEnumerator ContinueAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Continue();
        }
    }

    /// <summary>Base of the commands that run an iTween on a target object; goes on when the tween is done, or
    /// at once when not told to wait.</summary>
    public abstract class iTweenCommand : Command
    {
        [SerializeField] protected GameObjectData _targetObject;
        [SerializeField] protected StringData _tweenName;
        [SerializeField] protected FloatData _duration = new FloatData(1f);
        [SerializeField] protected iTween.EaseType easeType = iTween.EaseType.linear;
        [SerializeField] protected iTween.LoopType loopType = iTween.LoopType.none;
        [SerializeField] protected bool waitUntilFinished = true;

        protected virtual void OnEnable() { }

        public override void OnEnter()
        {
            DoTween();
            if (!waitUntilFinished) Continue();
        }

        public virtual void DoTween() { }

        /// <summary>Called by the animated character when its tween is over.</summary>
        public virtual void TweenCompleteCall()
        {
            OniTweenComplete(this);
        }

        protected virtual void OniTweenComplete(object param)
        {
            if (waitUntilFinished) Continue();
        }

        public void ChangeTargetObj(GameObject target)
        {
            _targetObject = new GameObjectData(target);
        }

        /// <summary>Points the target at the character's copy on the stage, or else at its portrait image; false
        /// if the character is not shown.</summary>
        public bool GetTarget(ref GameObjectData target, Character character)
        {
            if (character == null) return false;
            foreach (Character shown in FindObjectsOfType<Character>())
            {
                if (shown != character && shown.NameText == character.NameText)
                {
                    target = new GameObjectData(shown.gameObject);
                    return true;
                }
            }
            Image portraitImage = character.State.portraitImage;
            if (portraitImage != null && character.State.onScreen)
            {
                target = new GameObjectData(portraitImage.gameObject);
                return true;
            }
            return false;
        }
    }
}
