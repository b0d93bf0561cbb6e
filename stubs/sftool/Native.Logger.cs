// Stand-in: the native sftool engine, its log: the app's log file, written at the level the app sets.
using System;
using System.Globalization;
using System.IO;

namespace Garnovia.Native {

/// <summary>
/// The engine's log file, sftool.txt in the app's Application Support folder (where the logs page
/// and the "send logs" action look for it). Levels are syslog numbers as the app uses them: 3
/// error, 4 warning, 6 info, 7 debug; a message is written when its level is at or below the set
/// level. Messages arrive as format strings, so "%%" stands for "%".
/// </summary>
internal static class Logger {
  internal const int LOG_CRIT = 2;
  internal const int LOG_ERR = 3;
  internal const int LOG_WARNING = 4;
  internal const int LOG_INFO = 6;
  internal const int LOG_DEBUG = 7;

  static readonly object gate = new object();
  static int level = LOG_INFO;

  internal static string FileName => Path.Combine(Engine.AppSupportFolder, "sftool.txt");

  internal static string SettingsFileName => Path.Combine(Engine.AppSupportFolder, "sftool-settings.txt");

  internal static int Level {
    get { return level; }
    set { level = value; }
  }

  internal static void Write(int messageLevel, string format) {
    if (messageLevel > level)
      return;
    string text = (format ?? "").Replace("%%", "%");
    string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}Z {1} [{2}] {3}{4}",
      DateTime.UtcNow, Name(messageLevel), Environment.CurrentManagedThreadId, text, Environment.NewLine);
    lock (gate) {
      try {
        File.AppendAllText(FileName, line);
      } catch (IOException) {
      } catch (UnauthorizedAccessException) {
      }
    }
  }

  /// <summary>Empties the log file.</summary>
  internal static void Reset() {
    lock (gate) {
      File.WriteAllText(FileName, "");
    }
  }

  static string Name(int messageLevel) {
    switch (messageLevel) {
      case LOG_DEBUG: return "DEBUG";
      case LOG_INFO: return "INFO ";
      case LOG_WARNING: return "WARN ";
      case LOG_ERR: return "ERROR";
      default: return "FATAL";
    }
  }
}

}
