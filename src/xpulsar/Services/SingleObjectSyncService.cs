using System.Threading.Tasks;
using Garnovia;

namespace xpulsar.Services
{
    /// <summary>
    /// Syncs one record, rooted at its Id, as pull to refresh does.
    /// </summary>
    public static class SingleObjectSyncService
    {
        public static Task<SyncResult_t> SyncObjectWithId(string objectId)
        {
            SyncArgs args = new SyncArgs();
            args.initializeForSingleObjectSync();
            args.rootObjectId = objectId;

            return App.currentSession.DoSync(args);
        }
    }
}
