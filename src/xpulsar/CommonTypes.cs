/*
 * Holds shared enums, string constants and delegate types used across the app. None of them
 * carries behaviour, so their meaning comes from how callers switch on them.
 */
namespace xpulsar
{
    /// <summary>
    /// Values follow the syslog severity order: 0 is the most urgent and 7 the least.
    /// </summary>
    public enum LOG_PRIORITY
    {
        EMERG = 0,
        ALERT = 1,
        CRIT = 2,
        ERR = 3,
        WARNING = 4,
        NOTICE = 5,
        INFO = 6,
        DEBUG = 7
    }

    public enum LayoutType
    {
        SObject = 0,
        QuickAction = 1,
        FlowScreen = 2
    }

    public enum MultiCreateMode_t
    {
        CreateFromMultiSelect = 0,
        CreateNoMultiSelect = 1,
        Edit = 2
    }

    public enum OrientationEnum
    {
        Portrait = 0,
        Landscape = 1
    }

    /// <summary>
    /// Unknown is 2 rather than 0, so an uninitialized PSLTarget reads as Detail.
    /// </summary>
    internal enum PSLTarget
    {
        Detail = 0,
        MultiCreate = 1,
        Unknown = 2
    }

    public enum PSLTriggerAction
    {
        None = 0,
        OnCreatePreInit = 1,
        OnCreate = 2,
        OnSave = 3,
        OnDelete = 4
    }

    /// <summary>
    /// Paper sizes are kept as lowercase string constants rather than enum members.
    /// </summary>
    public static class PrintPaperSize
    {
        public const string NALetter = "letter";
        public const string ISOA4 = "a4";
        public const string NALegal = "legal";
    }

    public delegate void ReloadTabImageFunc(TabItem buttonKey);

    internal enum RollupType_t
    {
        Unknown = 0,
        Sum = 1,
        Count = 2,
        Min = 3,
        Max = 4
    }

    public enum SFLayoutMode
    {
        LayoutModeCreate = 0,
        LayoutModeEdit = 1,
        LayoutModeDisplay = 2
    }

    public delegate void SObjectDeletedHandler();

    public enum SplitDetailPage_t
    {
        OBJECT_DETAIL = 0,
        RELATED_LIST = 1
    }

    public delegate void SuggestionSelectedEventHandler(object sender, SuggestionSelectedEventArgs e);

    /// <summary>
    /// Members start at 1, so the default value 0 of this enum names no member.
    /// </summary>
    internal enum TabTargetType_t
    {
        TTT_PulsarItem = 1,
        TTT_SObject = 2,
        TTT_WebPage = 3
    }

    public enum ValidationAction
    {
        None = 0,
        BeforeEdit = 1,
        BeforeSave = 2,
        BeforeDelete = 3,
        BeforeConvert = 4,
        BeforeChildCreate = 5,
        MultiCreateBeforeDismiss = 6
    }

    public enum ValidationTarget
    {
        Detail = 0,
        MultiCreate = 1
    }
}
