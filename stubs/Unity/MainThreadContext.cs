// The host's part of the engine stand-in, not Unity's: like Unity's, it runs awaited
// continuations on the main thread, once a frame.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    internal class MainThreadContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<(SendOrPostCallback, object)> _posted = new();
        private int _running;

        /// <summary>
        /// True while an operation started here has not completed or a posted callback still waits
        /// to run.
        /// </summary>
        public bool Busy => _running > 0 || !_posted.IsEmpty;

        public override void Post(SendOrPostCallback callback, object state)
        {
            _posted.Enqueue((callback, state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _running);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _running);
        }

        public void RunPosted()
        {
            for (int count = _posted.Count; count > 0 && _posted.TryDequeue(out var posted); count--)
            {
                try
                {
                    posted.Item1(posted.Item2);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
