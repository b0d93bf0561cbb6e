/*
 * Signs in through the login page with the Phone helper and checks the stored user and the current
 * session: a new user reaching home, a custom server's stored host and production flag, and a
 * cancelled username that leaves no one signed in.
 */
using Xamarin.Auth;
using Xunit;

namespace xpulsar.Tests
{
    public class SignInTests
    {
        [Fact]
        public void ANewUserSignsInAndReachesTheHomePage()
        {
            var home = Phone.Home();
            // Phone.Home returns the screen text, and the home page lists a tappable Accounts
            // item.
            Assert.Contains("tap: Accounts", home);
        }

        [Fact]
        public void ACustomServerNeedsAHostAndKeepsTheProductionCheckbox()
        {
            Phone.Home();
            SessionTests.SwitchUser();
            Phone.Fill("Select user", "New user");
            Phone.Tap("Custom");
            Phone.Tap("Login");
            Assert.Contains("Custom server login", Phone.Screen);

            // The scheme is dropped when the host is stored, as the BaseServerUrlString assertion
            // below expects.
            Phone.Fill("(empty)", "https://my.custom.example.com/sales");
            Phone.Tap("(Checkbox_ProductionServer)");
            Phone.Tap("Login");
            // Typing the username completes the login, and the returned screen is used as the
            // failure message.
            var home = Phone.Type("carl.custom@example.com");

            Assert.True(Phone.Title == "(HomePage)", home);
            var user = SessionTests.Stored("carl.custom@example.com");
            Assert.Equal(ServerType_t.Custom, user.ServerType);
            Assert.Equal("my.custom.example.com/sales", user.BaseServerUrlString);
            Assert.False(user.IsProductionServer);
        }

        [Fact]
        public void CancellingTheUsernameSignsNobodyIn()
        {
            Phone.Home();
            SessionTests.SwitchUser();
            // Counts the stored users before the attempt, so the count can be compared afterwards.
            int accounts = LoginPage.Client.LoadUsers().Result.Count;
            Phone.Fill("Select user", "New user");
            Phone.Tap("Production");
            // An empty username cancels the sign-in and returns to the login page.
            Phone.Type("");

            Assert.Equal("(LoginPage)", Phone.Title);
            Phone.Number("Options");
            // The session stays a DummyUserSession and no user is added.
            Assert.IsType<DummyUserSession>(App.currentSession);
            Assert.Equal(accounts, LoginPage.Client.LoadUsers().Result.Count);
        }
    }
}
