/*
 * Summarizes a ping run: minimum, maximum and rounded average round-trip times in milliseconds,
 * plus counts of successful and unsuccessful replies.
 */
namespace Norlerex.Smart.WebApi.OpcUa.Objects.Network.Tools.ReturnValues;

public class ToolsReturnValue
{
    public long AverageTimeInMilliseconds { get; set; }

    public long MinimumTimeInMilliseconds { get; set; }

    public long MaximumTimeInMilliseconds { get; set; }

    public int SuccessfulPings { get; set; }

    public int UnsuccessfulPings { get; set; }
}
