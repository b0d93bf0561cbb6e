// Stand-in: the native sftool engine, the objects behind the module functions and globals of sftool, and the crash test hooks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Garnovia.Native {

internal class NativeCrashTests {
  /// <summary>The engine would raise the signal here and the app would end; the stand-in says so and goes on.</summary>
  internal static void Raise(string signal) {
    StandIn.StandInConsole.WriteLine("[native crash test] " + signal + " would be raised in the engine here and end the app");
  }
}

/// <summary>
/// An app extension's launch value with its variables filled from the record: {!Type_Field}, the
/// record's type and one of its fields, as the app writes them; the rest stays as it is.
/// </summary>
internal static class AppExtensionVariables {
  internal static string Replace(string text, SObjectData record) {
    string type = NativeSalesforceSubsystem.Instance?.SchemaForId(record?.FieldFor("Id")?.value)?.objectType;
    return Regex.Replace(text ?? "", @"\{!" + type + @"_(\w+)\}", m => record?.FieldFor(m.Groups[1].Value)?.value ?? m.Value, RegexOptions.IgnoreCase);
  }
}

/// <summary>
/// The engine's global variables that the sftool module class reads.
/// </summary>
internal static class sftoolGlobals {
  public static int USE_OAUTH_LOGIN;
  public static uint SYNC_WAVE_FIRST_SYNC_LIMIT;
  public static uint SYNC_WAVE_OFFSET_SIZE;
  public static uint SYNC_WAVE_MAX_WAVES;
  public static uint SYNC_WAVE_MAX_WAVE_RETRIES;
  public static uint SYNC_ACTIVITY_MAX_WAVES;
  public static uint SYNC_ANALYZE_FREQUENCY;
  public static uint SYNC_RECORD_REACHABILITY_FREQUENCY;
  public static double SYNC_RECORD_REACHABILITY_INTERVAL_DAYS;
  public static uint SYNC_RECORD_REACHABILITY_MAX_RECORDS_IN_MEMORY;
  public static uint SYNC_MAX_SERVER_CURSORS;
  public static string PulsarSObjectModuleName = "";
}

}
