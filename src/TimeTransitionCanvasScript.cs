using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ObriTro;

/// <summary>
/// Script that handles the transition time between panels
/// </summary>
public class TimeTransitionCanvasScript : MonoBehaviour
{
    public Text dateText;
    public Text timeText;

    private bool tweenHours;
    private bool tweenMins;

    private CanvasGroup canvGroup;

    public event OnTimeTweenStartHandler OnTimeTweenStart;
    public delegate void OnTimeTweenStartHandler();

    public event OnTimeTweenStartHandler OnTimeTweenEnd;
    public delegate void OnTimeTweenEndHandler();

    private void OnDestroy()
    {
        TransitionHandler.Instance.DestroyInputBlock();
    }

    /// <summary>
    /// Start the transition canvas
    /// </summary>
    /// <param name="fromTime">The start time</param>
    /// <param name="toTime">The time to end</param>
    /// <param name="time">The total time transition</param>
    /// <param name="enterDelay">The time transition from starting clock to moving hour/min values</param>
    /// <param name="exitDelay">The time transition from moving hour/mins values to ending clock</param>
    public void Init (MedivalDateTime fromTime, MedivalDateTime toTime, float time, float enterDelay, float exitDelay, bool playShimmer)
    {
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        TransitionHandler.Instance.CreateInputBlock();

        AlterText(fromTime);

        TextFade(0f, 1f, enterDelay, delegate 
        {
            TimeTween(fromTime, toTime, time, exitDelay, playShimmer);
        });
    }

    /// <summary>
    /// This function changes the hour and minute text
    /// </summary>
    /// <param name="dateTime">Date time to use as text</param>
    private void AlterText (MedivalDateTime dateTime)
    {
        timeText.text = dateTime.GetTimeString(dateTime.Hour, dateTime.Mins, false);
        dateText.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("monthText") + " " + dateTime.GetMonthString() +
                ", " + dateTime.GetCurrentDayString(dateTime.Day, true) + " " + dateTime.GetDayString(dateTime.Day);
    }

    /// <summary>
    /// Start the text fade in-out function. This function does not include moving the hour and minute text
    /// </summary>
    /// <param name="fromAlpha">The start alpha value 0.0-1.0</param>
    /// <param name="toAlpha">The end alpha value 0.0-1.0</param>
    /// <param name="enterDelay">The time delay this animation will take</param>
    /// <param name="onCompleteMethod">Any method to call on completing alpha fade</param>
    private void TextFade(float fromAlpha, float toAlpha, float enterDelay, UnityAction onCompleteAction = null)
    {
        Color newColor = new Color(1f, 1f, 1f, fromAlpha);

        iTween.ValueTo(gameObject, iTween.Hash("from", fromAlpha, "to", toAlpha, "time", enterDelay + 0.5f, "delay", 0.1f, "onupdate", (Action<object>)(newVal => {
            newColor.a = (float)newVal;
            dateText.color = newColor;
            timeText.color = newColor;
        }), "oncomplete", (Action<object>)(newVal => {
            if (onCompleteAction != null)
            {
                onCompleteAction();
            }
        })));
    }

    /// <summary>
    /// This function starts the tween of hours and minue values
    /// </summary>
    /// <param name="fromTime">The start time</param>
    /// <param name="toTime">The end time</param>
    /// <param name="time">The time duration of tween</param>
    /// <param name="exitDelay">Pause time before ending</param>
    private void TimeTween(MedivalDateTime fromTime, MedivalDateTime toTime, float time, float exitDelay, bool shimmer)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", fromTime.ToMins(), "to", toTime.ToMins(), "time", time, "easeType", iTween.EaseType.easeOutCirc, "onstart", (Action<object>)(newVal => {
            if (OnTimeTweenStart != null)
            {
                OnTimeTweenStart();
            }
            if (shimmer)
            {
                BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("MorningShimmerSFX");
            }
        }), "onupdate", (Action<object>)(newVal => {
            int threshold = Mathf.RoundToInt((float)newVal);
            int days = threshold / 43200;
            int hours = (threshold - (days * 43200)) / 1440;
            int mins = (threshold - (days * 43200) - (hours * 1440)) / 60;
            int secs = threshold - (days * 43200) - (hours * 1440) - (mins * 60);

            AlterText(new MedivalDateTime(days, hours, mins, secs));
        }), "oncomplete", (Action<object>)(newVal => {
            EndDelay(exitDelay);
        })));
    }
    
    /// <summary>
    /// Ends the time transition. This includes animating the hours and mins (clock) text back to its original position
    /// </summary>
    /// <param name="endDelay">Delay pause time when transitioning to end function</param>
    private void EndDelay(float endDelay)
    {
        TextFade(1f, 0f, endDelay, delegate
        {
            if (OnTimeTweenEnd != null)
            {
                OnTimeTweenEnd();
            }
            BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup();
        });
    }

}
