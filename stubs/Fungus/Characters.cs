// Stand-in for the game's modified Fungus: characters (name, portraits, the dialog they speak in, their portrait
// state) and the stage (named positions, portrait canvas, fade settings). They keep state; nothing is drawn.
// Written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fungus
{
    public class Character : MonoBehaviour
    {
        private PortraitState state;

        public string NameText { get; set; } = "";
        public Color NameColor { get; set; } = Color.white;
        public List<Sprite> Portraits { get; set; } = new List<Sprite>();
        public SayDialog SetSayDialog { get; set; }

        /// <summary>This character's own portrait state (a copy made by Instantiate gets its own).</summary>
        public PortraitState State { get { return state ?? (state = new PortraitState()); } }

        private void Awake()
        {
            state = new PortraitState();
        }

        protected virtual void OnEnable() { }

        /// <summary>The portrait of that name (any case), or null.</summary>
        public Sprite GetPortrait(string portraitString)
        {
            if (string.IsNullOrEmpty(portraitString)) return null;
            return Portraits.Find(p => p != null && string.Equals(p.name, portraitString, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class PortraitState
    {
        public bool onScreen;
        public bool dimmed;
        public Sprite portrait;
        public RectTransform position;
        public Image portraitImage;
    }

    public class Stage : MonoBehaviour
    {
        public static List<Stage> ActiveStages = new List<Stage>();

        [SerializeField] protected Canvas portraitCanvas;

        public Canvas PortraitCanvas
        {
            get
            {
                if (portraitCanvas == null) portraitCanvas = GetComponentInChildren<Canvas>(true);
                return portraitCanvas;
            }
            set { portraitCanvas = value; }
        }

        public List<RectTransform> Positions { get; set; } = new List<RectTransform>();
        public Color DimColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public float FadeDuration { get; set; } = 0.5f;
        public LeanTweenType FadeEaseType { get; set; } = LeanTweenType.linear;

        private void OnEnable()
        {
            if (!ActiveStages.Contains(this)) ActiveStages.Add(this);
        }

        private void OnDisable()
        {
            ActiveStages.Remove(this);
        }

        /// <summary>The position of that name (any case), or null.</summary>
        public RectTransform GetPosition(string positionString)
        {
            if (string.IsNullOrEmpty(positionString)) return null;
            return Positions.Find(p => p != null && string.Equals(p.name, positionString, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Puts the character's portrait image on the stage with its state's sprite and position.</summary>
        internal void ShowPortrait(Character character)
        {
            PortraitState state = character.State;
            if (state.portraitImage == null)
            {
                var image = new GameObject(character.name + " portrait");
                Transform parent = PortraitCanvas != null ? PortraitCanvas.transform : transform;
                image.transform.SetParent(parent, false);
                state.portraitImage = image.AddComponent<Image>();
            }
            state.portraitImage.gameObject.SetActive(true);
            state.portraitImage.sprite = state.portrait;
            if (state.position != null) state.portraitImage.transform.position = state.position.position;
        }
    }
}
