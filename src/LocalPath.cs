/*
 * Builds folder paths under Unity's persistentDataPath for data, saves, analytics, logs, banners
 * and downloadable content, caching each string on first read. Every path ends with a slash so
 * file names can be appended directly, and no folders are created here.
 */
using UnityEngine;

public sealed class LocalPath
{
	private static string _dataPath;
	public static string DataPath
	{
		get
		{
			if (_dataPath == null)
			{
				_dataPath = Application.persistentDataPath + "/Data/";
			}
			return _dataPath;
		}
	}

	private static string _gameStatePath;
	public static string GameStatePath
	{
		get
		{
			if (_gameStatePath == null)
			{
				// Saves sit under a folder named by SAVE_DATA_VERSION, so each save format version
				// reads and writes its own directory.
				_gameStatePath = Application.persistentDataPath + "/State/" + GameData.SAVE_DATA_VERSION + "/";
			}
			return _gameStatePath;
		}
	}

	private static string _analyticsPath;
	public static string AnalyticsPath
	{
		get
		{
			if (_analyticsPath == null)
			{
				_analyticsPath = Application.persistentDataPath + "/Analytics/";
			}
			return _analyticsPath;
		}
	}

	private static string _logPath;
	public static string LogPath
	{
		get
		{
			if (_logPath == null)
			{
				_logPath = Application.persistentDataPath + "/Log/";
			}
			return _logPath;
		}
	}

	private static string _bannerPath;
	public static string BannerPath
	{
		get
		{
			if (_bannerPath == null)
			{
				_bannerPath = Application.persistentDataPath + "/Banner/";
			}
			return _bannerPath;
		}
	}

	private static string _dlcPath;
	public static string DLCPath
	{
		get
		{
			if (_dlcPath == null)
			{
				_dlcPath = Application.persistentDataPath + "/DLC_Data/";
			}
			return _dlcPath;
		}
	}
}
