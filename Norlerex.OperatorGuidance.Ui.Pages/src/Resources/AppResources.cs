using Norlerex.Core.Base;

namespace Norlerex.OperatorGuidance.Ui.Resources
{
    /// <summary>
    /// The program's own language table (CSV text).
    /// </summary>
    public static class AppResources
    {
        public static byte[] LanguageFile => ResourceReader.GetBytes("Norlerex.OperatorGuidance.Ui.Resources.Language.xlsx", typeof(AppResources).Assembly);
    }
}
