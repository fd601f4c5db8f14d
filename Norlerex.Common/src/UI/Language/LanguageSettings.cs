namespace Norlerex.UI.Language
{
    /// <summary>
    /// Where the translation table comes from. Set before the first translation, because the
    /// table is loaded once.
    /// </summary>
    public static class LanguageSettings
    {
        public static string Language { get; set; }
        public static string LanguageFile { get; set; }
        public static char Separator { get; set; }
        public static bool LoadFromDisk { get; set; }
        public static bool CaseSensitive { get; set; }
    }
}
