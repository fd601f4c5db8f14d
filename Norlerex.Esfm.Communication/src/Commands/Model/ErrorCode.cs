/*
 * Lists error codes in two ranges: the values 1 to 5, and a separate block from 0x64 to 0x66.
 */
namespace Norlerex.Esfm.Communication.Commands.Model;

public enum ErrorCode
{
    CommunicationTimeout = 1,
    CommunicationUnknown = 2,
    CrcInvalid = 3,
    InvalidResponse = 4,
    InvalidReceiveLength = 5,

    IllegalFunction = 0x64,
    OutsideAddressRange = 0x65,
    OutsideAccessPointRange = 0x66,
}
