/*
 * Describes one system image file: the address to fetch it from, its name and its timestamp.
 */
using System;

namespace Norlerex.Ablaufsteuerung.Services.Hardware.Internal.SystemImage.Model
{
    public sealed class SystemImageFile
    {
        public Uri Url { get; set; }
        public String Name { get; set; }
        public DateTime DateTime { get; set; }
    }
}
