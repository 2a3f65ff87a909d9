/*
 * Loads the player for one save slot. The file name is the game-state file name followed by the
 * slot number, so slot 2 reads a name ending in "2". Its bytes are decrypted, base64-decoded,
 * gunzipped and parsed as JSON into a new GamePlayer through FromDict. A missing file gives a
 * fresh default player. Zlib errors become SystemException, and an empty file returns null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JsonFx.Json;
using ObriTro;

public class GamePlayerHandler : IGameState
{
    public Player GetPlayer(int slotID)
    {
        var filePathSave = LocalPath.GameStatePath;
        var filePath = filePathSave + ObriTroUtilities.GameStateFileName() + slotID;

        if (!ObriTroUtilities.FileExists(filePathSave, ObriTroUtilities.GameStateFileName() + slotID))
        {
            var gamePlayer = new GamePlayer();
            gamePlayer.RunDefaultStateScript();
            return gamePlayer;
        }

        try
        {
            var fileByteData = ObriTroUtilities.ReadAllBytes(filePath);
            if (fileByteData != null && fileByteData.Length > 0)
            {
                var encodedString = Encoding.UTF8.GetString(fileByteData);
                var encryptedString = UnityExtensions.EncryptionExtensions.Decrypt(encodedString);
                var byteString = ObriTroUtilities.DecodeBase64String(encryptedString);
                var uncompressString = Ionic.Zlib.GZipStream.UncompressString(byteString);
                var dict = JsonReader.Deserialize<Dictionary<string, object>>(uncompressString);
                var gamePlayer = new GamePlayer();
                gamePlayer.FromDict(new DictionaryExtended(dict));

                return gamePlayer;
            }
        }
        catch (Ionic.Zlib.ZlibException)
        {
            throw new System.SystemException("Invalid Data compression");
        }

        return null;
    }
}
