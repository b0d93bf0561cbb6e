/*
 * Checks once whether the current culture has usable day names and, if it does not, substitutes an
 * en-US culture. Both the verdict and the chosen culture are cached in static fields, so the check
 * runs only on the first read of either property. Reading CurrentCulture reads
 * CurrentCultureHacked itself.
 */
using System;
using System.Globalization;

namespace xpulsar.Util
{
    public class CultureInfoUtil
    {
        /// <summary>
        /// Null until the first read of CurrentCultureHacked; after that it holds the cached
        /// verdict and the check is not repeated.
        /// </summary>
        static private bool? _hackaroundInEffect = null;

        public static bool CurrentCultureHacked {
            get {
                if (_hackaroundInEffect == null) {
                    var ci = CultureInfo.CurrentCulture;
                    var dayNames = ci.DateTimeFormat.DayNames;
                    // An empty day-name array, or an empty first day name, marks the culture as
                    // unusable for date formatting.
                    if ((dayNames != null) && (dayNames.Length == 0) || (String.IsNullOrEmpty(dayNames[0]))) {
                        log.Warn("CultureInfo.CurrentCulture appears crippled, falling back to English");
                        _hackaroundInEffect = true;
                    }
                    else {
                        _hackaroundInEffect = false;
                    }
                }
                return (bool)_hackaroundInEffect;
            }
        }

        /// <summary>
        /// Once set, this culture is returned on every later read, even if
        /// CultureInfo.CurrentCulture changes afterwards.
        /// </summary>
        static private CultureInfo _workingCultureInfo;
        public static CultureInfo CurrentCulture {
            get {
                if (_workingCultureInfo == null) {
                    var ci = CultureInfo.CurrentCulture;
                    if (CurrentCultureHacked) {
                        ci = new CultureInfo("en-US");
                        var dayNames = ci.DateTimeFormat.DayNames;
                        // Checks that the replacement culture itself supplies non-empty day names.
                        ErrorUtil.LUAssert(dayNames != null && dayNames.Length > 0);
                        ErrorUtil.LUAssert(dayNames[0].Length > 0);
                    }
                    _workingCultureInfo = ci;
                }
                return _workingCultureInfo;
            }
        }
    }
}
