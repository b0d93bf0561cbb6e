/*
 * Declares the document subsystem, which addresses documents by an int index for install, update,
 * unsubscribe, touchViewed and path lookups, or by ContentDocumentId or title, and also sets sync
 * suppression, the noshare keyword and an expiration threshold.
 */
using System;

namespace xpulsar
{
    public interface IDocumentSubsystem : IDisposable
    {
        void bridge_ping();
        void setSuppressDocSync(bool val);
        void setNoshareKeyword(string value);
        /// <summary>
        /// idx and both flags are ref, so the caller must assign them before the call.
        /// </summary>
        int getDocumentState(Garnovia.ErrorContainer ec, ref int idx, ref bool needInstall, ref bool needUpdate);
        int readSqlList(Garnovia.ErrorContainer ec, string sqlQuery, Garnovia.SObjectDataList list);
        void initCallbacks(Garnovia.DocumentSubsystemCallbacks cb);
        int init(Garnovia.ErrorContainer ec, string dbFileName, string docsSubDir);
        void shutdownNow();
        void notifySync();
        void reloadInBackground();
        int getLocalFullPathFilenameAndId(Garnovia.ErrorContainer ec, int idx, out string fullPathFilename, out string crmId);
        int getLocalFullPathFilename(Garnovia.ErrorContainer ec, int idx, out string fullPathFilename);
        int getLocalFullPathFilenameAndIdByTitle(Garnovia.ErrorContainer ec, string documentTitle, out string fullPathFilename, out string crmId);
        int getLocalDocumentTitle(Garnovia.ErrorContainer ec, string ContentDocumentId, out string documentTitle);
        /// <summary>
        /// idx goes by ref here too, while documentTitle is out and always assigned on return.
        /// </summary>
        int getLocalDocumentIndexAndTitle(Garnovia.ErrorContainer ec, string ContentDocumentId, ref int idx, out string documentTitle);
        int getDocumentIndexAndTitle(Garnovia.ErrorContainer ec, string ContentDocumentId, ref int idx, out string documentTitle);
        int unsubscribe(Garnovia.ErrorContainer ec, int idx);
        int unsubscribeAll(Garnovia.ErrorContainer ec);
        /// <summary>
        /// install and update share one shape: an index plus waitOnCompletion.
        /// </summary>
        int install(Garnovia.ErrorContainer ec, int idx, bool waitOnCompletion);
        int update(Garnovia.ErrorContainer ec, int idx, bool waitOnCompletion);
        /// <summary>
        /// The three shared path getters return nothing and hand their value back through out.
        /// </summary>
        void getSharedDocumentPath(out string value);
        void getSharedDocumentHTMLResourcePath(out string value);
        void getSharedDocumentHTMLStagingPath(out string value);
        int touchViewed(Garnovia.ErrorContainer ec, int idx);
        void setExpirationThresholdMillis(long value);
    }
}
