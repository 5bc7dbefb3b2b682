// Stand-in for the SwitchTo extensions of the outside async library that this sample was written
// against; no registry serves them. Awaiting the result goes on in the given context or dispatcher.
namespace System.Threading
{
    using System.Runtime.CompilerServices;
    using System.Windows.Threading;

    public static class SwitchToExtensions
    {
        public static SwitchToAwaitable SwitchTo(this SynchronizationContext context)
        {
            return new SwitchToAwaitable(
                SynchronizationContext.Current == context,
                delegate (Action continuation) { context.Post(delegate (object state) { continuation(); }, null); });
        }

        public static SwitchToAwaitable SwitchTo(this Dispatcher dispatcher)
        {
            return new SwitchToAwaitable(
                dispatcher.CheckAccess(),
                delegate (Action continuation) { dispatcher.BeginInvoke(continuation); });
        }
    }

    public class SwitchToAwaitable : INotifyCompletion
    {
        private readonly bool isCompleted;
        private readonly Action<Action> schedule;

        public SwitchToAwaitable(bool isCompleted, Action<Action> schedule)
        {
            this.isCompleted = isCompleted;
            this.schedule = schedule;
        }

        public bool IsCompleted
        {
            get { return this.isCompleted; }
        }

        public SwitchToAwaitable GetAwaiter()
        {
            return this;
        }

        public void OnCompleted(Action continuation)
        {
            this.schedule(continuation);
        }

        public void GetResult()
        {
        }
    }
}
