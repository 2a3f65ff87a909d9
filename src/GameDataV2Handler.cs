/*
 * Loads two save files from the game-state folder and returns them as DictionaryExtended. The
 * "Saves" file holds base64 text of UTF-8 JSON. The "gameDataV2" file holds encrypted text that is
 * decrypted, base64-decoded, gunzipped and then parsed as JSON. When a primary file cannot be
 * read, each reader calls itself once more with isBackup set, which adds ".bak" to the file name.
 * If the backup also fails, it builds default data instead, so a call reads at most two files.
 */
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using ObriTro;

public class GameDataV2Handler
{
    /// <summary>
    /// Reads the Saves file. Every failure goes through GetSavesDataFailedHandle: a missing file,
    /// empty bytes, a null or throwing base64 decode, or bad JSON. That handler retries with the
    /// backup once and then falls back to defaults.
    /// </summary>
    public DictionaryExtended GetDataSaves(bool isBackup = false)
    {
        var filePath = LocalPath.GameStatePath;
        var fileName = ObriTroUtilities.GameStateFileName() + "Saves";
        if (isBackup) fileName += ".bak";

        // A missing primary file is treated like corrupt data, so the backup is tried before any
        // defaults are made.
        if (!ObriTroUtilities.FileExists(filePath, fileName)) return GetSavesDataFailedHandle(isBackup);

        var fileByteData = ObriTroUtilities.ReadAllBytes(filePath + fileName);
        if (fileByteData != null && fileByteData.Length > 0)
        {
            string encodedString = Encoding.UTF8.GetString(fileByteData);

            byte[] byteString = null;
            try
            {
                byteString = ObriTroUtilities.DecodeBase64String(encodedString);
                if (byteString == null) // Corrupted Data, Load backup
                    return GetSavesDataFailedHandle(isBackup);
            }
            catch
            {
                return GetSavesDataFailedHandle(isBackup);
            }

            var jsonString = Encoding.UTF8.GetString(byteString);

            try
            {
                // Only JsonDeserializationException is caught below; any other exception raised
                // while parsing leaves this method.
                var dict = JsonReader.Deserialize<Dictionary<string, object>>(jsonString);
                return new DictionaryExtended(dict);
            }
            catch (JsonDeserializationException)
            {
                return GetSavesDataFailedHandle(isBackup);
            }
        }

        return GetSavesDataFailedHandle(isBackup);
    }

    /// <summary>
    /// Trace: GetDataSaves(false) fails, so this calls GetDataSaves(true). If that fails too, it
    /// arrives here with isBackup true and returns fresh GameDataHandler data converted by
    /// ToDictSaves.
    /// </summary>
    private DictionaryExtended GetSavesDataFailedHandle(bool isBackup)
    {
        if (isBackup) // Backup failed, so create new data
        {
            var gameData = new GameDataHandler();
            var data = gameData.GetData();
            return new DictionaryExtended(data.ToDictSaves());
        }

        return GetDataSaves(true);
    }

    public DictionaryExtended GetDataGame(bool isBackup = false)
    {
        var filePath = LocalPath.GameStatePath;
        var fileName = ObriTroUtilities.GameStateFileName() + "gameDataV2";

        if (isBackup) fileName += ".bak";

        // Unlike the Saves reader, a missing primary file goes straight to GameDataHandler
        // defaults without trying the backup.
        if (!ObriTroUtilities.FileExists(filePath, fileName))
        {
            var gameData = new GameDataHandler();
            var data = gameData.GetData();
            return new DictionaryExtended(data.ToDict());
        }

        try
        {
            var filePath2 = filePath + fileName;
            var fileByteData = ObriTroUtilities.ReadAllBytes(filePath2);
            if (fileByteData != null && fileByteData.Length > 0)
            {
                var encodedString = Encoding.UTF8.GetString(fileByteData);
                var encryptedString = UnityExtensions.EncryptionExtensions.Decrypt(encodedString);
                // Decrypt signals failure by returning the string "-1", not by throwing.
                if (encryptedString != "-1")
                {
                    var byteString = ObriTroUtilities.DecodeBase64String(encryptedString);
                    var uncompressString = Ionic.Zlib.GZipStream.UncompressString(byteString);
                    var dict = JsonReader.Deserialize<Dictionary<string, object>>(uncompressString);
                    return new DictionaryExtended(dict);
                }

                // Decryption of the backup also failed, so a new GameData with its default state
                // script is returned.
                if (isBackup)
                {
                    var data2 = new GameData();
                    data2.RunDefaultStateScript();
                    return new DictionaryExtended(data2.ToDict());
                }

                // Decryption failed, load the backup instead
                return GetDataGame(true);
            }
        }
        catch (Ionic.Zlib.ZlibException)
        {
            if (!isBackup) return GetDataGame(true);
            var data3 = new GameData();
            data3.RunDefaultStateScript();
            return new DictionaryExtended(data3.ToDict());
        }

        // An existing but empty file ends here with null, and the backup is not tried.
        return null;
    }
}
