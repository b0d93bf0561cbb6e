using Xamarin.Forms;

namespace xpulsar
{
    /// <summary>
    /// Entries declared const are copied into calling code when it is compiled, so changing one
    /// means rebuilding every assembly that uses it; the static fields below are read at run time
    /// instead.
    /// </summary>
    public static class Cst
    {
        // ASSETS content folder path - windows/droid
        public const string WIN_ASSETS_PATH = "ms-appx-web:///assets/";
        // ASSETS windows content folder path
        public const string WIN_ASSETS_CONTENT_PATH = "ms-appx-web:///assets/content/";
        // ASSETS droid content folder path
        public const string DROID_ASSETS_PATH = "file:///android_asset/";
        // ASSETS droid content folder path
        public const string DROID_ASSETS_CONTENT_PATH = "file:///android_asset/Content/";


        // Path to Preload content folder
        public const string ISOSTORAGE_FOLDER = "content";

        // WINDOWS STORAGE FOLDER CONTENT
        public const string WIN_STORAGE_CONTENT_PATH = "ms-appdata:///local/content/";

        // STORAGE FOLDER CONTENT URL FORMAT
        public const string DROID_STORAGE_CONTENT_PATH = "file:///data/data/TalteriaLayouts.Droid/files/content/";


        // our current locale
        public const string US_LOCALE_STRING = "en-US";

        // Standard error returned by indexof when item not found
        public const int NOT_FOUND = -1;

        // NEW FIELD FOR TYPE IN OBJECT META
        public const string FIELD_NAME_SOBJECT_TYPE = "FIELD_NAME_SOBJECT_TYPE";

        // FIELD IS TASK FOR COST OBJECT META
        public const string FIELD_NAME_IS_TASK = "IsTask";

        public const string IMAGE_TYPE_EXTERNAL_RESOURCE = "ImageResource";

        // RICH TEXT IMAGE FIELDS
        public const string IMAGE_TYPE_RICHTEXT = "SFDCRichText";
        public const string IMAGE_SUBDIR_RICHTEXT = "RichTextField"; // has to match object.fieldname in locally syncd lmrrecord
        public const string IMAGE_RICHTEXT_PLACEHOLDER = "CUTmpImg";
        public const string IMAGE_RICHTEXT_TEMPFILE = "CURichText";
        public const string IMAGE_RICHTEXT_FIELD_URL = "RichTextField://";

        /// <summary>
        /// Code 160 is the Unicode non-breaking space, kept as a char so it can be searched for or
        /// replaced in text.
        /// </summary>
        public const char NBSP_CHAR = (char)160;

        public const char HAMBURGER_CHAR = '☰';
        public const char WEB_BACK_CHAR = '⇦';
        public const char WEB_FWD_CHAR = '⇨';
        public const char WEB_RELOAD_CHAR = '↻';

        public const double GLOBAL_SEARCH_BAR_HEIGHT_REQUEST = 100;
        public const double BOTTOM_TOOLBAR_HEIGHT_REQUEST = 44;

        public const string LF = "\n";
        public const string TAB = "\t";
        public const string CR = "\r";

        // calendar has adjustable row height, depending on the user timezone setting. 
        public static double CALENDAR_TIMELINE_TIMECELL_WIDTH
        {
            // This is a property rather than a field, so the tablet check runs on every read: 70
            // units on tablets, 32 on phones.
            get { return Hlp.IsTablet ? 70 : 32; }
        }

        public static double CALENDAR_TIMELINE_TIMECELL_FONTSIZE
        {
            get { return Hlp.IsTablet ? 13 : 11; }
        }

        public static double CALENDAR_TIMELINE_ROW_HEIGHT
        {
            get { return 60; }
        }

        public static Color COLOR_CALENDAR_LIGHTGRAY = Color.FromHex("f5f5f5");
        /// <summary>
        /// Static field initializers run once, when Cst is first touched, so Setting.Instance must
        /// be usable by then. Later changes to this settings colour are not reflected here.
        /// </summary>
        public static Color COLOR_CALENDAR_HIGHLIGHT = Setting.Instance.PulsarBlueColor;
        public static Color COLOR_CALENDAR_HEADER_BG = Color.FromHex("e6e6e6");
        public static Color COLOR_CALENDAR_GRID_BORDER = Color.FromHex("e6e6e6");
        /// <summary>
        /// The shade is worked out once from the main text colour at first use, and is not
        /// recalculated if that setting changes.
        /// </summary>
        public static Color COLOR_CALENDAR_TIMECELL_FG = Util.ViewUtil.ShadeLighter(Setting.Instance.MainTextColor);

        public static Color COLOR_CALENDAR_TIMEDATACELL_BG = Color.FromRgba(255, 102, 0, 0.15);
        public static Color COLOR_CALENDAR_TIMEDATACELL_LOCAL_BG = Color.FromRgba(0, 102, 255, 0.15);
        public static Color COLOR_CALENDAR_TIMEDATACELL_BORDER = Util.ViewUtil.JustAShadeDarker(Setting.Instance.MainBackgroundColor);

        // "#f9f9f9"
        public static Color COLOR_CALENDAR_HOLIDAY_BG = Color.FromHex("f9f9f9");

        // "#888888"
        public static Color COLOR_CALENDAR_HOLIDAY_FG = Color.FromHex("888");

        // standard smart-page text colors:
        public static Color COLOR_TEXT_FG = Color.FromHex("323232");
        /// <summary>
        /// A three-digit hex value repeats each digit, so "777" is the same as "777777".
        /// </summary>
        public static Color COLOR_TEXT_GRAY = Color.FromHex("777");
        /// <summary>
        /// FromHex accepts the value with or without a leading '#'.
        /// </summary>
        public static Color COLOR_PHOLDER_FG = Color.FromHex("#bbbbbb");
        public static Color COLOR_PAGE_BG = Color.FromHex("#E5E5E5");

        // hrule below title bar
        public static Color COLOR_LINE = Color.FromHex("cccccc");
        public static Color COLOR_REQUIRED_BAR = Color.Red;
        // button color variation
        public static Color COLOR_BTN_LINK_FG = Color.FromHex("3F96F7");

        // grid bg & layout
        public static Color COLOR_GRID_ROW_DIVIDER = Color.FromHex("DEDEDE"); // darker = not used
        public static Color COLOR_GRID_HEADDER_BG = Color.FromHex("4b4b4b");
        public static Color COLOR_GRID_HEADDER_FG = Color.FromHex("909090");

        // search bar
        public static Color COLOR_SEARCHBAR_BORDER = Color.FromHex("999999");

        // standard edit box type padding:
        public static Thickness PADDING_PAGE = new Thickness(10, 10, 10, 10);
        public static Thickness PADDING_SYNC_MODAL = new Thickness(20, 10, 20, 10);

        // standard label/button sizes:
        public static double LBL_FSIZE_MC = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
        /// <summary>
        /// Named sizes depend on the platform and device, and are fixed the first time Cst is used.
        /// </summary>
        public static double LBL_FSIZE_SM = Device.GetNamedSize(NamedSize.Small, typeof(Label));
        public static double LBL_FSIZE_MD = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
        public static double LBL_FSIZE_LG = Device.GetNamedSize(NamedSize.Large, typeof(Label));

        // standard button font sizes:
        public static double BTN_FSIZE_MC = Device.GetNamedSize(NamedSize.Micro, typeof(Button));
        public static double BTN_FSIZE_SM = Device.GetNamedSize(NamedSize.Small, typeof(Button));
        public static double BTN_FSIZE_MD = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
        public static double BTN_FSIZE_LG = Device.GetNamedSize(NamedSize.Large, typeof(Button));


    }
}
