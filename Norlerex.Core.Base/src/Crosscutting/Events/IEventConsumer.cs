/*
 * Contract for a synchronous handler of one event type.
 */
namespace Norlerex.Core.Base.Crosscutting.Events
{
    public interface IEventConsumer<T>
    {
        void HandleEvent(T eventMessage);
    }
}
