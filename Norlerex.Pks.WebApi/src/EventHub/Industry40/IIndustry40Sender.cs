using Norlerex.Pks.WebApi.EventHub.Industry40.Protocols;

namespace Norlerex.Pks.WebApi.EventHub.Industry40
{
    /// <summary>
    /// The process states' single entry to all industry 4.0 protocol senders.
    /// </summary>
    public interface IIndustry40Sender : IIndustry40ProtocolSender
    {
    }
}
