/*
 * Error categories pinned explicitly to 0, 1 and 2.
 */
namespace Norlerex.Ablaufsteuerung.Services.Hardware.SystemOverview.SystemMessages.Rest.Model
{
    public enum ErrorCategory
    {
        Error = 0,
        Warning = 1,
        Information = 2
    }
}
