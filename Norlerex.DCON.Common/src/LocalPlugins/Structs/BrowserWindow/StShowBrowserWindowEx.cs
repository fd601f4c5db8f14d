/*
 * Extended browser window layout: the same five fields as the basic form, then a 16-bit zoom level
 * and a one-byte zoom button flag, packed without padding. Equality compares all seven fields.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.BrowserWindow
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StShowBrowserWindowEx : IEquatable<StShowBrowserWindowEx>
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string URL;

        [MarshalAs(UnmanagedType.I2)]
        public short XPos;

        [MarshalAs(UnmanagedType.I2)]
        public short YPos;

        [MarshalAs(UnmanagedType.I2)]
        public short Width;

        [MarshalAs(UnmanagedType.I2)]
        public short Height;

        [MarshalAs(UnmanagedType.I2)]
        [DefaultValue(100)]
        public short ZoomLevel;

        /// <summary>
        /// I1 marshals the bool as one byte instead of the default four-byte form.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        [DefaultValue(true)]
        public bool ShowZoomButtons;


        /// <summary>
        /// Checks URL, position, size and ZoomLevel against empty or zero, and ShowZoomButtons is
        /// not checked. A value from ToExtendedStructure carries ZoomLevel 100 and so is never
        /// default.
        /// </summary>
        public bool IsDefault() => string.IsNullOrEmpty(URL) && XPos == 0 && YPos == 0 && Width == 0 && Height == 0 && ZoomLevel == 0;


        public static short DefaultZoomLevel => 100;


        public static bool DefaultZoomButtonsVisibleState => true;


        public bool Equals(StShowBrowserWindowEx other) => URL == other.URL 
            && XPos == other.XPos && YPos == other.YPos && Width == other.Width 
            && Height == other.Height && ZoomLevel == other.ZoomLevel 
            && ShowZoomButtons == other.ShowZoomButtons;
    }
}
