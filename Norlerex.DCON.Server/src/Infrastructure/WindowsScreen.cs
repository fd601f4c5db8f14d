/*
 * Works out display scale factors for the screen in several independent ways: from a WPF visual's
 * device transform, from the GDI ratio of physical to logical vertical resolution, and from the
 * monitor size reported by WMI combined with the system DPI. It also switches the process to DPI
 * awareness, returning false where user32 lacks that call. A factor of 1 serves as the neutral
 * result whenever a source is unavailable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;

namespace Norlerex.DCON.Server.Infrastructure
{
    static class WindowsScreen
    {
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetDeviceCaps(IntPtr hDC, int nIndex);

        public enum DpiType
        {
            Effective = 0,
            Angular = 1,
            Raw = 2,
            Default = 3,
        }

        /// <summary>
        /// M11 is the horizontal scale from WPF units to device pixels, for example 1.5 at 144 DPI;
        /// a visual that is not shown yet has no source and gives 1.
        /// </summary>
        public static double WpfVisualGetScaleFactor(this Visual vis) => PresentationSource.FromVisual(vis)?.CompositionTarget?.TransformToDevice.M11 ?? 1;

        public static double GetCurrentScalingFactor(bool percentage = false)
        {
            var graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            var desktop = graphics.GetHdc();

            // VERTRES is the height this process sees and DESKTOPVERTRES the real pixel height; a
            // DPI-unaware process at 150% sees 720 against 1080, which gives 1.5, or 150 as a
            // percentage.
            int LogicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
            int PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
            
            var ScreenScalingFactor = Math.Round(PhysicalScreenHeight / (double)LogicalScreenHeight, 2);

            if (percentage)
                ScreenScalingFactor = ScreenScalingFactor * 100;    //Hardwareabhängig: 150% = 1,5 oder 100%=1 oder 200%=2

            // The device context from GetHdc must be handed back with ReleaseHdc before the
            // Graphics is disposed.
            graphics.ReleaseHdc(desktop);
            graphics.Dispose();
            return ScreenScalingFactor;
        }

        [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
        public static extern bool WinSetProcessDPIAware();

        public static double GetScaleFactor()
        {

            // This compares the OS version with Windows 8 (6.2); other systems (Mono) return 1.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version < new Version(6, 2)) return 1;
            List<double> physicalScreenHeight = new List<double>();
            // MaxHorizontalImageSize comes back as a byte in centimetres, so 52 cm becomes about
            // 20.47 inches.
            var searcher = new ManagementObjectSearcher("\\root\\wmi", "SELECT * FROM WmiMonitorBasicDisplayParams");
            foreach (var o in searcher.Get())
            {
                var mo = (ManagementObject)o;
                var horizontalImageSize = ((byte)mo["MaxHorizontalImageSize"]) /* cm */ / 2.54 /* inches */;
                physicalScreenHeight.Add(horizontalImageSize);
            }
            Screen s = Screen.PrimaryScreen;

            double zoomFactor;

            if (physicalScreenHeight.Any())
            {
                uint dpiX, dpiY;
                GetDpi(out dpiX, out dpiY);
                // Inches times system DPI gives the expected pixel width of the first monitor WMI
                // returns, which is then divided by the primary screen's width: 20.47 × 96 ≈ 1965,
                // and 1965 / 1920 ≈ 1.02.
                double physicalHeightInch = physicalScreenHeight[0] * dpiX;
                zoomFactor = physicalHeightInch / s.Bounds.Width;
            }
            else
            {
                // Without WMI data, the WPF width in device-independent units is divided by the
                // pixel width; for a DPI-aware process at 150%, 1280 / 1920 ≈ 0.67.
                var physicalHeightInch = WpfPrimaryScreenWidth();
                zoomFactor = physicalHeightInch / s.Bounds.Width;
            }

            return zoomFactor;

        }


        /// <summary>
        /// Kept apart so that GetScaleFactor compiles where WPF is missing (Mono), which returns
        /// before it gets here.
        /// </summary>
        private static double WpfPrimaryScreenWidth() => System.Windows.SystemParameters.PrimaryScreenWidth;

        public static bool SetProcessDpiAware()
        {
            try
            {
                return WinSetProcessDPIAware();
            }
            catch (Exception e) when (e is EntryPointNotFoundException || e is DllNotFoundException)
            {
                // Mono has no user32 DPI call: the process stays as it is.
                return false;
            }
        }

        static void GetDpi(out uint dpiX, out uint dpiY)
        {
            // Only the horizontal DPI is used by GetScaleFactor.
            dpiX = Convert.ToUInt32(Microsoft.VisualStudio.Utilities.DpiAwareness.SystemDpiX);
            dpiY = Convert.ToUInt32(Microsoft.VisualStudio.Utilities.DpiAwareness.SystemDpiY);
        }

        /// <summary>
        /// Index values passed to GetDeviceCaps to select which device capability it returns.
        /// </summary>
        private enum DeviceCap
        {
            VERTRES = 10,
            DESKTOPVERTRES = 117,
        }
    }
}
