/*
 * Contract for sending an event to its asynchronous consumers as one awaitable task.
 */
using System.Threading.Tasks;

namespace Norlerex.Core.Base.Crosscutting.Events.AsyncEvents
{
    public interface IAsyncEventPublisher
    {
        Task Publish<T>(T eventMessage);
    }
}
