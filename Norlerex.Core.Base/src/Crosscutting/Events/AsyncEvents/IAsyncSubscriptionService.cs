/*
 * Contract that finds asynchronous consumers per event type; Init supplies the assembly prefix and
 * the provider used to build them.
 */
using System;
using System.Collections.Generic;

namespace Norlerex.Core.Base.Crosscutting.Events.AsyncEvents
{
    public interface IAsyncSubscriptionService
    {
        IList<IAsyncEventConsumer<T>> GetAsyncSubscriptions<T>();

        void Init(string companyDllPrefix, IServiceProvider serviceProvider);
    }
}
