// Stand-in for the TaskEx class of the outside async library that this sample was written
// against; no registry serves it. Each member hands on to the framework's Task, which does the work.
namespace System.Threading.Tasks
{
    using System.Collections.Generic;

    public static class TaskEx
    {
        public static Task<TResult[]> WhenAll<TResult>(IEnumerable<Task<TResult>> tasks)
        {
            return Task.WhenAll(tasks);
        }

        public static Task<Task> WhenAny(IEnumerable<Task> tasks)
        {
            return Task.WhenAny(tasks);
        }
    }
}
