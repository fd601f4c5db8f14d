/*
 * Reads files embedded in this assembly as byte arrays. Each getter joins the shared
 * ResourceFolder prefix with a file name to form the manifest resource name, and calls the reader
 * again on every access.
 */
namespace Norlerex.Core.Internationalisation
{
    public class Resources
    {
        private const string ResourceFolder = "Norlerex.Core.Internationalisation.Resources.";

        public static byte[] EinheitenStandardsFürLänder
        {
            get { return Base.ResourceReader.GetBytes($"{ResourceFolder}Einheiten Standards für Länder.xls", typeof(Resources).Assembly); }
        }

        public static byte[] EinheitenStandardsFürLänderCsv
        {
            get { return Base.ResourceReader.GetBytes($"{ResourceFolder}Einheiten Standards für Länder.csv", typeof(Resources).Assembly); }
        }

        public static byte[] Language
        {
            get { return Base.ResourceReader.GetBytes($"{ResourceFolder}Language.xlsx", typeof(Resources).Assembly); }
        }
    }
}
