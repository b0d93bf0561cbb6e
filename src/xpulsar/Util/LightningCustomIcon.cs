/*
 * Defines a fixed set of ready-made icon values, each pairing one character glyph with a name
 * string and exposed as a public static read-only instance. The class is sealed and its only
 * constructor is private, so callers cannot build new instances of this type and must pick one of
 * the fields below by name. The runtime creates every field before any of them is first used. Each
 * instance passes its glyph and name to the base class, but the category reported through the
 * overridden property is the same fixed text for all of them.
 */
namespace xpulsar.Util
{
    /// <summary>
    /// Sealed so no subclass can add a public constructor. Combined with the private constructor,
    /// this keeps the set of instances closed to exactly the fields declared here.
    /// </summary>
    public sealed class LightningCustomIcon : LightningBaseIcon
    {
        /// <summary>
        /// Only the field initializers in this class can call this. It forwards both arguments
        /// unchanged to the base constructor and adds no checks of its own, so a duplicate glyph or
        /// name among the fields would be accepted without complaint.
        /// </summary>
        private LightningCustomIcon(char glyph, string iconCategory) : base(glyph, iconCategory) { }

        /// <summary>
        /// Returns the same literal for every instance, whatever second argument that instance
        /// passed to the constructor. For example, Custom57 passes "Custom57" to the base, yet this
        /// property still reports "Custom". Code that needs the per-icon name must read it from the
        /// base, not from this property.
        /// </summary>
        public override string IconCategory
        {
            get { return "Custom"; }
        }

        /// <summary>
        /// The plain Custom entry does not belong to the run of consecutive glyphs that starts on
        /// the next line. Its code point sits just after that run ends, and CustomNotification at
        /// the end of the class takes the code point right after this one.
        /// </summary>
        public static readonly LightningCustomIcon Custom = new LightningCustomIcon('\uEB4E', "Custom");
        public static readonly LightningCustomIcon Custom1 = new LightningCustomIcon('\uEAB7', "Custom1");
        public static readonly LightningCustomIcon Custom10 = new LightningCustomIcon('\uEAB8', "Custom10");
        public static readonly LightningCustomIcon Custom100 = new LightningCustomIcon('\uEAB9', "Custom100");
        public static readonly LightningCustomIcon Custom101 = new LightningCustomIcon('\uEABA', "Custom101");
        public static readonly LightningCustomIcon Custom102 = new LightningCustomIcon('\uEABB', "Custom102");
        public static readonly LightningCustomIcon Custom103 = new LightningCustomIcon('\uEABC', "Custom103");
        public static readonly LightningCustomIcon Custom104 = new LightningCustomIcon('\uEABD', "Custom104");
        public static readonly LightningCustomIcon Custom105 = new LightningCustomIcon('\uEABE', "Custom105");
        public static readonly LightningCustomIcon Custom106 = new LightningCustomIcon('\uEABF', "Custom106");
        public static readonly LightningCustomIcon Custom107 = new LightningCustomIcon('\uEAC0', "Custom107");
        public static readonly LightningCustomIcon Custom108 = new LightningCustomIcon('\uEAC1', "Custom108");
        public static readonly LightningCustomIcon Custom109 = new LightningCustomIcon('\uEAC2', "Custom109");
        public static readonly LightningCustomIcon Custom11 = new LightningCustomIcon('\uEAC3', "Custom11");
        public static readonly LightningCustomIcon Custom110 = new LightningCustomIcon('\uEAC4', "Custom110");
        public static readonly LightningCustomIcon Custom111 = new LightningCustomIcon('\uEAC5', "Custom111");
        public static readonly LightningCustomIcon Custom112 = new LightningCustomIcon('\uEAC6', "Custom112");
        public static readonly LightningCustomIcon Custom113 = new LightningCustomIcon('\uEAC7', "Custom113");
        public static readonly LightningCustomIcon Custom12 = new LightningCustomIcon('\uEAC8', "Custom12");
        public static readonly LightningCustomIcon Custom13 = new LightningCustomIcon('\uEAC9', "Custom13");
        public static readonly LightningCustomIcon Custom14 = new LightningCustomIcon('\uEACA', "Custom14");
        public static readonly LightningCustomIcon Custom15 = new LightningCustomIcon('\uEACB', "Custom15");
        public static readonly LightningCustomIcon Custom16 = new LightningCustomIcon('\uEACC', "Custom16");
        public static readonly LightningCustomIcon Custom17 = new LightningCustomIcon('\uEACD', "Custom17");
        public static readonly LightningCustomIcon Custom18 = new LightningCustomIcon('\uEACE', "Custom18");
        public static readonly LightningCustomIcon Custom19 = new LightningCustomIcon('\uEACF', "Custom19");
        public static readonly LightningCustomIcon Custom2 = new LightningCustomIcon('\uEAD0', "Custom2");
        public static readonly LightningCustomIcon Custom20 = new LightningCustomIcon('\uEAD1', "Custom20");
        public static readonly LightningCustomIcon Custom21 = new LightningCustomIcon('\uEAD2', "Custom21");
        public static readonly LightningCustomIcon Custom22 = new LightningCustomIcon('\uEAD3', "Custom22");
        public static readonly LightningCustomIcon Custom23 = new LightningCustomIcon('\uEAD4', "Custom23");
        public static readonly LightningCustomIcon Custom24 = new LightningCustomIcon('\uEAD5', "Custom24");
        public static readonly LightningCustomIcon Custom25 = new LightningCustomIcon('\uEAD6', "Custom25");
        public static readonly LightningCustomIcon Custom26 = new LightningCustomIcon('\uEAD7', "Custom26");
        public static readonly LightningCustomIcon Custom27 = new LightningCustomIcon('\uEAD8', "Custom27");
        public static readonly LightningCustomIcon Custom28 = new LightningCustomIcon('\uEAD9', "Custom28");
        public static readonly LightningCustomIcon Custom29 = new LightningCustomIcon('\uEADA', "Custom29");
        public static readonly LightningCustomIcon Custom3 = new LightningCustomIcon('\uEADB', "Custom3");
        public static readonly LightningCustomIcon Custom30 = new LightningCustomIcon('\uEADC', "Custom30");
        public static readonly LightningCustomIcon Custom31 = new LightningCustomIcon('\uEADD', "Custom31");
        public static readonly LightningCustomIcon Custom32 = new LightningCustomIcon('\uEADE', "Custom32");
        public static readonly LightningCustomIcon Custom33 = new LightningCustomIcon('\uEADF', "Custom33");
        public static readonly LightningCustomIcon Custom34 = new LightningCustomIcon('\uEAE0', "Custom34");
        public static readonly LightningCustomIcon Custom35 = new LightningCustomIcon('\uEAE1', "Custom35");
        public static readonly LightningCustomIcon Custom36 = new LightningCustomIcon('\uEAE2', "Custom36");
        public static readonly LightningCustomIcon Custom37 = new LightningCustomIcon('\uEAE3', "Custom37");
        public static readonly LightningCustomIcon Custom38 = new LightningCustomIcon('\uEAE4', "Custom38");
        public static readonly LightningCustomIcon Custom39 = new LightningCustomIcon('\uEAE5', "Custom39");
        public static readonly LightningCustomIcon Custom4 = new LightningCustomIcon('\uEAE6', "Custom4");
        public static readonly LightningCustomIcon Custom40 = new LightningCustomIcon('\uEAE7', "Custom40");
        public static readonly LightningCustomIcon Custom41 = new LightningCustomIcon('\uEAE8', "Custom41");
        public static readonly LightningCustomIcon Custom42 = new LightningCustomIcon('\uEAE9', "Custom42");
        public static readonly LightningCustomIcon Custom43 = new LightningCustomIcon('\uEAEA', "Custom43");
        public static readonly LightningCustomIcon Custom44 = new LightningCustomIcon('\uEAEB', "Custom44");
        public static readonly LightningCustomIcon Custom45 = new LightningCustomIcon('\uEAEC', "Custom45");
        public static readonly LightningCustomIcon Custom46 = new LightningCustomIcon('\uEAED', "Custom46");
        public static readonly LightningCustomIcon Custom47 = new LightningCustomIcon('\uEAEE', "Custom47");
        public static readonly LightningCustomIcon Custom48 = new LightningCustomIcon('\uEAEF', "Custom48");
        public static readonly LightningCustomIcon Custom49 = new LightningCustomIcon('\uEAF0', "Custom49");
        public static readonly LightningCustomIcon Custom5 = new LightningCustomIcon('\uEAF1', "Custom5");
        public static readonly LightningCustomIcon Custom50 = new LightningCustomIcon('\uEAF2', "Custom50");
        public static readonly LightningCustomIcon Custom51 = new LightningCustomIcon('\uEAF3', "Custom51");
        public static readonly LightningCustomIcon Custom52 = new LightningCustomIcon('\uEAF4', "Custom52");
        public static readonly LightningCustomIcon Custom53 = new LightningCustomIcon('\uEAF5', "Custom53");
        public static readonly LightningCustomIcon Custom54 = new LightningCustomIcon('\uEAF6', "Custom54");
        public static readonly LightningCustomIcon Custom55 = new LightningCustomIcon('\uEAF7', "Custom55");
        public static readonly LightningCustomIcon Custom56 = new LightningCustomIcon('\uEAF8', "Custom56");
        public static readonly LightningCustomIcon Custom57 = new LightningCustomIcon('\uEAF9', "Custom57");
        public static readonly LightningCustomIcon Custom58 = new LightningCustomIcon('\uEAFA', "Custom58");
        public static readonly LightningCustomIcon Custom59 = new LightningCustomIcon('\uEAFB', "Custom59");
        public static readonly LightningCustomIcon Custom6 = new LightningCustomIcon('\uEAFC', "Custom6");
        public static readonly LightningCustomIcon Custom60 = new LightningCustomIcon('\uEAFD', "Custom60");
        public static readonly LightningCustomIcon Custom61 = new LightningCustomIcon('\uEAFE', "Custom61");
        public static readonly LightningCustomIcon Custom62 = new LightningCustomIcon('\uEAFF', "Custom62");
        public static readonly LightningCustomIcon Custom63 = new LightningCustomIcon('\uEB00', "Custom63");
        public static readonly LightningCustomIcon Custom64 = new LightningCustomIcon('\uEB01', "Custom64");
        public static readonly LightningCustomIcon Custom65 = new LightningCustomIcon('\uEB02', "Custom65");
        public static readonly LightningCustomIcon Custom66 = new LightningCustomIcon('\uEB03', "Custom66");
        public static readonly LightningCustomIcon Custom67 = new LightningCustomIcon('\uEB04', "Custom67");
        public static readonly LightningCustomIcon Custom68 = new LightningCustomIcon('\uEB05', "Custom68");
        public static readonly LightningCustomIcon Custom69 = new LightningCustomIcon('\uEB06', "Custom69");
        public static readonly LightningCustomIcon Custom7 = new LightningCustomIcon('\uEB07', "Custom7");
        public static readonly LightningCustomIcon Custom70 = new LightningCustomIcon('\uEB08', "Custom70");
        public static readonly LightningCustomIcon Custom71 = new LightningCustomIcon('\uEB09', "Custom71");
        public static readonly LightningCustomIcon Custom72 = new LightningCustomIcon('\uEB0A', "Custom72");
        public static readonly LightningCustomIcon Custom73 = new LightningCustomIcon('\uEB0B', "Custom73");
        public static readonly LightningCustomIcon Custom74 = new LightningCustomIcon('\uEB0C', "Custom74");
        public static readonly LightningCustomIcon Custom75 = new LightningCustomIcon('\uEB0D', "Custom75");
        public static readonly LightningCustomIcon Custom76 = new LightningCustomIcon('\uEB0E', "Custom76");
        public static readonly LightningCustomIcon Custom77 = new LightningCustomIcon('\uEB0F', "Custom77");
        public static readonly LightningCustomIcon Custom78 = new LightningCustomIcon('\uEB10', "Custom78");
        public static readonly LightningCustomIcon Custom79 = new LightningCustomIcon('\uEB11', "Custom79");
        public static readonly LightningCustomIcon Custom8 = new LightningCustomIcon('\uEB12', "Custom8");
        public static readonly LightningCustomIcon Custom80 = new LightningCustomIcon('\uEB13', "Custom80");
        public static readonly LightningCustomIcon Custom81 = new LightningCustomIcon('\uEB14', "Custom81");
        public static readonly LightningCustomIcon Custom82 = new LightningCustomIcon('\uEB15', "Custom82");
        public static readonly LightningCustomIcon Custom83 = new LightningCustomIcon('\uEB16', "Custom83");
        public static readonly LightningCustomIcon Custom84 = new LightningCustomIcon('\uEB17', "Custom84");
        public static readonly LightningCustomIcon Custom85 = new LightningCustomIcon('\uEB18', "Custom85");
        public static readonly LightningCustomIcon Custom86 = new LightningCustomIcon('\uEB19', "Custom86");
        public static readonly LightningCustomIcon Custom87 = new LightningCustomIcon('\uEB1A', "Custom87");
        public static readonly LightningCustomIcon Custom88 = new LightningCustomIcon('\uEB1B', "Custom88");
        public static readonly LightningCustomIcon Custom89 = new LightningCustomIcon('\uEB1C', "Custom89");
        public static readonly LightningCustomIcon Custom9 = new LightningCustomIcon('\uEB1D', "Custom9");
        public static readonly LightningCustomIcon Custom90 = new LightningCustomIcon('\uEB1E', "Custom90");
        public static readonly LightningCustomIcon Custom91 = new LightningCustomIcon('\uEB1F', "Custom91");
        public static readonly LightningCustomIcon Custom92 = new LightningCustomIcon('\uEB20', "Custom92");
        public static readonly LightningCustomIcon Custom93 = new LightningCustomIcon('\uEB21', "Custom93");
        public static readonly LightningCustomIcon Custom94 = new LightningCustomIcon('\uEB22', "Custom94");
        public static readonly LightningCustomIcon Custom95 = new LightningCustomIcon('\uEB23', "Custom95");
        public static readonly LightningCustomIcon Custom96 = new LightningCustomIcon('\uEB24', "Custom96");
        public static readonly LightningCustomIcon Custom97 = new LightningCustomIcon('\uEB25', "Custom97");
        public static readonly LightningCustomIcon Custom98 = new LightningCustomIcon('\uEB26', "Custom98");
        public static readonly LightningCustomIcon Custom99 = new LightningCustomIcon('\uEB27', "Custom99");
        /// <summary>
        /// CustomApps takes a code point well above the numbered run and above the values used by
        /// Custom and CustomNotification. It does not fit the one-per-line pattern and is listed
        /// here because its name sorts after the numbered fields.
        /// </summary>
        public static readonly LightningCustomIcon CustomApps = new LightningCustomIcon('\uEC02', "CustomApps");
        /// <summary>
        /// CustomNotification takes the code point directly after the one used by the plain Custom
        /// entry. Like every other field, it reports "Custom" through IconCategory, even though it
        /// passes its own name to the base constructor.
        /// </summary>
        public static readonly LightningCustomIcon CustomNotification = new LightningCustomIcon('\uEB4F', "CustomNotification");
    }
}
