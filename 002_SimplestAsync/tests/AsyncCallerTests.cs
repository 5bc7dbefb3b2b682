/*
 * Checks that AsyncCaller.GetTaskAsync finishes once any one of its tasks finishes, and that an
 * empty list ends in an ArgumentException, racing each call against a delay so a hang fails
 * instead of blocking.
 */
namespace SimplestAsync.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Xunit;

    public class AsyncCallerTests
    {
        private static readonly TimeSpan Bound = TimeSpan.FromSeconds(10);

        [Fact]
        public async Task GetTaskAsyncCompletesWhenAnyTaskFinishes()
        {
            TaskCompletionSource<bool> first = new TaskCompletionSource<bool>();
            TaskCompletionSource<bool> second = new TaskCompletionSource<bool>();
            Task call = new AsyncCaller().GetTaskAsync(new List<Task> { first.Task, second.Task });
            Assert.False(call.IsCompleted);

            second.SetResult(true);

            // WhenAny hands back whichever task finished first, so this fails if only the
            // ten-second delay did.
            Assert.Same(call, await Task.WhenAny(call, Task.Delay(Bound)));
            await call;
            // The first source is never set, which shows the call did not wait for every task.
            Assert.False(first.Task.IsCompleted);
        }

        [Fact]
        public async Task GetTaskAsyncThrowsOnEmptyList()
        {
            Task call = new AsyncCaller().GetTaskAsync(new List<Task>());

            Assert.Same(call, await Task.WhenAny(call, Task.Delay(Bound)));
            await Assert.ThrowsAsync<ArgumentException>(() => call);
        }
    }
}
