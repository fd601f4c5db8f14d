/*
 * Exposes the raw bytes a command carries as Payload.
 */
namespace Norlerex.Esfm.Communication.Infrastructure;

public interface IEsfmCommandPayload
{
    byte[] Payload { get; }
}
