/*
 * Couples a semaphore slot to a completion callback that fires when a shared count reaches zero,
 * so an operation started on one thread can finish on another. Wait acquires the semaphore,
 * waiting up to 10 seconds, and creates a State with count 1. Attach wraps that same State without
 * raising the count. Disposing a wrapper decrements the count; at zero it invokes the callback
 * with the acquire result and Result, then releases the semaphore. Detach marks a wrapper
 * disposed, so its Dispose does nothing and the final decrement is left to another wrapper.
 */
using System;
using System.Threading;

namespace dramevan
{
    internal class AutoComplete<RESULT_TYPE> : IDisposable
    {
        public delegate void FnComplete(Boolean fSuccess, RESULT_TYPE result);

        private Boolean _disposed;
        private State _state;

        public RESULT_TYPE Result
        {
            get { return _state._result; }
            set { _state._result = value; }
        }

        public static AutoComplete<RESULT_TYPE> Wait(Semaphore s, FnComplete fnComplete = null)
        {
            return new AutoComplete<RESULT_TYPE>(s, fnComplete);
        }

        public static AutoComplete<RESULT_TYPE> Attach(AutoComplete<RESULT_TYPE> m)
        {
            return new AutoComplete<RESULT_TYPE>(m, true);
        }

        private AutoComplete(Semaphore s, FnComplete fnComplete)
        {
            _disposed = false;
            _state = new State(s, fnComplete);
        }

        /// <summary>
        /// Shares the state. With fAttach true, the only value Attach passes, the count is left
        /// unchanged, so the original and attached wrappers together hold a single count.
        /// </summary>
        private AutoComplete(AutoComplete<RESULT_TYPE> m, Boolean fAttach)
        {
            _disposed = false;
            _state = m._state;
            if (fAttach)
                return;
            _state.Increment();
        }

        /// <summary>
        /// Gives up this wrapper's claim: a later Dispose returns at once, so only a wrapper that
        /// is not detached can bring the count to zero.
        /// </summary>
        public void Detach()
        {
            this._disposed = true;
        }

        public void Dispose()
        {
            // Repeat calls are ignored. Example: Wait gives count 1, the caller detaches, then the
            // async callback's attached wrapper disposes; Decrement returns 0 and Complete runs.
            if (_disposed)
                return;
            _disposed = true;

            if (_state == null)
                return;

            int count = _state.Decrement();
            if (0 < count)
                return;

            _state.Complete();
        }

        private class State
        {
            private FnComplete _fnComplete;
            private Semaphore _apartment;
            private Int32 _count;
            private Boolean _acquireResult;
            public RESULT_TYPE _result;

            public State(Semaphore s, FnComplete fnComplete)
            {
                _count = 1;
                _fnComplete = fnComplete;

                _apartment = s;
                // On timeout _apartment is set to null, so Complete will not release a slot it
                // never took; the callback still runs, with fSuccess false.
                _acquireResult = _apartment.WaitOne(10000);
                if (!_acquireResult)
                {
                    _apartment = null;
                }
            }

            public int Increment()
            {
                return Interlocked.Increment(ref _count);
            }

            public int Decrement()
            {
                return Interlocked.Decrement(ref _count);
            }

            public void Complete()
            {
                DoComplete();
            }

            private void DoComplete()
            {
                try
                {
                    if (_fnComplete != null)
                    {
                        _fnComplete.Invoke(_acquireResult, this._result);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // The semaphore is released after the callback returns, even if it throws, so
                    // the next waiting operation starts only after this one has reported.
                    try
                    {
                        _fnComplete = null;

                        if (_apartment != null)
                        {
                            _apartment.Release();
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        _apartment = null;
                    }
                }
            }

        }
    }
}
