using System;
using System.Collections.Generic;
using Xamarin.Forms;
using xpulsar.UIHelpers;

namespace xpulsar.Util
{
    /// <summary>
    /// Base of the icon catalogues (action, custom, standard and utility). Each entry is one glyph
    /// of the icon font plus the name it was built with; the derived class gives the category.
    /// </summary>
    public abstract class LightningBaseIcon
    {
        /// <summary>
        /// "file#family", as the other fonts in Setting: the icon font file in the app assets, then
        /// the family name inside it.
        /// </summary>
        public static readonly string LightningIconsFontFamily = "LightningIcons.ttf#LightningIcons";

        private readonly char glyph;
        private readonly string iconName;

        protected LightningBaseIcon(char glyph, string iconName)
        {
            this.glyph = glyph;
            this.iconName = iconName;
        }

        public abstract string IconCategory { get; }

        public string FontFamily
        {
            get { return LightningIconsFontFamily; }
        }

        /// <summary>
        /// The glyph as a one-character string, the text a label shows in the icon font.
        /// </summary>
        public override string ToString()
        {
            return glyph.ToString();
        }

        /// <summary>
        /// The colour behind the icon: the row of LightningColors.SLDSIconBackgroundColor whose
        /// icon enum member is named "SLDS" + category + name (SLDSStandardAccount, SLDSCustom1 ...).
        /// An entry with no enum member gets the fallback of IconBackgroundColorForIndex, the main
        /// background colour.
        /// </summary>
        public Color GetBackgroundColor()
        {
            var enumName = "SLDS" + (iconName.StartsWith(IconCategory, StringComparison.Ordinal) ? iconName : IconCategory + iconName);
            int index;
            if (!IconIndexByName.TryGetValue(enumName, out index))
                return PulsarStyle.MainBackgroundColor;
            return LightningColors.IconBackgroundColorForIndex(index);
        }

        private static readonly IDictionary<string, int> IconIndexByName = BuildIconIndexByName();

        private static IDictionary<string, int> BuildIconIndexByName()
        {
            var map = new Dictionary<string, int>();
            foreach (var enumType in new[] { typeof(LightningColors.SLDSActionIconType), typeof(LightningColors.SLDSCustomIconType),
                                             typeof(LightningColors.SLDSStandardIconType), typeof(LightningColors.SLDSUtilityIconType) })
            {
                foreach (var value in Enum.GetValues(enumType))
                    map[Enum.GetName(enumType, value)] = Convert.ToInt32(value);
            }
            return map;
        }
    }
}
