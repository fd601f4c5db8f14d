namespace Norlerex.Esfm.Communication.Monitor;

/// <summary>
/// Monitor Options
/// </summary>
public class MonitorOptions
{
    /// <summary>
    /// Gets or sets the interval in time.
    /// </summary>
    public int IntervalMilliseconds { get; set; }

    /// <summary>
    /// Skip command if connection is busy.
    /// </summary>
    public bool SkipWhenConnectionIsBusy { get; set; }

    /// <summary>
    /// Initialize a new instance of the <see cref="MonitorOptions"/> class.
    /// </summary>
    /// <param name="intervalMilliseconds"></param>
    /// <param name="skipWhenConnectionIsBusy"></param>
    public MonitorOptions(int intervalMilliseconds, bool skipWhenConnectionIsBusy)
    {
        // Both values are stored unchecked, so a zero or negative interval is accepted as is.
        SkipWhenConnectionIsBusy = skipWhenConnectionIsBusy;
        IntervalMilliseconds = intervalMilliseconds;
    }
}
