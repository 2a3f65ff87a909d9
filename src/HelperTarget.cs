/*
 * Sets up one UI object for a tutorial helper phase and later undoes that setup. InitHelper
 * records the object's Selectable, or its EventTrigger when it has no Button. A main target then
 * shows helper text and listens for clicks, while any other target has its Button action replaced.
 * A click on the main target is reported to the owning HelperPhase through OnTargetClick.
 * DeInitHelper puts back the saved click event and interactability.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ObriTro;


[System.Serializable]
public class HelperTarget
{
    public string name;
    [SerializeField]
    protected GameObject targetObject;
    public GameObject TargetObject { get { return targetObject; } set { targetObject = value; } }
    [SerializeField]
    protected HelperSide helperSide;
    [SerializeField]
    protected string helperText;
    [SerializeField]
    protected CharaIcons helperIcon;
    [SerializeField]
    protected Vector2 offset = new Vector2(1f, 0.3f);
    [SerializeField]
    protected bool DisableMe;

    /// <summary>
    /// Holds the Button's original onClick event object so DeInitHelper can restore it after
    /// DisableTarget assigns a new one.
    /// </summary>
    Button.ButtonClickedEvent prevEvent;
    Selectable targetButton;
    HelperPhase parentPhase;

    EventTrigger eventTrigger;
    EventTrigger.Entry clickEntry;
    EventTrigger.Entry submitEntry;
    List<EventTrigger.Entry> PrevClickTriggers = new List<EventTrigger.Entry>();

    int dialogCount;

    public void InitHelper(HelperPhase phase, bool mainTarget = true)
    {
        parentPhase = phase;

        if (targetObject != null)
        {
            targetButton = targetObject.GetComponent<Selectable>();

            if (targetButton != null)
            {
                if (targetButton is Button)
                {
                    prevEvent = (targetButton as Button).onClick;
                }
                else
                {
                    eventTrigger = targetObject.GetComponent<EventTrigger>();
                }
            }
            else eventTrigger = targetObject.GetComponent<EventTrigger>();

        }

        if (mainTarget) 
        {
            SpawnHelper();
            AddMainListener();
        }
        else DisableTarget();
    }

    public void SpawnHelper()
    {
        // Nothing is shown when helperText is empty or DisableMe is set. During a screen
        // transition the text waits for the fade-in to finish.
        if (helperText.Length > 0)
        {
            if (!DisableMe)
            {
                if(TransitionHandler.Instance.Transitioning)
                {
                    TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone; ;
                }
                else InitTownSay();

                
            }
        }

    }

    private void Instance_OnFadeInDone()
    {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone;
        InitTownSay();
    }

    /// <summary>
    /// Reuses the shared town say dialogue with no leave button, no speaker, no continue indicator
    /// and no next mask. It shows the localized helperText on the configured side with an empty
    /// callback.
    /// </summary>
    void InitTownSay()
    {
        TownSayDialogue sayDialogue = BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;
        sayDialogue.SetLeaveButton(false);
        sayDialogue.SetPosition(helperSide);
        sayDialogue.SetActive(true);
        sayDialogue.SetNullCharacter();
        sayDialogue.TownShowUI();
        sayDialogue.SetContinueIndicator(false);
        sayDialogue.SetNextMaskActive(false);
        sayDialogue.Say(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(helperText) as string, true, false, false, true, null, "", () => { });
    }

    public void AddMainListener()
    {
        if (targetButton != null)
        {
            if (targetButton is Button)
            {
                (targetButton as Button).onClick.AddListener(OnClickTarget);
            }
            else
            {
                AddEventTrigger();
            }

        }
        else
        {
            AddEventTrigger();
        }
    }

    /// <summary>
    /// Registers OnClickTarget for both pointer clicks and submit input. Nothing is added when the
    /// object has no EventTrigger.
    /// </summary>
    private void AddEventTrigger()
    {
        if (eventTrigger != null)
        {
            clickEntry = new EventTrigger.Entry();
            clickEntry.eventID = EventTriggerType.PointerClick;
            clickEntry.callback.AddListener((eventData) => { OnClickTarget(); });
            eventTrigger.triggers.Add(clickEntry);

            submitEntry = new EventTrigger.Entry();
            submitEntry.eventID = EventTriggerType.Submit;
            submitEntry.callback.AddListener((eventData) => { OnClickTarget(); });
            eventTrigger.triggers.Add(submitEntry);
        }
    }

    public void OnClickTarget()
    {
        if (targetButton != null)
        {

            // Removing the Button listener stops a second click from reporting to the phase again.
            if (targetButton is Button)
            {
                (targetButton as Button).onClick.RemoveListener(OnClickTarget);
            }

            // Trigger entries are removed here for a Toggle, and below for objects that have no
            // Selectable.
            if (targetButton is Toggle)
            {

                if (eventTrigger != null)
                {
                    eventTrigger.triggers.Remove(clickEntry);
                    eventTrigger.triggers.Remove(submitEntry);
                }

            }
            // Objects with a MapNodeController do not report the click to the phase.
            if (targetButton.GetComponent<MapNodeController>() == null)
            {
                parentPhase.OnTargetClick();
            }
        }
        else
        {
            if (eventTrigger != null)
            {
                eventTrigger.triggers.Remove(clickEntry);
                eventTrigger.triggers.Remove(submitEntry);
            }
            parentPhase.OnTargetClick();
        }
    }

    /// <summary>
    /// For a Button, the whole onClick event is replaced by one whose only listener is SpawnHelper,
    /// so clicking a target that is not the main one shows its helper text instead of running its
    /// action. With DisableMe set, a MapNodeController is made non-interactable in preference to
    /// the Selectable.
    /// </summary>
    public void DisableTarget()
    {
        if (targetButton != null)
        {
            Button.ButtonClickedEvent newEvent = new Button.ButtonClickedEvent();
            newEvent.AddListener(SpawnHelper);

            if (targetButton is Button)
            {
                (targetButton as Button).onClick = newEvent;
            }

            if (DisableMe)
            {
                MapNodeController node = targetObject.GetComponent<MapNodeController>();
                if (node != null)
                {
                    node.interactable = false;
                }
                else targetButton.interactable = false;
            }


        }

    }

    /// <summary>
    /// DisableButton and EnableButton overwrite targetButton with the Button component, or with
    /// null when there is none, which also changes what DeInitHelper restores.
    /// </summary>
    public void DisableButton()
    {
        targetButton = targetObject.GetComponent<Button>();
        if(targetButton != null)
        {
            targetButton.interactable = false;
        }
    }

    public void EnableButton()
    {
        targetButton = targetObject.GetComponent<Button>();
        if (targetButton != null)
        {
            targetButton.interactable = true;
        }
    }

    /// <summary>
    /// The BaseEventData parameter lets this be bound as an EventTrigger callback.
    /// </summary>
    public void EventTriggerSpawnHelper(BaseEventData data)
    {
        SpawnHelper();
    }

    /// <summary>
    /// Without a Selectable, only a MapNodeController is re-enabled. With one, interactable is set
    /// true whatever it was before InitHelper.
    /// </summary>
    public void DeInitHelper()
    {
        if (targetButton != null)
        {

            if (targetButton is Button)
            {
                (targetButton as Button).onClick = prevEvent;
            }
            targetButton.interactable = true;

        }
        else
        {
            if (targetObject != null)
            {
                MapNodeController node = targetObject.GetComponent<MapNodeController>();
                if (node != null)
                {
                    node.interactable = true;
                }

            }

        }


    }
}
