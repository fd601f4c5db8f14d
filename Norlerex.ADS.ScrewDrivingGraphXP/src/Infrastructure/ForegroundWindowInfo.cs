/*
 * Holds a window's handle, owning executable file, title and class name; they default to zero, the
 * application path and empty strings, and ToString joins the file name and title.
 */
using System;
using System.IO;

namespace Norlerex.ADS.ScrewDrivingGraphXP.Infrastructure
{
    public class ForegroundWindowInfo
    {
        public IntPtr Handle { get; set; } = IntPtr.Zero;
        public FileInfo File { get; set; } = new FileInfo( Common.Tools.ApplicationPath );
        public string Title { get; set; }  = string.Empty;
        public string ClassName { get; set; } = string.Empty;

        public override string ToString()
        {
            return File.Name + "\t>\t" + Title;
        }
    }
}
