/*
 * Extension helpers that rebuild a System.Drawing color from its alpha, red, green and blue
 * channels; FromHtml is marked obsolete as an error, so any call fails to compile.
 */
namespace Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel
{
    using Color = System.Drawing.Color;

    public static class ColorConverter
    {
        public static Color ToColor(this Color color) => Color.FromArgb(color.A, color.R, color.G, color.B);

        public static Color ToAsposeColor(this System.Drawing.Color color) => 
            Color.FromArgb(color.A, color.R, color.G, color.B);

        [Obsolete("Do not use", true)]
        public static Color FromHtml(string norlerexGreenHexColor) => throw new NotSupportedException();
    }
}
