/*
 * Static logging helper that forwards messages to the Unity console, filtered by a LogLevel
 * bitmask. Entries flagged for the file are buffered in memory until SaveLog appends them to
 * Log.txt under LocalPath.LogPath. The file buffer does not depend on s_enabled or the level.
 * Purchase messages skip the buffer and are appended to Purchase.txt right away. The Assert
 * overloads are only compiled into editor builds.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using UnityEngine;
using System.IO;
using Debug = UnityEngine.Debug;

public static class D
{
    /// <summary>
    /// A byte count, compared with the log file's length; once it is exceeded, the file is emptied
    /// before new lines are appended.
    /// </summary>
    const int MAX_LOG_SIZE = 10485760;
    static bool s_enabled;
    static LogLevel s_logLevel;
    /// <summary>
    /// Pending file lines, in call order, until SaveLog writes and clears them.
    /// </summary>
    static List<string> m_logsToFile;

    static D()
    {
        s_logLevel = LogLevel.Nothing;
        m_logsToFile = new List<string>();
        s_enabled = true;
    }

    /// <summary>
    /// Creates the directory and resets an oversized file. It then appends every buffered line in
    /// order and empties the buffer. With an empty buffer it still opens the file, creating it if
    /// needed.
    /// </summary>
    public static void SaveLog()
    {
        Directory.CreateDirectory(LocalPath.LogPath);
        var path = LocalPath.LogPath + "Log.txt";
        var fileInfo = new FileInfo(path);
        if (fileInfo.Exists && fileInfo.Length > MAX_LOG_SIZE)
        {
            File.Delete(path);
            File.Create(path).Close();
        }
        using (var writer = File.AppendText(path))
        {
            for (var i = 0; i < m_logsToFile.Count; i++)
            {
                writer.WriteLine(m_logsToFile[i]);
            }
        }
        m_logsToFile.Clear();
    }
    /// <summary>
    /// Console output needs both s_enabled and the Info flag set in s_logLevel. Each file entry is
    /// a UTC timestamp, a tag, then the message.
    /// </summary>
    public static void Log(object message, bool saveToFile = false)
    {
        if (s_enabled && (s_logLevel & LogLevel.Info) == LogLevel.Info)
        {
            Debug.Log(message);
        }
        if (saveToFile)
        {
            m_logsToFile.Add(string.Format("[{0:yyyy-MM-dd HH:mm:ss}][Debug]{1}", DateTime.UtcNow, message));
        }
    }
    public static void Warn(object message, bool saveToFile = false)
    {
        if (s_enabled && (s_logLevel & LogLevel.Warning) == LogLevel.Warning)
        {
            Debug.LogWarning(message);
        }
        if (saveToFile)
        {
            m_logsToFile.Add(string.Format("[{0:yyyy-MM-dd HH:mm:ss}][Warn]{1}", DateTime.UtcNow, message));
        }
    }
    /// <summary>
    /// Unlike Log and Warn, Error and Exception save to file by default.
    /// </summary>
    public static void Error(object message, bool saveToFile = true)
    {
        if (s_enabled && (s_logLevel & LogLevel.Error) == LogLevel.Error)
        {
            Debug.LogError(message);
        }
        if (saveToFile)
        {
            m_logsToFile.Add(string.Format("[{0:yyyy-MM-dd HH:mm:ss}][Error]{1}", DateTime.UtcNow, message));
        }
    }
    public static void Exception(Exception exception, bool saveToFile = true)
    {
        if (s_enabled && (s_logLevel & LogLevel.Exception) == LogLevel.Exception)
        {
            Debug.LogException(exception);
        }
        if (saveToFile)
        {
            // Writes the message and stack trace as two lines, with no timestamp or tag.
            m_logsToFile.Add(exception.Message);
            m_logsToFile.Add(exception.StackTrace);
        }
    }
    /// <summary>
    /// Appends one line immediately, creating the directory and file if absent.
    /// </summary>
    public static void LogPurchaseInfo(string message)
    {
        Directory.CreateDirectory(LocalPath.LogPath);
        var pathLog = LocalPath.LogPath + "Purchase.txt";
        if (!File.Exists(pathLog))
        {
            File.Create(pathLog).Close();
        }

        using (var writer = File.AppendText(pathLog))
        {
            writer.WriteLine(message);
            writer.Flush();
            writer.Close();
        }
    }
    /// <summary>
    /// Outside the editor, calls to all three overloads are removed at compile time. The first two
    /// do nothing even in the editor.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Assert(bool condition)
    {
    }
    [Conditional("UNITY_EDITOR")]
    public static void Assert(bool condition, string assertString)
    {
    }
    /// <summary>
    /// When the condition is false, logs the failure and optionally pauses the editor through
    /// Debug.Break.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Assert(bool condition, string assertString, bool pauseOnFail)
    {
        if (!s_enabled) return;

        if (!condition)
        {
            Debug.LogError("Assert Failed! " + assertString);
            if (pauseOnFail)
            {
                Debug.Break();
            }
        }
    }
}
