/*
 * Contract for sending an event to its synchronous consumers.
 */
namespace Norlerex.Core.Base.Crosscutting.Events
{
    public interface IEventPublisher
    {
        void Publish<T>(T eventMessage);
    }
}
