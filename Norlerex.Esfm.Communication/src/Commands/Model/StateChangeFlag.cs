/*
 * Names Y signal flags by their hex values; each name's suffix matches its value, and values such
 * as 0x16 and 0x17 are skipped.
 */
namespace Norlerex.Esfm.Communication.Commands.Model
{
    public enum StateChangeFlag
    {
        Y10 = 0X10,
        Y11 = 0X11,
        Y12 = 0X12,
        Y13 = 0X13,
        Y14 = 0X14,
        Y15 = 0X15,
        Y18 = 0X18,
        Y19 = 0X19,
        Y1A = 0X1A,
        Y1B = 0X1B,
        Y1C = 0X1C,
        Y1D = 0X1D,
        Y1E = 0X1E,
        Y1F = 0X1F,
        Y30 = 0x30,
        Y32 = 0x32,
        Y45 = 0X45,
    }
}
