/*
 * Serializable settings for one character on a fertility day: its scene object, the scene it
 * plays, default expressions, and an ask-out check read as a boolean from the VN data.
 */
using UnityEngine;

[System.Serializable]
public class FertilityDayCharacterDisplay
{
    public Girls TargetGirl;

    public GameObject CharacterObject;

    public bool CanAskOut
    {
        get
        {
            return DataContainerBase<VNDataManager>.Instance.GetBool(AskableVariable);
        }
    }

    public string AskableVariable = "";
    public string FertilityDayScene = "";

    public string defaultExpressionAskable = "smile";
    public string defaultExpressionDenied = "smile";
}
