using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SimplestAsync
{
    public class AsyncCaller
    {
        /// <summary>
        /// Async void: callers cannot await this, and its exceptions escape uncaught.
        /// </summary>
        public async void GetTaskAsync(List<Task> tasks)
        {
           var finishedTask = await TaskEx.WhenAny(tasks);
        }
    }
}
