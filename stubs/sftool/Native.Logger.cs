// Stand-in: the native sftool engine, its log: the app's log file, written at the level the app sets.
using System;
using System.Globalization;
using System.IO;

namespace Garnovia.Native {

/// <summary>
/// The engine's log file, sftool.txt in the app's Application Support folder (where the logs page
/// and the "send logs" action look for it); past 2 MB it moves to sftool.1.txt, keeping three. Levels are syslog numbers as the app uses them: 3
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
        string file = FileName;
        if (size < 0)
          size = File.Exists(file) ? new FileInfo(file).Length : 0;
        if (size + line.Length > MaxFileSize) {
          Rotate(file);
          size = 0;
        }
        File.AppendAllText(file, line);
        size += line.Length;
      } catch (IOException) {
      } catch (UnauthorizedAccessException) {
      }
    }
  }

  const long MaxFileSize = 2 * 1024 * 1024;
  const int Backups = 3;
  static long size = -1;

  /// <summary>A full log moves to sftool.1.txt (the one before to sftool.2.txt ...); the oldest is dropped.</summary>
  static void Rotate(string file) {
    string dir = Path.GetDirectoryName(file);
    string name = Path.GetFileNameWithoutExtension(file);
    for (int i = Backups; i >= 1; i--) {
      string from = i == 1 ? file : Path.Combine(dir, name + "." + (i - 1) + ".txt");
      string to = Path.Combine(dir, name + "." + i + ".txt");
      if (File.Exists(from))
        File.Move(from, to, true);
    }
  }

  /// <summary>Empties the log file.</summary>
  internal static void Reset() {
    lock (gate) {
      File.WriteAllText(FileName, "");
      size = 0;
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
