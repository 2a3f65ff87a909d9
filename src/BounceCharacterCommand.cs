/*
 * Bounces a character portrait with iTween. OnEnter picks the target object: a split character
 * that is on stage and shown, or the portrait image of a plain character. It hands the bounce
 * count to the target's iBounceable component, and then the base iTweenCommand entry runs. DoTween
 * starts the upward leg. Each leg names a completion message ("JumpUpDone" or "BounceDone") that
 * is sent to the target object with the character as its parameter, which lets the target chain
 * the later legs.
 */
using UnityEngine;
using System.Collections;
using Fungus;

[BELRENEXExtensionParseCallAttribute("bounce", typeof(BounceCharacterVariables))]
[CommandInfo("Character Animations",
             "Bounce Character",
             "Bounces the selected character")]

public class BounceCharacterCommand : iTweenCommand
{
    /// <summary>
    /// number is the bounce count and strength is the vertical distance, in world units, of each
    /// leg.
    /// </summary>
    [SerializeField] protected Character character;
    [SerializeField] protected IntegerData number = new IntegerData(1);
    [SerializeField] protected FloatData strength;

    public  Character characterObj{
        get{
            return character;
        }
    } 

    private int currentBounces;

    protected override void OnEnable()
    {
        base.OnEnable();
        currentBounces = 0;
    }

    public void CreateAndDoJumpUpTween()
    {
        Hashtable jumpUpParams = new Hashtable();

        // Aims the tween at the current position plus strength upward. Each leg takes half the
        // duration, so with the 0.35 s that SetConfig sets, a leg lasts 0.175 s.
        jumpUpParams.Add("position", _targetObject.Value.transform.position + new Vector3(0, (float)strength, 0));
        jumpUpParams.Add("time", _duration.Value / 2);
        jumpUpParams.Add("easetype", iTween.EaseType.easeOutQuad);
        jumpUpParams.Add("oncomplete", "JumpUpDone");
        jumpUpParams.Add("oncompletetarget", _targetObject.Value);
        jumpUpParams.Add("oncompleteparams", character);

        iTween.MoveTo(_targetObject.Value, jumpUpParams);
    }

    public void CreateAndDoJumpDownTween() {
        Hashtable jumpDownParams = new Hashtable ();

        // Moves down by strength from wherever the object is when this is called, so the pair only
        // returns to the start if the up leg finished fully.
        jumpDownParams.Add ("position", _targetObject.Value.transform.position + new Vector3 (0, -((float)strength), 0));
        jumpDownParams.Add("time", _duration.Value / 2);
        jumpDownParams.Add ("easetype", iTween.EaseType.easeOutBack);
        jumpDownParams.Add ("oncomplete", "BounceDone");
        jumpDownParams.Add ("oncompletetarget", _targetObject.Value);
        jumpDownParams.Add ("oncompleteparams", character);

        iTween.MoveTo(_targetObject.Value, jumpDownParams);

    }

    public override void DoTween ()
    {
        // When no target resolves, the command finishes at once through the completion handler
        // instead of leaving the flow waiting.
        if (!GetTarget (ref _targetObject, character)) {
            OniTweenComplete (this);
            return;
        }

        waitUntilFinished = false;
        CreateAndDoJumpUpTween();
    }

    public override void OnEnter ()
    {
        currentBounces = 0;
        // Split characters are looked up on stage by NameText. Only one whose status is SHOW
        // becomes the target; anything else leaves the target null.
        if (character is SplitCharacter) {
            _targetObject = new GameObjectData (null);
            if (SplitCharacterController.Instance != null) {
                SplitCharacter chr = SplitCharacterController.Instance.GetCharacterOnStage (character.NameText);

                if(chr != null && chr.splitCharacterStatus == SplitCharacterStatuses.SHOW)
                    _targetObject = new GameObjectData (chr.gameObject);
            }
        } else {
            _targetObject = new GameObjectData (character.State.portraitImage.gameObject);

        }

        // A null target means there is nothing visible to bounce, so the flow continues and the
        // base entry is skipped.
        if (_targetObject.Value == null) {
            Continue ();
            return;
        }

        // The target must have an iBounceable component. It gets the count before the base entry
        // starts the tween.
        _targetObject.Value.GetComponent<iBounceable> ().InitTween ((int)number, this);

        base.OnEnter ();
    }

    public override void SetConfig (CommandVariableBase config)
    {
        SetConfig(config as BounceCharacterVariables);
    } 

    public void SetConfig(BounceCharacterVariables config)
    {
        // The duration is fixed at 0.35 s whatever the config holds.
        _duration.floatVal = 0.35f;
        character = config.Target;
        
        if (character is SplitCharacter) {
            ChangeTargetObj (character.gameObject);
        }

        number.integerVal = config.Bounces;
        strength.floatVal = config.Strength;
    }

    protected override void OniTweenComplete (object param)
    {
        base.OniTweenComplete (param);

        if (_targetObject.Value != null)
        {
            // After the movement ends, the target's SplitCharacter component is asked to refresh
            // its position.
            _targetObject.Value.GetComponent<SplitCharacter> ().RefreshCharacterPosition ();
        }
    }
}
