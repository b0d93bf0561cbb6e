/*
 * Constructing this class creates one instance of each of fourteen System.Globalization calendar
 * types and keeps none of them.
 */
using System.Globalization;

namespace xpulsar.Droid.Shared
{
    public class XamarinGlobalizationBug59077Workaround
    {
        /// <summary>
        /// None of the locals is ever read, so the constructor's only effect is the construction
        /// itself, and removing a line removes that calendar type's instantiation.
        /// </summary>
        public XamarinGlobalizationBug59077Workaround()
        {
            var chineseLunisolar = new ChineseLunisolarCalendar();
            var gregorian = new GregorianCalendar();
            var hebrew = new HebrewCalendar();
            var hijri = new HijriCalendar();
            var japanese = new JapaneseCalendar();
            var japaneseLunisolar = new JapaneseLunisolarCalendar();
            var julian = new JulianCalendar();
            var korean = new KoreanCalendar();
            var koreanLunisolar = new KoreanLunisolarCalendar();
            var persian = new PersianCalendar();
            var taiwan = new TaiwanCalendar();
            var taiwanLunisolar = new TaiwanLunisolarCalendar();
            var thaiBuddhist = new ThaiBuddhistCalendar();
            var umAlQuh = new UmAlQuraCalendar();
        }
    }
}
