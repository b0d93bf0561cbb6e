/*
 * Says whether the phone can dial, and dials a number asynchronously.
 */
using System.Threading.Tasks;

namespace xpulsar
{
    public interface IDialer
    {
        bool CanDialPhone { get; }

        Task<DialerResult> DialPhone(string phoneNumber);
    }
}
