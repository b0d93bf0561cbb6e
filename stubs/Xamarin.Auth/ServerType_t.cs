// Stand-in for the customised Xamarin.Auth: the kind of CRM login server an account signs in to.
namespace Xamarin.Auth
{
    /// <summary>
    /// The engine takes this as an int when a session is created, so Unknown stays 0.
    /// </summary>
    public enum ServerType_t
    {
        Unknown = 0,
        Production,
        Sandbox,
        Custom,
        Community,
        Invalid
    }
}
