/*
 * Defines the InControl action set for menu and cursor input, with one PlayerAction per keyboard,
 * mouse or pad function. The constructor creates every action and hooks OnDeviceAttached to
 * InputService's controller-changed event. InitializeButtons must then be called to add the
 * keyboard, mouse and pad default bindings. On each controller change, the trigger and LCtrl
 * actions are cleared and rebound for the detected Nintendo layout, and on-screen hints are
 * refreshed.
 */
using UnityEngine;
using InControl;

/// <summary>
/// An InControl XBOX One set modified for console button functionality
/// </summary>
public class InControlActionSet : PlayerActionSet
{
    public PlayerAction upArrowAction;
    public PlayerAction rightArrowAction;
    public PlayerAction leftArrowAction;
    public PlayerAction downArrowAction;
    public PlayerAction backspaceButtonAction;
    public PlayerAction escapeButtonAction;
    public PlayerAction enterButtonAction;
    public PlayerAction LCtrlButtonAction;
    public PlayerAction AButtonAction;
    public PlayerAction HButtonAction;
    public PlayerAction scrollPositiveAction;
    public PlayerAction scrollNegativeAction;
    public PlayerAction scrollButtonAction;
    public PlayerAction spaceButtonAction;
    /// <summary>
    /// ConsoleInputManager reads the Value of these axis actions to move its cursor. They are bound
    /// to the left stick below.
    /// </summary>
    public PlayerAction joystickXAxis;
    public PlayerAction joystickYAxis;

    /// <summary>
    /// ConsoleInputManager uses clickButtonAction for cursor clicks and RTriggerButtonAction to
    /// show the cursor while it is held.
    /// </summary>
    public PlayerAction clickButtonAction;
    public PlayerAction LTriggerButtonAction;
    public PlayerAction RTriggerButtonAction;
    public PlayerAction LBumperButtonAction;
    public PlayerAction RBumperButtonAction;
    public PlayerAction tabButtonAction;

    /// <summary>
    /// Creates all 22 actions with no bindings; InitializeButtons and OnDeviceAttached add them.
    /// </summary>
    public InControlActionSet()
    {
        // CreatePlayerAction registers each action in this set under the given name.
        upArrowAction = CreatePlayerAction("upArrowAction");
        downArrowAction = CreatePlayerAction("downArrowAction");
        leftArrowAction = CreatePlayerAction("leftArrowAction");
        rightArrowAction = CreatePlayerAction("rightArrowAction");
        backspaceButtonAction = CreatePlayerAction("backspaceButtonAction");
        escapeButtonAction = CreatePlayerAction("escapeButtonAction");
        enterButtonAction = CreatePlayerAction("enterButtonAction");
        LCtrlButtonAction = CreatePlayerAction("LCtrlButtonAction");
        AButtonAction = CreatePlayerAction("AButtonAction");
        HButtonAction = CreatePlayerAction("HButtonAction");
        scrollPositiveAction = CreatePlayerAction("scrollPositiveAction");
        scrollNegativeAction = CreatePlayerAction("scrollNegativeAction");
        scrollButtonAction = CreatePlayerAction("scrollButtonAction");
        spaceButtonAction = CreatePlayerAction("spaceButtonAction");
        joystickXAxis = CreatePlayerAction("joystickXAxis");
        joystickYAxis = CreatePlayerAction("JoystickYAxis");

        clickButtonAction = CreatePlayerAction("clickButtonAction");
        LTriggerButtonAction = CreatePlayerAction("LTriggerButtonAction");
        RTriggerButtonAction = CreatePlayerAction("RTriggerButtonAction");
        LBumperButtonAction = CreatePlayerAction("LBumperButtonAction");
        RBumperButtonAction = CreatePlayerAction("RBumperButtonAction");
        tabButtonAction = CreatePlayerAction("tabButtonAction");

        // This runs inside the constructor, so the InputService singleton must exist before the
        // set is built, and every new set adds its own subscription.
        BELRENEXSingletonBase<InputService>.Instance.OnControllerChangedEvent += OnDeviceAttached;
    }

    //Default button should always be set here
    //Platform specific buttons should be set in onDeviceAttached()
    public void InitializeButtons()
    {
        //Button type differences
        upArrowAction.AddDefaultBinding(InControl.Key.UpArrow);
        downArrowAction.AddDefaultBinding(InControl.Key.DownArrow);
        leftArrowAction.AddDefaultBinding(InControl.Key.LeftArrow);
        rightArrowAction.AddDefaultBinding(InControl.Key.RightArrow);
        backspaceButtonAction.AddDefaultBinding(InControl.Key.Backspace);
        escapeButtonAction.AddDefaultBinding(InControl.Key.Escape);
        enterButtonAction.AddDefaultBinding(InControl.Key.Return);
        LCtrlButtonAction.AddDefaultBinding(InControl.Key.LeftControl);
        AButtonAction.AddDefaultBinding(InControl.Key.A);
        HButtonAction.AddDefaultBinding(InControl.Key.H);
        // The two wheel directions map to separate actions, and the middle mouse button maps to
        // scrollButtonAction.
        scrollPositiveAction.AddDefaultBinding(InControl.Mouse.PositiveScrollWheel);
        scrollNegativeAction.AddDefaultBinding(InControl.Mouse.NegativeScrollWheel);
        scrollButtonAction.AddDefaultBinding(InControl.Mouse.MiddleButton);
        spaceButtonAction.AddDefaultBinding(InControl.Key.Space);
        tabButtonAction.AddDefaultBinding(InControl.Key.Tab);

        //Default Button
        upArrowAction.AddDefaultBinding(InControl.InputControlType.DPadUp);
        downArrowAction.AddDefaultBinding(InControl.InputControlType.DPadDown);
        leftArrowAction.AddDefaultBinding(InControl.InputControlType.DPadLeft);
        rightArrowAction.AddDefaultBinding(InControl.InputControlType.DPadRight);
        // Action2 is shared by enter, space and click, so a single pad press fires all three
        // actions in the same frame.
        enterButtonAction.AddDefaultBinding(InControl.InputControlType.Action2);
        spaceButtonAction.AddDefaultBinding(InControl.InputControlType.Action2);
        clickButtonAction.AddDefaultBinding(InControl.InputControlType.Action2);
        // Action1 to Action4 are InControl's standardized face-button controls, which each device
        // profile maps to its own physical buttons.
        escapeButtonAction.AddDefaultBinding(InControl.InputControlType.Action1);
        backspaceButtonAction.AddDefaultBinding(InControl.InputControlType.Action3);
        scrollPositiveAction.AddDefaultBinding(InControl.InputControlType.Plus);
        scrollPositiveAction.AddDefaultBinding(InControl.InputControlType.Minus);
        // LeftTrigger is bound both here and to LTriggerButtonAction below, so pressing it fires
        // both actions.
        LCtrlButtonAction.AddDefaultBinding(InControl.InputControlType.LeftTrigger);
        AButtonAction.AddDefaultBinding(InControl.InputControlType.Action4);
        HButtonAction.AddDefaultBinding(InControl.InputControlType.Action6);
        joystickXAxis.AddDefaultBinding(InControl.InputControlType.LeftStickX);
        joystickYAxis.AddDefaultBinding(InControl.InputControlType.LeftStickY);

        LTriggerButtonAction.AddDefaultBinding(InControl.InputControlType.LeftTrigger);
        RTriggerButtonAction.AddDefaultBinding(InControl.InputControlType.RightTrigger);
        LBumperButtonAction.AddDefaultBinding(InControl.InputControlType.LeftBumper);
        RBumperButtonAction.AddDefaultBinding(InControl.InputControlType.RightBumper);

        // These ListenOptions apply when the set listens for a new binding: unknown controllers
        // may supply one, and each action keeps at most four.
        ListenOptions.IncludeUnknownControllers = true;
        ListenOptions.MaxAllowedBindings = 4;
    }

    /// <summary>
    /// Runs on every controller change. It clears the two trigger actions and LCtrl, then rebinds
    /// them for the current layout. A full Nintendo controller gets its triggers back, and a single
    /// Joy-Con gets its SL and SR side buttons for the triggers, bumpers and LCtrl. Any other
    /// controller type gets no bindings back here after the clear.
    /// </summary>
    void OnDeviceAttached()
    {
        LTriggerButtonAction.ClearBindings();
        RTriggerButtonAction.ClearBindings();
        LCtrlButtonAction.ClearBindings();

        switch (BELRENEXSingletonBase<InputService>.Instance.CurrentControllerType())
        {
            case ControllerType.NintendoFull:
                LTriggerButtonAction.AddDefaultBinding(InControl.InputControlType.LeftTrigger);
                RTriggerButtonAction.AddDefaultBinding(InControl.InputControlType.RightTrigger);
                LCtrlButtonAction.AddDefaultBinding(InControl.InputControlType.LeftTrigger);
                break;
            // A single Joy-Con's SL and SR side buttons stand in for both the trigger and bumper
            // pairs, with SL also driving LCtrl.
            case ControllerType.NintendoJoyconRight:
                LTriggerButtonAction.AddDefaultBinding(InControl.InputControlType.RightSL);
                RTriggerButtonAction.AddDefaultBinding(InControl.InputControlType.RightSR);
                LBumperButtonAction.AddDefaultBinding(InControl.InputControlType.RightSL);
                RBumperButtonAction.AddDefaultBinding(InControl.InputControlType.RightSR);
                LCtrlButtonAction.AddDefaultBinding(InControl.InputControlType.RightSL);
                break;
            case ControllerType.NintendoJoyconLeft:
                LTriggerButtonAction.AddDefaultBinding(InControl.InputControlType.LeftSL);
                RTriggerButtonAction.AddDefaultBinding(InControl.InputControlType.LeftSR);
                LBumperButtonAction.AddDefaultBinding(InControl.InputControlType.LeftSL);
                RBumperButtonAction.AddDefaultBinding(InControl.InputControlType.LeftSR);
                LCtrlButtonAction.AddDefaultBinding(InControl.InputControlType.LeftSL);
                break;
        }

        //refresh console hints
        if (ConsoleHintsController.Instance) { ConsoleHintsController.Instance.RefreshHints(); }
    }
}
