/*
 * Carries the decoded load-and-show settings to both viewers. SelectFilePath drops at most one
 * trailing backslash when read, so "D:\Curves\" comes back as "D:\Curves"; the stored value stays
 * unchanged.
 */
using System;

namespace Norlerex.ADS.ScrewDrivingGraphXP
{
    internal sealed class ScrewDrivingGraphParams
    {
        public string Path { get; set; }
        public string Language { get; set; }
        public short X { get; set; }
        public short Y { get; set; }
        public short Width { get; set; }
        public short Height { get; set; }
        public bool ShowSelectFileBtn { get; set; }

        private string _SelectFilePath;

        public string SelectFilePath
        {
            get => RemoveTrailingBackslash( _SelectFilePath );
            set => _SelectFilePath = value;
        }

        private static string RemoveTrailingBackslash(string path)
        {
            if (path.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                path = path.Substring( 0, path.Length - 1 );
            return path;
        }
    }
}
