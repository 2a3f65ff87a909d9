/*
 * Base for the If and Else If commands. The condition text in variableName is handed to a shared
 * parser instance for a true or false result. When the VN data manager holds target scene data,
 * that result is replaced by whether the Call directly after this condition targets a block listed
 * in the recorded block path. Two helpers apply compareOperator to strings or integers.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.Serialization;
using Fungus;

public abstract class BELRENEXVariableCondition: Fungus.Condition
{

    [Tooltip("The type of comparison to be performed")]
    [SerializeField]
    protected CompareOperator compareOperator = CompareOperator.Equals;

    [Tooltip("The variable to get- MUST NOT BE NULL")]
    [SerializeField]
    protected StringData variableName;

    [Tooltip("Value to compare against- if left blank will assume as a normal if bool")]
    [SerializeField]
    protected StringData stringData;


    protected string conditionToParse = "";

    protected override bool EvaluateCondition()
    {
        bool equals = false;
        // The serialized variableName always overrides whatever SetConfig stored earlier.
        conditionToParse = variableName.stringVal;


        // With no parser instance, the condition stays false.
        if (com.calitha.goldparser.MyParser.Instance != null)
            equals = com.calitha.goldparser.MyParser.Instance.Parse(conditionToParse);

        if (DataContainerBase<VNDataManager>.Instance.HasTargetSceneData)
        {
            // The next command is found by index: a condition at index 4 looks at index 5. If that
            // command is not a Call, the parsed result stands.
            var commandInList = ParentBlock.CommandList.Find((x) => x.CommandIndex == this.CommandIndex+1);
            if (commandInList is Call localcall)
            {
                if (DataContainerBase<VNDataManager>.Instance.blockPath.Contains(localcall.TargetBlockName))
                {
                    Debug.LogWarning(localcall.TargetBlockName +" command found in path- forcing");
                    equals = true;
                }
                else
                {
                    Debug.LogWarning(localcall.TargetBlockName + " command found not in path- forcing");
                    equals = false;
                }
            }
        }

        return equals;
    }

    /// <summary>
    /// Only Equals and NotEquals are handled here; any ordering operator falls through and returns
    /// false.
    /// </summary>
    protected bool Evaluate(string rhs, string lhs)
    {
        bool equals = false;

        Debug.Log("comparing " + rhs + " " + lhs + " " + compareOperator.ToString());

        switch (compareOperator)
        {
            case CompareOperator.Equals:
                equals = (rhs.Equals(lhs));
                break;
            case CompareOperator.NotEquals:
                equals = !(rhs.Equals(lhs));
                break;
        }
        return equals;
    }

    /// <summary>
    /// Only the four ordering operators are handled; Equals or NotEquals return false. For example,
    /// rhs 3, lhs 5 with LessThan gives true.
    /// </summary>
    protected bool EvaluateInt(int rhs, int lhs)
    {
        bool equals = false;

        switch (compareOperator)
        {
            case CompareOperator.GreaterThan:
                equals = (rhs > lhs) ? true : false;
                break;
            case CompareOperator.GreaterThanOrEquals:
                equals = (rhs >= lhs) ? true : false;
                break;
            case CompareOperator.LessThan:
                equals = (rhs < lhs) ? true : false;
                break;
            case CompareOperator.LessThanOrEquals:
                equals = (rhs <= lhs) ? true : false;
                break;
        }

        return equals;
    }

    protected override bool HasNeededProperties()
    {
        // The command counts as configured as soon as variableName has text; stringData is not
        // required.
        return !(string.IsNullOrEmpty(variableName.stringVal));
    }

    public override bool HasReference(Variable variable)
    {
        return true;
    }

    public override Color GetButtonColor()
    {
        return new Color32(253, 253, 0, 255);
    }

}
