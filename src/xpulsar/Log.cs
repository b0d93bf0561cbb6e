/*
 * Logging facade plus builders for diagnostic text. loggerInit looks up Garnovia.sftool by
 * reflection, records the result in hasSFtool, writes build and device details, and applies a
 * stored log level. Until it runs, each level method drops its message. Log(int) and Log(LogSev)
 * route a numeric severity to Debug, Info, Warn or Error, which escape '%' and forward the text.
 * GetSessionInfo reads App.currentSession to report server, org, user and last sync.
 */
using System;
using System.Reflection;
using xpulsar.Util;

namespace xpulsar
{

    /// <summary>
    /// Severity for log.Log, valued as the syslog levels of the log class.
    /// </summary>
    public enum LogSev
    {
        /// <summary>
        /// Log(LogSev) casts this back to 7, so it reaches the Debug branch.
        /// </summary>
        Debug = log.LOG_DEBUG,
    }

    /// <summary>
    /// Logging front end; lines reach Garnovia.sftool only when that type exists in this assembly,
    /// otherwise every call is a no-op.
    /// </summary>
    public static class log
    {
        /// <summary>
        /// Log(int) and LevelString switch on these values; any other value, such as 5 or 0, takes
        /// the error branch.
        /// </summary>
        public const int LOG_ERR = 3;
        public const int LOG_WARNING = 4;
        public const int LOG_INFO = 6;
        public const int LOG_DEBUG = 7;

        /// <summary>
        /// KINFO and KWARN end in a space so that all four labels are five characters wide.
        /// </summary>
        public static readonly string KDEBUG = "DEBUG";
        public static readonly string KINFO = "INFO ";
        public static readonly string KWARN = "WARN ";
        public static readonly string KERROR = "ERROR";
        /// <summary>
        /// Set only by loggerInit.
        /// </summary>
        private static bool hasSFtool = false;

        public static string GetBuildInfo()
        {
            var sb = new System.Text.StringBuilder();
            // GENERATED_BUNDLE_VERSION is null until assigned, in which case the line ends right
            // after its label.
            sb.AppendLine("Build version:      " + GeneratedInfo.GENERATED_BUNDLE_VERSION);
            sb.AppendLine("Build git branch:   " + GeneratedInfo.GENERATED_GIT_BRANCH);
            sb.AppendLine("Build git describe: " + GeneratedInfo.GENERATED_GIT_DESCRIBE);
            sb.AppendLine("Build date:         " + GeneratedInfo.GENERATED_BUILD_DATE);
            return sb.ToString();
        }

        public static string GetDeviceInfo()
        {
            var dbrand = DeviceUtil.Brand();
            var dmodel = DeviceUtil.Model();
            var dpname = DeviceUtil.ProductName();
            var dorelease = DeviceUtil.OSDisplayVersion();

            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Device Brand:       " + dbrand);
            sb.AppendLine("Device Type:        " + dmodel);
            sb.AppendLine("Product Name:       " + dpname);
            sb.AppendLine("OS Version:         " + dorelease);
            return sb.ToString();
        }

        // build a string containing info about the current user session
        public static string GetSessionInfo()
        {
            // Without a current session the result is an empty string.
            var curSess = App.currentSession;
            if (curSess != null)
            {
                var adu = "(null)";
                var adurl = "(null)";
                var auorgid = "(null)";
                var sspass = "(null)";

                if (curSess.SfSub != null)
                {
                    var subsys = curSess.SfSub;
                    var ec = new Garnovia.ErrorContainer();
                    // getSyncInfo receives a SyncArgs set up for a normal sync and zeroed
                    // counters; only its sspass output is used below.
                    var syncInfo = new Garnovia.SyncArgs();
                    syncInfo.initializeForNormalSync();

                    string ss;
                    int cc = 0, dc = 0;
                    bool niw = false;
                    Garnovia.SyncState_t sl = Garnovia.SyncState_t.SYNC_STATE_UNKNOWN;
                    var val = (Garnovia.DbResult_t)subsys.getSyncInfo(ec, syncInfo, out ss, out sspass, ref cc, ref dc, ref niw, ref sl);
                    // Any result other than DB_RESULT_OK abandons the report and returns an empty
                    // string, not a partial one.
                    if (val != Garnovia.DbResult_t.DB_RESULT_OK)
                    {
                        return "";
                    }
                }

                adu = curSess.sessionDetails.Username;
                // The live SfSess is preferred for server and org id, with the stored
                // sessionDetails as the fallback.
                if (curSess.SfSess != null)
                {
                    adurl = curSess.SfSess.getServerName();
                    auorgid = curSess.SfSess.getUserOrganizationId();
                }
                else
                {
                    adurl = curSess.sessionDetails.BaseServerUrlString;
                    auorgid = curSess.sessionDetails.OrganizationId;
                }

                var sb = new System.Text.StringBuilder();
                sb.AppendLine("Server:               " + adurl);
                sb.AppendLine("Org Id:               " + auorgid);
                sb.AppendLine("Current user:         " + adu);
                if (curSess.SfSub != null)
                {
                    // sspass is an out argument filled by getSyncInfo, so it is shown only when
                    // that call ran.
                    sb.AppendLine("Last successful sync: " + sspass);
                }
                return sb.ToString();
            }
            return "";
        }


        /* Initialize logging.  Must be called before any other log functions.
            */
        public static bool loggerInit()
        {
            var assembly = typeof(log).GetTypeInfo().Assembly;
            var tool = assembly.GetType("Garnovia.sftool");
            // hasSFtool must be set before the Info calls below, otherwise the build and device
            // details are dropped.
            if (tool != null)
            {
                hasSFtool = true;
            }

            Info(GetBuildInfo());
            Info(GetDeviceInfo());

            // The && leaves Application.Current untouched when sftool is absent. The stored value
            // is unboxed as int, so any other type throws InvalidCastException.
            if ((hasSFtool) && (Xamarin.Forms.Application.Current.Properties.ContainsKey(App.XamPropLogLevel))) {
                Garnovia.sftool.setLogLevel((int)Xamarin.Forms.Application.Current.Properties[App.XamPropLogLevel]);
            }

            return true;
        }

        public static string FormattedMessage(string format, string level)
        {
            // The "u" format gives a sortable UTC stamp of the form yyyy-MM-dd HH:mm:ssZ. format
            // is inserted as plain text, giving "[<stamp>][INFO ][12] - text".
            var dts = DateTime.UtcNow.ToString("u");
            var tid = Environment.CurrentManagedThreadId;
            var msg = string.Format("[{0}][{1}][{2}] - {3}", dts, level, tid, format);
            return msg;
        }
        public static string EscapedMessage(string format)
        {
            // Each '%' is doubled through TryReplace, so "50%" becomes "50%%", the printf-style
            // escape for a literal percent sign.
            if (format == null) return "";
            
            return format.TryReplace("%", "%%");
        }

        public static string LevelString(int level)
        {
            switch(level)
            {
                case LOG_DEBUG:
                    return KDEBUG;
                case LOG_INFO:
                    return KINFO;
                case LOG_WARNING:
                    return KWARN;
                default:
                    return KERROR;
            }
        }

        /* Log an error, warning, info, or debug message.
            */
        public static void Log(int Level, string message)
        {
            // Only the three exact constants select Debug, Info or Warn; everything else is logged
            // as an error.
            switch (Level)
            {
                case LOG_DEBUG:
                    Debug(message);
                    break;
                case LOG_INFO:
                    Info(message);
                    break;
                case LOG_WARNING:
                    Warn(message);
                    break;
                default:
                    Error(message);
                    break;
            }
        }

        public static void Log(LogSev severity, string message)
        {
            Log((int)severity, message);
        }

        public static void Info(string format)
        {
            // Each level method escapes the text and passes it to the matching sftool call, or
            // does nothing while hasSFtool is false.
            if (hasSFtool)
            {
                Garnovia.sftool.logInfo(EscapedMessage(format));
            }
        }

        public static void Debug(string format)
        {
            if (hasSFtool)
            {
               Garnovia.sftool.logDebug(EscapedMessage(format));
            }
        }

        public static void Warn(string format)
        {
            if (hasSFtool)
            {
               Garnovia.sftool.logWarn(EscapedMessage(format));
            }
        }

        public static void Error(string format)
        {
            if (hasSFtool)
            {
               Garnovia.sftool.logError(EscapedMessage(format));
            }
        }
    }
}
