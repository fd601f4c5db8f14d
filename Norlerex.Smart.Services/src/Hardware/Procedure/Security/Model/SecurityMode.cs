/*
 * None is 0, which is the default when no value is assigned.
 */
namespace Norlerex.Smart.Services.Hardware.Procedure.Security.Model;

public enum SecurityMode
{
    None = 0,
    Sign = 1,
    SignAndEncrypt = 2
}
