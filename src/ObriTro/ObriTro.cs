/*
 * Game data is loaded at start-up and game progress is saved while the game runs. GameLoader is a
 * lazily created plain singleton. Its LoadDataInstances runs one initializer per data kind. Each
 * initializer reads an XML text asset, using the asset service first and Resources as a fallback,
 * and stores the result in a field that a getter exposes. GameStateManager holds the current
 * Player and GameData. Callers only mark data dirty; LateUpdate then starts a coroutine that
 * serializes, encodes and writes each dirty kind. A pair of SaveDataVariables flags keeps at most
 * one write of each kind in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using InControl;
using ObriTro;
using System.Text;
using JsonFx.Json;
using Ionic.Zlib;
using UnityExtensions;

using UnityEngine;


namespace ObriTro
{
	/// <summary>
	/// Plain class rather than a component; every getter below returns null until the matching
	/// Initialize method has run.
	/// </summary>
	public class GameLoader 
	{

		/// <summary>
		/// Set only after every initializer in LoadDataInstances has returned, so an exception in
		/// any of them leaves it false.
		/// </summary>
		public bool resourcesLoaded;


		private static GameLoader s_instance;

		private DSCalendarData m_CalendarData;

		private ItemData m_ItemData;

		private StatusEffectData m_StatusEffectData;

		private GirlPreferences m_GirlPreferencesData;

		private TopicsData m_TopicsData;

		private GalleryData m_GalleryData;

		private SettingsData m_SettingsData;

		private CampaignMapDataParser m_CampaignMapDataParser;

		private MusicRoomData m_MusicRoomData;

		private VNCreditsData m_CreditsData;

		private AchievementData m_AchievementData;

		private GameStateManager m_gamestate;

		/// <summary>
		/// Written by GetShopData on every call but never read before deserializing, so each call
		/// re-parses the shop XML.
		/// </summary>
		private Dictionary<string, ShopData> m_ShopData = new Dictionary<string, ShopData>();

		/// <summary>
		/// Lazy creation without locking; the first access from any caller creates the shared
		/// instance.
		/// </summary>
		public static GameLoader Instance
		{
			get
			{
				if (GameLoader.s_instance == null)
				{
					GameLoader.s_instance = new GameLoader();
				}
				return GameLoader.s_instance;
			}
		}

		public DSCalendarData CalendarData
		{
			get
			{
				return this.m_CalendarData;
			}
		}

		public ItemData ItemData
		{
			get
			{
				return this.m_ItemData;
			}
		}

		public StatusEffectData StatusEffectData
		{
			get
			{
				return this.m_StatusEffectData;
			}
		}

		public TopicsData TopicsData
		{
			get
			{
				return this.m_TopicsData;
			}
		}

		public GalleryData GalleryData
		{
			get
			{
				return this.m_GalleryData;
			}
		}

		public SettingsData SettingsData
		{
			get
			{
				return this.m_SettingsData;
			}
		}

		public MusicRoomData MusicRoomData
		{
			get
			{
				return this.m_MusicRoomData;
			}
		}

		public VNCreditsData CreditsData
		{
			get
			{
				return this.m_CreditsData;
			}
		}

		public AchievementData AchievementData
		{
			get
			{
				return this.m_AchievementData;
			}
		}

		public CampaignMapDataParser CampaignMapDataParser
		{
			get
			{
				return this.m_CampaignMapDataParser;
			}
		}

		/// <summary>
		/// Parses the shop XML named by shopID from the text-files bundle, overwrites the cached
		/// entry and logs its item count; unlike most initializers it has no Resources fallback.
		/// </summary>
		public ShopData GetShopData(string shopID)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(ShopData));
			StringReader textReader = new StringReader(AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, shopID, false, AssetUse.DEFAULT).text);
			m_ShopData[shopID] = (ShopData)xmlSerializer.Deserialize(textReader);
			Debug.Log(m_ShopData[shopID].shopItems.Count);
			return m_ShopData[shopID];
		}

		public GirlPreferences GirlPreferencesData
		{
			get
			{
				return this.m_GirlPreferencesData;
			}
		}

		public GameStateManager GameStateManager
		{
			get
			{
				return this.m_gamestate;
			}
		}

		/// <summary>
		/// LoadGameData runs first, so GameStateManager.Instance holds fresh GameData before
		/// anything else loads. resourcesLoaded is set last, as the completion signal.
		/// </summary>
		public void LoadDataInstances()
		{
			LoadGameData();
			InitializeCalendarData();
			InitializeItemData();
			InitializeStatusEffectData();
			InitializeGirlPreferencesData();
			InitializeGalleryData();
			InitializeTopicsData();
			InitializeAchievementsData();
			InitializeCampaignMapDataParser();
			InitializeCreditsData();
			InitializeMusicRoomData();
			InitializePlayerPrefs();
			InitializeSettingsData();
			resourcesLoaded = true;
		}

		/// <summary>
		/// Fetches the player for the slot from a new GamePlayerHandler and then reloads game data,
		/// so GameData is rebuilt from files alongside the loaded player.
		/// </summary>
		public void LoadGame(int slotID)
		{
			IGameState _gameState = new GamePlayerHandler();
			if (m_gamestate == null)
			{
				m_gamestate = GameStateManager.Instance;
			}
			if (_gameState != null)
			{
				m_gamestate.GamePlayer = _gameState.GetPlayer(slotID);
				LoadGameData();
			}
		}
		/// <summary>
		/// Each call replaces GameStateManager's GameData with a new object filled from two
		/// dictionaries, game data first and saves second, both returned by GameDataV2Handler with
		/// the flag false.
		/// </summary>
		public void LoadGameData()
		{
			m_gamestate = GameStateManager.Instance;
			var handler = new GameDataV2Handler();
			if (handler != null)
			{
				var gameData = new GameData();
				gameData.FromDictGameData(handler.GetDataGame(false));
				gameData.FromDictSaves(handler.GetDataSaves(false));
				m_gamestate.GameData = gameData;
			}
		}
		/// <summary>
		/// Shared pattern: a bundle lookup, then a Resources fallback with the same name, then
		/// XmlSerializer. If both lookups return null, reading textAsset.text throws a
		/// NullReferenceException.
		/// </summary>
		public void InitializeCalendarData()
		{
			var xmlSerializer = new XmlSerializer(typeof(DSCalendarData));
			TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "CalendarData", false, AssetUse.DEFAULT);
			if (textAsset == null)
			{
				textAsset = Resources.Load<TextAsset>("CalendarData");
			}
			StringReader textReader = new StringReader(textAsset.text);
			m_CalendarData = (DSCalendarData)xmlSerializer.Deserialize(textReader);
		}
		public void InitializeItemData()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(ItemData));
			TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "ItemData", false, AssetUse.DEFAULT);
			if (textAsset == null)
			{
				textAsset = Resources.Load<TextAsset>("ItemData");
			}
			StringReader textReader = new StringReader(textAsset.text);
			m_ItemData = (ItemData)xmlSerializer.Deserialize(textReader);
		}

		/// <summary>
		/// Three-level lookup: non-empty external XML at Campaign/StatusEffectData wins, then the
		/// campaign bundle, then Resources. An empty string counts as absent.
		/// </summary>
		public void InitializeStatusEffectData()
		{
			var xmlSerializer = new XmlSerializer(typeof(StatusEffectData));
			StringReader textReader = null;
			string xmlStringData = AssetService.Instance.TryLoadXMLExternally("Campaign/StatusEffectData");
			if (string.IsNullOrEmpty(xmlStringData))
			{
				TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "StatusEffectData", false, AssetUse.DEFAULT);
				if (textAsset == null)
				{
					textAsset = Resources.Load<TextAsset>("StatusEffectData");
				}
				textReader = new StringReader(textAsset.text);
            }
			else
			{
				textReader = new StringReader(xmlStringData);
			}
			m_StatusEffectData = (StatusEffectData)xmlSerializer.Deserialize(textReader);
		}
		public void InitializeGirlPreferencesData()
		{
			var xmlSerializer = new XmlSerializer(typeof(GirlPreferences));
			TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "GirlPreferences", false, AssetUse.DEFAULT);
			if (textAsset == null)
			{
				textAsset = Resources.Load<TextAsset>("GirlPreferences");
			}
			StringReader textReader = new StringReader(textAsset.text);
			m_GirlPreferencesData = (GirlPreferences)xmlSerializer.Deserialize(textReader);
		}
		public void InitializeTopicsData()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(TopicsData));
			TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "TopicsData", false, AssetUse.DEFAULT);
			if (textAsset == null)
			{
				textAsset = Resources.Load<TextAsset>("TopicsData");
			}
			StringReader textReader = new StringReader(textAsset.text);
			m_TopicsData = (TopicsData)xmlSerializer.Deserialize(textReader);
		}

		/// <summary>
		/// Sources are merged in a fixed order: base XML, then external mod XML, then every DLC or
		/// mod copy of Textfiles/GalleryData.xml. Each is appended with AppendData, so later
		/// sources land after earlier ones.
		/// </summary>
		public void InitializeGalleryData()
		{
			TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "GalleryData", false, AssetUse.DEFAULT);
			if (textAsset == null)
			{
				textAsset = Resources.Load<TextAsset>("GalleryData");
			}

			// Load base galleryData
			string xml = textAsset.text;
			GalleryData galleryData = ParseGalleryXML(xml);

			// Append externally loaded gallery data
			string externalXML = AssetService.Instance.TryLoadXMLExternally("GalleryData");
			if (!string.IsNullOrEmpty(externalXML))
			{
				Debug.Log("Has gallery data in mods- appending");
				var externalGalleryData = ParseGalleryXML(externalXML);
				galleryData.AppendData(externalGalleryData);
            }

			// Append DLC Data, or mod gallery data
			var paths = ModService.Instance.GetAllInstancesOfDLCPath(
				Path.Combine("Textfiles", "GalleryData.xml"));

			// Paths that yield empty text are skipped silently; any path with malformed XML throws
			// out of the whole method.
			foreach (string path in paths)
			{
				var str = LoadGalleryString(path);
				if (!string.IsNullOrEmpty(str))
				{
					Debug.Log("Has gallery data in " + path + "- appending");
					var externalGalleryData = ParseGalleryXML(str);
					galleryData.AppendData(externalGalleryData);
				}
			}

			m_GalleryData = galleryData;
		}
        /// <summary>
        /// Returns whatever the callback assigned by the time LoadFile returns; if the callback
        /// never ran, the empty default makes the caller skip this path.
        /// </summary>
        private string LoadGalleryString(string path)
        {
			var ret = "";
			ModService.Instance.LoadFile(path, null, (WWW loader) =>
			{
				ret = loader.text;
			});
			return ret;
		}
		/// <summary>
		/// Builds a new serializer per call; malformed XML raises InvalidOperationException from
		/// Deserialize.
		/// </summary>
		private GalleryData ParseGalleryXML(string xmlText)
        {
			var xmlSerializer = new XmlSerializer(typeof(GalleryData));
			StringReader textReader = new StringReader(xmlText);
			return (GalleryData)xmlSerializer.Deserialize(textReader);
		}

		/// <summary>
		/// After parsing, hands AchievementService a fixed integer list with 73 and a fixed list of
		/// global variable names with 75; what those checks do is decided by that service.
		/// </summary>
		public void InitializeAchievementsData()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(AchievementData));
			TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "AchievementData", false, AssetUse.DEFAULT);
			if (textAsset == null)
			{
				textAsset = Resources.Load<TextAsset>("AchievementData");
			}
			StringReader textReader = new StringReader(textAsset.text);
			m_AchievementData = (AchievementData)xmlSerializer.Deserialize(textReader);
			AchievementService.Instance.CheckMissingAchievements(
				new int[] { 19, 26, 33, 40, 47, 72 },
				 73);
			AchievementService.Instance.CheckMissingAchievements(
				new string[] { "Global_AmyJealousy", "Global_BeatriceJealousy", "Global_GiselleJealousy", "Global_KamalaJealousy", "Global_VelJealousy", "Global_KamalaBeatriceJealousy" }, 
				75);

		}

		/// <summary>
		/// The null guard makes this load once per GameLoader, whereas the XML initializers
		/// re-parse on every call.
		/// </summary>
		public void InitializeCampaignMapDataParser()
		{
			if (m_CampaignMapDataParser == null)
			{
				m_CampaignMapDataParser = new CampaignMapDataParser();
				m_CampaignMapDataParser.LoadMobData();
				m_CampaignMapDataParser.LoadMobVoiceData();
			}
		}

		public void InitializeMusicRoomData()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(MusicRoomData));
			TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "MusicRoomData", false, AssetUse.DEFAULT);
			if (textAsset == null)
			{
				textAsset = Resources.Load<TextAsset>("MusicRoomData");
			}
			StringReader textReader = new StringReader(textAsset.text);
			m_MusicRoomData = (MusicRoomData)xmlSerializer.Deserialize(textReader);
		}


		public void InitializeCreditsData()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(VNCreditsData));
			StringReader textReader = new StringReader(AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, "CreditsData", false, AssetUse.DEFAULT).text);
			m_CreditsData = (VNCreditsData)xmlSerializer.Deserialize(textReader);
		}

		public void InitializeSettingsData()
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SettingsData));
			// One local name drives both the bundle lookup and the Resources fallback, so the two
			// cannot drift apart.
			string resourcePath = "SettingsData";
			TextAsset textAsset = AssetService.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.TEXT_FILES, resourcePath, false, AssetUse.DEFAULT);
			if (textAsset == null)
			{
				textAsset = Resources.Load<TextAsset>(resourcePath);
			}
			StringReader textReader = new StringReader(textAsset.text);
			m_SettingsData = (SettingsData)xmlSerializer.Deserialize(textReader);
		}

		/// <summary>
		/// Every key is written only when absent, so stored user choices survive restarts. All keys
		/// carry the PLAYER_PREFS_VERSION prefix, so a different prefix starts over from these
		/// defaults.
		/// </summary>
		public void InitializePlayerPrefs()
		{
			// 1 means fullscreen; it becomes 0 only when the stored DisplayMode is exactly 0, and
			// any other stored value keeps fullscreen.
			int fullScreenVal = 1;
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "DisplayMode"))
			{
				Screen.fullScreen = true;
				PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "DisplayMode", 1);
			}
			else if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "DisplayMode") == 0)
			{
				fullScreenVal = 0;
			}
			// Computed on every run because it serves as the first-run resolution, the fallback
			// for an unknown stored index, and the basis for the texture quality default.
			ScreenResolutionSize screenResolutionSize = SettingsSpawner.GetOptimalScreenResolution();
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "ScreenResolution"))
			{
				PlayerPrefs.SetString(GameData.PLAYER_PREFS_VERSION + "ScreenResolution", screenResolutionSize.m_index.ToString());
				// The refresh rate is always requested as 60.
				Screen.SetResolution(screenResolutionSize.m_Width, screenResolutionSize.m_Height, ((fullScreenVal == 1) ? true : false), 60);
			}
			else
			{
				// The resolution index is stored as a string; a non-numeric value makes int.Parse
				// throw a FormatException.
				ScreenResolutionSize resolutionByIndex = SettingsSpawner.GetResolutionByIndex(int.Parse(PlayerPrefs.GetString(GameData.PLAYER_PREFS_VERSION + "ScreenResolution")));
				if (resolutionByIndex != null)
				{
					Screen.SetResolution(resolutionByIndex.m_Width, resolutionByIndex.m_Height, ((fullScreenVal == 1) ? true : false), 60);
				}
				else
				{
					// Used when the stored index maps to no known resolution: the optimal
					// resolution is applied instead.
					PlayerPrefs.SetString(GameData.PLAYER_PREFS_VERSION + "ScreenResolution", screenResolutionSize.m_index.ToString());
					Screen.SetResolution(screenResolutionSize.m_Width, screenResolutionSize.m_Height, ((fullScreenVal == 1) ? true : false), 60);
				}
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "TextSpeed"))
			{
				// Default text speed is 0.6; the master, music, voice and per-character volumes
				// default to 1, and effects volume defaults to 0.5.
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "TextSpeed", 0.6f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "MasterVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "MasterVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "BGMVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "BGMVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "SFXVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "SFXVolume", 0.5f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "VoiceVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "VoiceVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "AmelieVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "AmelieVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "BeatriceVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "BeatriceVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "GiselleVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "GiselleVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "KamalaVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "KamalaVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "VelVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "VelVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "SquireVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "SquireVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "HughVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "HughVolume", 1f);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "OthersVolume"))
			{
				PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + "OthersVolume", 1f);
			}
			// Skip flags are stored as ints, as the game reads them, with 1 meaning skip.
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "SkipMapAnimation"))
			{
				PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "SkipMapAnimation", 1);
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "SkipVideo"))
			{
				PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "SkipVideo", 1);
			}
			// Default texture quality depends on the optimal height: 1440 is above 1080 and gives
			// 5, while 1080 itself gives 3.
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel"))
			{
				if (screenResolutionSize.m_Height > 1080)
				{
					PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel", 5);
				}
				else
				{
					PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel", 3);
				}
			}
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "RunInBackground"))
			{
				PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "RunInBackground", 0);
			}
			// Applied on every start from the stored value; any nonzero value enables running in
			// the background.
			Application.runInBackground = (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "RunInBackground") != 0);
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "SubtitleEnabled"))
			{
				PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "SubtitleEnabled", 1);
			}
			// HintAsset selects the input device: when it is missing or 0, mouse and keyboard are
			// used, and any other stored value means controller.
			if (!PlayerPrefs.HasKey(GameData.PLAYER_PREFS_VERSION + "HintAsset"))
			{
				PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "HintAsset", 0);
				GameData.INPUT_DEVICE = INPUT_DEVICE_ENUM.MOUSE_KB;
			}
			else if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "HintAsset") == 0)
			{
				GameData.INPUT_DEVICE = INPUT_DEVICE_ENUM.MOUSE_KB;
			}
			else
			{
				GameData.INPUT_DEVICE = INPUT_DEVICE_ENUM.CONTROLLER;
			}
			// Mirrors the chosen device into InputService so its previous-device record starts
			// matched to the current one.
			BELRENEXSingletonBase<InputService>.Instance.prevInputDevice = GameData.INPUT_DEVICE;
		}
	}

	/// <summary>
	/// Gate for one background-written save kind. Dirty means data changed since the last write
	/// started; writing means a write coroutine is in flight.
	/// </summary>
	public class SaveDataVariables
	{
		private bool _isDirty;
		private bool _isWriting;

		/// <summary>
		/// Example: if data is marked dirty during a write, this returns false until EndWritting,
		/// and then true in the next LateUpdate, which produces exactly one follow-up write.
		/// </summary>
		public bool ShouldWrite()
        {
			return _isDirty && !_isWriting;
        }
		/// <summary>
		/// The assignment expression makes this always return true.
		/// </summary>
		public bool MarkDirty()
		{
			return _isDirty = true;
		}
		/// <summary>
		/// Dirty is cleared when the write starts, not when it ends, so changes marked during the
		/// write are kept for the next one.
		/// </summary>
		public void StartWriting()
        {
			_isWriting = true;
			_isDirty = false;
        }
		public void EndWritting()
        {
			_isWriting = false;
		}
	}

	/// <summary>
	/// Component singleton that owns the session's Player and GameData and performs all save-file
	/// writes through coroutines.
	/// </summary>
	public class GameStateManager : BELRENEXSingletonBase<GameStateManager>
	{
		public enum SaveDataType
        {
			PlayerData,
			SavesData,
			GameData
		}
		private Player player;
		private GameData gameData;
		private bool is_writing;
		private bool m_tokenSent;
		private bool _isDestroying;

		/// <summary>
		/// One gate each for the saves file and the game-data file; player slot writes bypass
		/// gating.
		/// </summary>
		private SaveDataVariables SavesDataVariable = new SaveDataVariables();
		private SaveDataVariables GameDataVariable = new SaveDataVariables();
		private IEnumerator gameDataCoroutine;

		private void Awake()
		{
			is_writing = false;

		}

		public Player GamePlayer
		{
			get { return player; }
			set { player = value; }
		}
		public GameData GameData
		{
			get { return gameData; }
			set { gameData = value; }
		}

		/// <summary>
		/// Runs once per frame. Saves are checked first. Then GameData's own dirty flag is moved
		/// into its gate, and then game data is checked. Each kind starts at most one write per
		/// frame.
		/// </summary>
		private void LateUpdate()
		{
			if(SavesDataVariable.ShouldWrite())
            {
				SavesDataVariable.StartWriting();
				PersistData(SaveDataType.SavesData);
			}
			// Clearing gameData.IsDirty right after moving it into the gate means later changes
			// raise it again and are caught in a later frame.
			if (gameData != null && gameData.IsDirty)
            {
				GameDataVariable.MarkDirty();
				gameData.IsDirty = false;
			}

			if (GameDataVariable.ShouldWrite())
			{
				GameDataVariable.StartWriting();
				PersistData(SaveDataType.GameData);
			}

		}
		/// <summary>
		/// The slot file write starts immediately; saves and game data are only marked, so their
		/// writes start in the next LateUpdate.
		/// </summary>
		public void saveData(int slotID)
		{
			PersistData(SaveDataType.PlayerData, slotID);
			PersistSavesData();
			PersistGameData();
		}

		public void persistReadAndGameData()
        {
			PersistGameData();
		}
		public void PersistSavesData()
        {
			SavesDataVariable.MarkDirty();
		}
		public void PersistGameData()
		{
			GameDataVariable.MarkDirty();
		}

		/// <summary>
		/// Base path for every save file; each data kind appends its own suffix.
		/// </summary>
		private string GameStatePath
        {
            get
            {
				return LocalPath.GameStatePath + ObriTroUtilities.GameStateFileName();
            }
        }


		/// <summary>
		/// Returns at once; the write continues as a coroutine owned by this component.
		/// </summary>
		public void PersistData(SaveDataType dataType, int slotID = 0)
		{
			StartCoroutine(_persistDataInternal(slotID, dataType));
		}

		/// <summary>
		/// Saves and game data are written to a .new file when an older file exists, and then
		/// swapped in with File.Replace, which keeps the old file as .bak. A first write goes
		/// straight to the final path. Player slots always overwrite in place.
		/// </summary>
		IEnumerator _persistDataInternal(int slotID, SaveDataType dataType = SaveDataType.PlayerData)
		{
			string actualPath = GameStatePath; // default
			if (!Directory.Exists(LocalPath.GameStatePath))
				Directory.CreateDirectory(LocalPath.GameStatePath);

			string serializedText = "";
			string newPath;
			switch(dataType)
            {
				// Saves file: the JSON is turned into ASCII bytes and then Base64, with no
				// compression or Encrypt step.
				case SaveDataType.SavesData:
					actualPath += "Saves";
					var dict = gameData.ToDictSaves();
					newPath = actualPath + ".new";
					serializedText = JsonWriter.Serialize(dict);
					serializedText = ObriTroUtilities.EncodeBytesToBase64(ASCIIEncoding.ASCII.GetBytes(serializedText));
					break;
				// Game data: the JSON is gzip-compressed with GZipStream.CompressString, then
				// Base64-encoded, then passed through the Encrypt extension.
				case SaveDataType.GameData:
					actualPath += "gameDataV2";
					newPath = actualPath + ".new";
					serializedText = ObriTroUtilities.EncodeBytesToBase64(GZipStream.CompressString(JsonWriter.Serialize(gameData.ToDict()))).Encrypt();
					break;
				case SaveDataType.PlayerData:
                default:
					// The slot number becomes the suffix, so slot 3 writes to the base path plus
					// "3". The player's dirty flag is cleared before serializing.
					actualPath += slotID.ToString();
					newPath = actualPath;
					player.IsDirty = false;
                    // Serialize, compress and encrypt the player data
                    serializedText = ObriTroUtilities.EncodeBytesToBase64(GZipStream.CompressString(JsonWriter.Serialize(player.ToDict()))).Encrypt();
                    break;
            }

			// Example: on the first game-data save no gameDataV2 file exists, so it is written
			// directly. The next save writes gameDataV2.new and then replaces gameDataV2, moving
			// the previous content to gameDataV2.bak.
			bool isThereOldSaveFile = File.Exists(actualPath);
			string path = newPath;
            if (!isThereOldSaveFile)
            {
				path = actualPath;
			}
			// ASCIIEncoding.UTF8 is the standard UTF-8 encoding reached through a derived type.
			byte[] write = ASCIIEncoding.UTF8.GetBytes(serializedText);
			// OpenOrCreate does not truncate, so SetLength fixes the file at the new byte count
			// and a shorter write leaves no trailing bytes from older content.
			using (var fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
			{
				// Set the size
				fileStream.SetLength(write.Length);
				// Flush
				fileStream.Flush();
				// Write new bytes
				yield return fileStream.BeginWrite(write, 0, write.Length, OnWriteBytesComplete, fileStream).AsyncWaitHandle;
				fileStream.Close();
			}
			// The swap is skipped for player slots, which were written in place, and for first
			// writes, which had no older file.
			if(isThereOldSaveFile && dataType != SaveDataType.PlayerData)
            {
				yield return null;
				File.Replace(newPath, actualPath, actualPath + ".bak");
				yield return null;
			}
			// Releasing the gate lets LateUpdate start the next pending write of this kind.
			switch (dataType)
			{
				case SaveDataType.SavesData:
					SavesDataVariable.EndWritting();
					break;
				case SaveDataType.GameData:
					GameDataVariable.EndWritting();
					break;
				case SaveDataType.PlayerData:
				default:
					break;
			}
			
		}

		/// <summary>
		/// Callback for BeginWrite; the stream arrives as the async state, and EndWrite completes
		/// the operation and raises any write error.
		/// </summary>
		void OnWriteBytesComplete(IAsyncResult AsyncResult)
		{
			FileStream stream = (FileStream)AsyncResult.AsyncState;
			stream.EndWrite(AsyncResult);
		}
	
	}

	/// <summary>
	/// Base player whose ToDict returns an empty dictionary and whose FromDict does nothing; both
	/// are virtual so overrides supply the real contents.
	/// </summary>
	public class Player
	{
		public string game_user_id;
		public bool is_dirty;
		public bool isSaveDisable;

		public long last_online_time
        {
			get { return _last_online_time; }
			set { _last_online_time = value; }
        }

		public long previous_online_time
		{
			get { return _previous_online_time; }
			set { _previous_online_time = value; }
		}


		/// <summary>
		/// Stored as SecureInt and cast in both directions on each access.
		/// </summary>
		public int server_time_difference
		{
			get { return (int)_server_time_difference; }
			set { _server_time_difference = (SecureInt)value; }
		}
		/// <summary>
		/// The setter also derives the offset from the local clock by truncating to an int: a
		/// server time of 1000.7 with now at 990.2 gives 10.5, stored as 10.
		/// </summary>
		public double server_time
		{
			get { return _server_time; }
			set { _server_time = value;
				double now = ObriTroUtilities.GetCurrentTime();
				server_time_difference = (int)(server_time - now);
			}
		}

		private long _last_online_time;
		private long _previous_online_time;
		private SecureInt _server_time_difference;
		private double _server_time;

		public Player()
		{

		}
		public virtual Dictionary<string, object> ToDict()
		{
			return new Dictionary<string, object>();
		}
		
		/// <summary>
		/// Wraps the plain dictionary and chains to the DictionaryExtended constructor, which calls
		/// FromDict.
		/// </summary>
		public Player(Dictionary<string, object> dictionary)
			: this(new DictionaryExtended(dictionary))
		{

		}
		/// <summary>
		/// FromDict is virtual and called from the constructor, so an override runs before any
		/// derived constructor body.
		/// </summary>
		public Player(DictionaryExtended info)
		{
			FromDict(info);
		}
		
		public virtual void FromDict(DictionaryExtended info)
		{
		}

		/// <summary>
		/// Property view of the public is_dirty field; both share the same storage.
		/// </summary>
		public bool IsDirty
		{
			get { return is_dirty; }
			set
			{
				is_dirty = value;
			}
		}

		
	}

	/// <summary>
	/// Empty singleton; its only behaviour comes from BELRENEXSingletonBase.
	/// </summary>
	public class TaskManager : BELRENEXSingletonBase<TaskManager>
	{
	}
}
