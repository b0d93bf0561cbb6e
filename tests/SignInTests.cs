using Xunit;

namespace xpulsar.Tests
{
    public class SignInTests
    {
        [Fact]
        public void ANewUserSignsInAndReachesTheHomePage()
        {
            var home = Phone.Home();
            Assert.Contains("tap: Accounts", home);
        }
    }
}
