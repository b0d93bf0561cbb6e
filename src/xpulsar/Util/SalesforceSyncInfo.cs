using Garnovia;

namespace xpulsar.Util
{
    public class SalesforceSyncInfo
    {
        public string syncWindowBeginDate { get; set; }               // in UTC: 2015-07-13T20:51:00Z
        public string syncWindowEndDate { get; set; }                 // in UTC: 2015-07-13T20:51:00Z

        /// <summary>
        /// Counts successful syncs; syncSuccessRuns must stay at or below this value.
        /// </summary>
        public int syncGeneration { get; set; }                       // keeps track of how many successful syncs we had
        public int syncSuccessRuns { get; set; }                      // how many sucessful syncs we had (<= iSyncGeneration)
        /// <summary>
        /// Applies since startup or the last reset, and tells whether an analyze pass should run
        /// after this successful sync.
        /// </summary>
        public bool runAnalyzeThisSuccessRun { get; set; }             // (since startup and last reset) does I need to 'analyze', yes/no? (boolean var)
        public bool autoSyncSpecified { get; set; }                    // optional: driven from passcode; if not specified, use default setting
        public bool initialAutoSyncSpecified { get; set; }             // optional: driven from passcode; if not specified, use default setting
        public SyncState_t state { get; set; }                         // Sync State Machine
    }
}
