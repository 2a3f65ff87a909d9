/*
 * Shows experience progress with a text label, a current bar and a projected bar, built from
 * previous, current and projected PlayerStat values. The animated mode only tweens the current
 * bar, and changes the projected bar when that tween wraps past full. Otherwise the text and both
 * bars are set at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class EXPBar
{
    public Text ExpText;
    public BarSet CurrentExpBar;
    public BarSet ProjectedExpBar;

    public void UpdateBar(PlayerStat prevStat, PlayerStat stat, PlayerStat projectedStat, int toAdd = -1 , bool doAnim = false, bool isResultBar = false)
    {
        if (doAnim)
        {
            if(prevStat != null)
            {
                // This animates only when prevStat is given. The projected bar changes only inside
                // the level-up callback, so it updates only if the current bar wraps.
                CurrentExpBar.SetBarValue(prevStat.CurrentExp / prevStat.RequiredExp, stat.CurrentExp / stat.RequiredExp, doAnim, () =>
                 {
                     ProjectedExpBar.SetBarValue(0, Mathf.Min(projectedStat.CurrentExp / projectedStat.RequiredExp, 1f), false);
                 });
            }
        }
        else
        {
            // Gives "current/required", plus " +N" unless isResultBar is set. N is toAdd, or
            // projected minus current exp when toAdd is -1. For example, 40/100 with 70 projected
            // gives "40/100 +30".
            ExpText.text = $"{stat.CurrentExp}/{stat.RequiredExp}{(isResultBar ? "" : $" +{(toAdd == -1 ? projectedStat.CurrentExp - stat.CurrentExp : toAdd)}")}";
            CurrentExpBar.SetBarValue(0, (stat.CurrentExp / stat.RequiredExp), doAnim);
            // At the same level the projected fill is capped at 1. A projected stat at any other
            // level shows a full bar.
            if (projectedStat.Level == stat.Level)
            {
                ProjectedExpBar.SetBarValue(0, Mathf.Min(projectedStat.CurrentExp / projectedStat.RequiredExp, 1f), doAnim);
            }
            else
            {
                ProjectedExpBar.SetBarValue(0, 1, doAnim);
            }
        }
    }
}
