/*
 * Contract that returns the synchronous consumers for an event type.
 */
using System.Collections.Generic;

namespace Norlerex.Core.Base.Crosscutting.Events
{
    public interface ISubscriptionService
    {
        IList<IEventConsumer<T>> GetSubscriptions<T>();
    }
}
