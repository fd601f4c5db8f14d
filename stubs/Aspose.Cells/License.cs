// Stand-in for Aspose.Cells.License (the package is not served; see README's stand-ins).
// It holds no vendor key and accepts none: whatever stream it is given, the stand-in stays
// unlicensed. The workbook classes of this stand-in have no evaluation limits to lift, so they
// work the same either way.
using System.IO;

namespace Aspose.Cells
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
        }
    }
}
