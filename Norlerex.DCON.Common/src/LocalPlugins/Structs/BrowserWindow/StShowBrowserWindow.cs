/*
 * Describes a browser window request as a fixed byte layout: a 256-character URL followed by four
 * 16-bit values for position and size, packed without padding. ToExtendedStructure lifts it to the
 * extended form with default zoom settings. Equality and hashing both use all five fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Norlerex.DCON.Common.LocalPlugins.Structs.BrowserWindow
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct StShowBrowserWindow : IEquatable<StShowBrowserWindow>
    {
        /// <summary>
        /// ByValTStr with SizeConst 256 reserves a fixed buffer, so longer URLs are cut off when
        /// marshalled. Field order is the byte order, so reordering fields shifts the layout.
        /// </summary>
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

        public StShowBrowserWindowEx ToExtendedStructure()
        {
            // Fields absent in this form get ZoomLevel 100 and visible zoom buttons from the
            // extended struct's defaults.
            return new StShowBrowserWindowEx
            {
                URL = URL,
                XPos = XPos,
                YPos = YPos,
                Width = Width,
                Height = Height,
                ZoomLevel = StShowBrowserWindowEx.DefaultZoomLevel,
                ShowZoomButtons = StShowBrowserWindowEx.DefaultZoomButtonsVisibleState
            };
        }

        public static bool operator ==(StShowBrowserWindow target, StShowBrowserWindow other) => target.Equals(other);
        public static bool operator !=(StShowBrowserWindow target, StShowBrowserWindow other) => !(target == other);

        public override bool Equals(object obj)
        {
            if (obj is StShowBrowserWindow browserWindow)
            {
                return Equals(browserWindow);
            }
            return false;
        }

        public bool Equals(StShowBrowserWindow other) => (URL == other.URL) && (XPos == other.XPos) && (YPos == other.YPos) && (Width == other.Width) && (Height == other.Height);

        /// <summary>
        /// Equal values give equal hashes because the same five fields feed both Equals and this
        /// method, and a null URL contributes 0.
        /// </summary>
        public override int GetHashCode() => (URL?.GetHashCode() ?? 0) + XPos.GetHashCode() + YPos.GetHashCode() + Width.GetHashCode() + Height.GetHashCode();
    }
}
