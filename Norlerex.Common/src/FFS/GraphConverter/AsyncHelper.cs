/*
 * Runs an async body on each item of a sequence and returns a single task that finishes when every
 * run has finished.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Norlerex.FFS.GraphConverter {
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    internal static class AsyncHelper {
        /// <summary>
        /// Splits the source into dop partitions, and one Task.Run loop works each partition,
        /// awaiting its items one at a time. At most dop bodies therefore run at once.
        /// </summary>
        public static Task ForEachAsync<T>(this IEnumerable<T> source, int dop, Func<T, Task> body) {
            return Task.WhenAll(
                from partition in Partitioner.Create(source).GetPartitions(dop)
                select Task.Run(async delegate {
                    using (partition) {
                        while (partition.MoveNext()) {
                            await body(partition.Current);
                        }
                    }
                }));
        }

        /// <summary>
        /// There is no limit here: one Task.Run is started per item, all at once.
        /// </summary>
        public static Task ForEachAsync<T>(this IEnumerable<T> source, Func<T, Task> body) {
            return Task.WhenAll(from item in source
                select Task.Run(() => body(item)));
        }
    }
}
