using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SimplestAsync
{
    public class AsyncCaller
    {
        /// <summary>
        /// Waits until the first of the given tasks has finished; an empty list faults the
        /// returned task with an ArgumentException.
        /// </summary>
        public async Task GetTaskAsync(List<Task> tasks)
        {
           await TaskEx.WhenAny(tasks);
        }
    }
}
