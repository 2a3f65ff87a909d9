/*
 * Thin wrapper over the SqlText singleton. Each getter picks one of three text databases (UI,
 * VNTEXT, XMLLOC) and either the current language column or the default language's column. It
 * returns SqlText's result, which is the key itself when no translation is found.
 */
using SimpleDatabaseEngine.SQLite;

namespace ObriTro
{
    public sealed class LocalizationConstant
    {
        public LocalizationConstant() { }
        public static readonly string START_TEXT = "ENTER_TEXT"; 
    }
    public class LocalizationService: BELRENEXSingletonBase<LocalizationService>
    {
        public string GetLocalizedText(string enumKey)
        {
            return SqlText.Instance.LoadSqlText(SqlText.DatabaseEnum.UI, enumKey);
        }

        public string GetLocalizedVNText(string enumKey)
        {
            return SqlText.Instance.LoadSqlText(SqlText.DatabaseEnum.VNTEXT, enumKey);
        }

        public string GetXMLLocalizedText(string enumKey)
        {
            return SqlText.Instance.LoadSqlText(SqlText.DatabaseEnum.XMLLOC, enumKey);
        }

        /// <summary>
        /// Pins the column to GetLangAbbr(DEFAULT), which is "EN", so the result ignores the
        /// player's language choice.
        /// </summary>
        public string GetDefaultText(string enumKey)
        {
            return SqlText.Instance.LoadSqlText(SqlText.DatabaseEnum.UI, enumKey, SqlText.Instance.GetLangAbbr(SqlText.Language.DEFAULT));
        }

        public string GetDefaultVNText(string enumKey)
        {
            return SqlText.Instance.LoadSqlText(SqlText.DatabaseEnum.VNTEXT, enumKey, SqlText.Instance.GetLangAbbr(SqlText.Language.DEFAULT));
        }

        public string GetXMLDefaultText(string enumKey)
        {
            return SqlText.Instance.LoadSqlText(SqlText.DatabaseEnum.XMLLOC, enumKey, SqlText.Instance.GetLangAbbr(SqlText.Language.DEFAULT));
        }


        public string GetLangAbbr()
        {
            return SqlText.Instance.GetLangAbbr();
        }

        /// <summary>
        /// Returns SqlText's display name for the language (for example "Deutsch"), not the column
        /// code that the parameterless overload returns.
        /// </summary>
        public string GetLangAbbr(SqlText.Language lang)
        {
            return SqlText.Instance.GetCurrentLangAbbr(lang);
        }

        /// <summary>
        /// Rereads the saved language and raises OnLanguageChanged, so subscribed labels are
        /// localized again.
        /// </summary>
        public void RefreshLanguage()
        {
            SqlText.Instance.LoadLanguageSetting();
        }
    }
}
