/*
 * Loads the persistent GameData from the game state folder. The file is read as UTF-8 text,
 * decrypted, Base64-decoded, gunzipped and parsed as JSON before GameData.FromDict receives it. A
 * missing file gives fresh default state. A failed decryption retries once with the .bak copy and
 * falls back to defaults if that fails too.
 */
using UnityEngine;
using System.Text;
using JsonFx.Json;
using ObriTro;
using Ionic.Zlib;
using System;
using System.Collections.Generic;
using UnityExtensions;

public class GameDataHandler {

	public GameDataHandler() {
		
	}

	//fetches the data from disc
	public GameData GetData(bool isBackup = false) {
		string dirPath = LocalPath.GameStatePath;
		string filePath = ObriTroUtilities.GameStateFileName() + "gameData";
		
		if (isBackup) {
			filePath += ".bak";
		}

		if (!ObriTroUtilities.FileExists(dirPath, filePath)) {
			GameData gd = new GameData();
			gd.RunDefaultStateScript();
			return gd;
		}
		else {
			try {
				byte[] bytes = ObriTroUtilities.ReadAllBytes(dirPath + filePath);
				if (bytes != null && bytes.Length != 0) {
					string decryptResult = EncryptionExtensions.Decrypt(Encoding.UTF8.GetString(bytes));
					// "-1" from Decrypt is treated as a failed decryption.
					if (decryptResult != "-1") {
						Dictionary<string, object> info = JsonReader.Deserialize<Dictionary<string, object>>(GZipStream.UncompressString(ObriTroUtilities.DecodeBase64String(decryptResult)));
						GameData gd = new GameData();
						gd.FromDict(new DictionaryExtended(info));
						return gd;
					}
					else {
						if (isBackup) {
							GameData gd = new GameData();
							gd.RunDefaultStateScript();

							return gd;
						}
						else {
							// Only the main file recurses; the backup call takes the other branch,
							// so there is at most one retry.
							return GetData(true);
						}
					}
				}
			}
			catch (ZlibException) {
				// Corrupt compressed data retries once with the backup copy, then falls back to defaults.
				if (isBackup) {
					GameData gd = new GameData();
					gd.RunDefaultStateScript();
					return gd;
				}
				return GetData(true);
			}
		}

		// Reached when the file exists but reading gives no bytes; the caller then gets
		// default state.
		GameData defaultData = new GameData();
		defaultData.RunDefaultStateScript();
		return defaultData;
	}
}
