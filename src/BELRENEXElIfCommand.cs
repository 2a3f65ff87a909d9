/*
 * Else If condition. It reports itself as an else-if and both opens and closes a block, so Else
 * commands do not treat it as the end of a branch. Its configuration sets the expression that the
 * shared condition evaluation parses.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Fungus;

[CommandInfo("VN Manager/Conditions",
             "Else If",
             "If above if is not met- will check this current one")]
[AddComponentMenu("")]
public class BELRENEXElIfCommand : BELRENEXVariableCondition
{
    protected override bool IsElseIf { get { return true; } }


    public override bool OpenBlock()
    {
        return true;
    }

    public override bool CloseBlock()
    {
        return true;
    }

    public override void SetConfig(CommandVariableBase config)
    {
        // A config of any other type becomes null through the as-cast before the typed overload
        // reads it.
        SetConfig(config as IfCommandVariables);
    }

    /// <summary>
    /// Both fields get the same text, but EvaluateCondition reloads conditionToParse from
    /// variableName, so variableName is the one parsed.
    /// </summary>
    public void SetConfig(IfCommandVariables config)
    {
        conditionToParse = config.VariableToCheck;
        variableName.stringVal = config.VariableToCheck;

    }
}
