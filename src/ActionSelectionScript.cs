/*
 * Drives the main menu. On first launch it caches the desktop resolution and shows a splash popup
 * that is handed InitActSelect and PlayWaifuAnim to call; otherwise it sets up the menu at once.
 * InitActSelect wires the child InputManager, sets the language-specific logo, and starts the menu
 * music and the CGMainMenu animation. Each frame, Update finds the navigation button that is
 * highlighted or selected and keeps a single highlight object parented to it. Menu handlers fade
 * the logo and texts out with TweenFadeMainUI before opening a popup, and the shared isFading flag
 * ignores further selections until the tween completes.
 */
using ObriTro;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine.UI;

public class ActionSelectionScript : MonoBehaviour
{
    [SerializeField]
    private Image lELogo;

    [SerializeField]
    private GameObject highlightImage;

    /// <summary>
    /// Animated menu artwork. CGMainMenu deactivates it in its own Awake, and InitActSelect starts
    /// it only while its GameObject is still inactive.
    /// </summary>
    [SerializeField]
    public CGMainMenu waifuAnimations;

    /// <summary>
    /// ContinueCheck and its caller treat index 0 as the Continue button, so the list order
    /// matters.
    /// </summary>
    public List<Button> mainMenuButtonsGroup = new List<Button>();

    private InputManager inputManager;

    /// <summary>
    /// Static, so the value outlives this menu object. CacheDesktopSize fills it with the display
    /// resolution read in windowed mode.
    /// </summary>
    public static ScreenResolutionSize DesktopSize;

    private GameObject timeTransitionPopup;
    public GameObject exitButton;

    /// <summary>
    /// Copy of highlightImage created under the focused button. Update destroys the previous copy
    /// before making a new one, so at most one exists at a time.
    /// </summary>
    private GameObject highlight;

    /// <summary>
    /// Button that the current highlight belongs to. Update compares it by reference to detect a
    /// change of focus.
    /// </summary>
    private NavigatableButton currentFocus;

    /// <summary>
    /// Raised by TweenFadeMainUI and cleared when its tween completes. OnSelectContinue also raises
    /// it before setting up the game. The menu handlers and EditCharacterName.Close check it so
    /// nothing starts during a fade.
    /// </summary>
    [HideInInspector]
    public bool isFading = false;

    /// <summary>
    /// Subscribes while enabled, and OnDisable unsubscribes. The logo follows language switches
    /// only while the menu is active.
    /// </summary>
    void OnEnable()
    {
        BELRENEXSingletonBase<SqlText>.Instance.OnLanguageChanged += OnLanguageChanged;
    }

    void OnDisable()
    {
        BELRENEXSingletonBase<SqlText>.Instance.OnLanguageChanged -= OnLanguageChanged;
    }

    void Awake()
    {
        // Forces en-US on the main thread, so number parsing and formatting do not depend on the
        // player's system locale. This includes the float.TryParse in the fade tween.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");

        // Resources are not loaded yet on first launch. Resolution caching and data loading run as
        // a coroutine next to the splash popup. On later visits the menu initialises directly.
        if (!GameLoader.Instance.resourcesLoaded)
        {
            StartCoroutine(CacheDesktopSize());

            BELRENEXSingletonBase<PopupService>.Instance.ShowSplashScreenPopup(InitActSelect, PlayWaifuAnim);
        }
        else
        {
            InitActSelect();
        }
    }

    private void Start()
    {
        // Start runs before the first frame ends, which is before CacheDesktopSize loads data. The
        // coroutine therefore repeats this check once data exists.
        ContinueCheck();
    }

    private void Update()
    {
        // inputManager stays null until InitInputManager runs. On first launch that happens only
        // through the splash popup's callback.
        if (inputManager != null)
        {
            NavigatableButton focus = null;

            if (HasFocusButton(ref focus))
            {
                // The highlight is rebuilt only when focus moves to a different button, so a
                // steady focus keeps the same object.
                if (focus != currentFocus)
                {
                    if (highlight != null)
                    {
                        Destroy(highlight);
                        highlight = null;
                        currentFocus = null;
                    }

                    // Parenting the copy under the focused button makes it move and render with
                    // that button.
                    highlight = Instantiate(highlightImage, focus.buttonObj.transform);
                    currentFocus = focus;
                }
            }
            else
            {
                // No button is highlighted or selected, so the highlight is removed and the focus
                // reset. The next focused button then always gets a fresh copy.
                Destroy(highlight);
                highlight = null;
                currentFocus = null;
            }
        }
    }

    private bool HasFocusButton(ref NavigatableButton focus)
    {
        // Returns the first entry in navButtons order whose SelectionHandler reports hover or
        // selection, so the earliest entry wins when several match. Every buttonObj must carry a
        // SelectionHandler.
        focus = inputManager.navButtons.Find(x => x.buttonObj.GetComponent<SelectionHandler>().isHighlighted
            || x.buttonObj.GetComponent<SelectionHandler>().isSelected);

        if (focus != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Puts current screen into window mode and gets display resolution.
    /// Afterwards, it toggles display back to fullscreen when it was initially in fullscreen mode.
    /// </summary>
    private IEnumerator CacheDesktopSize()
    {
        // Text and language are initialised before any frame waits, so localized content is ready
        // before data loads.
        BELRENEXSingletonBase<SqlText>.Instance.Init();
        BELRENEXSingletonBase<LocalizationService>.Instance.RefreshLanguage();

        yield return new WaitForEndOfFrame();

        // In fullscreen, the coroutine switches to windowed at the same size and waits three
        // end-of-frame points for the change to apply. It then reads the display resolution and
        // restores fullscreen. In windowed mode it reads the value directly.
        if (Screen.fullScreen)
        {
            Screen.SetResolution(Screen.width, Screen.height, false);

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();


            DesktopSize = new ScreenResolutionSize(Screen.currentResolution.width, Screen.currentResolution.height, 0);

            Screen.SetResolution(Screen.width, Screen.height, true);
        }
        else
        {
            DesktopSize = new ScreenResolutionSize(Screen.currentResolution.width, Screen.currentResolution.height, 0);
        }

        // Data loads only after the size is cached.
        GameLoader.Instance.LoadDataInstances();

        ContinueCheck();

        // Registers a fade-in as this scene's return action, then runs the actions queued for the
        // current scene.
        BELRENEXSingletonBase<SceneService>.Instance.AddReturnAction(BELRENEXSingletonBase<SceneService>.Instance.CurrentScene, delegate
        {
            TransitionHandler.Instance.FadeInScene(false, 0);
        });

        BELRENEXSingletonBase<SceneService>.Instance.RunThroughSceneActionStack(BELRENEXSingletonBase<SceneService>.Instance.CurrentScene);
    }

    // Handles whether the continue button is enabled (black) or disabled (gray)
    private void ContinueCheck()
    {
        // Nothing changes without game data. A stored slot of 0, which is also the default when
        // the key is missing, means there is no save to continue; any other slot enables the
        // button.
        if (GameUtility.GetGameData() != null)
        {
            if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", 0) == 0)
            {
                mainMenuButtonsGroup[0].interactable = false;
                mainMenuButtonsGroup[0].GetComponentInChildren<Text>().color = Color.gray;
            }
            else
            {
                mainMenuButtonsGroup[0].interactable = true;
                mainMenuButtonsGroup[0].GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    /// <summary>
    /// Runs when the menu may be shown: through the splash callback on first launch, or directly
    /// from Awake later. The input manager must exist before Update can track focus.
    /// </summary>
    public void InitActSelect()
    {
        CheckNewGamePlusButton();
        InitInputManager();
        OnLanguageChanged();
        BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("BGMMainMenu", true, true);
        // Debug info shows only when the stored flag equals 1. A missing key reads as 0 and hides
        // it.
        BELRENEXSingletonBase<PopupService>.Instance.ShowDebugInfo(PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "DebugInfo") == 1);

        // The splash popup is also given PlayWaifuAnim, so this starts the animation only if its
        // object has not been activated yet.
        if (!waifuAnimations.gameObject.activeSelf)
            PlayWaifuAnim();
    }

    public void CheckNewGamePlusButton()
    {
    }

    public void PlayWaifuAnim()
    {
        waifuAnimations.StartAnimation();
    }

    public void InitInputManager()
    {
        // Takes the first InputManager found under this object. Escape is mapped to the exit
        // confirmation, labelled with the exitText key.
        inputManager = GetComponentInChildren<InputManager>();

        if (inputManager != null)
        {
            inputManager.Init(null, true);

            inputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, OnSelectExit, "exitText");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }

    }

    public void OnSelectContinue()
    {
        // Slot 0 means no save was recorded, the same rule ContinueCheck uses, so only an error
        // sound plays.
        int slotNum = PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", 0);
        if (slotNum == 0)
        {
            BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("MouseButtonError");
            return;
        }

        if (!isFading)
        {
            // The slot is loaded only when no popup is open. Either way isFading is raised and
            // SetUpGame runs, so no other menu action starts.
            if (!BELRENEXSingletonBase<PopupService>.Instance.CheckIfHasPopup())
            {
                BELRENEXSingletonBase<SoundService>.Instance.StopBGM(true);
                GameLoader.Instance.LoadGame(slotNum);
                DataContainerManagerBase<LEDataContainerManager>.Instance.ManualLoad();
            }

            isFading = true;
            DataContainerManagerBase<LEDataContainerManager>.Instance.SetUpGame();
        }
    }

    public void OnSelectNewGame()
    {
        if (!isFading)
        {
            // Fades the menu out before the name popup opens. Confirming a name closes every popup
            // and then opens the save-slot popup in New mode.
            TweenFadeMainUI(false);

            BELRENEXSingletonBase<PopupService>.Instance.ShowEditCharacterNamePopup(delegate
            {
                BELRENEXSingletonBase<PopupService>.Instance.CloseAllPopups();
                BELRENEXSingletonBase<PopupService>.Instance.ShowLoadGamePopup(SaveLoadType.New);
            });
        }
    }

    public void OnSelectLoadGame()
    {
        if (!isFading)
        {
            TweenFadeMainUI(false);
            BELRENEXSingletonBase<PopupService>.Instance.ShowLoadGamePopup(SaveLoadType.Load);
        }
    }

    public void OnSelectGallery()
    {
        if (!isFading)
        {
            TweenFadeMainUI(false);
            BELRENEXSingletonBase<PopupService>.Instance.ShowGalleryPopup();
        }
    }

    public void OnSelectExtras()
    {
        // Unlike the other handlers, this opens without checking isFading and without fading the
        // menu.
        BELRENEXSingletonBase<PopupService>.Instance.ShowExtrasPopup();
    }

    public void OnSelectOptions()
    {
        if (!isFading)
        {
            TweenFadeMainUI(false);
            BELRENEXSingletonBase<PopupService>.Instance.ShowOptionsPopup();
        }
    }

    public void OnSelectExit()
    {
        // Confirming quits the application. Cancelling closes only the topmost popup.
        if (!isFading)
            BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(ExitGame,ClosePopup, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("quitText"));
    }

    private void ExitGame()
    {
        Application.Quit();
    }

    private void ClosePopup()
    {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
    }

    public void TweenFadeMainUI(bool fadeIn)
    {
        // Example: fadeIn false tweens alpha from 1 to 0 over 0.3 s with easeOutQuart, and fadeIn
        // true runs from 0 to 1.
        float toValue;
        float fromValue;

        if (fadeIn)
        {
            toValue = 1;
            fromValue = 0;
        }
        else
        {
            toValue = 0;
            fromValue = 1;
        }

        // isFading stays raised for the whole tween until the oncomplete callback clears it.
        isFading = true;
        iTween.ValueTo(gameObject, iTween.Hash(
            "name", "TweenFadeMainUI",
            "from", fromValue,
            "to", toValue,
            "time", 0.3f,
            "easetype", iTween.EaseType.easeOutQuart,
            "onupdate", (System.Action<object>)delegate (object newVal)
            {
                float val;
                // iTween passes the value as an object, so it is parsed back from its string. A
                // failed parse leaves val at 0, which makes everything transparent.
                float.TryParse(newVal.ToString(), out val);

                Fade(val);
            },
            "oncomplete", (System.Action<object>)delegate (object newVal)
            {
                isFading = false;
            }
        ));
    }

    /// <summary>
    /// Applies one alpha to the logo and to every active Text under this object, so labels and logo
    /// fade together. Red, green and blue are kept.
    /// </summary>
    private void Fade(float newValue)
    {
        Color tempColor = lELogo.color;
        tempColor.a = newValue;
        lELogo.color = tempColor;

        List<Text> allTexts = new List<Text>();

        allTexts.AddRange(GetComponentsInChildren<Text>());

        foreach (Text t in allTexts)
        {
            Color texTemp = t.color;

            texTemp.a = newValue;

            t.color = texTemp;
        }
    }

    private void OnLanguageChanged()
    {
        // Looks up the sprite as Logos/Logo followed by the language abbreviation. If no sprite is
        // found, the current logo stays.
        var sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>("Logos/Logo" + BELRENEXSingletonBase<SqlText>.Instance.GetLangAbbr());
        if(sprite)
        {
            lELogo.sprite = sprite;
        }
    }
}
