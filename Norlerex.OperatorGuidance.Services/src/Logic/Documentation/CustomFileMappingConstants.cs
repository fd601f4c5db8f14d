/*
 * Holds the placeholder tokens that a user's file-name template may contain, each substituted by
 * CustomFileMappingHelper.
 */
namespace Norlerex.OperatorGuidance.Services.Logic.Documentation
{
    public static class CustomFileMappingConstants
    {
        public static string ComponentSerialNumber => "@componentserialnumber@";
        public static string ComponentCode => "@componentcode@";
        public static string ComponentName => "@componentname@";
    }
}
