// Stand-in for InControl (namespace InControl): no controller is attached. A PlayerAction bound to a Key
// answers from UnityEngine.Input (the keys the host presses, by the same name in KeyCode); mouse and
// controller bindings, the devices and their sticks never report anything.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace InControl
{
    public enum Key { A, H, Backspace, Escape, Return, Space, LeftControl, Tab, UpArrow, DownArrow, LeftArrow, RightArrow }

    public enum Mouse { MiddleButton, PositiveScrollWheel, NegativeScrollWheel }

    public enum InputControlType
    {
        Action1, Action2, Action3, Action4, Action6,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftBumper, RightBumper, LeftTrigger, RightTrigger, LeftStickX, LeftStickY,
        LeftSL, LeftSR, RightSL, RightSR, Plus, Minus,
    }

    public class OneAxisInputControl
    {
        public virtual bool IsPressed { get { return false; } }
        public virtual bool WasPressed { get { return false; } }
        public virtual bool WasReleased { get { return false; } }
        public float Value { get { return IsPressed ? 1f : 0f; } }
    }

    public class TwoAxisInputControl
    {
        public float StateThreshold { get; set; }
        public OneAxisInputControl Up { get; } = new OneAxisInputControl();
        public OneAxisInputControl Down { get; } = new OneAxisInputControl();
        public OneAxisInputControl Left { get; } = new OneAxisInputControl();
        public OneAxisInputControl Right { get; } = new OneAxisInputControl();

        /// <summary>Follows the given control: nothing moves, no stick is attached.</summary>
        public void Filter(TwoAxisInputControl twoAxisInputControl, float deltaTime) { }
    }

    public class InputDevice
    {
        public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
        public bool AnyButtonWasPressed { get { return false; } }

        public void Vibrate(float intensity) { }
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; } = new InputDevice();
        public static ReadOnlyCollection<InputDevice> Devices { get; } = new List<InputDevice>().AsReadOnly();
    }

    public class BindingListenOptions
    {
        public bool IncludeUnknownControllers { get; set; }
        public int MaxAllowedBindings { get; set; }
    }

    public class PlayerAction : OneAxisInputControl
    {
        private readonly List<KeyCode> keys = new List<KeyCode>();

        public PlayerAction(string name) { Name = name; }

        public string Name { get; }

        public override bool IsPressed { get { return keys.Exists(Input.GetKey); } }
        public override bool WasPressed { get { return keys.Exists(Input.GetKeyDown); } }
        public override bool WasReleased { get { return keys.Exists(Input.GetKeyUp); } }

        public void AddDefaultBinding(Key key) { keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), key.ToString())); }
        public void AddDefaultBinding(Mouse mouse) { }
        public void AddDefaultBinding(InputControlType control) { }
        public void ClearBindings() { keys.Clear(); }
    }

    public class PlayerActionSet
    {
        public InputDevice ActiveDevice { get { return InputManager.ActiveDevice; } }
        public BindingListenOptions ListenOptions { get; } = new BindingListenOptions();

        protected PlayerAction CreatePlayerAction(string name) { return new PlayerAction(name); }
    }
}
