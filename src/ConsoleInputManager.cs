/*
 * Drives an on-screen cursor for controller play. While the right trigger is held, the cursor
 * object is shown and moved by the stick axes, and its viewport position is kept in viewPos. UI
 * under that point is found with an EventSystem raycast each frame to drive hover callbacks. A
 * click press walks the raycast hits, searches a short child or parent chain for a Selectable or
 * EventTrigger, and fires the first one that the top popup or the town say dialogue permits. The
 * canvas persists across scenes, and its world camera is reassigned from PopupService on each
 * scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ConsoleInputManager : BELRENEXSingletonBase<ConsoleInputManager>
{
    [Space]
    [SerializeField] int cursorTimeOutLimit;
    [SerializeField] GameObject cursorObj;
    /// <summary>
    /// Sets the per-frame interpolation fraction, cursorSpeed * Time.deltaTime, which Vector3.Slerp
    /// clamps at 1. At 30 and a 60 fps frame (0.0167 s) the fraction is about 0.5, so the cursor
    /// covers roughly half the stick vector that frame.
    /// </summary>
    [Range(0f,50f), SerializeField] float cursorSpeed;
    /// <summary>
    /// ToggleCursor flips this together with cursorObj's active state, so setting IsCursorOn
    /// directly does not show or hide the cursor object.
    /// </summary>
    [SerializeField] bool consoleCursorOn;

    /// <summary>
    /// Unclamped viewport position from the latest moving frame. HitCheck converts it to the screen
    /// point for raycasts.
    /// </summary>
    Vector3 viewPos;
    float timeOutCounter = 0;
    /// <summary>
    /// Becomes true during CursorClick once any hit lies under the top popup, and is reset at the
    /// start of every click.
    /// </summary>
    bool hasPopupOnFront = false;

    /// <summary>
    /// Copies of the latest stick values, written each moving frame and not read anywhere in this
    /// class.
    /// </summary>
    public float x, y; //debugger

    #region UnityEvents

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so the handler lives exactly as long as
        // this persistent object.
        BELRENEXSingletonBase<SceneService>.Instance.OnSceneLoaded += Instance_OnSceneLoaded;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        BELRENEXSingletonBase<SceneService>.Instance.OnSceneLoaded -= Instance_OnSceneLoaded;
    }

    private void Instance_OnSceneLoaded(UnityEngine.SceneManagement.Scene scene)
    {
        // Rebinds the canvas after every load, so it always uses whatever camera PopupService
        // holds once the new scene is in.
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
    }

    #endregion

    #region Accessors
    public bool IsCursorOn
    {
        get { return consoleCursorOn; }
        set { consoleCursorOn = value; }
    }
    #endregion

    #region Runtime Methods

    void Update()
    {
        // Holding the trigger shows the cursor and releasing it hides it. IsPressed is true every
        // held frame, but the !IsCursorOn guard makes it toggle only once.
        if (BELRENEXSingletonBase<InputService>.Instance.InControlActions.RTriggerButtonAction.IsPressed && !IsCursorOn) { ToggleCursor(); }
        if (BELRENEXSingletonBase<InputService>.Instance.InControlActions.RTriggerButtonAction.WasReleased && IsCursorOn) { ToggleCursor(); }

        // Hover and movement require InputService's isKBNavActive, whereas the click check below
        // does not.
        if (IsCursorOn && BELRENEXSingletonBase<InputService>.Instance.isKBNavActive)
        {
            // Hover runs before the move, so it tests the viewPos computed in the previous moving
            // frame.
            CursorHover();

            float xAxisValue = BELRENEXSingletonBase<InputService>.Instance.InControlActions.joystickXAxis.Value;
            float yAxisValue = BELRENEXSingletonBase<InputService>.Instance.InControlActions.joystickYAxis.Value;

            x = xAxisValue; y = yAxisValue; //debugger

            Vector3 posVec = cursorObj.transform.position;
            Vector3 prevWorldPos = posVec;

            Vector3 vecMove = new Vector2(xAxisValue, yAxisValue);
            // With the stick at rest vecMove is zero, so both Slerp ends match and the position
            // does not change.
            Vector3 newPos = Vector3.Slerp(posVec, posVec + vecMove, cursorSpeed * Time.deltaTime);
            viewPos = Camera.main.WorldToViewportPoint(newPos);

            // Clamping pins the cursor to the screen. For example, a viewport x of 1.2 becomes 1,
            // the right edge. The point is rebuilt with viewport z 0.
            Vector3 newWorldPos = PopupService.Instance.mainCamera.ViewportToWorldPoint(new Vector3(Mathf.Clamp01(viewPos.x), Mathf.Clamp01(viewPos.y))); // this must use the MAIN CAMERA
            newWorldPos.z = prevWorldPos.z; //prevents cursor from moving anywhere in the Z axis
            posVec = newWorldPos;

            cursorObj.transform.position = posVec;
        }
        
        // Only the press frame counts, so holding the button does not repeat clicks, and nothing
        // fires while TransitionHandler reports an input block.
        if (BELRENEXSingletonBase<InputService>.Instance.InControlActions.clickButtonAction.WasPressed && IsCursorOn && !TransitionHandler.Instance.HasInputBlock())
        {
            CursorClick();
        }
    }

    /// <summary>
    /// The hover object whose hover-in callbacks last ran and whose hover-out has not yet run. It
    /// is null when nothing is hovered.
    /// </summary>
    ConsoleHoverActionData currentHoverObject = null;

    void ToggleCursor()
    {
        IsCursorOn = !IsCursorOn;
        cursorObj.SetActive(IsCursorOn);
    }

    /// <summary>
    /// Fills the caller's list with every UI raycast hit at the cursor's screen point and reports
    /// whether there was at least one hit.
    /// </summary>
    bool HitCheck(ref List<RaycastResult> results)
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Camera.main.ViewportToScreenPoint(viewPos);
        EventSystem.current.RaycastAll(pointerData, results);

        return results.Count != 0;
    }

    /// <summary>
    /// Descends only through first children, checking at most recurseCount levels below rootObj but
    /// not rootObj itself. With 1 it checks child 0; with 2 it also checks child 0 of child 0.
    /// Returns default when there are no children, no match, or recurseCount is 0 or less.
    /// </summary>
    T GetChildSelectable<T>(GameObject rootObj, int recurseCount)
    {
        T getSelectable = default(T);

        if (recurseCount > 0)
        {
            if (rootObj.transform.childCount > 0)
            {
                getSelectable = rootObj.transform.GetChild(0).GetComponent<T>();
                if (getSelectable == null)
                {
                    recurseCount--;
                    getSelectable = GetChildSelectable<T>(rootObj.transform.GetChild(0).gameObject, recurseCount);
                }
            }

            return getSelectable;
        }

        return getSelectable;
    }

    /// <summary>
    /// Climbs the parent chain up to recurseCount levels without checking rootObj itself. With 2 it
    /// checks the parent, then the grandparent, stopping at the first match or at a root transform.
    /// </summary>
    T GetParentSelectable<T>(GameObject rootObj, int recurseCount)
    {
        T getSelectable = default(T);

        if (recurseCount > 0)
        {
            if (rootObj.transform.parent)
            {
                getSelectable = rootObj.transform.parent.GetComponent<T>();
                if (getSelectable == null)
                {
                    recurseCount--;
                    getSelectable = GetParentSelectable<T>(rootObj.transform.parent.gameObject, recurseCount);
                }
            }

            return getSelectable;
        }

        return getSelectable;
    }

    /// <summary>
    /// Walks the hits in the order RaycastAll returns them and acts on only the first one that
    /// yields a permitted Selectable or an EventTrigger with a PointerClick entry, then returns.
    /// Hits that yield neither are skipped.
    /// </summary>
    void CursorClick()
    {
        List<RaycastResult> results = new List<RaycastResult>();

        if (HitCheck(ref results))
        {
            hasPopupOnFront = false;
            foreach (RaycastResult result in results)
            {
                var eventTrigger = result.gameObject.GetComponent<EventTrigger>();
                var hitButton = result.gameObject.GetComponent<Selectable>();

                // Looks one level down for a Selectable and two levels down for an EventTrigger,
                // following first children only.
                if (!eventTrigger && !hitButton) //no selectable found, also check a child object
                {
                    if (result.gameObject.transform.childCount > 0)
                    {
                        hitButton = GetChildSelectable<Selectable>(result.gameObject, 1);
                        eventTrigger = GetChildSelectable<EventTrigger>(result.gameObject, 2);
                    }
                }
                
                if (!eventTrigger && !hitButton) // child-most selectable not found, also check a parent object
                {
                    hitButton = GetParentSelectable<Selectable>(result.gameObject, 2);
                    eventTrigger = GetParentSelectable<EventTrigger>(result.gameObject, 2);
                }

                // The flag is set while looping, so it only changes how later hits in this same
                // list are handled by the say-dialogue check.
                if (BELRENEXSingletonBase<PopupService>.Instance.hasPopup && !hasPopupOnFront && result.gameObject.transform.IsChildOf(BELRENEXSingletonBase<PopupService>.Instance.PopupStack.Peek().gameObject.transform))
                {
                    hasPopupOnFront = true;
                }

                if (hitButton || eventTrigger)
                {
                    if (hitButton)
                    {
                        bool isButton = true;
                        bool hasSayDialoguePopup = false; //townsay box is a popup and will always trigger as popup on front

                        if (BELRENEXSingletonBase<PopupService>.Instance.hasPopup)
                        {
                            isButton = hitButton.gameObject.transform.IsChildOf(BELRENEXSingletonBase<PopupService>.Instance.PopupStack.Peek().gameObject.transform);
                            // A button outside the top popup still qualifies if the town say
                            // dialogue is active, no earlier hit lay under the top popup, and the
                            // button sits under that dialogue.
                            if (BELRENEXSingletonBase<TownController>.Instance && !isButton && BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.isActiveAndEnabled && !hasPopupOnFront)
                            {
                                hasSayDialoguePopup = true;
                                isButton = hitButton.gameObject.transform.IsChildOf(BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.transform);
                            }
                        }

                        if (isButton)
                        {
                            // The button must be registered in the active manager's navButtons,
                            // carry an InteractableObjectsHandler, or belong to the say dialogue;
                            // otherwise the EventTrigger branch is tried.
                            if (BELRENEXSingletonBase<InputService>.Instance.activeManager.navButtons.Find(x => x.buttonObj == hitButton.gameObject) != null || hitButton.GetComponent<InteractableObjectsHandler>() | hasSayDialoguePopup)
                            {
                                SelectionHandler t = hitButton.GetComponent<SelectionHandler>();
                                // Without a SelectionHandler now, the coroutine looks again after
                                // the end of the frame, after the onClick and toggle changes below
                                // have run.
                                if (t) { t.OnPointerClick(null); }
                                else { StartCoroutine(SimulateSelectionHandler(hitButton)); }

                                if (hitButton is Button) { ((Button)hitButton).onClick.Invoke(); }
                                if (hitButton is Toggle) { ((Toggle)hitButton).isOn = !((Toggle)hitButton).isOn; }
                                // Clears the EventSystem selection so the cursor click does not
                                // leave the control selected.
                                EventSystem.current.SetSelectedGameObject(null);
                                return;
                            }
                        }
                    }

                    if (eventTrigger)
                    {
                        bool isEvent = true;

                        if (BELRENEXSingletonBase<PopupService>.Instance.hasPopup)
                        {
                            isEvent = eventTrigger.gameObject.transform.IsChildOf(BELRENEXSingletonBase<PopupService>.Instance.PopupStack.Peek().gameObject.transform);
                        }

                        if (isEvent)
                        {
                            // Only the PointerClick entry is fired. A trigger without one does
                            // nothing, and the loop moves on to the next hit.
                            EventTrigger.TriggerEvent action = eventTrigger.triggers.Find(x => x.eventID == EventTriggerType.PointerClick)?.callback;
                            if (action != null)
                            {
                                PointerEventData data = new PointerEventData(EventSystem.current);
                                // The synthetic event sets only the button, and its other pointer
                                // fields keep their defaults.
                                data.button = PointerEventData.InputButton.Left;
                                action.Invoke(data);
                                EventSystem.current.SetSelectedGameObject(null);
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires hover-in on each hit ConsoleHoverActionData whose currentlyHovered is false, first
    /// firing hover-out on the current one if it differs; the last such object processed stays
    /// current. Once the cursor is over no such object, fires hover-out once and clears the current
    /// object.
    /// </summary>
    void CursorHover()
    {
        List<RaycastResult> results = new List<RaycastResult>();

        bool hasHoverActionThisFrame = false;

        if (HitCheck(ref results))
        {

            foreach (RaycastResult result in results)
            {
                var hoverActionObj = result.gameObject.GetComponent<ConsoleHoverActionData>();
                if (hoverActionObj)
                {
                    hasHoverActionThisFrame = true;
                    if (!hoverActionObj.currentlyHovered)
                    {
                        if (currentHoverObject && currentHoverObject != hoverActionObj) { currentHoverObject.hoverOutCallbacks.Invoke(); }
                        currentHoverObject = hoverActionObj;
                        hoverActionObj.hoverInCallbacks.Invoke();
                    }
                }
            }

        }

        if (!hasHoverActionThisFrame && currentHoverObject)
        {
            currentHoverObject.hoverOutCallbacks.Invoke();
            currentHoverObject = null;
        }
    }

    /// <summary>
    /// Waits until the end of the frame, then looks up the SelectionHandler again and clicks it
    /// with a null event if one exists by then.
    /// </summary>
    IEnumerator SimulateSelectionHandler(Selectable comp)
    {
        yield return new WaitForEndOfFrame();
        SelectionHandler r = comp.GetComponent<SelectionHandler>();
        if (r) { r.OnPointerClick(null); }
    }

    #endregion
}
