using System.Collections;
using UnityEngine;
#if UNITY_5_4_OR_NEWER
using UnityEngine.Events;
#endif
using UnityEngine.Serialization;
using Fungus;

/// <summary>
/// Shakes the selected character
/// </summary>
[BELRENEXExtensionParseCall("shake", typeof(ShakeCharacterVariables))]
[CommandInfo("Character Animations",
             "Shake Character",
             "Shakes the selected character")]
public class ShakeCharacterCommand : iTweenCommand
{
    [SerializeField] protected Character character;

    public Character characterObj
    {
        get
        {
            return character;
        }
    }

    [Tooltip("Apply the transformation in either the world coordinate or local cordinate system")]
    [SerializeField] protected Space space = Space.Self;

    [Tooltip("A translation offset in space the GameObject will animate to")]
    [SerializeField] protected Vector3Data amt;

    [HideInInspector, FormerlySerializedAs("amount")] public Vector3 amountOld;

    public void CreateAndDoShakeTween()
    {
        Hashtable tweenInfo = new Hashtable();
        tweenInfo.Add("name", _tweenName.Value);
        tweenInfo.Add("amount", amt.Value);
        tweenInfo.Add("space", space);
        tweenInfo.Add("time", _duration.Value);
        tweenInfo.Add("easetype", easeType);
        tweenInfo.Add("looptype", loopType);
        tweenInfo.Add("oncomplete", "OnShakeComplete");
        tweenInfo.Add("oncompletetarget", _targetObject.Value);
        iTween.ShakePosition(_targetObject.Value, tweenInfo);
    }

    public override void DoTween()
    {
        LeanTween.cancel(_targetObject.Value, true);

        if (!GetTarget(ref _targetObject, character))
        {
            OniTweenComplete(this);
            return;
        }

        _targetObject.Value.GetComponent<iShakable>().InitTween(this);

        waitUntilFinished = false; // Can't wait until finish if this is an infinite loop
        CreateAndDoShakeTween();
    }

    public override void TweenCompleteCall()
    {
        base.TweenCompleteCall();
        if (_targetObject.Value != null)
        {
            _targetObject.Value.GetComponent<SplitCharacter>().RefreshCharacterPosition(); // Refresh split character position
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (amountOld != default(Vector3))
        {
            amt.Value = amountOld;
            amountOld = default(Vector3);
        }
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as ShakeCharacterVariables);
    }

    public void SetConfig(ShakeCharacterVariables config)
    {
        character = config.Target;
        if (character is SplitCharacter)
            ChangeTargetObj(character.gameObject);
        _duration.Value = config.Duration;

        amt.Value = config.Amount;
    }
}
