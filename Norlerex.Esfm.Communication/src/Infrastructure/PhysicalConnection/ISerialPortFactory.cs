/*
 * Creates an ISerialPort from the given ConnectionOptions.
 */
namespace Norlerex.Esfm.Communication.Infrastructure.PhysicalConnection;

public interface ISerialPortFactory
{
    ISerialPort Create(ConnectionOptions connectionOptions);
}
