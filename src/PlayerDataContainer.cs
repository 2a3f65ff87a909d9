/*
 * Holds the main character's stats, gold, name, last locations and oversleep flag, and converts
 * them to and from the flat dictionary used by saves. Init registers the instance on
 * LEDataContainerManager, so the manager's Instance must already exist. Init also creates
 * animPrefsList, which SetUpGame later clears. ToDict and Load share the same keys, and Load
 * expects every one of them to be present.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PlayerDataContainer : DataContainerBase<PlayerDataContainer>, IDataContainer
{
	#region Details

	[SerializeField] private TownLocations defaultLocation = TownLocations.FARM_HOUSE;

	[SerializeField] private TownLocations lastPlayerTownLocation;

	[SerializeField] private SpecificLocations lastPlayerSpecificLocation;

	[SerializeField] private MCData mcStats;

	[HideInInspector] public Dictionary<string, bool> animPrefsList;

	#endregion

	#region Init & Load

	/// <summary>
	/// Gets calculated stat
	/// </summary>
	public float
		GetCalculatedStat(CharacterStat targetStat)
	{
		// With rate 1 and opRate 0, the three base stats return their truncated values, so a
		// strength of 12.7 gives 12f. The rate stats return 0, GoldLootRate returns 100, and any
		// unlisted stat returns 0.
		float opRate = 0f;
		float rate = 1f;
		float finalVal = 0;
		switch (targetStat)
		{
			case CharacterStat.Strength:
				finalVal = (rate * Instance.StrValue) + opRate;
				break;
			case CharacterStat.Intelligence:
				finalVal = (rate * Instance.IntValue) + opRate;
				break;
			case CharacterStat.Charisma:
				finalVal = (rate * Instance.ChaValue) + opRate;
				break;
			case CharacterStat.AttackUpBossRate:
				finalVal = opRate;
				break;
			case CharacterStat.AttackUpNormalRate:
				finalVal = opRate;
				break;
			case CharacterStat.DamageResistanceRate:
				finalVal = opRate;
				break;
			case CharacterStat.DamageResistanceBossRate:
				finalVal = opRate;
				break;
			case CharacterStat.DamageResistanceNormalRate:
				finalVal = opRate;
				break;
			case CharacterStat.LifeStealRate:
				finalVal = opRate;
				break;
			case CharacterStat.GoldLootRate:
				finalVal = 100f + opRate;
				break;
		}

		return finalVal;
	}


	public void SetPlayerLocation(SpecificLocations loc)
	{
		lastPlayerSpecificLocation = loc;
	}

	public void SetPlayerLocation(TownLocations loc)
	{
		lastPlayerTownLocation = loc;
	}


	#endregion

	#region Utility

	/// <summary>
	/// Add gold
	/// </summary>
	public void AddGold(float val) => ModifyGold(Mathf.Abs(val));
	
	/// <summary>
	/// Remove gold
	/// </summary>
	public void RemoveGold(float val) => ModifyGold(-Mathf.Abs(val));

	/// <summary>
	/// AddGold and RemoveGold pass the absolute value with a fixed sign, so RemoveGold(-5) still
	/// takes away 5; nothing here keeps gold from going below zero.
	/// </summary>
	private void ModifyGold(float val)
	{
		mcStats.Gold += val;
	}

	public string GetStatExpProgressString(PlayerStats stat) => mcStats.GetExpProgressString(stat);

	public void TrainStat(PlayerStats stat, int mod)
	{
		Debug.Log(mcStats.CharacterName+ " is training "+ stat.ToString()+ " by "+ mod);
		mcStats.GetStat(stat).AddExp(mod);
	}

	/// <summary>
	/// gets the stat
	/// </summary>
	public PlayerStat GetStat(PlayerStats toGet)
	{
		return mcStats.GetStat(toGet);
	}

	/// <summary>
	/// Set up when initialized
	/// </summary>
	public override void Init(IDataContainerManager parent)
	{
		base.Init(parent);
		// Created here, so the dictionary does not exist until Init has run.
		animPrefsList = new Dictionary<string, bool>();
		LEDataContainerManager.Instance.playerDataContainer = this;
	}


	public override void OverrideInstance()
	{
		Instance = this;
	}

	#endregion

	#region Accessors

	public TownLocations DefaultPlayerTownLocation => defaultLocation;

	public TownLocations LastPlayerTownLocation => lastPlayerTownLocation;

	public SpecificLocations LastPlayerSpecificLocation => lastPlayerSpecificLocation;

	public string SquireName
	{
		get => mcStats.CharacterName;
		set => mcStats.CharacterName = value;
	}

	public float Gold => mcStats.Gold;

	/// <summary>
	/// The cast truncates toward zero, so 9.99 becomes 9; the same applies to the other two stats.
	/// </summary>
	public int StrValue => (int) mcStats.Strength;

	public int IntValue => (int) mcStats.Intelligence;

	public int ChaValue => (int) mcStats.Charisma;

	public int AvarageStat => mcStats.GetAverage();

	public float AvarageStatFloat => mcStats.GetAverageFloat();

	public int MaxAvarageStat => mcStats.GetMaxAverage();

	#endregion

	#region Flags

	private bool isOversleep;

	/// <summary>
	/// is this is oversleeping
	/// </summary>
	public bool IsOversleep
	{
		get => isOversleep;
		set => isOversleep = value;
	}

	public MCData MCData => mcStats;

	#endregion

	public override Dictionary<string, object> ToDict()
	{
		// Each stat is saved as its level plus an "_EXP" key holding its current experience;
		// oversleep is stored as 1 or 0.
		var mydata = new Dictionary<string, object>
		{
			//player data
			["playerName"] = mcStats.CharacterName,

			[PlayerStats.STRENGTH.ToString()] = mcStats.StrengthStat.Level,
			[PlayerStats.STRENGTH.ToString() + "_EXP"] = mcStats.StrengthStat.CurrentExp,

			[PlayerStats.INTELIGENCE.ToString()] = mcStats.IntelligenceStat.Level,
			[PlayerStats.INTELIGENCE.ToString() + "_EXP"] = mcStats.IntelligenceStat.CurrentExp,

			[PlayerStats.CHARISMA.ToString()] = mcStats.CharismaStat.Level,
			[PlayerStats.CHARISMA.ToString() + "_EXP"] = mcStats.CharismaStat.CurrentExp,

			["GOLD"] = mcStats.Gold,
			["overSleep"] = isOversleep ? 1 : 0,
		};
		return mydata;
	}

	public override void Load(Dictionary<string, object> info)
	{
		mcStats.CharacterName = (string) info["playerName"];

		// Levels are unboxed directly, so they must be stored as boxed ints. Experience and gold
		// go through ToString and invariant-culture parsing, which accepts either a float or its
		// text.
		mcStats.StrengthStat.Level = (int) info[PlayerStats.STRENGTH.ToString()];
		mcStats.StrengthStat.CurrentExp = float.Parse(info[PlayerStats.STRENGTH.ToString() + "_EXP"].ToString(),
			CultureInfo.InvariantCulture.NumberFormat);

		mcStats.IntelligenceStat.Level = (int) info[PlayerStats.INTELIGENCE.ToString()];
		mcStats.IntelligenceStat.CurrentExp = float.Parse(info[PlayerStats.INTELIGENCE.ToString() + "_EXP"].ToString(),
			CultureInfo.InvariantCulture.NumberFormat);

		mcStats.CharismaStat.Level = (int) info[PlayerStats.CHARISMA.ToString()];
		mcStats.CharismaStat.CurrentExp =
			float.Parse(info[PlayerStats.CHARISMA.ToString() + "_EXP"].ToString(),
				CultureInfo.InvariantCulture.NumberFormat);


		mcStats.Gold = float.Parse(info["GOLD"].ToString(), CultureInfo.InvariantCulture.NumberFormat);

		// Any stored value other than 1 leaves oversleep false.
		isOversleep = (int) info["overSleep"] == 1;
	}

	public MCDataContainer GetMCDataContainer()
	{
		// A snapshot for save summaries: the name plus the truncated stat values.
		return new MCDataContainer()
		{
			playerName = this.SquireName,
			str = this.StrValue,
			intl = this.IntValue,
			cha = this.ChaValue,
		};
	}
}
