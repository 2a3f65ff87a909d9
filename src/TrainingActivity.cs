/*
 * A training activity. Do advances time through the base class, then trains StatToTrain by the
 * value of the StatusTime entry that matches selectedTrainingType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StatusTime
{
    public TrainingTypes trainingType;

    public int StatValue = 2;

    public int trainTime = 60;

    public int variance = 1;

    /// <summary>
    /// Outside the tutorial the value is scaled by the training multiplier and truncated. For
    /// example, StatValue 2 gives 3 with multiplier 1.5, and 2 with 1.3.
    /// </summary>
    public int ModifiedStatValue
    {
        get
        {
            if (TutorialManager.Instance == null)
            {
                return StatValue;
            }
            if (TutorialManager.Instance.IsTutorial)
            {
                return StatValue;
            }
            return (int)((float)StatValue * DataContainerManagerBase<LEDataContainerManager>.Instance.CurrentMultipliers.TrainingExpMultiplier);
        }
    }
}
public class TrainingActivity : TownActivityBase
{
    public List<StatusTime> statToTrain = new List<StatusTime>();

    public PlayerStats StatToTrain;

    public TrainingTypes selectedTrainingType;

    public override void Do()
    {
        base.Do();
        Train();
    }

    public StatusTime GetTrainData()
    {
        return statToTrain.Find((StatusTime x) => x.trainingType == selectedTrainingType);
    }

    public void Train()
    {
        // The zero training type skips training. Any other selected type needs a matching entry,
        // or Find returns null and the next line throws.
        if (selectedTrainingType != 0)
        {
            StatusTime statusTime = statToTrain.Find((StatusTime x) => x.trainingType == selectedTrainingType);
            DataContainerBase<PlayerDataContainer>.Instance.TrainStat(StatToTrain, statusTime.ModifiedStatValue);
        }
    }
}
