/*
 * Reads localized strings from three SQLite databases, one per DatabaseEnum, where each language
 * is a column of a localized_texts table keyed by TOKEN. Init must run once before any lookup,
 * since GetSqlDB indexes the dictionary it fills. LoadLanguageSetting then picks the language from
 * PlayerPrefs or the device, and ChangeLanguage stores the column code used by LoadSqlText and
 * raises OnLanguageChanged for listeners such as LocalizeText. SqlString is a separate
 * serializable holder that tracks which GameObjects asked for a string.
 */
using System;
using UnityEngine;

// Sqlite library
using SimpleDatabaseEngine.SQLite;
using System.Collections.Generic;

namespace ObriTro
{
    [Serializable]
    public class SqlString
    {
        public SqlString(string str, GameObject refGo)
        {
            m_str = str;
            m_refGoList.Add(refGo);
        }

        /// <summary>
        /// Each distinct caller is added once, so repeated calls from the same GameObject do not
        /// raise the count.
        /// </summary>
        public string getStr(GameObject refGo)
        {
            if (!m_refGoList.Contains(refGo))
            {
                m_refGoList.Add(refGo);
            }

            return m_str;
        }

        public string str
        {
            get { return m_str; }
            private set { m_str = value; }
        }

        /// <summary>
        /// Destroyed GameObjects compare equal to null in Unity, so pruning them first makes the
        /// count reflect only live referrers.
        /// </summary>
        public int getRefCount
        {
            get 
            {
                // Update reference on demand (only if someone needs a reference counter) 
                UpdateReferenceCount();

                return m_refGoList.Count; 
            }
        }

        private void UpdateReferenceCount()
        {
            // Walks backward so RemoveAt does not shift entries that are still to be checked.
            for (int i = m_refGoList.Count - 1; i >= 0; i--)
            {
                if (m_refGoList[i] == null)
                {
                    m_refGoList.RemoveAt(i);
                }
            }
        }

        [SerializeField]
        private string m_str;

        [SerializeField]
        private List<GameObject> m_refGoList = new List<GameObject>();
    }

    public class SqlText : BELRENEXSingletonBase<SqlText>
    {
        public enum DatabaseEnum
        {
            UI,
            VNTEXT,
            XMLLOC,
        }

        public enum Language
        {
            DEFAULT = 0,
            ENGLISH,
            TRADITIONALCHINESE,
            SIMPLIFIEDCHINESE,
            RUSSIAN,
            DEUTSCH
        }

        /// <summary>
        /// Selected language; it stays DEFAULT until ChangeLanguage runs.
        /// </summary>
        private Language s_languageID;

        private Dictionary<DatabaseEnum, SqliteDatabase> s_sqlDb = new Dictionary<DatabaseEnum, SqliteDatabase>();
        private bool m_isInit;

        /// <summary>
        /// Column name passed to LoadSqlText; it starts as "EN" so lookups work before any language
        /// is loaded.
        /// </summary>
        private string s_langEnum = "EN";


        public bool isInitialized
        {
            get { return m_isInit; }
        }

        //===================================
        // Functionality
        //===================================
        public void Init()
        {
            // The guard keeps a second call from reaching Dictionary.Add with existing keys, which
            // would throw.
            if (m_isInit)
            {	// do not re-initialize
                return;
            }

            m_isInit = true;
            s_sqlDb.Add(DatabaseEnum.UI, new SqliteDatabase(GameConstants.SQLITE_DB_FILE_NAME));
            s_sqlDb.Add(DatabaseEnum.VNTEXT, new SqliteDatabase(GameConstants.VNTEXT_DB_FILE_NAME));
            s_sqlDb.Add(DatabaseEnum.XMLLOC, new SqliteDatabase(GameConstants.XMLLOC_DB_FILE_NAME));
        }

        public void LoadLanguageSetting()
        {
            // A missing preference yields DEFAULT (0), the same as an explicit DEFAULT, and both
            // fall back to the system language.
            Language selectedLanguageID = (Language)PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "LanguageSelected", (int)Language.DEFAULT);
            if (selectedLanguageID == Language.DEFAULT)
            {
                D.Warn("Language is NOT set, using phone settings!");
                // Maps the device language to a supported one; any language not listed, such as
                // French, becomes ENGLISH.
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.English:
                        selectedLanguageID = Language.ENGLISH;
                        break;
                    case SystemLanguage.ChineseTraditional:
                        selectedLanguageID = Language.TRADITIONALCHINESE;
                        break;
                    case SystemLanguage.ChineseSimplified:
                        selectedLanguageID = Language.SIMPLIFIEDCHINESE;
                        break;
                    case SystemLanguage.Russian:
                        selectedLanguageID = Language.RUSSIAN;
                        break;
                    case SystemLanguage.German:
                        selectedLanguageID = Language.DEUTSCH;
                        break;
                    default:
                        selectedLanguageID = Language.ENGLISH;
                        break;
                }
            }
            ChangeLanguage((Language)selectedLanguageID);
        }

        public delegate void OnLanguageChangedHandler();
        public event OnLanguageChangedHandler OnLanguageChanged;

        public SqlText.Language GetSelectedLanguage
        {
            get { return s_languageID; }
        }

        public bool isGameDefaultLanguage
        {
            get
            {
                // DEFAULT counts as the game default too, matching ChangeLanguage, which maps both
                // to the EN column.
                return (s_languageID == Language.DEFAULT || s_languageID == SqlText.Language.ENGLISH) ? true : false;
            }
        }

        public string LoadSqlText(DatabaseEnum sqlDB, string key)
        {
            return LoadSqlText(sqlDB, key, s_langEnum);
        }

        /// <summary>
        /// The query selects the lang_enum column, for example select RU from localized_texts Where
        /// TOKEN = 'ITEM_5'. A null key returns an empty string, and a null or empty result returns
        /// the key itself, which callers use to detect a missing translation.
        /// </summary>
        public string LoadSqlText(DatabaseEnum sqlDB, string key, string lang_enum)
        {
            if (key == null)
            {
                return "";
            }

            //to escape single quote in query
            string escapedKey = key.Replace("'", "''");

            string query;
            {
                // With key DON'T the escaped key is DON''T, which SQL reads back as a single quote
                // inside the literal.
                query = string.Format("select {0} from localized_texts Where TOKEN = '{1}'", lang_enum, escapedKey);
            }

            string result = GetSqlDB(sqlDB).ExecuteQueryGetString(query);
            if (string.IsNullOrEmpty(result))
            {
                return key;
            }

            return result;
        }

        public string GetCurrentLangAbbr()
        {
            return GetCurrentLangAbbr(s_languageID);
        }

        /// <summary>
        /// Returns the language's name written in that language, not a column code; values outside
        /// the enum read as English.
        /// </summary>
        public string GetCurrentLangAbbr(Language lang)
        {
            switch (lang)
            {
                case Language.DEFAULT:
                    return "Default";
                case Language.ENGLISH:
                    return "English";
                case Language.TRADITIONALCHINESE:
                    return "繁體中文";
                case Language.SIMPLIFIEDCHINESE:
                    return "简体中文";
                case Language.RUSSIAN:
                    return "Русский";
                case Language.DEUTSCH:
                    return "Deutsch";
                default:
                    return "English";
            }
        }
        public string GetLangAbbr()
        {
            return GetLangAbbr(s_languageID);
        }

        /// <summary>
        /// Maps to the database column code; DEFAULT and values outside the enum both give "EN".
        /// </summary>
        public string GetLangAbbr(Language l)
        {

            switch (l)
            {
                case Language.DEFAULT:
                    return "EN";
                case Language.ENGLISH:
                    return "EN";
                case Language.TRADITIONALCHINESE:
                    return "ZH";
                case Language.SIMPLIFIEDCHINESE:
                    return "CN";
                case Language.RUSSIAN:
                    return "RU";
                case Language.DEUTSCH:
                    return "DE";
                default:
                    return "EN";
            }
        }
        private void ChangeLanguage(Language selectedLanguage)
        {
            s_languageID = selectedLanguage;

            // An int from PlayerPrefs outside the enum matches no branch, so s_langEnum keeps its
            // previous column while s_languageID still takes the new value.
            if (selectedLanguage == Language.ENGLISH || selectedLanguage == Language.DEFAULT)
            {
                s_langEnum = "EN";
            }
            else if (selectedLanguage == Language.TRADITIONALCHINESE)
            {
                s_langEnum = "ZH";
            }
            else if (selectedLanguage == Language.SIMPLIFIEDCHINESE)
            {
                s_langEnum = "CN";
            }
            else if (selectedLanguage == Language.RUSSIAN)
            {
                s_langEnum = "RU";
            }
            else if (selectedLanguage == Language.DEUTSCH)
            {
                s_langEnum = "DE";

            }
            // Raised after s_langEnum is updated, so handlers' lookups already use the new column.
            if (OnLanguageChanged != null)
            {
                OnLanguageChanged();
            }
        }

        /// <summary>
        /// Tests substrings in order, so the first code found wins: "ZH-CN" contains CN, which is
        /// checked before ZH, and gives SIMPLIFIEDCHINESE, while a string with none of the codes
        /// gives ENGLISH.
        /// </summary>
        private int GetLanguageId(string locale)
        {
            if (locale.Contains("EN"))
            {
                return (int)Language.ENGLISH;
            }
            else if (locale.Contains("CN"))
            {
                return (int)Language.SIMPLIFIEDCHINESE;
            }
            else if (locale.Contains("ZH"))
            {
                return (int)Language.TRADITIONALCHINESE;
            }
            else if (locale.Contains("RU"))
            {
                return (int)Language.RUSSIAN;
            }
            else if (locale.Contains("DE"))
            {
                return (int)Language.DEUTSCH;
            }
            else
            {
                return (int)Language.ENGLISH;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException if Init has not yet added the database.
        /// </summary>
        public SqliteDatabase GetSqlDB(DatabaseEnum sqlDB)
        {
            return s_sqlDb[sqlDB];
        }
    }

    public class SqliteException : Exception
    {
        public SqliteException(string message) : base(message) { }
    }
}
