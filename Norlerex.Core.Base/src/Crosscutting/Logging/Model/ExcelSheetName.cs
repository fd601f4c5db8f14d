/*
 * Names of the log sheets, with None as the default value of zero.
 */
namespace Norlerex.Core.Base.Crosscutting.Logging.Model
{
    public enum ExcelSheetName
    {
        None,
        Debug,
        Notification,
        Exception
    }
}
