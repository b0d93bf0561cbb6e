// Stand-in for Acr.UserDialogs: the app only registers the dialogs service; it shows no dialog through it.
namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new ConsoleUserDialogs();

        sealed class ConsoleUserDialogs : IUserDialogs
        {
        }
    }
}
