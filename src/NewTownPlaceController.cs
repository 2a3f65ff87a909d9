/*
 * Drives one town location screen. `Init` receives the time of day and plays the location music,
 * unless an event is pending. It then lays out time-based objects and shows or hides buttons
 * according to VN flags. `UpdateTimeBasedObjs` repeats the layout when the time of day changes.
 * `HasEvent`, `WillHaveEvent` and `PlayEvent` check intro, flag-driven and tutorial events in a
 * fixed priority. The small serializable classes below are configured in the Inspector and applied
 * per time of day, mostly by swapping sprites or tints loaded from the sprite asset bundle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

/// <summary>
/// Moves one object under a named child of a parent transform so that it lands in a specific slot
/// of the layout.
/// </summary>
[Serializable]
public class ObjectPlaceConfig
{
    public string locationTag = "";
    public GameObject targetObject;
    public Transform targetParent;

    /// <summary>
    /// `Transform.Find` resolves `locationTag` as a child name or path under `tParent`, not as a
    /// Unity tag. If nothing matches, only `targetParent` is updated and `targetObject` stays where
    /// it was. With the default index of -1, the object's sibling index among its new siblings is
    /// set to the number equal to the found child's own sibling index in its parent. Otherwise the
    /// given index is used.
    /// </summary>
    public void SetPosition(Transform tParent, bool repositionObj = false, int index = -1)
    {
        targetParent = tParent;
        Transform parentByTag = targetParent.Find(locationTag);
        bool found = false;
        if (parentByTag != null)
        {
            targetObject.transform.SetParent(parentByTag);
            if (repositionObj)
            {
                // Snapping the world position is optional; without it the object keeps its current
                // world position after reparenting.
                targetObject.transform.position = parentByTag.position;
            }
            found = true;
        }
        if (found)
        {
            if (index == -1)
            {
                targetObject.transform.SetSiblingIndex(parentByTag.GetSiblingIndex());

            }
            else
            {
                targetObject.transform.SetSiblingIndex(index);
            }
        }
    }
}


/// <summary>
/// Shows a sprite and, optionally, a button only while a VN boolean flag is set.
/// </summary>
[Serializable]
public class VarialbeSplitObj
{
    public string vnVariable = "";
    public GameObject SpriteObj;
    public GameObject ButtonObj;

    /// <summary>
    /// `SpriteObj` is required here, while `ButtonObj` may be left empty in the Inspector.
    /// </summary>
    public void Init()
    {

        bool isVariableSet = DataContainerBase<VNDataManager>.Instance.GetBool(vnVariable);
        SpriteObj.SetActive(isVariableSet);

        if (ButtonObj != null)
        {
            ButtonObj.SetActive(isVariableSet);
        }
    }
}

/// <summary>
/// Per-location controller: holds the location's identity, its layout configs and event sources,
/// and the navigation buttons that other screens toggle.
/// </summary>
public class NewTownPlaceController : MonoBehaviour
{
    [SerializeField]
    public List<VarialbeSplitObj> variableObjs = new List<VarialbeSplitObj>();

    [SerializeField]
    private SpecificLocations m_SpecificLocation;

    [SerializeField]
    private SpecificLocations m_ChildLocation;

    [SerializeField]
    private List<ObjectPlaceConfig> objectConfig = new List<ObjectPlaceConfig>();

    [SerializeField]
    private List<LocationObject> m_LocationObjects = new List<LocationObject>();

    [SerializeField]
    private List<TintedObject> m_TintedObjects = new List<TintedObject>();

    [SerializeField]
    private TimedLocationObjectHolder objectsHolder;

    [SerializeField]
    public string placeAudio = "";

    [SerializeField]
    private PlaceGirlController m_placeGirlController;

    [SerializeField]
    private IntroLocationHandler introEventHandler;

    [SerializeField]
    private List<VariableEventsHandler> variableEvents = new List<VariableEventsHandler>();

    [SerializeField]
    private Button nextButton;

    public Button backButton;

    [SerializeField]
    private Button CampaignButton;

    [SerializeField]
    private Button MarketButton;

    [HideInInspector]
    public InputManager inpManager;

    /// <summary>
    /// Remembered from `Init` so that the campaign-map close callback can restore the same music
    /// choice later.
    /// </summary>
    private bool m_playLocationBGM;

    private GameObject timeTransPopup;

    /// <summary>
    /// Last applied time of day, which `UpdateTimeBasedObjs` compares against to skip redundant
    /// relayouts.
    /// </summary>
    private DayStatuses timeOfDay;

    public SpecificLocations SpecificLocation
    {
        get
        {
            return this.m_SpecificLocation;
        }
    }

    public SpecificLocations ChildLocation
    {
        get
        {
            return this.m_ChildLocation;
        }
    }

    public PlaceGirlController GetPlaceGirlController
    {
        get
        {
            return this.m_placeGirlController;
        }
    }

    private void OnEnable()
    {
        // The `InputManager` must sit on the same GameObject; `InitInpManager` logs an error if it
        // is missing.
        this.inpManager = base.GetComponent<InputManager>();
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Call order matters: the holder is initialised first, then the object configs reparent into
    /// it, then the flag-driven objects are toggled. When `hasEvent` is true, no music is started
    /// here and the event flow is left to set the audio. Evening always uses the night forest
    /// ambience instead of `placeAudio`.
    /// </summary>
    public void Init(DayStatuses dayStatus, bool playLocationBGM, bool hasEvent)
    {
        this.timeOfDay = dayStatus;
        this.m_playLocationBGM = playLocationBGM;
        if (!hasEvent)
        {
            if (playLocationBGM)
            {
                if (this.timeOfDay == DayStatuses.EVENING)
                {
                    BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("AmbienceForestNight", true, true);
                }
                else
                {
                    BELRENEXSingletonBase<SoundService>.Instance.PlayBGM(this.placeAudio, true, true);
                }
            }
        }

        this.objectsHolder.Init(this.timeOfDay);

        //init objs
        for (int i = 0; i < this.objectConfig.Count; i++)
        {
            this.objectConfig[i].SetPosition(this.objectsHolder.transform);
        }

        foreach (var variableObj in this.variableObjs)
        {
            variableObj.Init();
        }

        BELRENEXSingletonBase<HelperService>.Instance.DestroyExclamations();
        // Note the negation: `isCampAfter` is true when the "campafter" flag is NOT set.
        bool isCampAfter = !DataContainerBase<VNDataManager>.Instance.GetBool("campafter");
        bool isCampOpen = DataContainerBase<VNDataManager>.Instance.GetBool("campOpen");

        if (CampaignButton != null)
        {
            // Morning shows the campaign button on any day but Saturday, if either campafter is
            // unset or campOpen is set. Afternoon shows it only when campafter is unset, and
            // evening always hides it. For example, a Tuesday afternoon with campafter set and
            // campOpen set hides it.
            if (timeOfDay == DayStatuses.MORNING && DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.GetCurrentDay() != Days.SATURDAY && (isCampAfter || isCampOpen))
            {
                CampaignButton.gameObject.SetActive(true);

                //check if first time
                if (isCampAfter && this.SpecificLocation == SpecificLocations.OUTSKIRTS)
                {
                    this.backButton.interactable = false;
                    this.backButton.GetComponent<BobbingAnimation>().enabled = false;
                }
                else
                {
                    this.backButton.interactable = true;
                    this.backButton.GetComponent<BobbingAnimation>().enabled = true;
                }
            }
            else if (timeOfDay == DayStatuses.AFTERNOON && isCampAfter)
            {
                CampaignButton.gameObject.SetActive(true);

                //check if first time
                if (isCampAfter && this.SpecificLocation == SpecificLocations.OUTSKIRTS)
                {
                    this.backButton.interactable = false;
                    this.backButton.GetComponent<BobbingAnimation>().enabled = false;
                }
                else
                {
                    this.backButton.interactable = true;
                    this.backButton.GetComponent<BobbingAnimation>().enabled = true;
                }
            }
            else
            {
                CampaignButton.gameObject.SetActive(false);
            }
        }


        // During the tutorial the input bindings are left to the tutorial; `InitInpManager` is
        // public so it can be called later.
        if (!BELRENEXSingletonBase<TutorialManager>.Instance.IsTutorial)
        {
            InitInpManager();
        }

        if (MarketButton != null)
        {
            // The market is reachable only in the morning or afternoon, and only once its VN flag
            // is set; the evening always hides it.
            if (timeOfDay == DayStatuses.MORNING || timeOfDay == DayStatuses.AFTERNOON)
            {
                if (DataContainerBase<VNDataManager>.Instance.GetBool("serena-1"))
                {
                    MarketButton.gameObject.SetActive(true);
                }
                else
                {
                    MarketButton.gameObject.SetActive(false);
                }
            }
            else
            {
                MarketButton.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Wires shortcuts on both this location's input manager and the game menu's choices input
    /// manager. The first Button found under the original menu and under the skip-time panel goes
    /// into the ignore list passed to `Init`; both panels need a Button child for this to work. The
    /// menu toggle uses Y on a controller and Tab on a keyboard. The choices manager also gets
    /// scroll-positive on a controller and Escape in every case.
    /// </summary>
    public void InitInpManager()
    {
        GameMenuUI gameMenuUI = BELRENEXSingletonBase<GameMenuUI>.Instance;
        List<GameObject> ignoreObjList = new List<GameObject>();
        ignoreObjList.Add(gameMenuUI.origMenu.GetComponentInChildren<Button>().gameObject);
        ignoreObjList.Add(gameMenuUI.skipTimePanel.GetComponentInChildren<Button>().gameObject);

        if (inpManager != null)
        {
            inpManager.Init(ignoreObjList, true);
            inpManager.AssignFunctions(KBKeyTypes.OnMouseButtonPressed, new UnityEngine.Events.UnityAction(gameMenuUI.CloseByMouse), "");
            inpManager.AssignFunctions(KBKeyTypes.OnLCtrlPressed, new UnityEngine.Events.UnityAction(gameMenuUI.OnDateTimeClick), "hintSkipTime");
            inpManager.AssignFunctions(GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER ? KBKeyTypes.OnButtonY : KBKeyTypes.OnTab, new UnityEngine.Events.UnityAction(gameMenuUI.ShowMenuChoices), "hintToggleMenu");

            gameMenuUI.choicesInputMan.AssignFunctions(KBKeyTypes.OnMouseButtonPressed, new UnityEngine.Events.UnityAction(gameMenuUI.CloseByMouse), "");
            gameMenuUI.choicesInputMan.AssignFunctions(KBKeyTypes.OnLCtrlPressed, new UnityEngine.Events.UnityAction(gameMenuUI.OnDateTimeClick), "hintSkipTime");

            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
            {
                gameMenuUI.choicesInputMan.AssignFunctions(KBKeyTypes.OnScrollPositive, new UnityEngine.Events.UnityAction(gameMenuUI.ShowMenuChoices), "hintToggleMenu");
            }

            gameMenuUI.choicesInputMan.AssignFunctions(KBKeyTypes.OnEscapePressed, new UnityEngine.Events.UnityAction(gameMenuUI.ShowMenuChoices), "hintToggleMenu");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    /// <summary>
    /// The sprite and object layout is redone only when the time of day actually changes. The music
    /// switches only when moving into evening; leaving evening keeps the current track. Girls in
    /// the location are refreshed on every call, even when the time is unchanged.
    /// </summary>
    public void UpdateTimeBasedObjs(DayStatuses dayStatus)
    {

        if (this.timeOfDay != dayStatus)
        {
            this.timeOfDay = dayStatus;

            if (this.timeOfDay == DayStatuses.EVENING)
            {
                BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("AmbienceForestNight", true, true);
            }
            //call this before regular positions cause it might be overridden

            this.objectsHolder.Init(this.timeOfDay);

            for (int i = 0; i < this.objectConfig.Count; i++)
            {
                this.objectConfig[i].SetPosition(this.objectsHolder.transform);
            }
        }
        m_placeGirlController.UpdateGirlsInLocation(this.SpecificLocation);
    }

    /// <summary>
    /// True if any source has an event for the town's current time: the intro handler, any variable
    /// event that can play, or the tutorial. A later source can only turn the result to true, never
    /// back to false.
    /// </summary>
    public bool HasEvent
    {
        get
        {
            bool hasEvent = false;
            if (this.introEventHandler == null)
            {
                hasEvent = false;
            }
            else
            {
                hasEvent = introEventHandler.HasEvent(BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime);
            }

            if (this.variableEvents.Count > 0)
            {
                for (int i = 0; i < this.variableEvents.Count; i++)
                {
                    if (this.variableEvents[i].CanPlay)
                    {
                        hasEvent = true;
                        break;
                    }
                }
            }
            // check local tutorial
            if (BELRENEXSingletonBase<TutorialManager>.Instance.HasEvent())
            {                
                hasEvent = true;
            }

            return hasEvent;
        }
    }

    /// <summary>
    /// Projects whether an event will exist at `eventTime`. When `eventTime` is null, the intro
    /// handler, variable events and girl events are all skipped, and only the tutorial's
    /// `WillHaveEvent` can make the result true.
    /// </summary>
    public bool WillHaveEvent(MedivalDateTime eventTime = null)
    {
        bool hasEvent = false;
        if (this.introEventHandler == null)
        {
            hasEvent = false;
        }
        else if (eventTime != null)
        {
            hasEvent = introEventHandler.HasEvent(eventTime);
        }

        if (this.variableEvents.Count > 0)
        {
            for (int i = 0; i < this.variableEvents.Count; i++)
            {
                // Unlike `HasEvent`, a variable event also has to fall inside its start and end
                // time window.
                if (this.variableEvents[i].CanPlay && eventTime != null && this.variableEvents[i].WithinEventTime(eventTime))
                {
                    hasEvent = true;
                    break;
                }
            }
        }
        // check local tutorial
        if (BELRENEXSingletonBase<TutorialManager>.Instance.WillHaveEvent())
        {
            hasEvent = true;
        }

        if (eventTime != null)
        {
            List<Girls> girlsChecked = new List<Girls>();
            // Walks the `Girls` enum by casting the indices 0 to Length-1, so it relies on the
            // enum values being contiguous from zero. The loop breaks at the first girl with a
            // projected event at this location.
            for (int i = 0; i < Enum.GetValues(typeof(Girls)).Length; i++)
            {
                if (DataContainerBase<EventScenesManager>.Instance.HasProjectedLocationEvent(this.SpecificLocation, eventTime, (Girls)i))
                {
                    if (!girlsChecked.Contains((Girls)i))
                    {
                        hasEvent = true;
                        girlsChecked.Add((Girls)i);
                        break;
                    }
                }
            }
        }


        return hasEvent;
    }

    /// <summary>
    /// Starts at most one event, using the same priority as `HasEvent`: the intro scene first, then
    /// the first variable event that can play, then the tutorial. If none applies, nothing happens.
    /// </summary>
    public void PlayEvent(Action _returnSceneAction = null)
    {
        if (this.introEventHandler != null && introEventHandler.HasEvent(BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime))
        {
            // The VN scene is queued in the data manager before the "vnScene" scene is loaded,
            // with `_returnSceneAction` passed through to run on return.
            DataContainerBase<VNDataManager>.Instance.LoadVNScene(this.introEventHandler.vnSceneRoot, this.introEventHandler.vnScene, false, false);
            BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene", null, _returnSceneAction, false, true, 0, 0);
            return;
        }

        for (int i = 0; i < this.variableEvents.Count; i++)
        {
            if (this.variableEvents[i].CanPlay)
            {
                this.variableEvents[i].PlayEvent(_returnSceneAction);
                return;
            }
        }

        if (BELRENEXSingletonBase<TutorialManager>.Instance.HasEvent())
        {
            BELRENEXSingletonBase<TutorialManager>.Instance.PlayEvent();
        }
    }

    /// <summary>
    /// `stat` is an int so it can be wired from a UI event, and it is cast to `PlayerStats`.
    /// Training opens only when the town hour is strictly between 6 and 20, i.e. hours 7 through
    /// 19. Earlier or later hours show a localized closed message instead, and a maxed stat shows a
    /// max message. Spine animations are cancelled in every branch.
    /// </summary>
    public void TrainStat(int stat)
    {
        bool isMax = DataContainerBase<PlayerDataContainer>.Instance.GetStat((PlayerStats)stat).isMaxLevel();

        if (!isMax)
        {
            bool isOpen = BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.Hour < 20 && BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.Hour > 6;
            if (isOpen)
            {
                NewTownPlacesController.Instance.GetTrainingWindow.LoadTrainingWindow(stat);
            }
            else
            {
                TownSayDialogue townSayDialogue = BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;
                townSayDialogue.SetLeaveButton(false, null);
                townSayDialogue.SetActive(true);
                townSayDialogue.TownShowUI();
                townSayDialogue.SetContinueIndicator(false);
                townSayDialogue.SetNextMaskActive(true);
                townSayDialogue.SetNullCharacter();
                // The callback hides the dialogue again once the line has finished.
                townSayDialogue.Say(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("lateGateHomeText"), true, true, false, true, null, "", delegate
                {
                    townSayDialogue.TownHideUI();
                    townSayDialogue.SetActive(false);
                }, 60f);
            }
        }
        else
        {
            TownSayDialogue townSayDialogue = BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;
            townSayDialogue.SetLeaveButton(false, null);
            townSayDialogue.SetNullCharacter();
            townSayDialogue.SetActive(true);
            townSayDialogue.TownShowUI();
            townSayDialogue.SetContinueIndicator(false);
            townSayDialogue.SetNextMaskActive(true);
            // Builds a key from "trainMax", the first three characters of the stat's enum name, a
            // variant number and "Text". `Random.Range` with ints excludes the upper bound, so the
            // variant is 1 or 2, and `CeilToInt` leaves it unchanged. `String.Remove(3)` throws if
            // the enum name is shorter than three characters.
            townSayDialogue.Say(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(string.Concat(new object[]
            {
                "trainMax",
                ((PlayerStats)stat).ToString().Remove(3),
                Mathf.CeilToInt((float)UnityEngine.Random.Range(1, 3)),
                "Text"
            })), true, true, false, true, null, "", delegate
            {
                townSayDialogue.TownHideUI();
                townSayDialogue.SetActive(false);
            }, 60f);
        }

        this.CancelAnimatingSpine();
    }

    /// <summary>
    /// Any positive id transitions to that place; zero or a negative id returns to the map. Running
    /// spine animations are cancelled first in both cases.
    /// </summary>
    public void EnterPlace(int placeID)
    {
        CancelAnimatingSpine();
        if (placeID > 0)
        {
            NewTownPlacesController.Instance.TransitionsToSpecificPlace(placeID, true);
        }
        else
        {
            NewTownPlacesController.Instance.ReturnToMap();
        }
    }

    public void CancelAnimatingSpine()
    {
        // Only the first `InteractableObjectsManager` found on this object or its children is
        // cancelled.
        InteractableObjectsManager component = base.GetComponentInChildren<InteractableObjectsManager>();
        if (component)
        {
            component.CancelAnyAnimating();
        }
    }
    /// <summary>
    /// Queries start-campaign scenes for the player's cleared stages. If any are possible, the
    /// top-most one plays instead of the map. Otherwise the campaign map opens, and its callback
    /// replays the same music that `Init` would have chosen, but only if this location was
    /// initialised with `playLocationBGM`.
    /// </summary>
    public void OpenCampaign()
    {
        DataContainerBase<EventScenesManager>.Instance.GetPossibleStartCampaignScenes(GameUtility.GetGamePlayer().CampaignClearedStages);
        if (DataContainerBase<EventScenesManager>.Instance.HasPossibleScenes)
        {
            DataContainerBase<EventScenesManager>.Instance.PlayTopMostEvent(true);
        }
        else
        {
            this.CancelAnimatingSpine();
            BELRENEXSingletonBase<PopupService>.Instance.ShowCampaignMap(delegate ()
            {
                if (this.m_playLocationBGM)
                {
                    if (this.timeOfDay == DayStatuses.EVENING)
                    {
                        BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("AmbienceForestNight", true, true);
                    }
                    else
                    {
                        BELRENEXSingletonBase<SoundService>.Instance.PlayBGM(this.placeAudio, true, true);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Locking disables both navigation buttons and unlocking re-enables them. Either button may be
    /// missing.
    /// </summary>
    public void LockPlayerInPlace(bool isLock)
    {
        if (this.nextButton != null)
        {
            this.nextButton.interactable = !isLock;
        }

        if (this.backButton != null)
        {
            this.backButton.interactable = !isLock;
        }
    }

    /// <summary>
    /// Turns the selection sound on or off for the next and back buttons, on whichever of the two
    /// exists and has a `SelectionHandler`.
    /// </summary>
    public void ToggleMovePlacePlaySound(bool shouldPlay)
    {
        if (nextButton)
        {
            var btnSelHandler = nextButton.GetComponent<SelectionHandler>();
            if (btnSelHandler)
            {
                btnSelHandler.playSound = shouldPlay;
            }
        }
        if (backButton)
        {
            var btnSelHandler = backButton.GetComponent<SelectionHandler>();
            if (btnSelHandler)
            {
                btnSelHandler.playSound = shouldPlay;
            }
        }
    }
}

/// <summary>
/// Swaps an Image's sprite for the time of day, loading it by name from the sprite asset bundle.
/// </summary>
[Serializable]
public class LocationObject
{
    public string name = "LocationObject";

    [SerializeField]
    [Space]
    private Image m_TargetImage;

    [SerializeField]
    private string m_MorningSpriteName;

    [SerializeField]
    private string m_AfternoonSpriteName;

    [SerializeField]
    private string m_EveningSpriteName;

    public Image TargetImage
    {
        get
        {
            return this.m_TargetImage;
        }
    }

    public void Init(DayStatuses timeOfDay)
    {
        // For a time of day outside the three cases, or a name that fails to load, the sprite
        // stays null and the image keeps its current sprite.
        Sprite sprite = null;
        switch (timeOfDay)
        {
            case DayStatuses.MORNING:
                sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITE_ASSETS, this.m_MorningSpriteName, false, AssetUse.DEFAULT);
                break;
            case DayStatuses.AFTERNOON:
                sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITE_ASSETS, this.m_AfternoonSpriteName, false, AssetUse.DEFAULT);
                break;
            case DayStatuses.EVENING:
                sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITE_ASSETS, this.m_EveningSpriteName, false, AssetUse.DEFAULT);
                break;
        }

        Debug.Log("targetSprite != null " + (sprite != null));

        if (sprite != null)
        {
            this.m_TargetImage.sprite = sprite;
        }

    }
}

/// <summary>
/// Re-skins a Selectable's normal, highlighted, selected, pressed and disabled sprites per time of
/// day, and names a VN flag that can lock it.
/// </summary>
[Serializable]
public class LocationSelectableObject
{
    public string name = "LocationSelectableObject";

    [SerializeField]
    [Space]
    private Selectable m_TargetSelectable;

    [SerializeField]
    private TimeMode m_DefaultMode;

    [SerializeField]
    private TimeMode m_MorningMode;

    [SerializeField]
    private TimeMode m_AfternoonMode;

    [SerializeField]
    private TimeMode m_EveningMode;

    [SerializeField]
    private string vnVariableLock = "";

    [SerializeField]
    private bool m_UseDefault = true;


    public string VariableLock
    {
        get
        {
            return vnVariableLock;
        }
    }

    public GameObject TargetSelectable
    {
        get
        {
            return this.m_TargetSelectable.gameObject;
        }

    }



    public void Init(DayStatuses timeOfDay)
    {
        // Morning is the fallback when `m_UseDefault` is false and the time of day matches none of
        // the cases.
        TimeMode timeMode = this.m_MorningMode;

        if (m_UseDefault) // use default mode skip time of day use
        {
            timeMode = this.m_DefaultMode;
        }
        else
        {
            switch (timeOfDay)
            {
                case DayStatuses.MORNING:
                    timeMode = this.m_MorningMode;
                    break;
                case DayStatuses.AFTERNOON:
                    timeMode = this.m_AfternoonMode;
                    break;
                case DayStatuses.EVENING:
                    timeMode = this.m_EveningMode;
                    break;
            }
        }


        // Requires the selectable to have a target graphic. The normal sprite is set only when
        // that graphic is an `Image`.
        var image = m_TargetSelectable.targetGraphic.GetComponent<Image>();
        if (image != null)
        {
            image.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITE_ASSETS, timeMode.m_NormalSpriteName, false, AssetUse.DEFAULT);
        }


        // A fresh `SpriteState` replaces the existing one, so any state not assigned here is
        // cleared. The highlighted sprite also serves as the selected sprite.
        SpriteState spriteState = default(SpriteState);

        Sprite highligtedSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITE_ASSETS, timeMode.m_HighlightedSpriteName, false, AssetUse.DEFAULT);
        spriteState.highlightedSprite = highligtedSprite;
        spriteState.selectedSprite = highligtedSprite;
        spriteState.pressedSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITE_ASSETS, timeMode.m_PressedSpriteName, false, AssetUse.DEFAULT);
        spriteState.disabledSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITE_ASSETS, timeMode.m_DisabledSpriteName, false, AssetUse.DEFAULT);
        m_TargetSelectable.spriteState = spriteState;

    }

    /// <summary>
    /// Reads the VN boolean named by `vnVariableLock`.
    /// </summary>
    public bool CheckLock()
    {
        return DataContainerBase<VNDataManager>.Instance.GetBool(VariableLock);
    }
}

/// <summary>
/// Sprite names for the four Selectable visual states; `LocationSelectableObject` keeps one set per
/// mode.
/// </summary>
[Serializable]
internal class TimeMode
{
    public string m_NormalSpriteName;

    public string m_HighlightedSpriteName;

    public string m_PressedSpriteName;

    public string m_DisabledSpriteName;
}

/// <summary>
/// Tints an Image by time of day. Morning is the fallback, and an unassigned image is skipped.
/// </summary>
[Serializable]
internal class TintedObject
{
    public string name;

    [SerializeField]
    private Image m_TargetImage;

    [SerializeField]
    private Color m_MorningTint;

    [SerializeField]
    private Color m_AfternoonTint;

    [SerializeField]
    private Color m_EveningTint;

    public void Init(DayStatuses timeOfDay)
    {
        Color color = m_MorningTint;
        switch (timeOfDay)
        {
            case DayStatuses.MORNING:
                color = this.m_MorningTint;
                break;
            case DayStatuses.AFTERNOON:
                color = this.m_AfternoonTint;
                break;
            case DayStatuses.EVENING:
                color = this.m_EveningTint;
                break;
        }

        if (this.m_TargetImage != null)
        {
            this.m_TargetImage.color = color;
        }

    }

}

/// <summary>
/// An event gated by two VN flags: it can play while `variableToCheck` is set and `eventVariable`
/// is not.
/// </summary>
[Serializable]
public class VariableEventsHandler
{
    public string name = "Event";

    [SerializeField]
    private string variableToCheck = "";

    [SerializeField]
    private string eventVariable = "";

    [SerializeField]
    private string vnSceneRoot = "";

    [SerializeField]
    private string vnScene = "";

    [SerializeField]
    private MedivalDateTime startTime;

    [SerializeField]
    private MedivalDateTime endTime;

    /// <summary>
    /// Both bounds are inclusive and compared as `ConvTimeToInt` values. If start converts to 10
    /// and end to 20, times that convert to 10 or 20 match, while 21 does not.
    /// </summary>
    public bool WithinEventTime(MedivalDateTime time)
    {
        int convTime = time.ConvTimeToInt();
        if (convTime >= startTime.ConvTimeToInt() && convTime <= endTime.ConvTimeToInt())
        {
            return true;
        }
        return false;
    }

    public bool CanPlay
    {
        get
        {
            return DataContainerBase<VNDataManager>.Instance.GetBool(variableToCheck) && !DataContainerBase<VNDataManager>.Instance.GetBool(eventVariable);
        }
    }

    /// <summary>
    /// Same scene flow as the intro path in `NewTownPlaceController.PlayEvent`: the VN scene is
    /// queued, then "vnScene" is loaded with the return action.
    /// </summary>
    public void PlayEvent(Action _returnSceneAction = null)
    {
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(this.vnSceneRoot, this.vnScene, false, false);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene", null, _returnSceneAction, false, true, 0, 0);
    }

}
