/*
 * Declares an email sender: a CanSendEmail flag and an awaitable sendEmail whose cc, bcc,
 * attachments and zip-name arguments default to null and whose zipping defaults to off.
 */
using PCLStorage;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using xpulsar.Util;

namespace xpulsar
{
    public interface IMailer
    {
        bool CanSendEmail { get; }

        Task<bool> sendEmail(string[] to, string subject, string body, string[] cc = null, string[] bcc = null, string[] attachments = null, bool shouldZipFiles = false, string zipFileName = null);
    }
}
