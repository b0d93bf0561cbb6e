/*
 * Implements IDocumentSubsystem with methods that do no work and share no state. The int methods
 * return 1 without writing ec, every out string comes back as string.Empty, and ref indices and
 * flags keep the caller's values. The void methods return at once, including the setters, the
 * background reload and shutdownNow.
 */
using System;

namespace xpulsar
{
    public class DummyDocumentSubsystem : IDocumentSubsystem, IDisposable
    {
        public void bridge_ping()
        {}

        public void Dispose()
        {}

        /// <summary>
        /// idx is ref and is never written, so after the call it still holds the caller's input,
        /// while documentTitle is set empty. The local variant below matches.
        /// </summary>
        public int getDocumentIndexAndTitle(Garnovia.ErrorContainer ec, string ContentDocumentId, ref int idx, out string documentTitle)
        {
            documentTitle = string.Empty;
            return 1;
        }

        /// <summary>
        /// needInstall and needUpdate are not written, so flags the caller preset to false come
        /// back false.
        /// </summary>
        public int getDocumentState(Garnovia.ErrorContainer ec, ref int idx, ref bool needInstall, ref bool needUpdate)
        {
            return 1;
        }

        public int getLocalDocumentIndexAndTitle(Garnovia.ErrorContainer ec, string ContentDocumentId, ref int idx, out string documentTitle)
        {
            documentTitle = string.Empty;
            return 1;
        }

        public int getLocalDocumentTitle(Garnovia.ErrorContainer ec, string ContentDocumentId, out string documentTitle)
        {
            documentTitle = string.Empty;
            return 1;
        }

        public int getLocalFullPathFilename(Garnovia.ErrorContainer ec, int idx, out string fullPathFilename)
        {
            fullPathFilename = string.Empty;
            return 1;
        }

        /// <summary>
        /// Both out strings are set to string.Empty before the method returns 1. The ByTitle
        /// variant does the same.
        /// </summary>
        public int getLocalFullPathFilenameAndId(Garnovia.ErrorContainer ec, int idx, out string fullPathFilename, out string crmId)
        {
            fullPathFilename = string.Empty;
            crmId = string.Empty;
            return 1;
        }

        public int getLocalFullPathFilenameAndIdByTitle(Garnovia.ErrorContainer ec, string documentTitle, out string fullPathFilename, out string crmId)
        {
            fullPathFilename = string.Empty;
            crmId = string.Empty;
            return 1;
        }

        /// <summary>
        /// The three void path getters return no status, so string.Empty is the only value a caller
        /// receives.
        /// </summary>
        public void getSharedDocumentHTMLResourcePath(out string value)
        {
            value = string.Empty;
        }

        public void getSharedDocumentHTMLStagingPath(out string value)
        {
            value = string.Empty;
        }

        public void getSharedDocumentPath(out string value)
        {
            value = string.Empty;
        }

        /// <summary>
        /// Ignores dbFileName and docsSubDir and returns 1.
        /// </summary>
        public int init(Garnovia.ErrorContainer ec, string dbFileName, string docsSubDir)
        {
            return 1;
        }

        public void initCallbacks(Garnovia.DocumentSubsystemCallbacks cb)
        {}

        /// <summary>
        /// install and update return 1 at once whatever waitOnCompletion is, since no work is
        /// started.
        /// </summary>
        public int install(Garnovia.ErrorContainer ec, int idx, bool waitOnCompletion)
        {
            return 1;
        }

        public void notifySync()
        {}

        public int readSqlList(Garnovia.ErrorContainer ec, string sqlQuery, Garnovia.SObjectDataList list)
        {
            return 1;
        }

        public void reloadInBackground()
        {}

        /// <summary>
        /// These three setters discard their argument, so nothing they set changes any later
        /// result.
        /// </summary>
        public void setSuppressDocSync(bool val)
        {}

        public void setExpirationThresholdMillis(long value)
        {}

        public void setNoshareKeyword(string value)
        {}

        public void shutdownNow()
        {}

        /// <summary>
        /// touchViewed, unsubscribe and unsubscribeAll return 1 for any idx, negative values
        /// included.
        /// </summary>
        public int touchViewed(Garnovia.ErrorContainer ec, int idx)
        {
            return 1;
        }

        public int unsubscribe(Garnovia.ErrorContainer ec, int idx)
        {
            return 1;
        }

        public int unsubscribeAll(Garnovia.ErrorContainer ec)
        {
            return 1;
        }

        public int update(Garnovia.ErrorContainer ec, int idx, bool waitOnCompletion)
        {
            return 1;
        }
    }
}
