using Garnovia;
using Resources;
using System;
using System.Globalization;

namespace xpulsar.Util
{
    public static class NumberFormatUtil
    {
        /// <summary>
        /// Read the input Salesforce string as a decimal. Even if there are formatting errors, return the datatype - Locale changes should also be handled
        /// Return Value user culture's
        /// </summary>
        public static decimal DecimalFromSalesforceString(string rawValue)
        {
            decimal value = 0.0m;
            try
            {
                // Note. This isn't strictly necessary if we know for sure the input is always as expected.
                // However, if we have to deal with possible formatting variants, we should remove chars
                // that are not '-', '.', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'. Not sure what
                // diff colations do though. E.g. in Germany "1,000.00" might be used even though in Germany
                // comma is decimal separator normally, but it might be used as a micro numberformatting
                // convention for the specific web app or view.
                CultureInfo culture = App.currentSession.GetCultureForLocale("en-US");

                value = Convert.ToDecimal(rawValue, culture.NumberFormat);
            }
            catch (FormatException)
            {
                log.Error($"Unable to convert '{rawValue}' to a decimal.");
            }
            catch (OverflowException)
            {
                log.Error($"'{rawValue}' is outside the range of a decimal.");
            }

            return value;
        }

        /// <summary>
        /// Convert a decimal string into a decimal and note if the conversion was successful.
        /// Return value - User conversion
        /// </summary>
        /// <param name="rawValue"></param>
        /// <param name="decimalValue"></param>
        /// <returns></returns>
        public static bool IsDecimalFromSalesforceString(string rawValue, out decimal decimalValue)
        {
            decimalValue = 0.0m;
            CultureInfo culture = App.currentSession.GetCultureForLocale("en-US");
            // NumberStyles.Number also accepts group separators, so "1,234.50" parses to 1234.50.
            return decimal.TryParse(rawValue, NumberStyles.Number, culture.NumberFormat, out decimalValue);
        }

        /// <summary>
        /// Converts a Salesforce number string (decimal, double, integer) to a pretty number string.
        /// </summary>
        public static string FormatPrettyDecimalFromSalesforceString(string decimalString, int maxFractionDigits)
        {
            try
            {
                decimal decimalValue = 0;
                if (IsDecimalFromSalesforceString(decimalString, out decimalValue))
                {
                    string prettyDecimal = FormatPrettyDecimalFromDecimal(decimalValue, maxFractionDigits);
                    return prettyDecimal;
                }
            } 
            catch (Exception e)
            {
                ErrorUtil.LUAssert(false, "FormatPrettyDecimalFromSalesforceString() : " + e.Message);
            }

            // If we couldn't convert input to pretty number, return it as-is
            return decimalString;
        }

        /// <summary>
        /// Converts input of kind prettyDecimalStringIn to a decimalString by:
        ///    - removing grouping separators
        ///    - replacing decimal separator with '.'
        /// Returns true if input was convertible to a decimal number.
        /// Additionally places the formatted number back into 'prettyDecimalStringOut'
        /// </summary>
        public static bool FormatDecimalFromPrettyDecimal(string prettyDecimalStringIn, int scale, int precision, int digits, out string decimalString, out string failureReason, out string prettyDecimalStringOut, String locale = null)
        {
            decimalString = "";
            failureReason = "";
            prettyDecimalStringOut = "";

            decimal decimalOut = new decimal();
            CultureInfo userCulture = App.currentSession.GetCultureForLocale(locale);
            log.Debug($"Formatting Decimal with Culture: {userCulture.Name} ");
            
            // Assigns to the format object returned for this locale; if that object is shared, the
            // change affects later formatting too.
            userCulture.NumberFormat.NumberDecimalDigits = scale;
            bool isDecimal = decimal.TryParse(prettyDecimalStringIn, NumberStyles.Number, userCulture.NumberFormat, out decimalOut);
            if (isDecimal)
            {
                log.Debug($"Decimal Parsed: {decimalOut}");
                // Rounds to scale places, e.g. 3.14159 with scale 2 becomes 3.14, before the
                // length checks run.
                decimalOut = Math.Round(decimalOut, scale); // Round value

                CultureInfo modUserCulture = App.currentSession.GetCultureForLocale("en-US");
                modUserCulture.NumberFormat.NumberDecimalDigits = scale;
                // Grouping is removed so the length checks count only digits, sign and the decimal
                // point, e.g. "1234567.89" rather than "1,234,567.89".
                modUserCulture.NumberFormat.NumberGroupSeparator = ""; // We don't want a comma inserted in our decimal string
                decimalString = Convert.ToString(decimalOut, modUserCulture); // Convert rounded decimal to string

                // Do some checking on the size of the number...
                if (digits > 0)
                {
                    // Digits takes priority over precision; the length here includes the decimal
                    // point and any minus sign.
                    isDecimal = decimalString.Length <= digits;
                    if (!isDecimal)
                    {
                        failureReason = String.Format(AppResources.NumberIstooLargeDigits, digits);
                    }
                }
                else if (precision > 0)
                {
                    // Our value can have more digits than what is displayed. Therefore remove
                    // the decimal and potentially locale-altered character from the decimalString
                    string strippedDecimalString = decimalString.TryReplace(modUserCulture.NumberFormat.NumberDecimalSeparator, "");

                    isDecimal = strippedDecimalString.Length <= precision;
                    if (!isDecimal)
                    {
	                    failureReason = String.Format(AppResources.NumberIsTooLargePrecision, precision);
                    }
                }
            }
            else {
                failureReason = AppResources.UnableToConvertToNumber;
            }

            if (isDecimal)
            {
				// Re-apply user approved culture to the processed number
                log.Debug($"Re-applying user culture formatting to decimal value - {decimalOut} with scale - {scale}");
                // The output is formatted with exactly scale fraction digits in the caller's
                // locale, so it can differ from the parsed input.
                prettyDecimalStringOut = FormatPrettyDecimalFromDecimal(decimalOut, scale);
            }

            return isDecimal;
        }

        /// <summary>
        /// Converts a decimal number to a pretty number string.
        /// </summary>
        public static string FormatPrettyDecimalFromDecimal(decimal decimalValue, int maxFractionDigits, String locale = null)
        {
            CultureInfo userCulture = App.currentSession.GetCultureForLocale(locale);
            NumberFormatInfo numberFormatInfo = userCulture.NumberFormat;
            // Format "N" pads to this many fraction digits, so with 2, the value 5 prints as
            // "5.00" with locale grouping.
            numberFormatInfo.NumberDecimalDigits = maxFractionDigits;

            string newDecimalString = decimalValue.ToString("N", numberFormatInfo);
            return newDecimalString;
        }

        /// <summary>
        /// Converts a uint number to a pretty number string.
        /// </summary>
        public static string formatPrettyDecimalFromUnsignedInteger(int unsignedIntegerValue, String locale = null)
        {
            CultureInfo userCulture = App.currentSession.GetCultureForLocale(locale);
            NumberFormatInfo numberFormatInfo = userCulture.NumberFormat;
            // Grouping is forced to ',' whatever the locale, and NumberDecimalDigits is left as
            // is, so "N" may also print fraction digits.
            numberFormatInfo.NumberGroupSeparator = ",";
            string newString = unsignedIntegerValue.ToString("N", numberFormatInfo);
            return newString;
        }

        /// <summary>
        /// Convert an elapsed time to a display string
        /// </summary>
        public static string GetDisplayStringFromSecondsElapsed(double seconds)
        {
            // Values are truncated to the largest whole unit, e.g. 7199 seconds gives "1" hour and
            // 90000 gives "1" day.
            string result;
            if (seconds < 60)
            {
                int count = (int) seconds;
                result = $"{count} {(count == 1 ? AppResources.Second : AppResources.Seconds)}";
            }
            else if (seconds < 3600)
            {
                int count = (int) (seconds/60);
                result = $"{count} {(count == 1 ? AppResources.Minute : AppResources.Minutes)}";
            }
            else if (seconds < 86400)
            {
                int count = (int) (seconds/3600);
                result = $"{count} {(count == 1 ? AppResources.Hour : AppResources.Hours)}";
            }
            else
            {
                int count = (int) (seconds/86400);
                result = $"{count} {(count == 1 ? AppResources.Day : AppResources.Days)}";
            }

            return result;
        }
    }
}
