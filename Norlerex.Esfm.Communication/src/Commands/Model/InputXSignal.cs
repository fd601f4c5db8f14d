/*
 * Maps each X input signal name to its hex value; 0x46 and 0x47 have no member.
 */
namespace Norlerex.Esfm.Communication.Commands.Model;

public enum InputXSignal
{
    X40 = 0x40,
    X41 = 0x41,
    X42 = 0x42,
    X43 = 0x43,
    X44 = 0x44,
    X45 = 0x45,
    X48 = 0x48,
    X49 = 0x49,
    X4A = 0x4A,
    X4B = 0x4B,
    X4C = 0x4C,
    X4D = 0x4D,
    X4E = 0x4E,
    X4F = 0x4F
}
