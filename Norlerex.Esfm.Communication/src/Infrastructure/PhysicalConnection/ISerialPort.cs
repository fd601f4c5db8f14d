/*
 * Wraps the serial port operations used here: open and close, discarding buffers, and reading or
 * writing a byte range at an offset.
 */
namespace Norlerex.Esfm.Communication.Infrastructure.PhysicalConnection;

public interface ISerialPort
{
    void Open();

    void Close();

    bool IsOpen { get; }

    void DiscardBuffers();

    void Write(byte[] buffer, int offset, int count);

    int Read(byte[] buffer, int offset, int count);

    int BytesToRead { get; }
}
