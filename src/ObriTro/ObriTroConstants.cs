/*
 * Holds the fixed strings that the rest of the client uses to store preferences, build request
 * bodies, read server replies and name local files, so every reader and writer spells each key the
 * same way. All members are static, and the string constants are compile-time values that cannot
 * change at run time. The only mutable state is two process-wide strings, which start out null and
 * stay null until some caller assigns them.
 */
namespace ObriTro
{
    ///<summary>
    /// BELRENEX BASE Constants - common constants go here
    ///</summary>
    public static class ObriTroConstants
    {
        /// <summary>
        /// Backing field for GameServerClientId. Its value is shared by every caller in the process
        /// and stays null until the setter runs.
        /// </summary>
        private static string s_gameServerClientId;
        /// <summary>
        /// Backing field for LogType. It follows the same rules as the client id field above.
        /// </summary>
        private static string s_logType;

        // PLAYER PREF KEYS
        public const string KEY_BELRENEX_ACCESS_TOKEN = @"BELRENEXAccessToken";
        public const string KEY_BELRENEX_USER_ID = @"game_user_id";
        public const string KEY_BELRENEX_LAST_BIND_NETWORK = @"BELRENEXLastBindNetwork";

        // POST FIELD KEYS
        public const string KEY_DEVICE_NAME = @"dn";
        public const string KEY_DEVICE_MODEL = @"v";
        public const string KEY_DEVICE_TYPE = @"dp";
        public const string KEY_DEVICE_UUID = @"vid";
        public const string KEY_DEVICE_UNIQUE_IDENTIFIER = @"altvid";
        public const string KEY_CLIENT_APP_KEY = @"ak";
        /// <summary>
        /// This is the only key here without the @ prefix. None of these strings contain
        /// backslashes or quotes, so the prefix does not change any value.
        /// </summary>
        public const string KEY_GAME_SERVER_CLIENT_ID = "client_id";
        public const string KEY_TOKEN = @"token";

        public const string KEY_REQUIRED_PARAM = @"GB_REQUIRED_PARAM";
        public const string KEY_CHECKSUM = @"GB_CHECKSUM";
        public const string KEY_GB_DEFAULT = @"GB_DEFAULT";
        public const string KEY_GB_DEFAULT_SERVER_ID = "server_identifier";
        public const string KEY_GB_DEFAULT_PLAYER_KEY = @"player_key";
        public const string KEY_GB_DEFAULT_DEVICE_TOKEN = @"device_token";
        public const string KEY_GB_DEFAULT_DEVICE_TYPE = @"device_type";
        public const string KEY_GB_DEFAULT_LANGUAGE = @"language";
        public const string KEY_GB_DEFAULT_CLIENT_TIME = @"client_time";
        public const string KEY_GB_DEFAULT_GAME_CONFIGS = @"game_configs";
        public const string KEY_GB_DEFAULT_PUBLISHER_ID = @"publisher_id";
        public const string KEY_GB_DEFAULT_SESSION_TOKEN = @"session_token";
        public const string KEY_GB_DEFAULT_ACCOUNT_TYPE = @"account_type";
		public const string KEY_GB_DEFAULT_CLIENT_VERSION = @"client_version";
        public const string KEY_GB_API_PARAMS = @"GB_API_PARAMS";
        public const string KEY_GB_FILES_VERSION = @"GB_FILES_VERSION";
        public const string KEY_GB_PLAYER_INFO = @"GB_PLAYER_INFO";
        public const string KEY_GB_PLAYER_INFO_NAME = @"name";
        public const string KEY_GB_PLAYER_INFO_EXP = @"exp";
        public const string KEY_GB_PLAYER_INFO_LEVEL = @"level";
        public const string KEY_GB_PLAYER_INFO_PRIMARY_CURRENCY = @"primary_currency";
        public const string KEY_GB_PLAYER_INFO_RESOURCES = @"resources";
        public const string KEY_GB_PLAYER_INFO_GL_ID = @"BELRENEX_live_id";
        public const string KEY_GB_PLAYER_INFO_GL_TOKEN = @"BELRENEX_live_token";
        public const string KEY_GB_PLAYER_SEQ_SPENDING_TRANS = @"seq_spending_transaction";
        public const string KEY_TABLE_HASH = @"key";
        public const string KEY_TABLE_DATA = @"data";
        public const string KEY_META_FILES = @"files_data";
        public const string KEY_CALL_DATA = @"call_data";
        public const string KEY_STATUS_DATA = @"status_data";
        public const string KEY_STATUS_MESSAGE = @"status_message";
        public const string KEY_STATUS_NUMBER = @"status_no";

        public const string META_HASH_FILE_NAME = @"hash";

        public const string GAME_STATE_FILE = @"gameState";
        /// <summary>
        /// The path ends in a slash, so joining it to GAME_STATE_FILE by plain concatenation gives
        /// "DefaultState/gameState".
        /// </summary>
        public const string DEFAULT_GAME_STATE_PATH = @"DefaultState/";
        public const string TRANSACTION_HISTORY = @"thistory";

		public const string KEY_ASSET_TYPE = @"ass-t";

        /// <summary>
        /// The setter stores whatever it is given, including null or an empty string, with no
        /// checks or locking, so the last assignment wins.
        /// </summary>
        public static string LogType {
            get { return s_logType; }
            set { s_logType = value; }
        }

        public static string GameServerClientId {
            get { return s_gameServerClientId; }
            set { s_gameServerClientId = value; }
        }

        /// <summary>
        /// Always returns "user.sss". TokenFileName, VersionInfoFileName and
        /// LocalizationVersionFileName all use the same .sss ending, so changing that extension in
        /// one property but not the others would split the local files apart.
        /// </summary>
        public static string TokenFileName {
            get { return "user" + @".sss"; }
        }

        public static string VersionInfoFileName {
            get { return "versionInfo" + @".sss"; }
        }

        public static string LocalizationVersionFileName
		{
			get{ return @"localizationVer.sss"; }
		}

		/// <summary>
		/// A relative path ending in a slash, meant to be appended to a base address rather than
		/// used alone.
		/// </summary>
		public static string LogDeviceUrl 
		{
			get { return @"live_log/"; }
		}
	}
}
