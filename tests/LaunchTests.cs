/*
 * Checks that the program starts on its login page, showing the sign-in button.
 */
using Xunit;

namespace xpulsar.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void TheProgramStartsOnTheLoginPage()
        {
            Assert.Contains("--- (LoginPage) ---", Phone.Startup);
            Assert.Contains("button: Sign in with Salesforce", Phone.Startup);
        }
    }
}
