/*
 * Static holder for the current user session: SetImplementation stores it for global reads, and
 * ClearImplementation resets it to null.
 */
namespace xpulsar
{
    public static class UserSessionLocator
    {
        public static IUserSession UserSession { get; private set; }

        public static void SetImplementation(IUserSession session)
        {
            UserSession = session;
        }

        public static void ClearImplementation()
        {
            UserSession = null;
        }
    }

}
