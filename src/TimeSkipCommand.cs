/*
 * Command that advances the clock by minsToSkip minutes. When destinationTime is non-empty, it
 * first replaces minsToSkip with the minutes needed to reach the morning, afternoon or night slot.
 * OnEnter can show a full-screen transition popup and then waits for OnTimeTweenEnd to continue;
 * otherwise it sets the time and continues at once. Both skip paths set the time immediately.
 */
using Fungus;
using UnityEngine;

[BELRENEXExtensionParseCall("timeskip", typeof(SkipTimeVariables))]
[CommandInfo("Love Esquire",
             "Skip Time",
             "Skips time in minuetes")]
public class TimeSkipCommand : Command
{
    public string destinationTime = ""; // will overwrite "minsToSkip" - options are morning, afternoon, night
    public int minsToSkip;
    public bool isAnimateFullScreen;
    public bool isAnimateImidiate;

    GameObject timeSkipObj;

    public override void DoOnInstaSkip()
    {
        if (destinationTime != "")
        {
            ConvertToMins();
        }
        SkipTimeImmediate();
        Continue();
    }

    public override void DoOnSkip()
    {
        if (destinationTime != "")
        {
            ConvertToMins();
        }
        SkipTimeImmediate();
        Continue();
    }

    public override void OnEnter()
    {
        if (destinationTime != "")
        {
            ConvertToMins();
        }

        if (isAnimateFullScreen == true)
        {
            timeSkipObj = null;
            // Fallback start of month 0, day 0, 6:00, used for the popup only when no
            // TimeDataContainer exists.
            MedivalDateTime currDateTime = new MedivalDateTime(0,0,6,0);
            if(DataContainerBase<TimeDataContainer>.Instance != null)
            {
                currDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
            }

			bool isNight = false;
			// Night is judged from the arrival time, using MedivalDateTime's addition of minutes.
			if ( (currDateTime + minsToSkip).DayStatus == DayStatuses.EVENING)
			{
				isNight = true;
			}

			BELRENEXSingletonBase<PopupService>.Instance.ShowTimeTransitionPopup(currDateTime, currDateTime + minsToSkip, ref timeSkipObj,4f,3.5f, 1f, isNight);
            timeSkipObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd += ContinueAfterPopup;
            //instant is set so that the popup will play fully out
            isAnimateImidiate = true;
        }
        if (DataContainerBase<TimeDataContainer>.Instance != null)
        {
            // The stored time moves now, before the popup finishes; only Continue waits for it.
            DataContainerBase<TimeDataContainer>.Instance.SetDateTimeHeld(DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime + minsToSkip, isAnimateImidiate);
        }
        if (isAnimateFullScreen == false)
        {
            Continue();
        }
    }

    /// <summary>
    /// Always passes true as the held flag, whatever isAnimateImidiate holds.
    /// </summary>
    void SkipTimeImmediate()
    {
        if (DataContainerBase<TimeDataContainer>.Instance != null)
        {
            DataContainerBase<TimeDataContainer>.Instance.SetDateTimeHeld(DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime + minsToSkip,true);
        }
    }

    void ConvertToMins()
    {
        MedivalDateTime currDateTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        MedivalDateTime targetDateTime = currDateTime;

        // A string that matches no case leaves the target at the current time, so minsToSkip
        // becomes 0.
        switch (destinationTime)
        {
            case "morning":
                // Morning always means 9:00 on the following day, even when it is still before 9
                // today.
                targetDateTime = new MedivalDateTime(currDateTime.Month, currDateTime.Day + 1, 9,0);
                break;
            case "afternoon":
                targetDateTime = new MedivalDateTime(currDateTime.Month, currDateTime.Day, 13, 0);
                // Example: at 10:00, afternoon is 13:00 today, a 180-minute skip; at 15:00 it
                // moves to 13:00 tomorrow. An equal time is not earlier, so at exactly 13:00 the
                // skip is 0.
                if (targetDateTime.ToMins() < currDateTime.ToMins())
                {
                    targetDateTime = new MedivalDateTime(currDateTime.Month, currDateTime.Day + 1, 13, 0);
                }
                break;
            case "night":
                targetDateTime = new MedivalDateTime(currDateTime.Month, currDateTime.Day, 18, 0);
                if (targetDateTime.ToMins() < currDateTime.ToMins())
                {
                    targetDateTime = new MedivalDateTime(currDateTime.Month, currDateTime.Day + 1, 18, 0);
                }
                break;
        }

        minsToSkip = targetDateTime.ToMins() - DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.ToMins();
    }

    public void ContinueAfterPopup()
    {
        //for some reason trigger will fire twice, so needs unsub
        timeSkipObj.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd -= ContinueAfterPopup;
        Continue();
    }

    public override void SetConfig(CommandVariableBase config)
    {
        SetConfig(config as SkipTimeVariables);
    }

    /// <summary>
    /// A null DestinationTime passes the != "" checks and matches no case in ConvertToMins, which
    /// turns any configured MinsToSkip into 0.
    /// </summary>
    public void SetConfig(SkipTimeVariables confi)
    {
        this.minsToSkip = confi.MinsToSkip;
        this.destinationTime = confi.DestinationTime;
        this.isAnimateImidiate = confi.IsAnimateImmidite;
        this.isAnimateFullScreen = confi.IsAnimateFullScreen;
    }
}
