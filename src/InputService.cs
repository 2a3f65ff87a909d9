/*
 * Polls an InControl action set and a filtered left stick each frame and turns every new press
 * into a C# event, but only while keyboard navigation is enabled. A static stack of InputManager
 * objects decides which one listens. Init unregisters the current top before pushing and
 * registering a new one. DeInit pops and unregisters the top, then re-registers the one beneath at
 * end of frame. Unloading a scene clears the key events and the stack. Controller changes are
 * announced one frame later, and the controller type comes from a saved PlayerPrefs setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Random = System.Random;

public class InputService : BELRENEXSingletonBase<InputService>

{
    /// <summary>
    /// Gates every input check in Update; when false, no key or stick event fires, though the hint
    /// list refresh above it still runs.
    /// </summary>
    [Space] public bool isKBNavActive = true;

    public GameObject raycastBlock;
    [HideInInspector] public GameObject blockObject;
    public InputManager activeManager;
    InputManager prevManager;
    /// <summary>
    /// Copy of ManagerStack.Count, written in Update only while isKBNavActive is true.
    /// </summary>
    public int stackCount;

    [Space]
    public List<HintObject> registeredEvents;
    [HideInInspector] public string buttonClick = "MouseButtonClick";
    [HideInInspector] public string buttonHover = "MouseButtonHover";
    [HideInInspector] public string buttonExit = "MouseButtonExit";

    /// <summary>
    /// Static, so it is shared across instances; its top entry is the manager whose listeners are
    /// registered, and scene unload empties it.
    /// </summary>
    static readonly Stack<InputManager> ManagerStack = new Stack<InputManager>();
    InControlActionSet inControlActions;
    TwoAxisInputControl filteredDirection;

    /// <summary>
    /// Built and initialized on first access, so Update and every Is*Pressed helper get the same
    /// non-null set.
    /// </summary>
    public InControlActionSet InControlActions
    {
        get
        {
            if (inControlActions == null)
            {
                inControlActions = new InControlActionSet();
                inControlActions.InitializeButtons();
            }

            return inControlActions;
        }
    }

    public delegate void OnUpArrowKeyPressedHandler();

    public delegate void OnRightArrowKeyPressedHandler();

    public delegate void OnLeftArrowKeyPressedHandler();

    public delegate void OnDownArrowKeyPressedHandler();

    public delegate void OnBackspacePressedHandler();

    public delegate void OnEscapePressedHandler();

    public delegate void OnEnterPressedHandler();

    public delegate void OnLCtrlPressedHandler();

    public delegate void OnAKeyPressedHandler();

    public delegate void OnHKeyPressedHandler();

    public delegate void OnSpacePressedHandler();

    public delegate void OnMouseButtonPressedHandler();

    public delegate void OnScrollPositiveHandler();

    public delegate void OnScrollNegativeHandler();

    public delegate void OnScrollPressedHandler();

    public delegate void OnLTriggerPressedHandler();

    public delegate void OnRTriggerPressedHandler();

    public delegate void OnTabPressedHandler();
    
    public delegate void OnControllerChangedHandler();
    
    public delegate void HintsListDidUpdateHandler();

    public event OnUpArrowKeyPressedHandler OnUpArrowKeyPressed;
    public event OnRightArrowKeyPressedHandler OnRightArrowKeyPressed;
    public event OnLeftArrowKeyPressedHandler OnLeftArrowKeyPressed;
    public event OnDownArrowKeyPressedHandler OnDownArrowKeyPressed;
    public event OnBackspacePressedHandler OnBackspacePressed;
    public event OnEscapePressedHandler OnEscapePressed;
    public event OnEnterPressedHandler OnEnterPressed;
    public event OnLCtrlPressedHandler OnLCtrlPressed;
    public event OnAKeyPressedHandler OnAKeyPressed;
    public event OnHKeyPressedHandler OnHKeyPressed;
    public event OnSpacePressedHandler OnSpacePressed;
    public event OnMouseButtonPressedHandler OnMouseButtonPressed;
    public event OnScrollPositiveHandler OnScrollPositive;
    public event OnScrollNegativeHandler OnScrollNegative;
    public event OnScrollPressedHandler OnScrollPressed;
    public event OnLTriggerPressedHandler OnLTriggerPressed;
    public event OnRTriggerPressedHandler OnRTriggerPressed;
    public event OnTabPressedHandler OnTabPressed;
    public event OnControllerChangedHandler OnControllerChangedEvent;

    public event OnUpArrowKeyPressedHandler upTemp;
    public event OnRightArrowKeyPressedHandler rightTemp;
    public event OnDownArrowKeyPressedHandler downTemp;
    public event OnLeftArrowKeyPressedHandler leftTemp;
    public event HintsListDidUpdateHandler HintsDidUpdate;

    public BELRENEXAction OnControllerChanged;

    
    [HideInInspector] public INPUT_DEVICE_ENUM prevInputDevice;
    [HideInInspector] public bool didInputDeviceChanged = false;
    public bool willShowControllerApplet = false;
    Vector3 prevMousePos;

    public ControllerType CurrentControllerType()
    {
    var devices = InControl.InputManager.Devices;
    return GetControllerTypeViaSettings();
    }

    /// <summary>
    /// Maps the saved hint id to a controller type: 1 is XBOX, 2 is PS4 and 3 is NintendoFull. 0,
    /// the default when the key is absent, and any other value give Off. The key is prefixed with
    /// GameData.PLAYER_PREFS_VERSION, so each prefix reads its own setting.
    /// </summary>
    ControllerType GetControllerTypeViaSettings()
    {
        int hintID = PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "HintAsset", 0);

        switch (hintID)
        {
	        case 1:
		        return ControllerType.XBOX;
	        case 2:
		        return ControllerType.PS4;
	        case 3:
		        return ControllerType.NintendoFull;
	        default:
		        return ControllerType.Off;
        }
    }

    /// <summary>
    /// Runs on each scene unload and drops all subscribers of the eighteen key, scroll and trigger
    /// events, then empties the manager stack. OnControllerChangedEvent, HintsDidUpdate, the four
    /// temp events and activeManager are left as they are.
    /// </summary>
    private void UnloadStack_OnSceneUnloaded(Scene scene)
    {
        OnUpArrowKeyPressed = null;
        OnRightArrowKeyPressed = null;
        OnLeftArrowKeyPressed = null;
        OnDownArrowKeyPressed = null;
        OnBackspacePressed = null;
        OnEscapePressed = null;
        OnEnterPressed = null;
        OnLCtrlPressed = null;
        OnAKeyPressed = null;
        OnHKeyPressed = null;
        OnSpacePressed = null;
        OnMouseButtonPressed = null;
        OnScrollPositive = null;
        OnScrollNegative = null;
        OnScrollPressed = null;
        OnLTriggerPressed = null;
        OnRTriggerPressed = null;
        OnTabPressed = null;

        ManagerStack.Clear();
    }

    /// <summary>
    /// A stick direction counts as pressed only once that axis passes 0.5, so smaller deflections
    /// never trigger navigation events.
    /// </summary>
    void Awake()
    {
        filteredDirection = new TwoAxisInputControl
        {
            StateThreshold = 0.5f,
        };
    }

    void OnDeviceAttached(InputDevice device)
    {
        ShowControllerApplet();
    }

    void OnDeviceDetached(InputDevice device)
    {
        ShowControllerApplet();
    }


    /// <summary>
    /// While willShowControllerApplet is true, further attach or detach calls return early, so at
    /// most one coroutine is started per set of the flag.
    /// </summary>
    void ShowControllerApplet()
    {
        if(willShowControllerApplet)
	        return;
        
        willShowControllerApplet = true;
        StartCoroutine(ShowControllerAppletSoon());
    }
    
    /// <summary>
    /// Yields one frame before raising OnControllerChangedEvent, so listeners run on the next frame
    /// rather than inside the device callback.
    /// </summary>
    IEnumerator ShowControllerAppletSoon()
    {
        yield return null;
        Debug.Log("ShowControllerAppletSoon DONE");
        OnControllerChangedEvent?.Invoke();
    }

    private void Vibrate(float intensity)
    {
        var devices = InControl.InputManager.Devices;
        foreach (var device in devices)
        {
            device.Vibrate(intensity);
        }
    }

    /// <summary>
    /// The current top, if any, is popped only to unregister its listeners and is then pushed back,
    /// so it stays beneath the new manager. Example: with stack [A], Init(B) unregisters A and
    /// leaves [A, B] with only B registered.
    /// </summary>
    public void Init(InputManager inpManager, bool selectPrevButton)
    {
        if (ManagerStack.Count > 0)
        {
            prevManager = ManagerStack.Pop();
            prevManager.UnregisterListeners();
            ManagerStack.Push(prevManager);
        }

        inpManager.RegisterListeners(selectPrevButton);
        activeManager = inpManager;
        ManagerStack.Push(activeManager);
    }

    /// <summary>
    /// Pops and unregisters the top manager; the manager now on top is re-registered only at end of
    /// frame. Until then activeManager still points to the popped one. An empty stack does nothing.
    /// </summary>
    public void DeInit(bool selectPrevButton = true)
    {
        if (ManagerStack.Count > 0)
        {
            activeManager = ManagerStack.Pop();
            activeManager.UnregisterListeners();
            StartCoroutine(CheckActiveManager(selectPrevButton));
        }
    }

    /// <summary>
    /// Re-registers the new top unless it is the same object as activeManager, for example when
    /// that manager was pushed again during the wait. The top is pushed back in both branches, so
    /// stack depth is unchanged. Example: with [A, B], DeInit pops B; at end of frame A is popped,
    /// differs from B, is registered and is pushed back.
    /// </summary>
    IEnumerator CheckActiveManager(bool selectPrevButton)
    {
        // Deferring to end of frame means the restored manager only gets listeners after this
        // frame's Update has finished raising events.
        yield return new WaitForEndOfFrame();

        if (ManagerStack.Count > 0)
        {
            InputManager tempManager = ManagerStack.Pop();

            if (tempManager != activeManager)
            {
                activeManager = tempManager;
                activeManager.RegisterListeners(selectPrevButton);
                ManagerStack.Push(activeManager);
            }
            else
            {
                ManagerStack.Push(tempManager);
            }
        }
    }


    /// <summary>
    /// Subscribes to the SceneService unload event; OnDisable removes the same handler, so the
    /// subscription stays paired with enable and disable.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        BELRENEXSingletonBase<SceneService>.Instance.OnSceneUnloaded += UnloadStack_OnSceneUnloaded;
    }

    private void OnDisable()
    {
        BELRENEXSingletonBase<SceneService>.Instance.OnSceneUnloaded -= UnloadStack_OnSceneUnloaded;
    }

    void Update()
    {
        if (activeManager)
        {
            // A manager switch that supplies a different list instance raises HintsDidUpdate once
            // on that frame.
            var temp = registeredEvents;
            registeredEvents = activeManager.RegisteredEvents;
            if (temp != registeredEvents)
            {
                HintsDidUpdate?.Invoke();
            }
        }

        if (isKBNavActive)
        {
            stackCount = ManagerStack.Count;
            // Arrow key and stick share one event. Because of ||, the stick check is skipped for a
            // direction whose key was pressed this frame.
            if (IsUpArrowKeyPressed() || IsJoystickUp())
            {
                OnUpArrowKeyPressed?.Invoke();
            }

            if (IsRightArrowKeyPressed() || IsJoystickRight())
            {
                OnRightArrowKeyPressed?.Invoke();
            }

            if (IsLeftArrowKeyPressed() || IsJoystickLeft())
            {
                OnLeftArrowKeyPressed?.Invoke();
            }

            if (IsDownArrowKeyPressed() || IsJoystickDown())
            {
                OnDownArrowKeyPressed?.Invoke();
            }

            if (IsBackspacePressed())
            {
                OnBackspacePressed?.Invoke();
            }

            // Escape is delivered only when no CircleMaskHandler exists or its Mask evaluates
            // false; otherwise the press is dropped.
            if (IsEscapePressed())
            {
                if (BELRENEXSingletonBase<CircleMaskHandler>.Instance != null)
                {
                    if (!BELRENEXSingletonBase<CircleMaskHandler>.Instance.Mask)
                        OnEscapePressed?.Invoke();
                }
                else
                {
                    OnEscapePressed?.Invoke();
                }
            }

            if (IsEnterPressed())
            {
                OnEnterPressed?.Invoke();
            }

            if (IsScrolledPositive())
            {
                OnScrollPositive?.Invoke();
            }

            if (IsScrolledNegative())
            {
                OnScrollNegative?.Invoke();
            }

            if (IsScrollButtonPressed())
            {
                OnScrollPressed?.Invoke();
            }

            // Space is raised only while the current EventSystem has no selected object.
            if (IsSpacePressed())
            {
                if (OnSpacePressed != null)
                {
                    if (EventSystem.current.currentSelectedGameObject == null)
                    {
                        OnSpacePressed();
                    }
                }
            }

            if (IsLCtrlPressed())
            {
                OnLCtrlPressed?.Invoke();
            }

            if (IsAKeyPressed())
            {
                OnAKeyPressed?.Invoke();
            }

            if (IsHKeyPressed())
            {
                OnHKeyPressed?.Invoke();
            }

            if (IsLTriggerPressed())
            {
                OnLTriggerPressed?.Invoke();
            }

            if (IsRTriggerPressed())
            {
                OnRTriggerPressed?.Invoke();
            }

            if (InControlActions.tabButtonAction.WasPressed)
            {
                OnTabPressed?.Invoke();
            }
        }
    }

    /// <summary>
    /// Compares the pointer with the position stored by the previous call and stores the current
    /// one either way, so only a change since the last call returns true.
    /// </summary>
    bool IsMouseMoved()
    {
        if (Input.mousePosition != prevMousePos)
        {
            prevMousePos = Input.mousePosition;
            return true;
        }

        prevMousePos = Input.mousePosition;
        return false;
    }

    /// <summary>
    /// Update polls no mouse action, so this public method is the only path in this class that
    /// raises OnMouseButtonPressed.
    /// </summary>
    public void MouseButtonPressed()
    {
        OnMouseButtonPressed?.Invoke();
    }

    /// <summary>
    /// Filters the active device's left stick with this frame's delta time. Each IsJoystick helper
    /// calls it before reading WasPressed, so it can run up to four times per frame.
    /// </summary>
    void AxisFilter()
    {
        var inputDevice = InControl.InputManager.ActiveDevice;
        filteredDirection.Filter(inputDevice.LeftStick, Time.deltaTime);
    }

    bool IsJoystickUp()
    {
        AxisFilter();
        return filteredDirection.Up.WasPressed;
    }

    bool IsJoystickDown()
    {
        AxisFilter();
        return filteredDirection.Down.WasPressed;
    }


    bool IsJoystickRight()
    {
        AxisFilter();
        return filteredDirection.Right.WasPressed;
    }

    bool IsJoystickLeft()
    {
        AxisFilter();
        return filteredDirection.Left.WasPressed;
    }

    /// <summary>
    /// WasPressed is true only on the frame the action goes down, so a held key raises its event
    /// once.
    /// </summary>
    bool IsUpArrowKeyPressed()
    {
        return InControlActions.upArrowAction.WasPressed;
    }

    bool IsRightArrowKeyPressed()
    {
        return InControlActions.rightArrowAction.WasPressed;
    }

    bool IsLeftArrowKeyPressed()
    {
        return InControlActions.leftArrowAction.WasPressed;
    }

    bool IsDownArrowKeyPressed()
    {
        return InControlActions.downArrowAction.WasPressed;
    }

    bool IsBackspacePressed()
    {
      return InControlActions.backspaceButtonAction.WasPressed;
       
    }

    bool IsEnterPressed()
    {
        return InControlActions.enterButtonAction.WasPressed;
        
    }

    bool IsEscapePressed()
    {
        return InControlActions.escapeButtonAction.WasPressed;
        
    }

    bool IsLCtrlPressed()
    {
     return InControlActions.LCtrlButtonAction.WasPressed;
    }

    bool IsAKeyPressed()
    {
        return InControlActions.AButtonAction.WasPressed;
    }

    bool IsHKeyPressed()
    {
        return InControlActions.HButtonAction.WasPressed;
    }

    bool IsScrolledPositive()
    {
        return InControlActions.scrollPositiveAction.WasPressed;
    }

    bool IsScrolledNegative()
    {
       return InControlActions.scrollNegativeAction.WasPressed;
    }

    bool IsScrollButtonPressed()
    {
        return InControlActions.scrollButtonAction.WasPressed;
        
    }

    bool IsSpacePressed()
    {
        return InControlActions.spaceButtonAction.WasPressed;
        
    }

    bool IsLTriggerPressed()
    {
        return InControlActions.LTriggerButtonAction.WasPressed;
        
    }

    bool IsRTriggerPressed()
    {
        return InControlActions.RTriggerButtonAction.WasPressed;
    }
}
