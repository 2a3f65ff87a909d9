/*
 * Lets the player choose a whole number of hours to skip, at least one, previews the resulting
 * time, then advances game time behind a screen fade. Init resets the count to 1, registers this
 * popup as Instance and subscribes to the fade-in event. Start binds triggers or arrow keys,
 * Escape and Enter through the InputManager. SkipTime fades out, OnSkipTimeAction adds the minutes
 * and refreshes the current place or the town map, and after a wait the scene fades back in.
 * Fade-in completion restores the time UI canvas mode and closes the popup with didSkip set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class SkipTimePopup : MonoBehaviour {
    public static SkipTimePopup Instance;

    [SerializeField]
    private InputManager inputManager;
    [SerializeField]
    private Text hourText;
    [SerializeField]
    private Text resultText;
    [SerializeField]
    public Button minusTimeButton;
    [SerializeField]
    public Button addTimeButton;
    [SerializeField]
    public Button okButton;
    [SerializeField]
    public Button cancelButton;

    /// <summary>
    /// This is the number of hours to skip, kept at 1 or more by MinusSkipTime; UpdateTimeInfo
    /// receives it converted to minutes.
    /// </summary>
    private int skipHour;
    /// <summary>
    /// A value of -1 means no override; any other value replaces the hours-left-in-day cap used by
    /// PlusSkipTime.
    /// </summary>
    private int overrideSkipTime = -1;

    /// <summary>
    /// Runs once on each Close; AddCloseAction and Init both replace it rather than add to it.
    /// </summary>
    private UnityAction onCloseAction;
    void Start() {
        GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;
        if (inputManager) {
            if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER) {
                inputManager.AssignFunctions(KBKeyTypes.OnRTriggerPressed, PlusSkipTime, "hintAddTime");
                inputManager.AssignFunctions(KBKeyTypes.OnLTriggerPressed, MinusSkipTime, "hintSubtractTime");
            } else {
                inputManager.AssignFunctions(KBKeyTypes.OnRightArrowKeyPressed, PlusSkipTime, "hintAddTime");
                inputManager.AssignFunctions(KBKeyTypes.OnLeftArrowKeyPressed, MinusSkipTime, "hintSubtractTime");
            }
            inputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, Close, "closeText");
            inputManager.AssignFunctions(KBKeyTypes.OnEnterPressed, SkipTime, "skipText");
            inputManager.Init(null, true);
        }
        // With skipHour at 1 this changes no count; it only disables the minus button and enables
        // the plus button.
        MinusSkipTime();
    }

    /// <summary>
    /// Sets the action that is run when the popup closes.
    /// </summary>
    /// <param name="toAdd"></param>
    public void AddCloseAction(UnityAction toAdd) {
        onCloseAction = toAdd;
    }

    public void Init(UnityAction _onCloseAction = null, int _overrideSkipTime = -1) {
        Instance = this;
        onCloseAction = _onCloseAction;
        skipHour = 1;
        overrideSkipTime = _overrideSkipTime;
        // Every Close unsubscribes this handler as well, so a cancelled popup leaves no handler on
        // the transition.
        TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone;
        // The preview starts one hour (60 minutes) after the current time.
        UpdateTimeInfo(60);
    }

    public void PlusSkipTime() {
        // The cap is the number of hours until midnight: at 18:xx it is 24 - 18 = 6, so skipHour
        // can rise to 6.
        int timeToReachMaxDay = 24 - DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Hour;
        if(overrideSkipTime != -1) {
            timeToReachMaxDay = overrideSkipTime;
        }
        if (skipHour < timeToReachMaxDay) {
            skipHour++;
            UpdateTimeInfo(skipHour * 60);
            SoundService.Instance.PlaySFX("MouseButtonClick", true);
            
            addTimeButton.interactable = true;
            minusTimeButton.interactable = true;
            
        }
        // For example, with a cap of 6 and skipHour at 5, the count above rises to 6 and this
        // branch then disables the plus button.
        if (skipHour >= timeToReachMaxDay) {
            addTimeButton.interactable = false;
            minusTimeButton.interactable = true;

        }
    }

    public void MinusSkipTime() {
        // The count never drops below 1.
        if (skipHour > 1) {
            skipHour--;
            UpdateTimeInfo(skipHour * 60);
            SoundService.Instance.PlaySFX("MouseButtonClick", true);
            
            addTimeButton.interactable = true;
            minusTimeButton.interactable = true;
        }
        if (skipHour <= 1) {
            
            addTimeButton.interactable = true;
            minusTimeButton.interactable = false;
        }
    }

    public void SkipTime() {
        // Instance_OnFadeInDone switches this canvas back to ScreenSpaceCamera once the fade-in
        // finishes.
        TownController.Instance.TimeUI.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        // The handler is subscribed before the fade starts so that it catches its completion;
        // FadeInOnSkipTimeDone removes it again.
        TransitionHandler.Instance.OnFadeOutDone += OnSkipTimeAction;
        TransitionHandler.Instance.FadeOutScene(false, 0f, 0f);

        // In the SKIP_SKIP_TIME tutorial phase the active phase, cast to HelperPhase, is told that
        // its target was clicked.
        if (TutorialManager.Instance != null && TutorialManager.Instance.CurrentTutorialPhase == TUTORIAL_PHASES.SKIP_SKIP_TIME) {
            (TutorialManager.Instance.ActivePhase as HelperPhase).OnTargetClick();
        }
    }

    void OnSkipTimeAction() {
        int time = 0;
        // The value is in minutes: skipping 3 hours gives 180.
        time = skipHour * 60;

        SkipTimeByHours(time);

        NewTownPlacesController newTownPlacesController = NewTownPlacesController.Instance;
        // Inside a specific location, only that place's time-based objects are updated to the new
        // day status; otherwise chibis are cleared from every map location, exclamations are
        // destroyed and the town map is reloaded.
        if (newTownPlacesController.CurrentSpecificLocation != SpecificLocations.NONE) {
            newTownPlacesController.SpecificTownPlaces[(int)newTownPlacesController.CurrentSpecificLocation].GetComponent<NewTownPlaceController>().UpdateTimeBasedObjs(DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.DayStatus);
        } else {
            for (int i = 0; i < TownController.Instance.MapLocations.Count; i++) {
                TownController.Instance.MapLocations[i].GetComponentInChildren<BoundaryScript>().RemoveChibis();
            }
            HelperService.Instance.DestroyExclamations();
            newTownPlacesController.LoadTownMap();
        }

        StartCoroutine(FadeInOnSkipTimeDone());
    }

    IEnumerator FadeInOnSkipTimeDone() {
        // Unsubscribing first means a later fade-out will not skip time again.
        TransitionHandler.Instance.OnFadeOutDone -= OnSkipTimeAction;

        yield return new WaitForSeconds(GameMenuUITime.SCHEDULED_TIMECHANGE_DURATION);
        TransitionHandler.Instance.FadeInScene(false, 0f);
        // This hides the popup while the scene fades in; the popup is actually closed by
        // Instance_OnFadeInDone through the subscription made in Init.
        GetComponent<CanvasGroup>().alpha = 0;
    }

    private void Instance_OnFadeInDone() {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone;

        TownController.Instance.TimeUI.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        Close(true);
    }

    private void SkipTimeByHours(int skipTime) {
        // Zero or negative amounts change nothing and play no sound.
        if (skipTime > 0) {
            SoundService.Instance.PlaySFX("TickTockSFX");
            DataContainerBase<TimeDataContainer>.Instance.AddTime(skipTime);
        }
    }

    void UpdateTimeInfo(int skipTime) {
        hourText.text = skipHour.ToString();

        // The sum is a preview value only; the stored time changes only through AddTime in
        // SkipTimeByHours.
        MedivalDateTime timeResult = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime + skipTime;
        resultText.text = timeResult.GetTimeString();
    }

    public void Close() {
        // Escape and cancel do nothing during the SKIP_SKIP_TIME tutorial phase.
        if(TutorialManager.Instance.CurrentTutorialPhase != TUTORIAL_PHASES.SKIP_SKIP_TIME) {
            Close(false);
        }
    }

    /// <summary>
    /// Calls without an argument, and the Escape binding, resolve to the parameterless Close, so
    /// this overload runs only with an explicit bool. It passes !didSkip to CloseTopestPopup, which
    /// is true on cancel and false after a skip.
    /// </summary>
    public void Close(bool didSkip = false) {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone;
        if (onCloseAction != null) {
            onCloseAction();
        }
        PopupService.Instance.CloseTopestPopup(true, !didSkip);
    }
}
