/*
 * Status values start at 1, so the enum's default value 0 names no member.
 */
namespace xpulsar.OnlineStatus
{
    public enum ONLINE_STATUS
    {
        ONLINE = 1,
        OFFLINE = 2,
        LAST_SYNC_UNSUCCESSFUL = 3
    }
}
