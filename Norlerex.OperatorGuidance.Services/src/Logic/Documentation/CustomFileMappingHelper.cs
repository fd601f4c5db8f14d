/*
 * Substitutes a serial number, a component code or a component name for its placeholder token in a
 * file-name template.
 */
using System;


namespace Norlerex.OperatorGuidance.Services.Logic.Documentation
{
    public static class CustomFileMappingHelper
    {
        public static string ReplaceComponentSerialNumber(string fileNameUnparsed, string partSerialNumber)
        {
            return fileNameUnparsed.Replace(CustomFileMappingConstants.ComponentSerialNumber, partSerialNumber);
        }
        public static string ReplaceComponentCode(string fileNameUnparsed, Data.BuildableComponents.BuildableComponent component)
        {
            return fileNameUnparsed.Replace(CustomFileMappingConstants.ComponentCode, component.ComponentCode);
        }
        public static string ReplaceComponentName(string fileNameUnparsed, Data.BuildableComponents.BuildableComponent component)
        {
            return fileNameUnparsed.Replace(CustomFileMappingConstants.ComponentName, component.Name);
        }


    }
}
