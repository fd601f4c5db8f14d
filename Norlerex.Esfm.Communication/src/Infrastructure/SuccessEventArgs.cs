using Norlerex.Esfm.Communication.Commands.Model;

namespace Norlerex.Esfm.Communication.Infrastructure;

/// <summary>
/// Response event args
/// </summary>
public class SuccessEventArgs : EventArgs
{
    /// <summary>
    /// Construct an instance of <see cref="SuccessEventArgs"/>
    /// </summary>
    /// <param name="data"></param>
    public SuccessEventArgs(object data)
    {
        // The data is stored as object, so receivers must cast it to the type the command
        // produces.
        Data = data;
    }

    /// <summary>
    /// Holds the response as dynamic data
    /// </summary>
    public object Data { get; }
}
