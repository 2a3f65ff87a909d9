/*
 * Gates a scene on a boolean expression over game variables, taken from column 4 of the config
 * row; Evaluate hands the text to a parser that is set up on first use. VariableConditionSet tests
 * a single variable, negated unless its value is "1".
 */
using com.calitha.goldparser;
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class VariableConditionSet
{
    public string VariableName;
    public string VariableValue = "1";
    public bool Pass()
    {
        // Only the exact string "1" reads the variable as is; any other value, including "0",
        // negates it.
        if (this.VariableValue.Equals("1"))
        {
            return DataContainerBase<VNDataManager>.Instance.GetBool(this.VariableName);
        }
        else
        {
            return !DataContainerBase<VNDataManager>.Instance.GetBool(this.VariableName);
        }
    }

    public void SetConfig(string[] config)
    {
        this.VariableName = config[0].Trim();
        if (config.Length > 1) //has value
        {
            this.VariableValue = config[1].Trim();
        }
        else
        {
            this.VariableValue = "1"; //default not negate
        }
    }

}

[System.Serializable]
public class EventVariablesCondition : LEEventSceneConditionBase
{
    [SerializeField] private List<VariableConditionSet> variablesToCheck = new List<VariableConditionSet>();
    [SerializeField] private string conditionToParse = "";
    #region Methods

    void LoadBoolParser()
    {
        Debug.Log("Initializing boolean parser");
        var boolParserLocation = "belrenex-bool-parser.cgt";
        MyParser.InitParser(Application.streamingAssetsPath + "/" + boolParserLocation);
    }

    public override bool Evaluate()
    {
        // The parser is loaded lazily from a grammar file in the streaming assets folder the first
        // time any condition evaluates.
        if (MyParser.Instance == null)
        {
            this.LoadBoolParser();
        }
        return MyParser.Instance.Parse(this.conditionToParse);
       
    }

    #endregion

    #region IConfigReadable

    public override void SetConfig(string[] config)
    {
        //This just means cancel evaluation
        if (String.IsNullOrEmpty(config[4]))
        {
            this.isConditionActive = false;
            return;
        }
        else
        {
            this.isConditionActive = true;
        }

        this.conditionToParse = config[4];


    }
    #endregion
}
