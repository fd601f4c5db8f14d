/*
 * Empties a ConcurrentQueue by dequeuing and discarding items until TryDequeue fails.
 */
using System.Collections.Concurrent;
namespace Norlerex.Common
{
    public static class ConcurrentQueueExtensions
    {
        public static void Clear<T>(this ConcurrentQueue<T> queue)
        {
            while (queue.TryDequeue(out _)) ;
        }
    }
}
