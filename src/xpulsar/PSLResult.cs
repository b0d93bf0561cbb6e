/*
 * Carries flags and strings that describe one operation's outcome. A new instance counts as
 * validated but not executed, and its strings are empty rather than null.
 */
namespace xpulsar
{
    public class PSLResult
    {
        public bool IsValidated { get; set; }

        public bool DidExecute { get; set; }

        public bool SettingExists { get; set; }

        public string ResultString { get; set; }

        public string SettingKey { get; set; }

        public bool DidDeleteObject { get; set; }

        public PSLResult()
        {
            IsValidated = true;
            DidExecute = false;
            SettingExists = false;
            ResultString = "";
            SettingKey = "";
            DidDeleteObject = false;
        }
    }
}
