/*
 * Fluent toast: the format and text methods return IToast for chaining before Show.
 */
namespace xpulsar
{
    internal interface IToast {
        IToast ShortFormat();
        IToast LongFormat();
        IToast MakeText(string body, string body2 = null, string heading = null);
        void Show();
    }
}
