using System.Runtime.InteropServices;

namespace RestartApplication
{
    /// <summary>
    /// Ends a PowerPoint instance that no longer answers, so a new one can take its place.
    /// </summary>
    public static class ClosePowerpoint
    {
        public static void Close(Microsoft.Office.Interop.PowerPoint.ApplicationClass application)
        {
            try
            {
                application.Quit();
                Marshal.FinalReleaseComObject(application);
            }
            catch
            {
            }
        }
    }
}
