/*
 * Values are explicit and 1 is unused, so Auto is 0 and None is 2.
 */
namespace Norlerex.Smart.Services.Hardware.Procedure.Security.Model;

public enum SecurityAlgorithm
{
    Auto = 0,
    None = 2,
    Basic128Rsa15 = 3,
    Basic256 = 4,
    Basic256Sha256 = 5,
    Https = 6
}
