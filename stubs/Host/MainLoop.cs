// Stand-in for the phone's UI thread: queued actions and timers run one at a time on one thread.
namespace WarriorSmasher.Host
{
    using System;
    using System.Collections.Concurrent;
    using System.Threading;

    public class MainLoop
    {
        readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();
        Thread thread;

        public bool IsLoopThread => Thread.CurrentThread == thread;

        /// <summary>
        /// Always queues, even on the loop's own thread.
        /// </summary>
        public void Post(Action action) => actions.Add(action);

        /// <summary>
        /// Runs queued actions on the calling thread for as long as the process lives.
        /// </summary>
        public void Run()
        {
            thread = Thread.CurrentThread;
            foreach (var action in actions.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Calls back on the loop every interval for as long as the callback returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }
    }
}
