/*
 * Keeps two UI Image fill amounts in step, setting them at once or tweening them over five seconds
 * with iTween. A tween whose target is not above the previous value wraps past full, and the first
 * wrap fires an optional level-up callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BarSet
{
    public Image ShineBar;
    public Image Bar;

    public void SetBarValue(float prevValue, float fillValue, bool doAnim, Action onLevelUp = null)
    {
        // Both images are required. If either is missing the call does nothing, and onLevelUp is
        // never invoked.
        if (ShineBar == null || Bar == null)
            return;

        // The tween closure captures this flag, so onLevelUp fires at most once per call, even
        // though onupdate keeps running after the wrap.
        bool leveledUp = false;

        if (doAnim)
        {
            // prevValue only chooses the branch, and the tween starts from ShineBar's current
            // fill. For example, prev 0.8 and fill 0.3 tween to 1.3. Values of 1 or more are shown
            // minus 1, so the bar fills, then runs from 0 to 0.3.
            if (fillValue <= prevValue)
            {
                iTween.ValueTo(ShineBar.gameObject, iTween.Hash("from", ShineBar.fillAmount, "to", (fillValue + 1), "time", 5f,
                "onupdate", (Action<System.Object>)((newVal) =>
                {
                    if ((float)newVal >= 1)
                    {
                        ShineBar.fillAmount = (float)newVal - 1;
                        Bar.fillAmount = (float)newVal - 1;

                        if (!leveledUp)
                        {
                            leveledUp = true;
                            onLevelUp?.Invoke();
                        }
                    }
                    else
                    {
                        ShineBar.fillAmount = (float)newVal;
                        Bar.fillAmount = (float)newVal;
                    }
                })));
            }
            else
            {
                iTween.ValueTo(ShineBar.gameObject, iTween.Hash("from", ShineBar.fillAmount, "to", (fillValue), "time", 5f,
                "onupdate", (Action<System.Object>)((newVal) =>
                {
                    Bar.fillAmount = ((float)newVal);
                    ShineBar.fillAmount = ((float)newVal);
                })));
            }
        }
        else
        {
            ShineBar.fillAmount = fillValue;
            Bar.fillAmount = fillValue;
        }
    }
}
