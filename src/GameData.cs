/*
 * Holds the player's persistent state in loosely typed dictionaries: save slots, achievements,
 * endings, gallery unlocks, played scenes and story variables. Every mutating method sets IsDirty.
 * ToDictSaves and ToDict split the state into the slot saves and everything else, each stamped
 * with the game version and build type. FromDict reads both halves back from one dictionary.
 * RunDefaultStateScript or FromDict must run before the slot, scene, gallery and achievement
 * setters, which index straight into the dictionaries. FlagsHelper does bit tests on int-based
 * enums and is used here for the build type check.
 */
using System;
using System.Collections.Generic;
using ObriTro;
using UnityEngine;
using Ionic.Zlib;
using JsonFx.Json;
using UnityExtensions;

public class GameData {

	public static string SAVE_DATA_VERSION = "v10";
	public static string PLAYER_PREFS_VERSION = "v10";
	public static string GAME_VERSION = "1.3.5";
	/// <summary>
	/// isBuildType tests this value as bit flags rather than by equality.
	/// </summary>
	public static BUILD_TYPE_ENUM BUILD_TYPE = BUILD_TYPE_ENUM.STEAM;
	public static INPUT_DEVICE_ENUM INPUT_DEVICE = INPUT_DEVICE_ENUM.MOUSE_KB;

	/// <summary>
	/// Set by every mutating method here and never cleared in this class.
	/// </summary>
	public bool IsDirty;
	public bool isSaveDisable = false;
	//Contains all save data. The key is a saveSlot and the value is another dictionary containting the savedata.
	//The savedata is saved as KVP structure. <"var_id" , value>
	//For example: To access the slot3 savedata, you typecast saveData[3] to Dictionary<string, object> and access the value with the variable name key ( (Dictionary<string, object>)saveData[3])["var_1"] this will return the value for var_1)
	private Dictionary<string, object> saveData 				= null; 
	private Dictionary<string, object> achievementsData 		= null;
	private Dictionary<string, object> endingsData				= null;
	private Dictionary<string, object> galleryData				= null;
	private Dictionary<string, object> global_vars			= null;
	private Dictionary<string, object> playedScenesData = null;
	public string saveVersion;

    /// <summary>
    /// Saves game to this slot
    /// </summary>
    /// <param name="slot"></param>
    /// <param name="saveData"></param>
	public void SetSaveData(int slot, Dictionary<string, object> saveData) {
		// Slot numbers become string keys, so slot 3 is stored under "3"; an existing slot is
		// overwritten, and saveData must already exist.
		if (this.saveData.ContainsKey(slot.ToString())) {
			this.saveData[slot.ToString()] = saveData;
		}
		else {
			this.saveData.Add(slot.ToString(), saveData);
		}
		IsDirty = true;
	}

	public Dictionary<string, object> GetSaveData(int slot) {
		if (saveData != null) {
			if (saveData.ContainsKey(slot.ToString())) {
				return (Dictionary<string, object>)saveData[slot.ToString()];
			}
		}
		return null;
	}

	public bool ContainsSaveData(int slot) {
		if (saveData != null) {
			if (saveData.ContainsKey(slot.ToString())) {
				// A key that is present but holds null counts as no save and is logged as an
				// error.
				if (saveData[slot.ToString()] != null) {
					return true;
				}
				else {
					Debug.LogError("The saveData contains a value with the key; " + slot + ", but it is null.");
				}
			}
		}
		return false;
	}
    /// <summary>
    /// Sets a variable, use this for example in flowgrapheditor to save a decision
    /// </summary>
    /// <param name="id"></param>
    /// <param name="val"></param>
	public void SetGlobalVariable(string id, string val) {
		// The dictionary is created on first use, so story variables can be set before any state
		// is loaded.
		if (global_vars == null) {
			global_vars = new Dictionary<string, object>();
		}
		if (global_vars != null) {
			if (!global_vars.ContainsKey(id)) {
				global_vars.Add(id, val);
			}
			else {
				global_vars[id] = val;
			}
			IsDirty = true;
		}
	}

    /// <summary>
    /// Gets a variable
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
	public string GetGlobalVariable(string id) {
		// Missing variables read as "0", and stored values come back through ToString, so a loaded
		// boolean true reads as "True".
		string val = "0";
		if (global_vars != null && global_vars.ContainsKey(id)) {
			val = global_vars[id].ToString();
		}
		return val;
	}

	/// <summary>
	/// Returns the live dictionary rather than a copy, so a caller's changes to it do not set
	/// IsDirty.
	/// </summary>
	public Dictionary<string, object> GetGlobalKeyValue() {
		return global_vars;
	}

	public bool HasGlobalVariable(string id) {
		return (global_vars != null && global_vars.ContainsKey(id));
	}

    /// <summary>
    /// Sets a played scene, needed for lastseen scene in UI
    /// </summary>
    /// <param name="id"></param>
	public void AddPlayedScene(string id) {
		// Indexer assignment adds the key or overwrites it; playedScenesData must already exist.
		playedScenesData[id] = true; 
		IsDirty = true;
	}

	public bool IsPlayedScene(string id) {
		//All scenes are available for replay from chapter select
		return true; 
	}

	public void setGalleryUnlocked(string id) {
		galleryData[id] = true;
		IsDirty = true;
	}

	public void clearGalleryUnlocked() {
		galleryData.Clear();
		galleryData = new Dictionary<string, object>();
		IsDirty = true;
	}
    /// <summary>
    /// Checks if a CG has been unlocked
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
	public bool isGalleryUnlocked(string id) {
		return galleryData != null && galleryData.ContainsKey(id);
	}
    /// <summary>
    /// Sets achievement as unlocked, also on steam
    /// </summary>
    /// <param name="id"></param>
	public void SetAchievementUnlocked(string id) {
		// The local record is always written. The Steam report is sent only for numeric ids, when
		// the build type includes STEAM and Steam is initialized, and id "7" becomes
		// ACHIEVEMENT_7.
		achievementsData[id] = true;

		int intID;
		if (int.TryParse(id, out intID)) {
			if (isBuildType(BUILD_TYPE_ENUM.STEAM) && SteamManager.Initialized) {
				Steamworks.SteamUserStats.SetAchievement("ACHIEVEMENT_" + id);
				// StoreStats commits the set achievement to Steam.
				Steamworks.SteamUserStats.StoreStats();
			}
		}

		IsDirty = true;
	}
    /// <summary>
    /// Sets all unlocked achievements again on steam.
    /// </summary>
	public void ReUnlockAllUnlockedAchivements() {
		// Re-sends every stored key, numeric or not, and commits once after the loop.
		foreach (KeyValuePair<string, object> ach in achievementsData) {
			Steamworks.SteamUserStats.SetAchievement("ACHIEVEMENT_" + ach.Key);
		}
		Steamworks.SteamUserStats.StoreStats();
	}

	public bool isAchievementUnlocked(string id) {
		return achievementsData != null && achievementsData.ContainsKey(id);
	}

	public Dictionary<string, object> ToDictSaves() {
		Dictionary<string, object> dic = new Dictionary<string, object>();
		if (saveData != null) 
			dic.Add("saveData", saveData);
		// The version stamp is the game version plus the build type name, for example
		// "1.3.5_STEAM".
		dic.Add("saveVersion", GAME_VERSION + "_" + BUILD_TYPE);
		return dic;
	}

	/// <summary>
	/// Holds everything except the slot saves; a section that was never created is left out instead
	/// of being written as null.
	/// </summary>
	public Dictionary<string, object> ToDict() {
		Dictionary<string, object> dic = new Dictionary<string, object>();
		if (achievementsData != null) 
			dic.Add("achievementsData", achievementsData);
		if (endingsData != null) 
			dic.Add("endingsData", endingsData);
		if (galleryData != null) 
			dic.Add("galleryData", galleryData);
		if (playedScenesData != null)
			dic.Add("playedScenesData", playedScenesData);
        if (global_vars != null)
            dic.Add("global_vars", global_vars);
		dic.Add("saveVersion", GAME_VERSION + "_" + BUILD_TYPE);
		return dic;
	}

	/// <summary>
	/// Reads the slot saves and the rest from the same dictionary, so the loaded data must carry
	/// both halves' keys together.
	/// </summary>
	public void FromDict(DictionaryExtended info) {
		FromDictSaves(info);
		FromDictGameData(info);
	}

	public void FromDictSaves(DictionaryExtended info) {
		saveData = info.Get<Dictionary<string, object>>("saveData");
	}

	public void FromDictGameData(DictionaryExtended info) {
		saveVersion = info.Get<string>("saveVersion");
		achievementsData = info.Get<Dictionary<string, object>>("achievementsData");
		endingsData = info.Get<Dictionary<string, object>>("endingsData");
		galleryData = info.Get<Dictionary<string, object>>("galleryData");
		global_vars = info.Get<Dictionary<string, object>>("global_vars");
		playedScenesData = info.Get<Dictionary<string, object>>("playedScenesData");


		// "1.3.5_STEAM" splits into "1.3.5" and "STEAM", and only the first part goes to the
		// version hook.
		string[] arr = saveVersion.Split('_');
		string incomingVersion = arr[0]; // 0.0.2_GLOBAL
		ResolveDifferenceInBuildversion(incomingVersion);
	}

	/// <summary>
	/// Starts a fresh state with every section empty but not null, which the setters that index
	/// straight into the dictionaries rely on.
	/// </summary>
	public void RunDefaultStateScript() {
		saveData 			= new Dictionary<string, object>();
		achievementsData 	= new Dictionary<string, object>();
		galleryData 		= new Dictionary<string, object>();
		endingsData 		= new Dictionary<string, object>();
		global_vars 	= new Dictionary<string, object>();
		playedScenesData 	= new Dictionary<string, object>();
	}
	///
	/// Checkers
	/// 
	public static bool isBuildType(BUILD_TYPE_ENUM type) {
		// True when BUILD_TYPE shares at least one bit with type, so a combined build type matches
		// each of its parts.
		return FlagsHelper.IsSet(BUILD_TYPE, type);
	}

	/// <summary>
	/// Hook for resolving differences between the current saved data and an incoming version.
	/// </summary>
	/// <param name="saveVersion"></param>
	private void ResolveDifferenceInBuildversion(string saveVersion) {
	}
}

public static class FlagsHelper
{
	/// <summary>
	/// Both values are unboxed as int, so T must be an enum whose underlying type is int, or the
	/// cast throws InvalidCastException. Flags 5 (binary 101) and flag 4 (100) give 4, which counts
	/// as set, while a flag of 0 is never set.
	/// </summary>
	public static bool IsSet<T>(T flags, T flag) where T : struct
	{
		int flagsValue = (int)(object)flags;
		int flagValue = (int)(object)flag;
		return (flagsValue & flagValue) != 0;
	}

	/// <summary>
	/// ORs the flag in, so 1 | 4 = 5, and writes the result back through ref.
	/// </summary>
	public static void Set<T>(ref T flags, T flag) where T : struct
	{
		int flagsValue = (int)(object)flags;
		int flagValue = (int)(object)flag;
		flags = (T)(object)(flagsValue | flagValue);
	}

	/// <summary>
	/// Clears only the flag's bits, so 5 &amp; ~4 = 1, and the other bits stay as they were.
	/// </summary>
	public static void Unset<T>(ref T flags, T flag) where T : struct
	{
		int flagsValue = (int)(object)flags;
		int flagValue = (int)(object)flag;
		flags = (T)(object)(flagsValue & (~flagValue));
	}
}
