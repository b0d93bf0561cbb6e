namespace xpulsar.UIHelpers
{
    /// <summary>
    /// Glyphs drawn as plain text in the regular fonts.
    /// </summary>
    public static class Icons
    {
        /// <summary>
        /// The context menu button of the record page toolbar: a vertical ellipsis.
        /// </summary>
        public const char NomNomNom = '\u22EE';
    }
}
