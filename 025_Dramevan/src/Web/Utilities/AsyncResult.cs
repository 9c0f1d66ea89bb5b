using System;
using System.Threading;

namespace Dramevan.Web.Utilities
{
    /// <summary>An asynchronous operation that its owner completes once, with or without an error.</summary>
    public class AsyncResult : IAsyncResult
    {
        private readonly AsyncCallback _callback;
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private Exception _exception;
        private int _completed;

        public AsyncResult(AsyncCallback callback, object state)
        {
            _callback = callback;
            AsyncState = state;
        }

        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle => _done;
        public bool CompletedSynchronously => false;
        public bool IsCompleted => _completed != 0;

        /// <summary>Ends the operation (only the first call counts) and calls back.</summary>
        public void Complete(Exception exception = null)
        {
            if (Interlocked.Exchange(ref _completed, 1) != 0) return;
            _exception = exception;
            _done.Set();
            _callback?.Invoke(this);
        }

        /// <summary>Waits for the operation and throws the error it ended with.</summary>
        public static void GetResult(IAsyncResult result)
        {
            var asyncResult = (AsyncResult)result;
            asyncResult._done.WaitOne();
            if (asyncResult._exception != null)
                throw new InvalidOperationException("The asynchronous operation failed.", asyncResult._exception);
        }
    }
}
