namespace Norlerex.OpenProtocol.Client.Exceptions;

/// <summary>
/// A connection to a tightening controller is missing, refused or answered with an error.
/// </summary>
public class OpenProtocolConnectionException : Exception
{
    public OpenProtocolConnectionException(string message) : base(message) { }
}
