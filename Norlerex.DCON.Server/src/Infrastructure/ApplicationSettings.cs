namespace Norlerex.DCON.Server.Infrastructure
{
    using System;
    using System.Drawing;
    using System.Windows;

    public sealed class ApplicationSettings : ApplicationSettingsBase
    {
        public bool ViewDebugLog { get; set; }

        public string Language { get; set; } = "en";

        public bool ExtendedLogging { get; set; } = true;

        public bool ViewErrorLog { get; set; } = true;

        public bool ViewWarningLog { get; set; } = true;

        public bool ViewInformationLog { get; set; } = true;

        public bool ViewSuccessLog { get; set; } = true;

        /// <summary>
        /// Only Width and Height are scaled, and X and Y are stored as given. With a scale factor
        /// of 1.5, setting a width of 800 stores 1200 and reading returns 800 again.
        /// </summary>
        private Rectangle _LastWindowBounds = new Rectangle(0, 0, 0, 0);
        
        public Rectangle LastWindowBounds
        {
            get => ScaleWindowBoundsForCurrentScale(this._LastWindowBounds);

            set => this._LastWindowBounds = ScaleWindowBoundsForScale100(value);
        }

        private static Rectangle ScaleWindowBoundsForScale100(Rectangle rect)
        {
            var scale = WindowsScreen.GetScaleFactor();
            if (NearlyEqual(scale, 1.0))
            {
                return rect;
            }

            return new Rectangle(rect.X, rect.Y, Convert.ToInt32(rect.Width * scale), Convert.ToInt32(rect.Height * scale));
        }

        /// <summary>
        /// The window layout is saved in the users app data folder. The locations are  stored
        /// in normal Windows resolution (96 DPI) to support different scaling. This function  scales the layout 
        /// from 96 DPI to the actual layout scaling.
        /// </summary>
        private static Rectangle ScaleWindowBoundsForCurrentScale(Rectangle rect)
        {
            // Below Windows 8 (6.2), as in WindowsScreen.GetScaleFactor, the stored value is
            // returned unchanged.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version < new Version(6, 2))
            {
                // This can break on Windows 8 but this was fixed for Windows 7 and lower.
                // see also http://stackoverflow.com/questions/16400495/why-does-microsoft-mess-up-desktop-displayfactors-other-than-100-and-150
                return rect;
            }

            var scale = 1 / WindowsScreen.GetScaleFactor();
            if (NearlyEqual(scale, 1.0))
            {
                return rect;
            }

            return new Rectangle(rect.X, rect.Y, Convert.ToInt32(rect.Width * scale), Convert.ToInt32(rect.Height * scale));
        }

        /// <summary>
        /// This is a relative tolerance of 0.1%, so a factor of 1.0005 is treated as 1.0 and no
        /// scaling is applied.
        /// </summary>
        private const double Epsilon = 1e-3;
        /// <summary>
        /// This is the smallest positive normal double.
        /// </summary>
        private const double MinNormal = 2.2250738585072014E-308d;

        /// <summary>
        /// Check if a double is nearly equal to another one.
        /// </summary>
        private static bool NearlyEqual(double a, double b, double epsilon = Epsilon)
        {
            var absA = Math.Abs(a);
            var absB = Math.Abs(b);
            var diff = Math.Abs(a - b);

            if (a.Equals(b))
            {
                return true;
            }

            // Near zero a relative difference says little, so an absolute tolerance of epsilon *
            // MinNormal applies instead.
            if (a == 0 || b == 0 || absA + absB < MinNormal)
            {
                // a or b is zero or both are extremely close to it
                // relative error is less meaningful here
                return diff < (epsilon * MinNormal);
            }

            // use relative error
            return diff / (absA + absB) < epsilon;
        }
    }
}
