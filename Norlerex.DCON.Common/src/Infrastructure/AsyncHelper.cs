using System;
using System.Threading.Tasks;

namespace Norlerex.DCON.Common.Infrastructure
{
    /// <summary>
    /// Runs an async call to its end from synchronous code, on a pool thread so that no caller's
    /// synchronisation context can deadlock it. Exceptions come out unwrapped.
    /// </summary>
    public static class AsyncHelper
    {
        public static void RunSync(Func<Task> func) =>
            Task.Run(func).GetAwaiter().GetResult();

        public static TResult RunSync<TResult>(Func<Task<TResult>> func) =>
            Task.Run(func).GetAwaiter().GetResult();

        public static TResult RunSync<T, TResult>(Func<T, Task<TResult>> func, T argument) =>
            Task.Run(() => func(argument)).GetAwaiter().GetResult();
    }
}
