/*
 * Error is 0, so an unset category reads as Error.
 */
namespace Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;

public enum ErrorCategory
{
    Error = 0,
    Warning = 1,
    Information = 2
}
