// Stand-in for the customised Xamarin.Auth: the user agent that its web requests send.
namespace Xamarin.Auth
{
    public static class WebUtilities
    {
        public static string AppUserAgent { get; set; }
    }
}
