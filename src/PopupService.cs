/*
 * Creates, layers and closes popup canvases for the game's UI. Each Show method loads a prefab by
 * resource path through CreateUiLayer, which instantiates it, fades it in, sets its canvas sorting
 * order and pushes it onto a shared stack. The method then passes its arguments to the prefab's
 * controller component through Init, and some methods return that component or the GameObject.
 * Closing takes the topmost popup, every popup, or one chosen popup off the stack, releasing its
 * InputManager before it is destroyed. Scene load and unload events hook the transition handler's
 * fade-out event, which activates a popup deferred in toSpawn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Handles all popups and UI related to some popups
/// </summary>
public class PopupService : BELRENEXSingletonBase<PopupService>
{
    /// <summary>
    /// Raised through CallPopupEvent with the popup's controller; in this class only the splash
    /// screen and options popups raise it.
    /// </summary>
    public delegate void OnPopupSpawnHandler(MonoBehaviour popup);
    public event OnPopupSpawnHandler OnPopupSpawn;

    /// <summary>
    /// Open popups with the most recently created one on top; CreateUiLayer pushes, and the Close
    /// methods pop or rebuild it.
    /// </summary>
    private Stack<PopupClass> m_popupStack = new Stack<PopupClass>();
    public Stack<PopupClass> PopupStack => m_popupStack;

    /// <summary>
    /// Sorting order for popups that are not above everything; CreateUiLayer raises it and each
    /// closed popup lowers it.
    /// </summary>
    private int m_currentLayer;
    /// <summary>
    /// Separate, higher depth for above-everything popups; each such popup adds 2 before use, so
    /// the first one gets 2003. Only CreateUiLayer changes it.
    /// </summary>
    private int m_currentAboveEverythingDepth = 2001;
    public int CurrentDepth => m_currentAboveEverythingDepth;
    /// <summary>
    /// Set true by CreateUiLayer and cleared by the close methods once the stack is empty.
    /// </summary>
    [HideInInspector] public bool hasPopup;

    private bool didSoftFade;

    /// <summary>
    /// Reassigned on every scene load by RegisterTransition_OnSceneLoaded.
    /// </summary>
    public Camera mainCamera;
    public GameObject timeTransitionObj;
    /// <summary>
    /// Popup waiting for the next transition fade-out; set by ShowShopPopup and cleared by
    /// Instantiate_OnFadeOutDone.
    /// </summary>
    private GameObject toSpawn;

    /// <summary>
    /// Needs the SceneService instance to exist at enable time; OnDisable removes the same two
    /// handlers.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        BELRENEXSingletonBase<SceneService>.Instance.OnSceneLoaded += RegisterTransition_OnSceneLoaded;
        BELRENEXSingletonBase<SceneService>.Instance.OnSceneUnloaded += UnregisterTransition_OnSceneUnloaded;
    }

    private void OnDisable()
    {
        BELRENEXSingletonBase<SceneService>.Instance.OnSceneLoaded -= RegisterTransition_OnSceneLoaded;
        BELRENEXSingletonBase<SceneService>.Instance.OnSceneUnloaded -= UnregisterTransition_OnSceneUnloaded;
    }

    /// <summary>
    /// Prefers a camera tagged "PopupCamera" and falls back to Camera.main when the scene has none.
    /// </summary>
    private void RegisterTransition_OnSceneLoaded(Scene scene)
    {
        GameObject go = GameObject.FindGameObjectWithTag("PopupCamera");
        if (go == null)
        {
            mainCamera = Camera.main;
        }
        else
        {
            mainCamera = go.GetComponent<Camera>();
        }

        // Subscribed on each load and removed on each unload, so the handler stays attached once
        // per loaded scene.
        TransitionHandler.Instance.OnFadeOutDone += Instantiate_OnFadeOutDone;
    }

    private void UnregisterTransition_OnSceneUnloaded(Scene scene)
    {
        TransitionHandler.Instance.OnFadeOutDone -= Instantiate_OnFadeOutDone;
    }

    /// <summary>
    /// Activates the deferred popup once, then clears the field so later fade-outs leave it alone.
    /// </summary>
    private void Instantiate_OnFadeOutDone()
    {
        if (toSpawn != null)
        {
            toSpawn.SetActive(true);
            toSpawn = null;
        }
    }

    /// <summary>
    /// The null check skips the call when no listener is subscribed.
    /// </summary>
    private void CallPopupEvent(MonoBehaviour popup)
    {
        if (OnPopupSpawn != null)
            OnPopupSpawn(popup);
    }

    /// <summary>
    /// Shows the splash screen popup sequence that plays when loading in the main menu.
    /// </summary>
    /// <param name="initWaifu">Do stuff on "waifu spawned"</param>
    public void ShowSplashScreenPopup(UnityAction initActionSelection = null, UnityAction initWaifu = null)
    {
        // The arguments mean above-everything depth, a 0.3 second fade-in, and destruction on
        // scene change; most Show methods below use the same values.
        GameObject popup = CreateUiLayer("Popup/SplashScreenCanvas", true, .3f, false);

        if (popup)
        {
            SplashScreenController splashScreen = popup.GetComponent<SplashScreenController>();
            splashScreen.Init(initActionSelection, initWaifu);
            CallPopupEvent(splashScreen);
        }
    }

    /// <summary>
    /// Shows a confirmation popup with customized yes action
    /// </summary>
    public GameObject ShowConfirmationPopup(UnityAction callback, string question, string subQuestion = "", string option = "")
    {
        // Single-action overload; the two-action overload below passes a second callback and a
        // second option label.
        GameObject popup = CreateUiLayer("Popup/ConfirmationCanvas", true, .3f, false);

        if (popup)
            popup.GetComponent<ConfirmationCanvasScript>().Init(callback, question, subQuestion, option);

        return popup;
    }

    /// <summary>
    /// Shows a confirmation popup
    /// </summary>
    public GameObject ShowConfirmationPopup(UnityAction callback1, UnityAction callback2, string question, string subQuestion = "", string option1 = "", string option2 = "")
    {
        GameObject popup = CreateUiLayer("Popup/ConfirmationCanvas", true, .3f, false);

        if (popup)
            popup.GetComponent<ConfirmationCanvasScript>().Init(callback1, callback2, question, subQuestion, option1, option2);

        return popup;
    }

    public void ShowCampaignConfirmationPopup(string text, bool isAllyDead, UnityAction newWaveCallback, UnityAction retreatCallback)
    {
    }

    public void ShowCampaignWaveCompletePopup(bool isAllyDead, UnityAction newWaveCallback = null, UnityAction retreatCallback = null,
                                           string button1Text = "Next Wave!", string button2Text = "Retreat!")
    {
    }

    /// <summary>
    /// Shows a notification popup for campaign
    /// </summary>
    public void ShowCampaignNotificationPopup(string message, string buttonText, UnityAction callback)
    {
        GameObject popup = CreateUiLayer("Popup/CampaignNotificationCanvas", true, .3f, false);

        if (popup)
            popup.GetComponent<NotificationPopup>().Init(message, buttonText, callback);
    }

    /// <summary>
    /// Shows the item collected popup.
    /// </summary>
    public void ShowItemCollectedPopup(string message = "", int gold = 0, List<ItemObject> items = null, UnityAction newWaveCallback = null)
    {
        GameObject popup = CreateUiLayer("Popup/ItemCollectedPopup", true, .3f, false);

        if (popup)
            popup.GetComponent<ItemCollectedPopup>().Init(message, gold, items, newWaveCallback);
    }

    /// <summary>
    /// Shows the backlog popup.
    /// </summary>
    public void ShowVNBacklogPopup()
    {
        GameObject popup = CreateUiLayer("Popup/VNBacklogCanvas", true, .3f, false);

        if (popup)
            popup.GetComponent<BacklogUIScript>().Init();
    }

    /// <summary>
    /// Shows a popup of the zoomed in version of an object in 3d space
    /// </summary>
    /// <param name="toLoad"></param>
    /// <param name="swallowClick">makes the pulled in object unclickable for a specific amount of seconds</param>
    public void ShowFocusObjectPopup(string toLoad, BELRENEXAction action = null, bool swallowClick = false, bool topest = false)
    {
        // topest chooses between the above-everything depth and the regular layer counter.
        GameObject popup = CreateUiLayer("Popup/FocusObjectCanvas", topest, .3f, false);

        if (popup)
            popup.GetComponent<FocusObjectCanvasScript>().LoadItem(toLoad, action, swallowClick);
    }

    /// <summary>
    /// Shows the item shop popup for the brothel.
    /// </summary>
    public void ShowShopPopup(string shopID)
    {
        GameObject popup = CreateUiLayer("Popup/ShopCanvas", true, .3f, false);

        if (popup)
        {
            popup.GetComponent<ShopController>().Init(shopID);

            // Also kept as toSpawn so the next transition fade-out activates it again.
            toSpawn = popup;
        }
    }

    /// <summary>
    /// Shows the Fertility day popup.
    /// </summary>
    public void ShowFertilityDaypopup(Girls targetGirl)
    {
        GameObject popup = CreateUiLayer("Popup/FertilityPopupCanvas", true, .3f, false);

        if (popup)
            popup.GetComponent<FertilityCanvasController>().Init(targetGirl);
    }

    public void ShowRestSelectionPopup(bool restSaveInteractable = true, bool restInteractable = true, bool closeButtonInteractable = true,
                                        UnityAction restSaveExtraAction = null, UnityAction restExtraAction = null,
                                        UnityAction closeExtraAction = null)
    {
        GameObject popup = CreateUiLayer("Popup/RestSelectionCanvas", true, .3f, false);
        if (popup)
        {
            popup.GetComponent<RestSelectionController>().Init(restSaveInteractable, restInteractable, closeButtonInteractable, restSaveExtraAction, restExtraAction, closeExtraAction);
        }
    }

    /// <summary>
    /// Shows the edit character name popup.
    /// </summary>
    public void ShowEditCharacterNamePopup(UnityAction callback)
    {
        GameObject popup = CreateUiLayer("Popup/EditCharacterNameCanvas", true, .3f, false);

        if (popup)
            popup.GetComponent<EditCharacterName>().Init(callback);
    }

    /// <summary>
    /// Shows Load Game UI popup
    /// </summary>
    /// <param name="_saveLoadType"></param>
    public void ShowLoadGamePopup(SaveLoadType _saveLoadType)
    {
        GameObject popup = CreateUiLayer("Popup/LoadGameCanvas", true, .3f, false);
        if (popup)
            popup.GetComponent<LoadGame>().Init(_saveLoadType);
    }

    /// <summary>
    /// Shows gallery popup.
    /// </summary>
    public void ShowGalleryPopup()
    {
        GameObject popup = CreateUiLayer("Popup/GalleryCanvas", true, 0.3f, false);
        if (popup)
            popup.GetComponent<GalleryController>().Init();
    }

    /// <summary>
    /// Shows Extras UI popup
    /// </summary>
    public void ShowExtrasPopup()
    {
        GameObject popup = CreateUiLayer("Popup/ExtrasCanvas", true, 0.3f, false);
        if (popup)
            popup.GetComponent<ExtrasController>().Init();
    }

    /// <summary>
    /// Shows options popup.
    /// </summary>
    public void ShowOptionsPopup()
    {
        GameObject popup = CreateUiLayer("Popup/OptionsCanvas", true, 0.3f, false);

        if (popup)
        {
            OptionsController optionsController = popup.GetComponent<OptionsController>();

            optionsController.Init();

            CallPopupEvent(optionsController);
        }
    }

    /// <summary>
    /// Shows the stats popup.
    /// </summary>
    public void ShowStatsPopup(UnityAction exitAction = null)
    {
        GameObject popup = CreateUiLayer("Popup/StatsCanvas", true, 0.3f, false);

        if (popup)
            popup.GetComponent<StatsUIScript>().Init(exitAction);
    }

    /// <summary>
    /// Shows the calendar popup.
    /// </summary>
    public CalendarUIScript ShowCalendarPopup(UnityAction closeExtraAction = null, UnityAction clickCellAction = null, bool initInputManager = true)
    {
        // The method gives back the initialised controller, or null when the popup could not be
        // created.
        GameObject popup = CreateUiLayer("Popup/CalendarCanvas", true, 0.3f, false);

        if (popup)
        {
            popup.GetComponent<CalendarUIScript>().Init(closeExtraAction, clickCellAction, initInputManager);

            // Fetches the same component that Init was just called on.
            return popup.GetComponent<CalendarUIScript>();
        }

        return null;
    }
    /// <summary>
    /// Shows the journal(quest) popup.
    /// </summary>
    public void ShowJournalPopup(UnityAction onBackAction = null)
    {
        GameObject popup = CreateUiLayer("Popup/JournalCanvas", true, 0.3f, false);

        if (popup)
            popup.GetComponent<JournalUIScript>().Init(onBackAction);
    }

    public void ShowInteractionMenuPopup(List<InteractionData> interactionDatas, RectTransform rectTransform)
    {
        GameObject popup = CreateUiLayer("Popup/InteractionMenuCanvas", true, 0.3f, false);
        if (popup)
            popup.GetComponent<InteractionMenuController>().Init(interactionDatas, rectTransform);
    }

    /// <summary>
    /// Shows the topic slection canvas popup.
    /// </summary>
    public TopicsController ShowTopicSlectionCanvas(int girlID, bool initInputManager = true)
    {
        // Returns the initialised TopicsController, or null when no popup was created.
        GameObject popup = CreateUiLayer("Popup/TopicSelectionCanvas", true, .3f, false);
        if (popup)
        {
            popup.GetComponent<TopicsController>().Init(girlID, initInputManager);
            return popup.GetComponent<TopicsController>();
        }

        return null;
    }

    /// <summary>
    /// Shows the loading screen popup.
    /// </summary>
    public void ShowLoadingScreen()
    {
        // Uses the regular layer counter and survives scene loads; no reference is kept, so only
        // the stack tracks it.
        CreateUiLayer("Popup/LoadingScreenCanvas", false, .3f, true);
    }

    /// <summary>
    /// Shows the campaign map popup.
    /// </summary>
    public void ShowCampaignMap(UnityAction onExitCallback = null)
    {
        // Not above everything, so its sorting order is the regular layer counter or the prefab's
        // own order, whichever is larger.
        GameObject popup = CreateUiLayer("Popup/CampaignMapCanvas", false, 0.3f, false);

        if (popup)
            popup.GetComponent<CampaignMap>().Init(onExitCallback);
    }

    public void ShowCampaignBuffsPopup()
    {
        GameObject popup = CreateUiLayer("Popup/CampaignBuffsCanvas", true, .3f, false);
        if (popup)
            popup.GetComponent<CampaignActiveBuffsUI>().Init();
    }

    /// <summary>
    /// Shows the time tranisition popup
    /// </summary>
    public void ShowTimeTransitionPopup(MedivalDateTime frTime, MedivalDateTime toTime, ref GameObject popup, float time = 4.0f, float enterFadeTime = 3.5f, float endDelay = 1.0f, bool playShimmer = false)
    {
        // Assigning through the ref parameter hands the instance back to the caller; the same
        // instance is also stored in timeTransitionObj.
        popup = CreateUiLayer("Popup/TimeTransitionCanvas", true, 0.3f, false);

        if (popup)
            popup.GetComponent<TimeTransitionCanvasScript>().Init(frTime, toTime, time, enterFadeTime, endDelay, playShimmer);

        // Set even when creation failed, in which case it becomes null.
        timeTransitionObj = popup;
    }

    /// <summary>
    /// Shows the epilogue transition popup.
    /// </summary>
    public void ShowEpilogueTransitionPopup(ref GameObject popup, float time = 4.0f, float enterFade = 3.5f, float exitDelay = 3.5f)
    {
        // The instance is returned through the ref parameter; no field keeps it.
        popup = CreateUiLayer("Popup/EpilogueTransitionCanvas", true, 0.3f, false);

        if (popup)
            popup.GetComponent<EpilogueTransitionCanvasScript>().Init(time, enterFade, exitDelay);
    }

    /// <summary>
    /// Show the notif panel popup.
    /// </summary>
    public void ShowNotifPanelPopup(string title, string subtitle, string iconSrc)
    {
        // Reuses one notification panel: a new one is created only when the field is empty or its
        // object has been destroyed, and later calls re-run Init on the existing panel.
        if (!notifPanel)
            notifPanel = CreateUiLayer("Popup/NotifPanel", true, .3f, false);

        if (notifPanel)
            notifPanel.GetComponent<NotifUIController>().Init(title, subtitle, iconSrc);
    }

    /// <summary>
    /// Shows the Results Canvas.
    /// </summary>
    public void ShowResultPopup()
    {
        // Shown without any Init call; the local reference is not used further.
        var popup = CreateUiLayer("Popup/ResultsCanvas", true, .3f, false);
    }

    /// <summary>
    /// Cached notification panel; CloseSpecificPopup clears it when that panel is closed.
    /// </summary>
    private GameObject notifPanel;

    /// <summary>
    /// Shows the sell item confirmation popup. (basically, the selection panel on consume, sell, or drop)
    /// </summary>
    public GameObject ShowSellItemPopup(Shop shopSender, ShopController shopController, ItemObject targetObject)
    {
        GameObject popup = CreateUiLayer("Popup/SellItemCanvas", true, .3f, false);

        if (popup)
        {
            popup.GetComponent<SellConfirmationController>().Init(shopSender, shopController, targetObject);
        }

        return popup;
    }

    /// <summary>
    /// Created lazily and directly with Instantiate, bypassing CreateUiLayer, so it has no fade, no
    /// sorting order and no stack entry.
    /// </summary>
    private GameObject m_DebugInfoObject = null;
    /// <summary>
    /// The first call creates the object, and every call then shows or hides that same instance.
    /// </summary>
    public void ShowDebugInfo(bool isShow)
    {
        if (m_DebugInfoObject == null)
        {
            m_DebugInfoObject = Instantiate(BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Object>("Popup/DebugInfo")) as GameObject;
        }

        if (isShow)
        {
            m_DebugInfoObject.SetActive(true);
        }
        else
        {
            m_DebugInfoObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the initialised video player, or null when the popup was not created.
    /// </summary>
    public BELRENEXVideoPlayer ShowVideoPopup(string videoFileName, bool playOnReady = true, bool isFadeIn = false, BELRENEXAction onVideoFirstFrameReadyCallback = null, BELRENEXAction onVideoEndCallback = null)
    {
        GameObject popup = CreateUiLayer("Popup/VideoCanvas", true, 0.3f, false);

        if (popup != null)
        {
            BELRENEXVideoPlayer videoPlayer = popup.GetComponent<BELRENEXVideoPlayer>();
            videoPlayer.Init(videoFileName, playOnReady, isFadeIn, onVideoFirstFrameReadyCallback, onVideoEndCallback);
            return videoPlayer;
        }

        return null;
    }

    public void ShowCampaignPreLevel3Skill(CampaignPreLevel3Skill.CharacterPortrait character, CampaignPreLevel3Skill.BGColor color, UnityAction callback)
    {
        GameObject popup = CreateUiLayer("Popup/CampaignPreLevel3SkillCanvas", true, 0.3f, false);

        if (popup != null)
            popup.GetComponent<CampaignPreLevel3Skill>().Init(character, color, callback);
    }

    /// <summary>
    /// The value -1 for overrideMaxSkipTime is passed to Init unchanged.
    /// </summary>
    public SkipTimePopup ShowSkipTimePopup(UnityAction callback = null, int overrideMaxSkipTime = -1)
    {
        GameObject popup = CreateUiLayer("Popup/SkipTimeCanvas", true, 0.3f, false);

        if (popup != null)
        {
            SkipTimePopup skipTimePopup = popup.GetComponent<SkipTimePopup>();
            skipTimePopup.Init(callback, overrideMaxSkipTime);
            return skipTimePopup;
        }

        return null;
    }

    /// <summary>
    /// Show end credits
    /// </summary>
    public void ShowCredits(BELRENEXAction OnEnd, bool isFromExtras)
    {
        // A fade time of 0 is stored with the popup too, so a fading CloseTopestPopup also uses 0
        // for this one.
        GameObject popup = CreateUiLayer("Popup/CreditsCanvas2", true, 0.0f, false);
        if (popup)
            popup.GetComponent<CreditsPoolData>().Init(OnEnd, isFromExtras);
    }

    /// <summary>
    /// Shows the calendar event description popup.
    /// </summary>
    public void ShowCalendarEventDescription(Dictionary<string, List<string>> _events, Sprite[] _iconSprites, string cellDate, MedivalDateTime skipTimeTo)
    {
        // Also created with a fade time of 0.
        GameObject popup = CreateUiLayer("Popup/CalendarEventDescCanvas", true, 0.0f, false);

        if (popup != null) popup.GetComponent<CalendarEventDescScript>().Init(_events, _iconSprites, cellDate, skipTimeTo);
    }

    /// <summary>
    /// Shows the loading message popup.
    /// </summary>
    public void ShowLoadingMessagePopup(UnityAction callback, string question, string subquestion = "", string buttonTxt = "")
    {
        GameObject popup = CreateUiLayer("Popup/LoadingMessageCanvas", true, 0.3f, false);
        if (popup) popup.GetComponent<LoadingMessageCanvasScript>().Init(callback, question, subquestion, buttonTxt);
    }

    /// <summary>
    /// Returns the initialised tutorial component, or null when no popup was created.
    /// </summary>
    public SwitchBessyTutorial ShowSwitchBessyTutorial()
    {
        GameObject popup = CreateUiLayer("Popup/SwitchBessyTutorialCanvas", true, 0.3f, false);

        if (popup)
        {
            SwitchBessyTutorial switchBessyTutorial = popup.GetComponent<SwitchBessyTutorial>();
            switchBessyTutorial.Init();
            return switchBessyTutorial;
        }

        return null;
    }

    /// <summary>
    /// Creates the ui layer.
    /// </summary>
    /// <returns>The ui layer.</returns>
    /// <param name="path">Path.</param>
    private GameObject CreateUiLayer(string path, bool aboveEverthing = false, float fadeTime = .3f, bool dontDestroyOnload = false)
    {
        // The resource is looked up by its path on every call, and each call produces a new
        // instance.
        Object resource = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Object>(path);

        GameObject uilayer = Instantiate(resource) as GameObject;
        // The flag is set as soon as the object exists, before any fade or stack bookkeeping.
        hasPopup = true;

        // exploration popup doesn't auto active itself
        if (!uilayer.activeSelf) uilayer.SetActive(true);
        if (dontDestroyOnload) DontDestroyOnLoad(uilayer);

        // The fade drives CanvasGroup.alpha, so one is added when the prefab lacks it, and alpha
        // starts at 0 so the popup does not appear fully opaque before the tween begins.
        if (uilayer.GetComponent<CanvasGroup>() == null) uilayer.AddComponent<CanvasGroup>();
        uilayer.GetComponent<CanvasGroup>().alpha = 0;

        // Tweens from 0 to 1 over fadeTime after a 0.01 second delay; onupdate receives a boxed
        // number that is turned into a float through its text form, and a failed parse yields 0.
        iTween.ValueTo(uilayer, iTween.Hash(
            "from", 0,
            "to", 1,
            "time", fadeTime,
            "easetype", iTween.EaseType.easeOutQuart,
            "delay", 0.01f,
            "onupdate", (System.Action<object>)(newVal =>
            {
                float.TryParse(newVal.ToString(), out var val);
                uilayer.GetComponent<CanvasGroup>().alpha = val;
            })
        ));

        // set the sorting order;
        m_currentLayer += 2;
        // Both counters step by 2 per popup. For example, two regular popups raise m_currentLayer
        // from 0 to 4, and one above-everything popup raises the depth from 2001 to 2003.
        if (aboveEverthing) m_currentAboveEverythingDepth += 2;

        // Only the first Canvas found on the object or its children gets the new order.
        Canvas uilayerCanvas = uilayer.GetComponentInChildren<Canvas>();
        if (uilayerCanvas != null)
        {
            // An above-everything popup takes the current depth. Any other popup takes the larger
            // of m_currentLayer and the prefab's own order, so with the counter at 4 and the
            // prefab at 10 it keeps 10.
            uilayerCanvas.sortingOrder = aboveEverthing ?
                m_currentAboveEverythingDepth :
                m_currentLayer > uilayerCanvas.sortingOrder ?
                    m_currentLayer :
                    uilayerCanvas.sortingOrder;
        }

        // Stores the fade-in time next to the instance so CloseTopestPopup can fade out over the
        // same duration.
        var popupClassObj = new PopupClass(uilayer, fadeTime);

        // adds it to the stack
        if (m_popupStack.Contains(popupClassObj))
            return null;

        // The new popup becomes the top of the stack, which CloseTopestPopup removes first.
        m_popupStack.Push(popupClassObj);

        return uilayer;
    }

    /// <summary>
    /// Checks if the game is displaying any popup.
    /// </summary>
    public bool CheckIfHasPopup()
    {
        // Answers from the stack count rather than the hasPopup field.
        if (m_popupStack.Count > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Closes all available popups.
    /// </summary>
    public void CloseAllPopups()
    {
        // Pops from the top down and destroys each popup at once, with no fade and no input block.
        while (m_popupStack.Count > 0)
        {
            PopupClass popup = m_popupStack.Pop();

            if (popup.gameObject != null)
            {
                // The InputManager is released before its object is destroyed.
                InputManager _inputManager = popup.gameObject.GetComponentInChildren<InputManager>();
                if (_inputManager != null)
                    _inputManager.DeInit();
            }

            m_currentLayer--;
            Destroy(popup.gameObject);
        }

        hasPopup = false;
    }

    /// <summary>
    /// Closes specific popup
    /// </summary>
    /// <param name="popup"></param>
    public void CloseSpecificPopup(GameObject popup)
    {
        // Clears the cached notification panel so the next ShowNotifPanelPopup creates a new one.
        if (popup.Equals(notifPanel))
            notifPanel = null;

        // Stack.ToArray lists items in pop order, so index 0 is the topmost popup.
        PopupClass[] _popupStackArr = m_popupStack.ToArray();

        // Find index of given popup
        int index = -1;
        // Stops at the first match; a popup not on the stack leaves index at -1 and changes
        // nothing.
        for (int i = 0; i < _popupStackArr.Length; i++)
        {
            if (_popupStackArr[i].gameObject == popup)
            {
                index = i;
                break;
            }
        }

        // Delete
        if (index != -1)
        {
            // destroys the popup
            var targetPopup = _popupStackArr[index];
            if (targetPopup.gameObject != null)
            {
                InputManager _inputManager = targetPopup.gameObject.GetComponentInChildren<InputManager>();
                if (_inputManager != null)
                    _inputManager.DeInit();
            }

            Destroy(targetPopup.gameObject);

            //Then, clear the stack and add the rest of the stack except for the destroyed popup
            m_popupStack.Clear();

            // Pushes from the bottom element up so the remaining order is kept. With A at the
            // bottom, B, then C on top, the array is [C, B, A]; closing B (index 1) pushes A, then
            // C.
            for (int i = _popupStackArr.Length - 1; i >= 0; i--)
            {
                if (i != index)
                {
                    m_popupStack.Push(_popupStackArr[i]);
                }
            }
        }

        // m_currentLayer is left unchanged on this path.
        if (m_popupStack.Count == 0) hasPopup = false;
    }

    /// <summary>
    /// Closes the topest popup.
    /// </summary>
    public void CloseTopestPopup(bool playSfx = true, bool fade = true)
    {
        // The exit sound plays even when there is no popup to close.
        if (playSfx)
            BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(BELRENEXSingletonBase<InputService>.Instance.buttonExit);

        if (m_popupStack.Count > 0)
        {
            PopupClass popup = m_popupStack.Pop();

            // hasPopup drops as soon as the last entry is popped, before any fade-out finishes.
            if (m_popupStack.Count == 0) hasPopup = false;

            if (popup.gameObject != null)
            {
                InputManager _inputManager = popup.gameObject.GetComponentInChildren<InputManager>();
                if (_inputManager != null)
                    _inputManager.DeInit();
            }

            // When fading, destruction waits for the tween; an input block covers the fade and is
            // removed in oncomplete.
            if (fade && popup.gameObject != null)
            {
                TransitionHandler.Instance.CreateInputBlock();

                iTween.ValueTo(popup.gameObject, iTween.Hash(
                    "from", 1,
                    "to", 0,
                    "time", popup.fadeTime,
                    "easetype", iTween.EaseType.easeOutQuart,
                    "onupdate", (System.Action<object>)(newVal =>
                    {
                        // isFading stays true for every tween update and is reset when the tween
                        // completes.
                        isFading = true;
                        float.TryParse(newVal.ToString(), out var val);
                        popup.gameObject.GetComponent<CanvasGroup>().alpha = val;
                    }),
                    "oncomplete", (System.Action<object>)(newVal =>
                    {
                        isFading = false;
                        // On the fading path the layer counter is lowered only after the fade
                        // ends, together with the release of the input block and the destruction.
                        m_currentLayer--;
                        TransitionHandler.Instance.DestroyInputBlock(false);
                        Destroy(popup.gameObject);
                    })
                ));
            }
            else
            {
                // Without a fade, or when the object is already gone, the counter is lowered and
                // Destroy is called right away.
                m_currentLayer--;
                Destroy(popup.gameObject);
            }
        }
    }
    /// <summary>
    /// Public flag that CloseTopestPopup raises while a closing fade runs.
    /// </summary>
    public bool isFading = false;
}

/// <summary>
/// Pairs a popup instance with its fade-in time, which the stack tracks and which closing reuses
/// for the fade-out.
/// </summary>
public class PopupClass
{
    public GameObject gameObject;
    public float fadeTime;

    public PopupClass(GameObject _gameObject, float _fadeTime)
    {
        this.gameObject = _gameObject;
        this.fadeTime = _fadeTime;
    }
}
