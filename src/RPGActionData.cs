/*
 * Describes one battle action as inspector-editable data, using private serialized fields with
 * read-only getters for name, id, description, target count and kind, speed modifier, message,
 * sprite state and action code.
 */
using UnityEngine;

[System.Serializable]
public class RPGActionData {
    [SerializeField]
    private string _Name;
    [SerializeField]
    private int _ID;
    [SerializeField]
    private string _Description = "Sample skil description";
    [SerializeField]
    private Action_Target_Numbers _ActionTargetNumber;
    [SerializeField]
    private Action_Target _ActionTargetType = Action_Target.ENEMY;
    [SerializeField]
    private float _SpeedModifier = 1f;
    [SerializeField]
    private string _ActionString = "$u is doing something to $t";
    [SerializeField]
    private RPGSpriteStates _SpriteNeeded = RPGSpriteStates.ABILITY;
    /// <summary>
    /// Written in the Name(params) form, separated by '|', that RPGCharacterAction.ProcessAction
    /// and ParseAction read; the default means Damage with parameter Atk.
    /// </summary>
    [SerializeField]
    private string _ActionCode = "Damage(Atk)";

    //Getters
    public string Name {
        get {
            return _Name;
        }

    }

    public int ID {
        get {
            return _ID;
        }

    }

    public string Description {
        get {
            return _Description;
        }
    }

    public Action_Target_Numbers ActionTargetNumber {
        get {
            return _ActionTargetNumber;
        }
    }

    public Action_Target ActionTargetType {
        get {
            return _ActionTargetType;
        }
    }

    public float SpeedModifier {
        get {
            return _SpeedModifier;
        }
    }

    public string ActionString {
        get {
            return _ActionString;
        }
    }

    public RPGSpriteStates SpriteNeeded {
        get {
            return _SpriteNeeded;
        }
    }

    public string ActionCode {
        get {
            return _ActionCode;
        }
    }
}
