/*
 * Holds seven named one-byte function code constants from 0x01 to 0x10, leaving values such as
 * 0x04 unnamed.
 */
namespace Norlerex.Esfm.Communication.Commands;

public static class KnownFunctionCodes
{
    public const byte ReadYSignals = 0x01;
    public const byte ReadXSignals = 0x02;
    public const byte ReadData = 0x03;
    public const byte ForcedYSignalOutput = 0x05;
    public const byte EchoBack = 0x08;
    public const byte OutputSignalBatchWrite = 0x0F;
    public const byte WriteData = 0x10;
}
