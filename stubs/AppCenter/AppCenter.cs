// Stand-in for Microsoft.AppCenter (with Crashes, Analytics, Distribute): no reporting service here, so nothing is sent and no report is ever made.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public enum LogLevel
    {
        Verbose
    }

    public static class AppCenter
    {
        static readonly Guid _installId = Guid.NewGuid();

        public static LogLevel LogLevel { get; set; }

        /// <summary>Nothing to start: the services named have no server to report to.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }

        public static void SetUserId(string userId)
        {
        }

        /// <summary>An id made for this run of the program.</summary>
        public static Task<Guid?> GetInstallIdAsync()
        {
            return Task.FromResult<Guid?>(_installId);
        }
    }

    /// <summary>The SDK's own log, which goes to the debug output.</summary>
    public static class AppCenterLog
    {
        public static void Info(string tag, string message)
        {
            System.Diagnostics.Debug.WriteLine($"{tag}: {message}");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Distribute
{
    public static class Distribute
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public enum UserConfirmation
    {
        DontSend,
        Send,
        AlwaysSend
    }

    public class AndroidErrorDetails
    {
        public string ThreadName { get; internal set; }
    }

    public class ErrorReport
    {
        public string StackTrace { get; internal set; }
        public AndroidErrorDetails AndroidDetails { get; internal set; }
    }

    public class ErrorAttachmentLog
    {
        internal byte[] Data { get; private set; }
        internal string FileName { get; private set; }
        internal string ContentType { get; private set; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
        {
            return new ErrorAttachmentLog { Data = Encoding.UTF8.GetBytes(text ?? ""), FileName = fileName, ContentType = "text/plain" };
        }

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string fileName, string contentType)
        {
            return new ErrorAttachmentLog { Data = data, FileName = fileName, ContentType = contentType };
        }
    }

    public class SendingErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; internal set; }
    }

    public class SentErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; internal set; }
    }

    public class FailedToSendErrorReportEventArgs : EventArgs
    {
        public ErrorReport Report { get; internal set; }
        public object Exception { get; internal set; }
    }

    /// <summary>
    /// Crash reporting with nowhere to report to: no crash is recorded, so there is never a report
    /// to process, confirm or send, and the callbacks and events are kept but never called.
    /// </summary>
    public static class Crashes
    {
        public static event EventHandler<SendingErrorReportEventArgs> SendingErrorReport;
        public static event EventHandler<SentErrorReportEventArgs> SentErrorReport;
        public static event EventHandler<FailedToSendErrorReportEventArgs> FailedToSendErrorReport;

        public static Func<ErrorReport, bool> ShouldProcessErrorReport { get; set; }
        public static Func<bool> ShouldAwaitUserConfirmation { get; set; }
        public static Func<ErrorReport, IEnumerable<ErrorAttachmentLog>> GetErrorAttachments { get; set; }

        public static Task SetEnabledAsync(bool enabled)
        {
            return Task.CompletedTask;
        }

        public static Task<bool> HasCrashedInLastSessionAsync()
        {
            return Task.FromResult(false);
        }

        public static Task<ErrorReport> GetLastSessionCrashReportAsync()
        {
            return Task.FromResult<ErrorReport>(null);
        }

        public static void NotifyUserConfirmation(UserConfirmation userConfirmation)
        {
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
        }
    }
}
