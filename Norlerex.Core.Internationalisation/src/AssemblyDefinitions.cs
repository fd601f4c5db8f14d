/*
 * Exposes the embedded Language.xlsx workbook bytes through an instance property.
 */
namespace Norlerex.Core.Internationalisation
{

    public class AssemblyDefinitions
    {
        public byte[] Translations
        {
            get
            {
                return Resources.Language;
            }
        }
    }
}
