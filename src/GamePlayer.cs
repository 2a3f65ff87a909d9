/*
 * Player subclass that keeps save state as loosely typed dictionaries, plus a few integer counters
 * and strings. The dictionaries cover date, calendar, shops, status effects, choices, main
 * character, inventory, relationships, VN variables, farmable items and a free-form otherData bag.
 * RunDefaultStateScript fills in a new game. FromDict restores the state from a loaded save
 * dictionary after the base Player fields, and ToDict writes it back. Dictionary sections are
 * written only when non-null, while the counters, difficulty and firstSaveVer are always written.
 * Most dictionary properties simply expose their field, so they return null until a load or the
 * default script has set them.
 */
using System.Collections.Generic;
using ObriTro;

public class GamePlayer : Player
{
	/// <summary>
	/// Free-form key/value store behind SetData and GetData; both create it on demand.
	/// </summary>
	private Dictionary<string, object> otherData;
	private Dictionary<string, object> dateData;
	private Dictionary<string, object> calendarData;
	private Dictionary<string, object> shopsData;
	private Dictionary<string, object> activeStatusEffectsData;
	private Dictionary<string, object> choicesData;
	private Dictionary<string, object> mcData;
	private Dictionary<string, object> inventoryData;
	private Dictionary<string, object> relationshipData;
	private Dictionary<string, object> vnVariableData;
	private Dictionary<string, object> farmableItemData;

	private int tutorialPhase;
	private int newGamePlusCounter;
	private int campaignClearedStages;
	private int totalAccumulatedLootedGold;

	public bool isLoadGame;
	/// <summary>
	/// Filled only by FromDict; ToDict writes the current slot and version under the same keys
	/// instead of these fields.
	/// </summary>
	private string origSaveSlot;
	private string saveVersion;


	public string GetOrigSaveSlot => this.origSaveSlot;

	/// <summary>
	/// Returns -1 when dateData is null or has no "Month". The cast unboxes and needs a stored int,
	/// so any other numeric type throws InvalidCastException.
	/// </summary>
	public int GetDateMonth()
	{
		var month = -1;
		if (this.dateData != null && this.dateData.ContainsKey("Month"))
		{
			month = (int) this.dateData["Month"];
		}

		return month;
	}

	/// <summary>
	/// Same rules as GetDateMonth, using the "Day" key.
	/// </summary>
	public int GetDateDay()
	{
		var day = -1;
		if (this.dateData != null && this.dateData.ContainsKey("Day"))
		{
			day = (int) this.dateData["Day"];
		}

		return day;
	}

	public int CampaignClearedStages
	{
		get => this.campaignClearedStages;
		set => this.campaignClearedStages = value;
	}
	
	public Dictionary<string, object> ShopsData
	{
		get
		{
			if (this.shopsData != null)
			{
				return this.shopsData;
			}

			return null;
		}
		set => this.shopsData = value;
	}

	public Dictionary<string, object> RelationshipData
	{
		get
		{
			if (this.relationshipData != null)
			{
				return this.relationshipData;
			}

			return null;
		}
		set => this.relationshipData = value;
	}
	
	/// <summary>
	/// Needs shopsData to be non-null, or it throws NullReferenceException. Each shop entry must
	/// itself be a Dictionary&lt;string, object&gt;, or the cast throws.
	/// </summary>
	public Dictionary<string, object> GetShop(string shopId)
	{
		if(this.shopsData.ContainsKey(shopId))
		{
			return (Dictionary<string, object>) shopsData[shopId];
		}

		return null;
	}


	/// <summary>
	/// Adds a new shop or replaces an existing one under the same id. shopsData must already exist,
	/// as it does after RunDefaultStateScript or after loading a save that contains "shopsData".
	/// </summary>
	public void SetShop(string shopId, Dictionary<string, object> shopDict)
	{
		if(this.shopsData.ContainsKey(shopId))
		{
			shopsData[shopId] = shopDict;
		} else {
			shopsData.Add(shopId, shopDict);
		}
	}

	public Dictionary<string, object> ActiveStatusEffectsData
	{
		get
		{
			if (this.activeStatusEffectsData != null)
			{
				return this.activeStatusEffectsData;
			}

			return null;
		}
		set => this.activeStatusEffectsData = value;
	}

	public Dictionary<string, object> CalendarData
	{
		get
		{
			if (this.calendarData != null)
			{
				return this.calendarData;
			}

			return null;
		}
		set => this.calendarData = value;
	}

	public Dictionary<string, object> DateData
	{
		get
		{
			if (this.dateData != null)
			{
				return this.dateData;
			}

			return null;
		}
		set => this.dateData = value;
	}


	public int NewGamePlusCount
	{
		get => this.newGamePlusCounter;
		set => this.newGamePlusCounter = value;
	}
	
	/// <summary>
	/// Reading throws when mcData is null or has no "playerName". Setting adds the key or
	/// overwrites it.
	/// </summary>
	public string PlayerName
	{
		get => (string) this.mcData["playerName"];
		set => this.mcData["playerName"] = value;
	}

	public Dictionary<string, object> MCData
	{
		get
		{
			if (this.mcData != null)
			{
				return this.mcData;
			}

			return null;
		}
		set => this.mcData = value;
	}


	public Dictionary<string, object> InventoryData
	{
		get
		{
			if (this.inventoryData != null)
			{
				return this.inventoryData;
			}

			return null;
		}
		set => this.inventoryData = value;
	}

	public int TutorialPhase {
		get => this.tutorialPhase;
		set => this.tutorialPhase = value;
	}
	
	/// <summary>
	/// Starts at 1 until the default script or a load sets it.
	/// </summary>
	private int difficulty = 1;
	
	public int Difficulty {
		get => this.difficulty;
		set => this.difficulty = value;
	}
	
	private string firstSaveVer = "";
	
	public string FirstSaveVer
	{
		get => this.firstSaveVer;
		set => this.firstSaveVer = value;
	}

	public Dictionary<string, object> VNVariableData
	{
		get
		{
			if (this.vnVariableData != null)
			{
				return this.vnVariableData;
			}

			return null;
		}
		set => this.vnVariableData = value;
	}

	public Dictionary<string, object> FarmableItemData
	{
		get
		{
			if (this.farmableItemData != null)
			{
				return this.farmableItemData;
			}

			return null;
		}
		set => this.farmableItemData = value;
	}
	
	/// <summary>
	/// Null or empty keys are ignored. Otherwise the value is added or overwritten, so the last
	/// write for a key wins.
	/// </summary>
	public void SetData(string key, object value)
	{
		if (string.IsNullOrEmpty(key)) return;
		if (this.otherData == null)
		{
			this.otherData = new Dictionary<string, object>();
		}

		if (!this.otherData.ContainsKey(key))
		{
			this.otherData.Add(key, value);
		}
		else
		{
			this.otherData[key] = value;
		}
	}

	/// <summary>
	/// Returns null for a null or empty key, for a missing key, or for a stored null, so a caller
	/// cannot tell these cases apart.
	/// </summary>
	public object GetData(string key)
	{
		if (string.IsNullOrEmpty(key)) return null;
		if (this.otherData == null)
		{
			this.otherData = new Dictionary<string, object>();
		}

		if (!this.otherData.ContainsKey(key))
		{
			return null;
		}

		return this.otherData[key];
	}

	/// <summary>
	/// Extends the base dictionary with Add, which throws ArgumentException if base.ToDict already
	/// contains one of these keys.
	/// </summary>
	public override Dictionary<string, object> ToDict()
	{
		var rawDict = base.ToDict();
		// The slot is read from the container manager at save time, not copied from origSaveSlot.
		rawDict.Add("origSaveSlot", DataContainerManagerBase<LEDataContainerManager>.Instance.SaveSlot.ToString());
		// Stored as GAME_VERSION and BUILD_TYPE joined by an underscore.
		rawDict.Add("saveVersion", GameData.GAME_VERSION+ "_"+ GameData.BUILD_TYPE);

		if (this.dateData != null)
		{
			rawDict.Add("dateData", this.dateData);
		}

		if (this.calendarData != null)
		{
			rawDict.Add("calendarData", this.calendarData);
		}

		if (this.shopsData != null)
		{
			rawDict.Add("shopsData", this.shopsData);
		}

		if (this.activeStatusEffectsData != null)
		{
			rawDict.Add("activeStatusEffectsData", this.activeStatusEffectsData);
		}

		if (this.choicesData != null)
		{
			rawDict.Add("choicesData", this.choicesData);
		}

		if (this.mcData != null)
		{
			rawDict.Add("mcData", this.mcData);
		}

		if (this.inventoryData != null)
		{
			rawDict.Add("inventoryData", this.inventoryData);
		}
		
		if (this.relationshipData != null)
		{
			rawDict.Add("relationshipData", this.relationshipData);
		}

		if (this.vnVariableData != null)
		{
			rawDict.Add("vnVariableData", this.vnVariableData);
		}

		if (this.farmableItemData != null)
		{
			rawDict.Add("farmableItemData", this.farmableItemData);
		}

		if (this.otherData != null)
		{
			rawDict.Add("otherData", this.otherData);
		}

		// Counters are written every time, even when they still hold their default values.
		rawDict.Add("newGamePlusCounter", newGamePlusCounter);
		
		rawDict.Add("campaignClearedStages", campaignClearedStages);
		rawDict.Add("tutorialPhase", tutorialPhase);
		rawDict.Add("difficulty", this.difficulty);
		rawDict.Add("firstSaveVer", this.firstSaveVer);
		

		return rawDict;
	}

	/// <summary>
	/// Base fields are restored first; then every section and counter is overwritten from its key
	/// in the save dictionary.
	/// </summary>
	public override void FromDict(DictionaryExtended info)
	{
		base.FromDict(info);
		this.origSaveSlot = info.Get<string>("origSaveSlot");
		this.saveVersion = info.Get<string>("saveVersion");
		this.otherData = info.Get<Dictionary<string, object>>("otherData");
		this.dateData = info.Get<Dictionary<string, object>>("dateData");
		this.calendarData = info.Get<Dictionary<string, object>>("calendarData");
		this.shopsData = info.Get<Dictionary<string, object>>("shopsData");
		this.activeStatusEffectsData = info.Get<Dictionary<string, object>>("activeStatusEffectsData");
		this.choicesData = info.Get<Dictionary<string, object>>("choicesData");
		this.mcData = info.Get<Dictionary<string, object>>("mcData");
		this.inventoryData = info.Get<Dictionary<string, object>>("inventoryData");
		this.relationshipData = info.Get<Dictionary<string, object>>("relationshipData");
		this.vnVariableData = info.Get<Dictionary<string, object>>("vnVariableData");
		this.farmableItemData = info.Get<Dictionary<string, object>>("farmableItemData");

		this.totalAccumulatedLootedGold = info.Get<int>("totalAccumulatedLootedGold");
		this.campaignClearedStages = info.Get<int>("campaignClearedStages");
		this.tutorialPhase = info.Get<int>("tutorialPhase");
		this.newGamePlusCounter = info.Get<int>("newGamePlusCounter");
		this.difficulty = info.Get<int>("difficulty");
		this.firstSaveVer = info.Get<string>("firstSaveVer");
	}

	/// <summary>
	/// Takes the five characters that start at index 2: "ab12345xyz" gives 12345. Throws if the key
	/// has fewer than 7 characters or those five are not a number.
	/// </summary>
	private int ParseBackID(string key)
	{
		return int.Parse(key.Substring(2, 5));
	}

	/// <summary>
	/// Sets up a new game: Month and Day 0, each stat 1 with 0 experience, 1000 GOLD, name
	/// "Squire", empty section dictionaries. choicesData and farmableItemData are not set here, so
	/// on a fresh instance they stay null and ToDict leaves them out.
	/// </summary>
	public void RunDefaultStateScript()
	{
		this.otherData = new Dictionary<string, object>();
		this.shopsData = new Dictionary<string, object>();
		this.dateData = new Dictionary<string, object>();
		this.dateData.Add("Month", 0);
		this.dateData.Add("Day", 0);
		this.calendarData = new Dictionary<string, object>();
		this.activeStatusEffectsData = new Dictionary<string, object>();
		this.mcData = new Dictionary<string, object>();
		this.mcData.Add("playerName", "Squire");
		this.mcData.Add(PlayerStats.STRENGTH.ToString(), 1);
		this.mcData.Add(PlayerStats.INTELIGENCE.ToString(), 1);
		this.mcData.Add(PlayerStats.CHARISMA.ToString(), 1);
		
		// Experience keys are the stat name followed by "_EXP", for example STRENGTH_EXP.
		this.mcData.Add($"{PlayerStats.STRENGTH.ToString()}_EXP", 0);
		this.mcData.Add($"{PlayerStats.INTELIGENCE.ToString()}_EXP", 0);
		this.mcData.Add($"{PlayerStats.CHARISMA.ToString()}_EXP", 0);
		this.mcData.Add("overSleep", 0);
		this.mcData.Add("GOLD", 1000);
		this.inventoryData = new Dictionary<string, object>();
		this.relationshipData = new Dictionary<string, object>();
		this.vnVariableData = new Dictionary<string, object>();

		this.totalAccumulatedLootedGold = 0;
		this.campaignClearedStages = -1;
		this.tutorialPhase = 0;
		this.newGamePlusCounter = 0;
		this.difficulty = 1;
	}
}
