/*
 * Runs one play session as the hub for all data containers. It starts a new or loaded game,
 * rebuilds every container from the stored player record, builds the save-slot summary, and turns
 * a finished run into a New Game Plus save. The player and time containers write themselves into
 * the public fields below during their own Init, and GetSaveDataContainer reads those fields, so
 * those containers must be initialised first. OverrideInstance must run before any New Game Plus
 * reset, because it fills the keep and remove lists from the two text assets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ObriTro;

public class LEDataContainerManager : DataContainerManagerBase<LEDataContainerManager>, IDataContainerManager
{
	/// <summary>
	/// Gets current difficulty
	/// </summary>
	public DIFFICULTIES CurrentDifficulty
	{
		get => _currentDifficutly;
		set => _currentDifficutly = value;
	}

	public TUTORIAL_PHASES currentTutorialPhase;

	[HideInInspector] public PlayerDataContainer playerDataContainer;
	[HideInInspector] public InventoryDataContainer inventoryDataContainer;
	[HideInInspector] public TimeDataContainer timeDataContainer;
	[HideInInspector] public GirlsDataContainer girlDataContainer;
	[HideInInspector] public VNDataManager vnDataContainer;
	[HideInInspector] public ShopsManager shopsDataContainer;
	[HideInInspector] public CampaignDataContainer campaignDataContainer;
	[HideInInspector] public FarmableItemDataContainer farmableItemDataContainer;
	[HideInInspector] public SceneDataContainer sceneDataContainer;

	private int saveSlot;

	[SerializeField] private GameMultipliers NormalMultiplier;
	[SerializeField] private GameMultipliers EasyMultiplier;

	[SerializeField] private TextAsset StandardGameVarsToKeepTxt;
	[SerializeField] private TextAsset StandardGameVarsToRemove;

	private SaveDataContainer saveDatacontainer;
	private MCDataContainer mcDataContainer;

	/// <summary>
	/// Checks if there is clear data
	/// </summary>
	public bool HasSaveClearData
	{
		// True as soon as any girl's clear variable reads true, since the loop stops there; with
		// an empty girl list it stays false.
		get
		{
			var condition = false;
			foreach (var girl in GirlsDataContainer.Instance.GirlsList)
			{
				 condition = VNDataManager.Instance.GetBool(girl.ClearVariable);
				
				if (condition)
				{
					break;
				}
			}

			return condition;
		}
	}

	/// <summary>
	/// Gets current gold/exp/items gained multipliers
	/// </summary>
	public GameMultipliers CurrentMultipliers
	{
		// Only EASY gets its own multipliers; NORMAL and any other difficulty value fall back to
		// the normal set.
		get
		{
			if (CurrentDifficulty == DIFFICULTIES.NORMAL)
			{
				return NormalMultiplier;
			}
			if (CurrentDifficulty == DIFFICULTIES.EASY)
			{
				return EasyMultiplier;
			}
			return NormalMultiplier;
		}
	}

	/// <summary>
	/// Set up game: initialize datacontainer
	/// </summary>
	public void SetUpGame(bool fromNGPlus = false)
	{
		// A New Game Plus restart keeps the slot already held in saveSlot instead of rereading the
		// last chosen slot from PlayerPrefs.
		if (!fromNGPlus)
		{
			saveSlot = PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded");
		}

		PlayerDataContainer.Instance.SetPlayerLocation(TownLocations.FARM_HOUSE);
		PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.FARM_HOUSE_ROOM);

		var timeStruct = TimeDataContainer.Instance.CurrentDateTime;
		// Month 0 and day 0 is the untouched starting value of the time container, so it marks a
		// game that has never advanced a day.
		if (timeStruct.Month == 0 && timeStruct.Day == 0)
		{
			//new game
			AnalyticsService.Instance.TrackStartDay(PlayerDataContainer.Instance.StrValue,
				PlayerDataContainer.Instance.IntValue, PlayerDataContainer.Instance.ChaValue,
				(int) PlayerDataContainer.Instance.Gold, 0);
			VNDataManager.Instance.LoadVNScene("vnScene", "Intro", false, false);
			SceneService.Instance.LoadScene("vnScene", null, null, true, true, 0f, 0f);
		}
		else
		{
			// existing game
			SceneService.Instance.LoadScene("gameSceneV2", () =>
			{
				TownController.Instance.fromLoad = true;
				TownController.Instance.ProcessNewDay();
			}, null, true, false, 0f, 0f);
		}

		// Only the hour changes, so the day stays the same and no new-day event fires; the
		// oversleep flag moves the start from 6:00 to 12:00.
		TimeDataContainer.Instance.SetDateTime(PlayerDataContainer.Instance.IsOversleep ? 12 : 6, 0);


		playerDataContainer.animPrefsList.Clear();
		// A null argument bypasses the guard in UpdateSaveDataOnNewDay, so setting up a game
		// always writes a save.
		UpdateSaveDataOnNewDay(null);
	}


	/// <summary>
	/// Populates the correct save data container...
	/// </summary>
	public void UpdateSaveDataOnNewDay(object[] param)
	{
		// Callers that pass an array must put a bool at index 0; false there skips both the
		// summary rebuild and the save.
		if (param != null && !(bool) param[0])
		{
			return;
		}

		// The summary is rebuilt before saving so the slot shows the current name, date and route.
		saveDatacontainer = GetSaveDataContainer();
		SaveGame.Instance.SaveGameOnNewDay();
	}

	/// <summary>
	/// override the instance
	/// </summary>
	public override void OverrideInstance()
	{
		Instance = this;

		// Starts with an empty summary so SaveDataContainer is not null before the first save.
		saveDatacontainer = new SaveDataContainer();
		ParseVarsToGetRemove();
	}

	/// <summary>
	/// quick load for data
	/// </summary>
	public void ManualLoad()
	{
		// With no stored player record nothing is loaded and every container keeps its current
		// values.
		var pData = GameUtility.GetGamePlayer();

		//player data
		if (pData != null)
		{
			currentTutorialPhase = (TUTORIAL_PHASES) pData.TutorialPhase;
			_currentDifficutly = (DIFFICULTIES) pData.Difficulty;

			GameSaveVer = pData.FirstSaveVer;

			PlayerDataContainer.Instance.Load(pData.MCData);
			TimeDataContainer.Instance.Load(pData.DateData);
			InventoryDataContainer.Instance.Load(pData.InventoryData);
			GirlsDataContainer.Instance.Load(pData.RelationshipData);
			VNDataManager.Instance.Load(pData.VNVariableData);
			ShopsManager.Instance.Load(pData.ShopsData);
			CalendarDataContainer.Instance.Load(pData.CalendarData);
			// Farmable-item data is optional in stored records; when it is absent that container
			// keeps its current state.
			if (pData.FarmableItemData != null)
			{
				FarmableItemDataContainer.Instance.Load(pData.FarmableItemData);
			}

			CampaignDataContainer.Instance.Load(null);
		}
	}

	/// <summary>
	/// Gets save data container
	/// </summary>
	public SaveDataContainer GetSaveDataContainer()
	{
		var girlsList = girlDataContainer.GirlsList;
		// timeCreatedEpoch holds whole seconds since 1970-01-01 UTC as text; month and day are
		// copied from the current date as strings.
		var container = new SaveDataContainer
		{
			mcName = playerDataContainer.SquireName,
			timeCreatedEpoch = ((int) (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString(),
			month = timeDataContainer.CurrentDateTime.Month.ToString(),
			day = timeDataContainer.CurrentDateTime.Day.ToString()
		};
		// Each girl whose lock-in variable is set overwrites the previous value, so the last such
		// girl in list order becomes highestGirl.
		foreach (var girl in girlsList)
		{
			if (vnDataContainer.GetBool(girl.LockinVariable))
			{
				container.highestGirl = girl.GirlID.ToString();
			}
		}

		if (container.highestGirl.IsNullOrEmpty())
		{
			container.highestGirl =
				GirlsDataContainer.Instance.GetHighestGrill().ToString(); //pick the girl with the highest aff
		}

		container.difficulty = ((int) CurrentDifficulty).ToString();
		container.saveDataVer = GameSaveVer;
		container.hasClearData = vnDataContainer.GetData("PlayerAlreadyClearedGame");
		return container;
	}

	/// <summary>
	/// gets the save slot
	/// </summary>
	public int SaveSlot
	{
		get => saveSlot;
		set => saveSlot = value;
	}

	/// <summary>
	/// gets the save data
	/// </summary>
	public SaveDataContainer SaveDataContainer => saveDatacontainer;

	/// <summary>
	/// parse removable vars
	/// </summary>
	private void ParseVarsToGetRemove()
	{
		VN_VarsToKeep.Clear();
		VN_VarsToRemove.Clear();

		var keepArray = StandardGameVarsToKeepTxt.ToString().Split('\n');
		var removeArray = StandardGameVarsToRemove.ToString().Split('\n');
		// Looping to the longer length fills both lists in one pass, and the index checks keep the
		// shorter array from being read past its end. Trim removes carriage returns left by
		// Windows line endings. Because duplicates are skipped, any number of blank lines adds a
		// single empty entry.
		var longerLength = (keepArray.Length < removeArray.Length) ? removeArray.Length : keepArray.Length;
		for (var i = 0; i < longerLength; i++)
		{
			if (i < keepArray.Length && !VN_VarsToKeep.Contains(keepArray[i].Trim()))
			{
				VN_VarsToKeep.Add(keepArray[i].Trim());
			}

			if (i < removeArray.Length && !VN_VarsToRemove.Contains(removeArray[i].Trim()))
			{
				VN_VarsToRemove.Add(removeArray[i].Trim());
			}
		}
	}

	/// <summary>
	/// assign clear data
	/// </summary>
	private void CheckAndAssignClearVars()
	{
		var girlsList = GirlsDataContainer.Instance.GirlsList;
		for (var ctr = 0; ctr < girlsList.Count; ctr++)
		{
			if (VNDataManager.Instance.GetBool(girlsList[ctr].LockinVariable))
			{
				VNDataManager.Instance.SetData(girlsList[ctr].ClearVariable, "1");
			}
		}
	}

	/// <summary>
	/// compile vars to keep
	/// </summary>
	private List<string> CompileKeepVariables()
	{
		// Builds a fresh list on each call from the standard keep list plus each girl's own keep
		// variables; duplicates are not removed.
		var keeplist = new List<string>();
		keeplist.AddRange(VN_VarsToKeep);
		var girlsList = GirlsDataContainer.Instance.GirlsList;
		for (var ctr = 0; ctr < girlsList.Count; ctr++)
		{
			keeplist.AddRange(girlsList[ctr].VariablesToKeep);
		}

		return keeplist;
	}

	public void CreateNewGamePlusSave()
	{
		Debug.LogWarning("Force Saving on Slot " + Instance.SaveSlot);
		// Raises the stored record's New Game Plus counter by one. The date is then reset to month
		// 0, day 4 at 6:00, which fires the new-day event when the current day differs.
		GameUtility.GetGamePlayer().NewGamePlusCount += 1;

		//reset day
		TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(0, 4, 6, 0));

		// The item check and the clear-variable pass run before ClearVNVariables, so they read the
		// finished run's VN flags before any are cleared.
		CheckAndGiveOcarina();
		CheckAndAssignClearVars();
		List<string> keeplist = CompileKeepVariables();
		// Every VN variable outside the keep list is cleared, and then the names in the remove
		// list are dropped as well.
		VNDataManager.Instance.VNData.ClearVNVariables(keeplist);

		//remove those extra variables
		VNDataManager.Instance.VNData.RemoveVNVariables(VN_VarsToRemove);
		keeplist.Clear();
		GameUtility.GetGameData().SetGlobalVariable("Has_Clear_Data", "1");
		GameStateManager.Instance.PersistGameData();
	}

	private void CheckAndGiveOcarina()
	{
		// This check only logs; the same flag also blocks the item grant below.
		if (VNDataManager.Instance.GetBool("hugh_month4_specialscene"))
		{
			Debug.Log("Player got Hugh Ending so no Ocarina");
		}

		if (VNDataManager.Instance.GetBool("level10_winscene") &&
		    !VNDataManager.Instance.GetBool("hugh_month4_specialscene"))
		{
			Debug.Log("Player recieved Ocarina at some point");
			// Item 67 is added only when it is missing from the inventory, so repeated runs add at
			// most one copy.
			if (inventoryDataContainer.GetItem(67) == null)
			{
				Debug.Log("Detected player had given Ocarina point... Giving it back");
				inventoryDataContainer.AddItem(67, 1);
			}
		}
	}

	/// <summary>
	/// Stays NORMAL until ManualLoad reads the stored difficulty.
	/// </summary>
	private DIFFICULTIES _currentDifficutly= DIFFICULTIES.NORMAL;
	/// <summary>
	/// Copied from the stored record's first save version by ManualLoad and written into each save
	/// summary.
	/// </summary>
	public String GameSaveVer = "";

	[SerializeField] private List<string> VN_VarsToKeep = new List<string>();
	[SerializeField] private List<string> VN_VarsToRemove = new List<string>();
}
