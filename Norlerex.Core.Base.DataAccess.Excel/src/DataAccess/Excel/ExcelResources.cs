using System.Drawing;
using Norlerex.Core.Base.DataAccess.Excel.Abstraction.Implementation.Excel;

namespace Norlerex.Core.Base.DataAccess.Excel
{
    public class ExcelResources
    {
        /// <summary>
        /// Prefix of the embedded resource names in this assembly; the file name is appended to it,
        /// so it has to match the namespace and folder the resources are embedded under.
        /// </summary>
        private const string ResourceFolder = "Norlerex.Core.Base.DataAccess.Excel.Resources.";

        /// <summary>
        /// Speichert die #009933 = RGB 0,153,51 = Deutsch NORLEREX (Grün) als statische Eigenschaft
        /// </summary>
        public const string NorlerexGreenHexColor = "#009933";

        /// <summary>
        /// <see cref="Color.FromArgb(int, int, int)"/>
        /// </summary>
        public static Color NorlerexColor => Color.FromArgb(255, 0, 153, 51);


        /// <summary>
        /// Speichert ein XLSX Tabellenblatt aus den Resources als byte array ab.
        /// Bei der XLSX handelt es sich um das Template für die Fehlerlog-XLSX.
        /// </summary>
        public static byte[] ErrorLogTemplate => ResourceReader.GetBytes(ResourceFolder + "ErrorLogTemplate.xlsx", typeof(ExcelResources).Assembly);

        /// <summary>
        /// Ein byte[] mit der Aspose Lizenz.
        /// </summary>
        public static byte[] AsposeLicence => ResourceReader.GetBytes(ResourceFolder + "Aspose.Cells.lic", typeof(ExcelResources).Assembly);
    }
}
