/*
 * Turns a character's eyes left, right or to the centre. The direction is parsed from a string
 * once in SetConfig and applied through the SplitCharacterController singleton on entry, after
 * which the flow continues at once.
 */
using UnityEngine;
using Fungus;

[BELRENEXExtensionParseCallAttribute("eyeDirection", typeof(ChangeEyeDirectionVariables))]
[CommandInfo("Narrative", 
             "Eye Direction",
             "Just eye direction of a given character")]
public class ChangeEyeDirectionCommand : Command 
{
    [SerializeField] protected SplitCharacter character;
    public SplitCharacter TargetSplitCharacter{
        get{
            return character;
        }
    }
    
    [SerializeField] protected string stringConfig;
    public string StringConfig{
        get{
            return stringConfig;
        }
    }
    
    /// <summary>
    /// Not serialized, so it holds the parsed direction only after SetConfig has run.
    /// </summary>
    protected EyeDirections targetDirection;
    
    public override void OnEnter()
    {
        SplitCharacterController.Instance.ChangeCharacterEyeDirection(TargetSplitCharacter, targetDirection);
        Continue();
    }

    public override void SetConfig(CommandVariableBase config)
    {
        // Config objects of any other type reach only the base handling, and the character and
        // direction stay unchanged.
        base.SetConfig (config);
        ChangeEyeDirectionVariables eyeConfig = config as ChangeEyeDirectionVariables;
        if (eyeConfig != null)
        {
            SetConfig (eyeConfig);
        }
    }

    public void SetConfig(ChangeEyeDirectionVariables config)
    {
        character = config.Target as SplitCharacter;
        // The match is exact and case-sensitive after trimming. Example: " Left " gives LEFT, but
        // "left" or anything unknown gives CENTER.
        stringConfig = config.StringConfig.Trim ();
        if (StringConfig.Equals ("Left"))
        {
            targetDirection = EyeDirections.LEFT;
        }
        else if (StringConfig.Equals ("Right"))
        {
            targetDirection = EyeDirections.RIGHT;
        }
        else
        {
            targetDirection = EyeDirections.CENTER;
        }
    }

}
