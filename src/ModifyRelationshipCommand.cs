/*
 * Command that changes a heroine's affection. A positive change is scaled by the current
 * relationship-gain multiplier and then topped up with a per-girl bonus; a zero or negative change
 * passes through unchanged. GirlsDataContainer receives the final amount, while VNManager is told
 * the scaled change without the bonus. BuildCommand produces a tab-separated line beginning with
 * the modifyRelationship keyword.
 */
using Fungus;
using UnityEngine;
using ObriTro;

[BELRENEXExtensionParseCall("modifyRelationship", typeof(ModifyRelationshipVariables))]
[CommandInfo("VN Manager",
             "Modify Relationship",
             "Modifies the relationship with a given character")]
[AddComponentMenu("")]
public class ModifyRelationshipCommand : Command
{

    public Girls GirlToModify;
    public int RelationshipValue;

    public override void OnEnter()
    {
        if(DataContainerBase<GirlsDataContainer>.Instance != null)
        {
            int relationshipChange = RelationshipValue;
            if(relationshipChange > 0)
            {
                // Example: 10 with multiplier 1.5 gives 15; the cast truncates, so 3 with 1.5
                // gives 4, not 4.5.
                relationshipChange = (int)((float)relationshipChange * DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentMultipliers.RelationshipGainMultiplier);
            }

            int endRelAmount = relationshipChange;
            if (relationshipChange > 0)
            {
                // The bonus is computed from the already scaled change.
                endRelAmount += GirlsDataContainer.GetGirlBonusRelationship(GirlToModify, relationshipChange);
            }
            DataContainerBase<GirlsDataContainer>.Instance.ModifyAffection(GirlToModify, endRelAmount);
            VNManager.Instance.AddRelationshipChanged(GirlToModify, relationshipChange);
        }
        else
        {
            UnityEngine.Debug.LogError("No girls controller found- wat");
        }
        Continue();
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as ModifyRelationshipVariables);
    }

    public void SetConfig(ModifyRelationshipVariables config)
    {
        //grabs fungus type
        this.GirlToModify = config.TargetGirl;
        this.RelationshipValue = config.RelationshipChange;
    }

    public static string BuildCommand(string character, string relationshipChange)
    {
        string command = "";
        command += "modifyRelationship";
        command += "\t" + character;
        command += "\t" + relationshipChange;
        return command;
    }
}
