/*
 * Plain If condition. Its configuration stores the expression, and its true or false result comes
 * from the shared evaluation in BELRENEXVariableCondition.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Fungus;

[CommandInfo("VN Manager/Conditions",
             "If",
             "If the condition set in the variable is true- execute the stuff below")]
[AddComponentMenu("")]
public class BELRENEXIfCommand : BELRENEXVariableCondition
{
    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as IfCommandVariables);
    }

    public void SetConfig(IfCommandVariables config)
    {
        // EvaluateCondition re-reads variableName, so that field decides what gets parsed.
        conditionToParse = config.VariableToCheck;
        variableName.stringVal = config.VariableToCheck;

    }
}
