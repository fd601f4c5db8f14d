/*
 * Contract for a handler that processes one event type asynchronously.
 */
using System.Threading.Tasks;

namespace Norlerex.Core.Base.Crosscutting.Events.AsyncEvents
{
    public interface IAsyncEventConsumer<T>
    {
        Task HandleEvent(T eventMessage);
    }
}
