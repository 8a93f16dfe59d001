/*
 * Runs an async action over each element of a sequence, with a cap on concurrent calls, using a
 * TPL Dataflow ActionBlock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace ValroTra.Essentials.Extensions
{
    public static class IEnumerableExtenions
    {
        public static Task AsyncParallelForEach<T>(this IEnumerable<T> source, Func<T, Task> body, int maxDegreeOfParallelism = DataflowBlockOptions.Unbounded, TaskScheduler scheduler = null)
        {
            // Argument checks throw at call time rather than through the returned task, because
            // the method is not async.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (body == null)
            {
                throw new ArgumentNullException("body");
            }

            var options = new ExecutionDataflowBlockOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism };
            if (scheduler != null)
            {
                options.TaskScheduler = scheduler;
            }

            // Items can start running while the source is still being enumerated, since each one
            // is posted as soon as it is read.
            var block = new ActionBlock<T>(body, options);
            foreach (var item in source)
            {
                block.Post(item);
            }

            // Complete lets the block finish once queued items are done. The returned task ends
            // after every body task ends, or faults if one throws.
            block.Complete();
            return block.Completion;
        }
    }
}
