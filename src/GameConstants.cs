/*
 * Gathers the string keys used to store settings, menu state and save info, along with fixed
 * paths, database file names and stat limits. It also turns town locations into display names. The
 * keys are only names; the values are stored wherever callers put them, and SAVE_SLOT_LOADED is
 * noted as a PlayerPrefs key.
 */
using UnityEngine;

public static class GameConstants {

	/// <summary>
	/// Both image constants begin with "/" so they can be appended to a base folder: base +
	/// "/PrintScreenImage" + "/save_slot_" + 3 + ".png" names the image for slot 3.
	/// </summary>
	public const string SAVE_IMAGE_STORAGE_PATH 	= "/PrintScreenImage"; // this is the directory save images
	public const string SAVE_IMAGE_STORAGE_FILE_NAME = "/save_slot_"; // save image will have format save_slot_X.png, X = save slot

	// ============================================================================
	// Data Keys
	// ============================================================================
	public const string SAVE_SLOT_LOADED	= "saveSlotLoaded"; // saved in playerprefs
	public const string PLAYER_NAME			= "playerName";
	public const string IS_OVERSLEEP		= "overSleep";

	// option data
	public const string TEXT_SPEED		= "TextSpeed";
	public const string AUTO_PLAY_SPEED = "AutoPlaySpeed";
    public const string STYLIZED_TRANSITION = "StylizedTransition";
	public const string RUN_IN_BACKGROUND	= "RunInBackground";
	public const string DEBUG_INFO		= "DebugInfo";
	public const string MASTER_VOLUME	= "MasterVolume";
	public const string BGM_VOLUME		= "BGMVolume";
	public const string SFX_VOLUME		= "SFXVolume";
	public const string VOICE_VOLUME	= "VoiceVolume";
	public const string SCREEN_RESOLUTION = "ScreenResolution";
	public const string T_QUALITY_LEVEL		= "TextureQualityLevel";
	public const string DISPLAY_MODE	 = "DisplayMode";
	public const string OPTIONS_LAST_MENU_OPENED = "OptionsLastMenuOpened";
	public const string EXTRAS_LAST_MENU_OPENED	 = "ExtrasLastMenuOpened";
	public const string MUSICROOM_LAST_MENU_OPENED = "MusicRoomLastMenuOpened";
	public const string OPENING_VIDEO_PLAYED = "OpeningVideoPlayed";
	public const string SUBTITLE_ENABLED = "SubtitleEnabled";
    public const string LANG_SELECTED = "LanguageSelected";

	public const string STR_TRAIN_TYPE = "StrTrainType";
	public const string CHA_TRAIN_TYPE = "ChaTrainType";
	public const string INT_TRAIN_TYPE = "IntTrainType";

	// hints
	public const string HINT_ASSET_TYPE = "HintAsset";

	// skip
	public const string SKIP_VIDEO	= "SkipVideo"; // intro, ed vid
	public const string SKIP_MAP_ANIMATION = "SkipMapAnimation";

	//savepage
	public const string SAVE_PAGE = "SavePage";

    // VA volume settings
    public const string VA_AMELIE_VOLUME = "AmelieVolume";
    public const string VA_BEATRICE_VOLUME = "BeatriceVolume";
    public const string VA_GISELLE_VOLUME = "GiselleVolume";
    public const string VA_KAMALA_VOLUME = "KamalaVolume";
    public const string VA_VEL_VOLUME = "VelVolume";
    public const string VA_SQUIRE_VOLUME = "SquireVolume";
    public const string VA_HUGH_VOLUME = "HughVolume";
    public const string VA_OTHERS_VOLUME = "OthersVolume";

    /// <summary>
    /// This folder name has no leading slash, unlike the save image path constants.
    /// </summary>
    public const string MUSIC_STORAGE_PATH 		= "MusicRoom";

	public const int DEF_STAT_MAX_LVL	= 10;
	public const int DEF_STAT_MIN_LVL	= 0;
	public const float DEF_STAT_GOLD	= 50.0f;

	/// <summary>
	/// Maps a town location to its English display name; any value not listed gets an empty string.
	/// </summary>
	public static string GetLocationString(TownLocations loc) {
		switch (loc) {
			case TownLocations.CLINIC:		return "Clinic";
			case TownLocations.CASTLE:		return "Castle";
			case TownLocations.BARRACKS:	return "Barracks";
			case TownLocations.PLAZA:		return "Plaza";
			case TownLocations.FARM_HOUSE:	return "Farm House";
			case TownLocations.TAVERN:		return "Tavern";
			case TownLocations.ARCHIVES:	return "Archives";
			case TownLocations.OUTSKIRTS:	return "Outskirts";
			default: break;
		}
		return "";
	}

    /// <summary>
    /// These file names are static fields rather than constants, so code can change them at run
    /// time, unlike the keys above.
    /// </summary>
    public static string SQLITE_DB_FILE_NAME = "localized.sq";
    public static string VNTEXT_DB_FILE_NAME = "vntext.sq";
    public static string XMLLOC_DB_FILE_NAME = "xmlloc.sq";
}
