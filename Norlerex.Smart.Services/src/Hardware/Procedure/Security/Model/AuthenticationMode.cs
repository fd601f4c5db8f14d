/*
 * Three modes with explicit values; Anonymous is 0 and so is the default.
 */
namespace Norlerex.Smart.Services.Hardware.Procedure.Security.Model;

public enum AuthenticationMode
{
    Anonymous = 0,
    ByCredentials = 1,
    ByCertificate = 2
}
