/*
 * Forwards email requests to the platform IMailer from the dependency service, which is looked up
 * once when the class is first used. sendEmail turns each recipient and attachment list into an
 * array, passing null lists through as null. It returns the platform's success result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using xpulsar.Util;

namespace xpulsar.Util
{
    public static class Mailer
    {
        static IMailer mailer = DependencyService.Get<IMailer>();
        public static bool CanSendEmail
        {
            get {
                return mailer.CanSendEmail;
            }
        }

        public static async Task<bool> sendEmail(List<string> to, string subject, string body, List<string> cc = null, List<string> bcc = null,
            List<string> attachments = null, bool shouldZipFiles = false, string zipFileName = "files.zip")
        {
            string[] toArray = to != null ? to.ToArray() : null;
            string[] ccArray = cc != null ? cc.ToArray() : null;
            string[] bccArray = bcc != null ? bcc.ToArray() : null;
            string[] attachArray = attachments != null ? attachments.ToArray() : null;

            bool success = await mailer.sendEmail(toArray, subject, body, ccArray, bccArray, attachArray, shouldZipFiles, zipFileName);
            return success;
        }
    }
}
