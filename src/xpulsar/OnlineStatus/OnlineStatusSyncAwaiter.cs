  
/*
 * Declares a message observer whose only member is an empty constructor.
 */
namespace xpulsar.OnlineStatus
{
    public class OnlineStatusSyncAwaiter : IMessageObserver
    {
        public OnlineStatusSyncAwaiter() {
        }
    }
}
