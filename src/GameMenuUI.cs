using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ObriTro;

public class GameMenuUI : BELRENEXSingletonBase<GameMenuUI>
{
    [SerializeField] private RectTransform choicesPanel;
    [SerializeField] public InputManager choicesInputMan;

    private CanvasGroup canvasGroup;

    [SerializeField] public InputManager menuInputMan;
    [HideInInspector] public InputManager origMenu;
    List<NavigatableButton> tempButtons;
    [SerializeField] private VNMenuUIScript vnMenuUIScript;

    public GameObject skipTimePanel;
    [SerializeField] List<GameObject> mapButtons;
    [SerializeField] NavStartProfile mapNavStartProfile;

    bool playerOnMap;
    string currentScene;

    UnityEngine.Events.UnityAction customInputInit;

    public bool isOverMenuUI = false;
    private bool isChoicesOpen = false;
    private float currentHeight = 0;

    public bool OverMenuUI
    {
        get { return isOverMenuUI; }
        set { isOverMenuUI = value; }
    }

    private void Start()
    {
        GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        origMenu = menuInputMan;
        tempButtons = new List<NavigatableButton>();
        canvasGroup = gameObject.GetComponent<CanvasGroup>();

        if(SceneService.Instance != null)
        {
            SceneService.Instance.OnSceneLoaded += Instance_OnSceneLoaded;
        }
        else
        {
            Debug.LogError("No Scene service found");
        }
    }

    void OnDisable()
    {
        if (SceneService.Instance != null)
        {
            SceneService.Instance.OnSceneLoaded -= Instance_OnSceneLoaded;
        }
        else
        {
            Debug.LogError("No Scene Service found");
        }
    }

    private void Instance_OnSceneLoaded(Scene scene)
    {
        currentScene = scene.name;

        if (currentScene == "vnScene")
        {
            skipTimePanel.SetActive(false);
            var btns = new List<GameObject>();
            btns.Add(menuInputMan.GetComponentInChildren<Button>().gameObject);
            if (menuInputMan != null)
            {
                menuInputMan = vnMenuUIScript.AssignKB(btns);
                menuInputMan.Init(btns, true);

                menuInputMan.AssignFunctions(KBKeyTypes.OnLCtrlPressed, OnDateTimeClick, "hintSkipTime");
                menuInputMan.AssignFunctions(GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER ? KBKeyTypes.OnScrollPositive : KBKeyTypes.OnEscapePressed, ShowMenuChoices, "hintToggleMenu");

                if (choicesInputMan != null)
                {
                    vnMenuUIScript.AssignKB(null);

                    choicesInputMan.AssignFunctions(KBKeyTypes.OnMouseButtonPressed, CloseByMouse, "closeText");
                    choicesInputMan.AssignFunctions(KBKeyTypes.OnLCtrlPressed, OnDateTimeClick, "hintSkipTime");
                    if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
                    {
                        choicesInputMan.AssignFunctions(KBKeyTypes.OnScrollPositive, ShowMenuChoices, "hintToggleMenu");
                    }
                    choicesInputMan.AssignFunctions(KBKeyTypes.OnEscapePressed, ShowMenuChoices, "hintToggleMenu");
                }
                else
                {
                    Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
                }
            }
            else
            {
                Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
            }
        }
        else
        {
            if(TutorialManager.Instance.IsTutorial && TutorialManager.Instance.CurrentTutorialPhase != TUTORIAL_PHASES.SKIP_SHOW_SKIP_DIALOG)
            {
                skipTimePanel.SetActive(false);
            }
        }
    }

    void InitMapInput()
    {
        if (menuInputMan != null)
        {
            mapButtons.Add(menuInputMan.GetComponentInChildren<Button>().gameObject);
            if (skipTimePanel.activeInHierarchy)
            {
                mapButtons.Add(skipTimePanel.GetComponentInChildren<Button>().gameObject);
            }
            menuInputMan.Init(mapButtons, true);
            menuInputMan.navProfile = mapNavStartProfile;

            menuInputMan.AssignFunctions(KBKeyTypes.OnLCtrlPressed, OnDateTimeClick, "hintSkipTime");
            menuInputMan.AssignFunctions(GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER ? KBKeyTypes.OnScrollPositive : KBKeyTypes.OnEscapePressed, ShowMenuChoices, "hintToggleMenu");

            if (choicesInputMan != null)
            {
                choicesInputMan.AssignFunctions(KBKeyTypes.OnMouseButtonPressed, CloseByMouse, "closeText");
                choicesInputMan.AssignFunctions(KBKeyTypes.OnLCtrlPressed, OnDateTimeClick, "hintSkipTime");
                if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
                {
                    choicesInputMan.AssignFunctions(KBKeyTypes.OnScrollPositive, ShowMenuChoices, "hintToggleMenu");
                }
                choicesInputMan.AssignFunctions(KBKeyTypes.OnEscapePressed, ShowMenuChoices, "hintToggleMenu");
            }
            else
            {
                Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
            }
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
       
    }

    public void ShowMenuChoices()
    {
        if (CircleMaskHandler.Instance && CircleMaskHandler.Instance.Mask)
            return;
        if (canvasGroup.interactable)
        {
            SoundService.Instance.PlaySFX(InputService.Instance.buttonClick, true);
            EventSystem.current.SetSelectedGameObject(null);

            if (!playerOnMap && SceneService.Instance.CurrentScene == "gameSceneV2")
            {
                NewTownPlacesController.Instance.SpecificTownPlaces[(int)NewTownPlacesController.Instance.CurrentSpecificLocation].GetComponent<NewTownPlaceController>().CancelAnimatingSpine();
            }

            if (currentScene == "vnScene")
            {
                VNMenuUIScript vnMenuUIscript = GetComponent<VNMenuUIScript>();
                if (VNManager.Instance.IsAutoMode)
                {
                    vnMenuUIscript.StopAuto();
                }
            }

            if (isChoicesOpen)
            {
                if (choicesInputMan != null)
                {
                    choicesInputMan.DeInit(true);
                }
                
                isChoicesOpen = false;
                ResizeMenuChoices(0f);
            }
            else
            {
                if (menuInputMan != null)
                {
                    tempButtons = new List<NavigatableButton>(tempButtons);
                    menuInputMan.DeInit(true);
                }

                isChoicesOpen = true;
                ResizeMenuChoices(280f);
            }
        }
    }

    void ResizeMenuChoices(float height)
    {
        iTween.ValueTo(
            choicesPanel.gameObject,
            iTween.Hash("name", "ResizeMenuChoices",
                "from", this.currentHeight,
                "to", height,
                "time", 0.4f,
                "easetype", iTween.EaseType.easeOutQuart,
                "onstart", (System.Action<object>)((newVal) =>
                {
                    if (isChoicesOpen)
                    {
                        if (choicesInputMan != null)
                        {
                            var btns = new List<GameObject>();
                            btns.Add(origMenu.GetComponentInChildren<Button>().gameObject);
                            if (skipTimePanel.activeInHierarchy)
                            {
                                btns.Add(skipTimePanel.GetComponentInChildren<Button>().gameObject);
                            }
                            choicesInputMan.Init(btns, true);
                        }
                    }
                    else
                    {
                        if (menuInputMan != null)
                        {
                            if (playerOnMap)
                            {
                                GameObject origMenuButton = origMenu.GetComponentInChildren<Button>().gameObject;
                                GameObject origMenuObj = mapButtons.Find(x => x == origMenuButton);
                                if (!origMenuObj)
                                {
                                    mapButtons.Add(origMenuButton);
                                }

                                if (skipTimePanel.activeInHierarchy)
                                {
                                    GameObject skipButtonObj = skipTimePanel.GetComponentInChildren<Button>().gameObject;
                                    origMenuObj = mapButtons.Find(x => x == skipButtonObj);
                                    if (!origMenuObj)
                                    {
                                        mapButtons.Add(skipButtonObj);
                                    }
                                }

                                menuInputMan.Init(mapButtons, true);
                                menuInputMan.navProfile = mapNavStartProfile;
                            }
                            else
                            {
                                if (currentScene == "vnScene")
                                {
                                    var btns = new List<GameObject>();
                                    btns.Add(origMenu.GetComponentInChildren<Button>().gameObject);
                                    menuInputMan.Init(btns, true);
                                }
                                else
                                {
                                    GameObject menuButton = origMenu.GetComponentInChildren<Button>().gameObject;
                                    NavigatableButton tempMenuButton = tempButtons.Find(x => x.buttonObj == menuButton);
                                    if (tempMenuButton == null)
                                    {
                                        tempMenuButton = origMenu.CreateNavButton(0, (origMenu.navButtons.Count), menuButton.GetComponent<Button>());
                                        tempButtons.Add(tempMenuButton);
                                    }

                                    if (skipTimePanel.activeInHierarchy)
                                    {
                                        GameObject skipButton = skipTimePanel.GetComponentInChildren<Button>().gameObject;
                                        NavigatableButton tempSkipButton = tempButtons.Find(x => x.buttonObj == skipButton);
                                        if (tempSkipButton == null)
                                        {
                                            tempSkipButton = origMenu.CreateNavButton(0, (origMenu.navButtons.Count + 1), skipButton.GetComponent<Button>());
                                            tempButtons.Add(tempSkipButton);
                                        }
                                    }


                                    if (customInputInit == null)
                                    {
                                        var btns = new List<GameObject>();
                                        foreach (NavigatableButton tempButton in tempButtons)
                                        {
                                            btns.Add(tempButton.buttonObj);
                                        }

                                        menuInputMan.Init(btns, true);
                                    }
                                    else
                                    {
                                        customInputInit();
                                    }

                                }
                            }

                        }
                    }
                }),
                "onupdate", (System.Action<object>)((newVal) =>
                {
                    currentHeight = (float)newVal;
                    choicesPanel.sizeDelta = new Vector2(choicesPanel.sizeDelta.x, currentHeight);
                })
                )
        );
    }

    public void OnClickLoadGame()
    {
        PopupService.Instance.ShowLoadGamePopup(SaveLoadType.Load);
    }

    public void OnClickOptions()
    {
        PopupService.Instance.ShowOptionsPopup();
    }

    public void OnClickReturnToMainMenu()
    {
        LocalizationService localizationService = LocalizationService.Instance;
        PopupService.Instance.ShowConfirmationPopup(ReturnToMain, () => { },
            localizationService.GetLocalizedText("returnToMainText") + " " +
            localizationService.GetLocalizedText("unsavedProgLostText"));
    }

    public void OnClickQuitGame()
    {
        PopupService.Instance.ShowConfirmationPopup(ExitGame, () => { }, LocalizationService.Instance.GetLocalizedText("quitText"));
    }

    bool flagSkipTutorial;

    public void OnDateTimeClick()
    {
        if (TransitionHandler.Instance.Transitioning)
            return;

        if (!skipTimePanel.activeSelf)
            return;

        Debug.Log("Calling date time click wtf");

        if(TutorialManager.Instance.IsTutorial && !flagSkipTutorial)
        {
            flagSkipTutorial = true;
            skipTimePanel.GetComponentInChildren<Button>().onClick.Invoke();
            skipTimePanel.SetActive(false);
            return;
        }

        if (playerOnMap)
        {
            MedivalDateTime currentTime = TimeDataContainer.Instance.CurrentDateTime;

            if(currentTime.Hour >= 0 && currentTime.Hour < 6) // if current time is between 12am to 6am, not able to skip time
            {
                var tsd = TownController.Instance.townSayDialogue;

                tsd.SetLeaveButton(false);

                tsd.SetActive(true);
                tsd.SetNullCharacter();
                tsd.TownShowUI();
                tsd.SetContinueIndicator(false);
                tsd.SetNextMaskActive(true);
                tsd.Say(LocalizationService.Instance.GetLocalizedText("skipTimeHeadHomeText"),
                    true, true, false, true, null, "", () =>
                    {
                        tsd.TownHideUI();
                        tsd.SetActive(false);
                    }, 60);
            }
            else // allow time skip if time is between 6am to 11:59pm
            {
                PopupService.Instance.ShowSkipTimePopup();
            }
        }
        else
        {
           if(NewTownPlacesController.Instance.SpecificTownPlaces[(int)NewTownPlacesController.Instance.CurrentSpecificLocation] != null)
                NewTownPlacesController.Instance.SpecificTownPlaces[(int)NewTownPlacesController.Instance.CurrentSpecificLocation].GetComponent<NewTownPlaceController>().CancelAnimatingSpine();
          
            PopupService.Instance.ShowConfirmationPopup(() => flagSkipTutorial = false, LocalizationService.Instance.GetLocalizedText("skipTimeDenyText"));
        }
    }

    void ReturnToMain()
    {
        SceneService.Instance.LoadScene("mainMenuScene");
    }

    void ExitGame()
    {
        TransitionHandler.Instance.OnFadeOutDone += ExitGame_OnFadeOutDone;
        TransitionHandler.Instance.FadeOutScene(true);
    }

    void ExitGame_OnFadeOutDone()
    {
        TransitionHandler.Instance.OnFadeOutDone -= ExitGame_OnFadeOutDone;
        Application.Quit();
    }

    public void CloseByMouse()
    {
        if (isChoicesOpen && !isOverMenuUI)
        {
            ShowMenuChoices();
        }
    }

    private void OnSelectMenu()
    {
        ShowMenuChoices();
    }

    public void SwitchMenuInput()
    {
        menuInputMan.DeInit(true);
        menuInputMan = origMenu;
        playerOnMap = true;
        InitMapInput();
    }

    public void SwitchMenuInput(InputManager toSwitch, ref List<NavigatableButton> buttons, UnityEngine.Events.UnityAction customInit = null)
    {
        menuInputMan.DeInit(true);
        menuInputMan = toSwitch;
        customInputInit = customInit;
        menuInputMan.AssignFunctions(GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER ? KBKeyTypes.OnScrollPositive : KBKeyTypes.OnEscapePressed, ShowMenuChoices, "hintToggleMenu");
        menuInputMan.AssignFunctions(KBKeyTypes.OnLCtrlPressed, OnDateTimeClick, "hintSkipTime");

        playerOnMap = false;
    }
}
