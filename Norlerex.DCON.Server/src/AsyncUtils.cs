using System;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.DCON.Server
{
    public static class AsyncUtils
    {
        /// <summary>Calls the action after the delay, on the caller's synchronisation context (the UI thread of a form).</summary>
        public static void DelayCall(int milliseconds, Action action)
        {
            var context = SynchronizationContext.Current;
            Task.Delay(milliseconds).ContinueWith(_ =>
            {
                if (context != null)
                {
                    context.Post(state => action(), null);
                }
                else
                {
                    action();
                }
            });
        }
    }
}
