/*
 * Keeps the in-game clock and announces changes through two events: OnNewDayFound when the day
 * number changes, and OnTimeUpdated with a tween duration after each change. Times from VN
 * commands can be held in scheduledDateTime and applied later through ApplyVNScheduledChangeTime.
 * Only month and day are saved, and loading always resets the clock to 6:00.
 */
using System.Collections.Generic;

public class TimeDataContainer : DataContainerBase<TimeDataContainer>, IDataContainer
{
	#region Data and Accessors

	/// <summary>
	/// The all-zero start is what LEDataContainerManager.SetUpGame reads as a new game.
	/// </summary>
	[UnityEngine.SerializeField]
	private MedivalDateTime _currentDateTime = new MedivalDateTime(0, 0, 0, 0);

	public MedivalDateTime CurrentDateTime => _currentDateTime;

	private bool endDayFlag;

	/// <summary>
	/// checks if the day ended
	/// </summary>
	public bool IsDayEnded
	{
		get => endDayFlag;
		set => endDayFlag = value;
	}

	private MedivalDateTime scheduledDateTime;

	#endregion

	#region Init and Load

	public delegate void OnNewDayFoundHandler();

	public event OnNewDayFoundHandler OnNewDayFound;

	public delegate void OnTimeUpdatedHandler(MedivalDateTime newTime, float duration);

	public event OnTimeUpdatedHandler OnTimeUpdated;

	#endregion

	#region Utility

	public bool HasScheduledVNChangeTime()
	{
		return scheduledDateTime != null;
	}

	public void ApplyVNScheduledChangeTime()
	{
		if (scheduledDateTime == null)
		{
			return;
		}

		BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("TickTockSFX");
		// The held time is applied through the immediate path, then the slot is cleared so it is
		// used only once.
		SetDateTimeHeld(scheduledDateTime, true);
		scheduledDateTime = null;
	}

	public bool JustDidEndSceneTimeChange;

	/// <summary>
	/// Used when a VN command is detected 
	/// </summary>
	public void SetDateTimeHeld(MedivalDateTime newDateTime, bool isAnimateImidiate)
	{
		if (isAnimateImidiate)
		{
		
			SetDateTime(newDateTime);
			return;
		}

		// Only one time can be held; a later call replaces an earlier one.
		scheduledDateTime = newDateTime;
	}

	public void SetTimeAfterCampaign(int hrsToSet, int minsToSet)
	{
		SetDateTime(new MedivalDateTime(CurrentDateTime.Month, CurrentDateTime.Day, hrsToSet, minsToSet));
	}

	public void SetDateTime(int hr, int min)
	{
		SetDateTime(new MedivalDateTime(CurrentDateTime.Month, CurrentDateTime.Day, hr, min));
	}

	public void SetDateTime(MedivalDateTime toSet)
	{
		// Only the day number is compared. OnNewDayFound fires before the new time is stored, so
		// handlers still see the old time. endDayFlag stays set until something clears it through
		// IsDayEnded.
		if (_currentDateTime.Day != toSet.Day)
		{
			if (OnNewDayFound != null)
			{
				OnNewDayFound();
			}

			endDayFlag = true;
		}

		_currentDateTime = toSet;
		if (OnTimeUpdated != null)
		{
			OnTimeUpdated(CurrentDateTime, GameMenuUITime.SCHEDULED_TIMECHANGE_DURATION);
		}
	}


	public void AddTime(int toAdd, float tweenDuration = 0)
	{
		AddTime(null, toAdd, tweenDuration);
	}

	public void AddTime(MedivalDateTime toAdd, float tweenDuration = 0)
	{
		UnityEngine.Debug.Log("Adding time " + toAdd.Mins);
		AddTime(toAdd, -1, tweenDuration);
	}

	/// <summary>
	/// An int of -1 is the marker for "nothing to add", so AddTime(-1) leaves the time unchanged
	/// but still raises OnTimeUpdated.
	/// </summary>
	private void AddTime(MedivalDateTime toAdd1 = null, int toAdd2 = -1, float tweenDuration = 0)
	{
		var tempDateTime = _currentDateTime;
		if (toAdd1 != null)
		{
			tempDateTime += toAdd1;
		}
		else if (toAdd2 != -1)
		{
			tempDateTime += toAdd2;
		}

		if (tempDateTime.Day != _currentDateTime.Day)
		{
			// day ended
			if (OnNewDayFound != null)
			{
				OnNewDayFound();
			}

			endDayFlag = true;
			_currentDateTime = tempDateTime;
		}
		else
		{
			_currentDateTime = tempDateTime;
		}
		

		if (OnTimeUpdated != null)
		{
			// A tween duration of 0 means the default scheduled change duration is used.
			OnTimeUpdated(CurrentDateTime, tweenDuration != 0 ? tweenDuration : GameMenuUITime.SCHEDULED_TIMECHANGE_DURATION);
		}
	}

	public override void Init(IDataContainerManager parent)
	{
		base.Init(parent);

		LEDataContainerManager.Instance.timeDataContainer = this;
	}

	public override void OverrideInstance()
	{
		Instance = this;
	}

	public DateDataContainer GetDateData()
	{
		var data = new DateDataContainer()
		{
			month = this.CurrentDateTime.Month, day = this.CurrentDateTime.Day
		};
		return data;
	}

	public override Dictionary<string, object> ToDict()
	{
		var mydata = new Dictionary<string, object>
		{
			//time
			["Month"] = CurrentDateTime.Month,
			["Day"] = CurrentDateTime.Day,
		};
		return mydata;
	}

	public override void Load(Dictionary<string, object> info)
	{
		// Hour and minute are not saved, so each load starts the day at 6:00.
		_currentDateTime = new MedivalDateTime((int) info["Month"], (int) info["Day"], 6, 0);
	}

	#endregion
}
