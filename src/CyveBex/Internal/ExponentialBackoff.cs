/*
 * Retries an action with a growing delay: each Start runs it once after the current delay, which
 * then doubles up to a cap. Only one run is pending at a time, Reset goes back to the first
 * delay (after a success), and Stop cancels the pending run and every later one (the owner is
 * gone).
 */
using System;

namespace CyveBexSdk.Internal
{
    public static class ExponentialBackoff
    {
        private const float FirstDelay = 0.5f;
        private const float MaxDelay = 64f;

        public static ExpBackoff CreateExpBackoff(Action action, string tag)
        {
            return new ExpBackoff(action, tag);
        }

        public class ExpBackoff
        {
            private readonly Action _action;
            private readonly string _tag;
            private float _delay = FirstDelay;
            private bool _pending;
            private bool _stopped;

            public ExpBackoff(Action action, string tag)
            {
                _action = action;
                _tag = tag;
            }

            public void Start()
            {
                if (_pending)
                {
                    DalmevanLog.Log(_tag, "Backoff: a run is already pending");
                    return;
                }

                _pending = true;
                DalmevanLog.Log(_tag, string.Format("Backoff: running in {0}s", _delay));
                CyveBexBehaviour.InvokeAfter(Run, _delay);
                _delay = Math.Min(_delay * 2f, MaxDelay);
            }

            public void Reset()
            {
                _delay = FirstDelay;
            }

            public void Stop()
            {
                _stopped = true;
            }

            private void Run()
            {
                _pending = false;
                if (!_stopped) _action();
            }
        }
    }
}
