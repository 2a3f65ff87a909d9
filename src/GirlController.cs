/*
 * Holds one character's runtime state and drives it from the game clock and VN variables: current
 * and pending location, daily flags, affection through its data object, and its gift and talk
 * activities. Initialize must run before gifts or resets are used, because it finds the child
 * activities, binds and parses gift responses, and loads the variables kept on reset.
 * ScheduleUpdate picks a location in a fixed priority order: the fertility-day variable, then a
 * pending target, then an event scene that overrides position, then the weekly schedule for the
 * current month.
 */
using System.Collections.Generic;
using UnityEngine;

public class GirlController : MonoBehaviour 
{
	public delegate void AffectionModifiedHandler(Girls sender, int valueModified);

	#region public fields
	//serialized
	[SerializeField]
	private Girls _GirlID;

	//public
	public GirlData girlData;
	[SerializeField]
	private WeeklySchedule[] _GameSchedules;
	public SpecificLocations _CurrentLocation;
	public SpecificLocations TargetLocation;
	public bool alreadySpokeToday = false;
	public bool alreadyGiftedToday = false;
	public bool alreadyEnterPlaceToday = false;
	public TopicCharacterDisplay GreetingCollection;
	public GirlGiftResponses GiftResponsesCollection;
	#endregion

	#region private fields
	[SerializeField]
	private string firstMeetVar;
	[SerializeField]
	private TextAsset[] grillScheds;
	[SerializeField]
	private TextAsset variablesToKeepTxt;
	#endregion

	#region editor fields
	[SerializeField]
	private string canSubGrillVar;
	#endregion
	private GiftActivity _giftHandler;
	private TalkActivity _talkHandler;
	[SerializeField]
	private string _sombreCheck = "";
	[SerializeField]
	private string _clearVariable = "";
	[SerializeField]
	private string _lockinVariable = "";

	public Girls GirlID { get { return _GirlID; } }
	/// <summary>
	/// The month indexes the schedule array, clamped to its bounds, so with three schedules month 5
	/// uses index 2 and a negative month uses index 0.
	/// </summary>
	public WeeklySchedule _WeeklySchedule { get { return _GameSchedules[Mathf.Clamp(TimeDataContainer.Instance.CurrentDateTime.Month, 0, _GameSchedules.Length - 1)]; } }
	public event AffectionModifiedHandler AffectionModified;
	public List<string> VariablesToKeep = new List<string>();

	#region public functions
	public bool CanSubGrill
	{
		get
		{
			return VNDataManager.Instance.GetBool(canSubGrillVar);
		}		
	}

	public GiftActivity giftActivity {get {return _giftHandler;}}
	public TalkActivity talkActivity {get {return _talkHandler;}}
	
	public bool IsSombre
	{
		get
		{
			// If no check is configured, the character is not sombre, and a parse error is logged
			// and also reads as false.
			if(string.IsNullOrEmpty(_sombreCheck))
				return false;
			
			if (com.calitha.goldparser.MyParser.Instance == null)
				com.calitha.goldparser.MyParser.InitParser();
			
			try
			{
				return com.calitha.goldparser.MyParser.Instance.Parse(_sombreCheck);
			}
			catch
			{
				Debug.LogError("Error Parsing " + _sombreCheck);
				return false;
			}
			
		}
	}

	public string ClearVariable {get{return _clearVariable;}}
	public string LockinVariable{get{return _lockinVariable;}}
	
	/// <summary>
	/// The character shows unless a first-meet variable is set and reads false in the VN data.
	/// </summary>
	public bool WillShow 
	{
		get
		{
			bool result = true;
			if(!string.IsNullOrEmpty(firstMeetVar))
			{
				result = VNDataManager.Instance.GetBool(firstMeetVar);
			}
            return result;
		}
    }

	public void Initialize()
	{
		_giftHandler = GetComponentInChildren<GiftActivity>();
		_talkHandler = GetComponentInChildren<TalkActivity>();
		GiftResponsesCollection.Init(this);
		GiftResponsesCollection.Parse();

		ParseVariablesToKeep();
	}

	private void ParseVariablesToKeep()
	{
		VariablesToKeep.Clear();

		// Each line, trimmed, becomes one kept name, and blank lines are stored as empty strings.
		string[] rows = variablesToKeepTxt.text.Split ('\n');

		for (int i = 0; i < rows.Length; i++)
		{
			VariablesToKeep.Add(rows[i].Trim());
		}
	}

	public void ScheduleUpdate(MedivalDateTime currDateTime)
	{
		WeeklyScheduleBlock schedBlock = _WeeklySchedule.GetSched(currDateTime.CurrentDayOfWeek, currDateTime.Hour, currDateTime.Mins);
		EventScene currentEventScene = EventScenesManager.Instance.GetNearestSceneForGirl (GirlID);
		
		// Fertility day overrides everything and also discards a pending target.
		if(VNDataManager.Instance.GetBool("Is_FertilityDay"))
		{
			Debug.Log("Fertility day today changing location of " + GirlID  + " to plaza");
			ChangeLocation(SpecificLocations.PLAZA);
			TargetLocation = SpecificLocations.NONE;
		}
		else if(TargetLocation != SpecificLocations.NONE)
		{
			// A pending target is used once and then cleared, so later ticks fall back to scenes
			// or the schedule.
			ChangeLocation(TargetLocation);
			TargetLocation = SpecificLocations.NONE;
		}
		else if (currentEventScene != null && currentEventScene.targetGirlCondition.overridePosition)
		{
			// An event scene moves the character only when its girl condition asks to override
			// position.
			Debug.Log(GirlID + " has scene, ovrriding spot");
			ChangeLocation (currentEventScene.locationCondition.TargetLocation);
		}
		else if (schedBlock != null)
		{
			Debug.Log("Found sched " + schedBlock.Location);
			ChangeLocation(schedBlock.Location);
		}
		else
		{
			// With no schedule block, the current location is left unchanged.
			Debug.Log("No schedule found for " + GirlID + " : " + currDateTime.GetTimeString(true));
		}
	}

	public void ModifyAffection(int value)
	{
		Debug.Log("Modifying affection of " + girlData.CharacterName + " by " + value);
		girlData.ModifyAffection(value);
		// Subscribers receive the character id and the change amount, not the new total.
		if(AffectionModified != null)
			AffectionModified(GirlID, value);
	}

	public void ChangeLocation(SpecificLocations newLocation)
	{
		Debug.Log ("Changing location of " + GirlID + " to " + newLocation);
		_CurrentLocation = newLocation;
		Debug.Log ("New location of " + GirlID + " to " + _CurrentLocation);
    }

    public float Affection
    {
        get
        {
            return girlData.Affection;
        }
    }

	/// <summary>
	/// Predicts the location at a future time with ScheduleUpdate's fertility-day and schedule
	/// rules but ignores pending targets and event scenes. The fertility variable is read as it
	/// stands now, and NONE means no block covers that time.
	/// </summary>
	public SpecificLocations LookAheadSched(MedivalDateTime arrivalTime)
	{
		WeeklyScheduleBlock schedBlock = _WeeklySchedule.GetSched(arrivalTime.CurrentDayOfWeek, arrivalTime.Hour, arrivalTime.Mins);

		if (VNDataManager.Instance.GetBool("Is_FertilityDay"))
        {
            return SpecificLocations.PLAZA;
		}
		else if(schedBlock != null)
		{
			return schedBlock.Location;
		}
		else
		{
			return SpecificLocations.NONE;
		}
    }

    public void SetAffection(int val)
    {
        girlData.Affection = val;
    }

    #endregion

    #region private functions
    #endregion

    #region public static functions
    public static int SortByRelationshipComparer(GirlController a, GirlController b)
    {
        // Compares b to a so that sorting puts the highest affection first.
        return b.Affection.CompareTo(a.Affection);
    }
    public void SetGift(Item gift)
    {
        girlData.LastGiftItem = gift.item_class;
    }

    public bool IsDupeGift(Item giftToCheck)
    {
        // Only item classes are compared, against the last gift recorded by SetGift.
        return (girlData.LastGiftItem == giftToCheck.item_class);
    }
    public void ResetRelationship()
    {
		// Passes the kept-variable list to the VN data removal, then sets arc progress and last
		// gift to -1 and affection to 40.
		VNDataManager.Instance.VNData.RemoveVNVariables(VariablesToKeep);
        girlData.highestAnimatedArc = -1;
        girlData.LastGiftItem = -1; 
		girlData.Affection = 40;
    }

	public bool Cleared {
		get {
			// Reads false when no VN data manager exists yet.
			if (VNDataManager.Instance != null && VNDataManager.Instance.GetBool (ClearVariable)) {
				return true;
			}
			return false;
		}
	}
	#endregion
}
