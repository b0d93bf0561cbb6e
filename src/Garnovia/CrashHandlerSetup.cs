namespace Garnovia.Logging {
    /// <summary>
    /// Where native crash dumps are kept, under the app's documents folder: MinidumpPrefix +
    /// "/pending" holds the dumps written at a crash, MinidumpPrefix + "/new" the ones the crash
    /// reporter sends on the next start (the folders of the AppCenter crash SDK).
    /// </summary>
    public static class CrashHandlerSetup {
        public const string MinidumpPrefix = "error/minidump";
    }
}
