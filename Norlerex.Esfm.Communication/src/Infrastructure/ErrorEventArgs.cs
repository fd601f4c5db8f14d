using Norlerex.Esfm.Communication.Commands.Model;

namespace Norlerex.Esfm.Communication.Infrastructure;

/// <summary>
/// Error event args
/// </summary>
public class ErrorEventArgs : EventArgs
{
    /// <summary>
    /// The error result is stored unchecked, so handlers may receive null.
    /// </summary>
    public ErrorEventArgs(ErrorResult errorResult) => 
        this.ErrorResult = errorResult;
    /// <summary>
    /// Holds the error result
    /// </summary>
    public ErrorResult ErrorResult { get; }
}
