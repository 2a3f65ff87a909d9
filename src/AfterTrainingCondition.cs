/*
 * Ties an event scene to the stat that was just trained. The condition is active only when column
 * 13 names a stat or column 14 gives a level. It compares the training window's current stat and
 * level against those targets, and it never holds back daily pooling.
 */
using System;
using UnityEngine;


[System.Serializable]
public class AfterTrainingCondition : LEEventSceneConditionBase
{
    public int TargetStatLevel = 0;
    public TargetAfterTrainingStats TargetStat;

    public override bool EvaluateForNewDayPooling()
    {
        // Always returns true, so this condition never keeps a scene out of the daily pool; only
        // Evaluate applies the stat test.
        return true;
    }

    public override bool Evaluate()
    {
        bool result = true;
        // With no training window, or no current stat, the condition passes.
        if (BELRENEXSingletonBase<TrainingWindow2Handler>.Instance != null && BELRENEXSingletonBase<TrainingWindow2Handler>.Instance.CurrentStat != null)
        {
            PlayerStat stat = BELRENEXSingletonBase<TrainingWindow2Handler>.Instance.CurrentStat;
            PlayerStats targetStat = BELRENEXSingletonBase<TrainingWindow2Handler>.Instance.PlayerStatToTrain;

            // TargetStat sits one above the PlayerStats value it matches, so a TargetStat of 2
            // matches stat 1. The level must be exactly equal, not merely higher.
            if ((((int)this.TargetStat)-1) == (int)targetStat && this.TargetStatLevel == stat.Level)
            {
                result = true;
            }
            else
            {
                result = false;
            }
        }

        return result;
    }

    public override void SetConfig(string[] config)
    {
        if (config.Length > 13)
        {
            if (!string.IsNullOrEmpty(config[13]))
            {
                // An empty column 13 keeps whatever TargetStat was already set.
                this.TargetStat = (TargetAfterTrainingStats)Enum.Parse(typeof(TargetAfterTrainingStats), config[13]);
            }

            // A missing column 14 or a non-numeric level leaves the level at 0. If TargetStat is
            // also 0, the condition turns inactive.
            if (config.Length <= 14 || !int.TryParse(config[14], out this.TargetStatLevel))
            {
                this.TargetStatLevel = 0;
            }

            if (this.TargetStatLevel == 0 && (int)this.TargetStat == 0)
            {
                this.isConditionActive = false;
                return;
            }

            this.isConditionActive = true;
            return;
        }

        this.isConditionActive = false;
    }
}
