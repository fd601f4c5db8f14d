namespace Norlerex.ADS.Server;

/// <summary>
///     Provides an interface to obtain the handle for a window.
/// </summary>
public interface IWin32Window
{
    /// <summary>
    ///     Retrieves the handle to the window.
    /// </summary>
    /// <returns>
    ///     IntPtr.The handle to the window.
    /// </returns>
    nint Handle { get; }
}
