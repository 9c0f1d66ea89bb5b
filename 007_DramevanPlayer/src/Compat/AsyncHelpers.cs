using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DramevanPlayer
{
    /// <summary>An asynchronous operation completed by Complete(result); an Exception result is thrown by GetResult.</summary>
    public class AsyncResult : IAsyncResult
    {
        private readonly AsyncCallback _callback;
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        protected object _result;

        public AsyncResult(AsyncCallback callback, object state)
        {
            _callback = callback;
            AsyncState = state;
        }

        public object AsyncState { get; }
        public WaitHandle AsyncWaitHandle => _done;
        public bool CompletedSynchronously => false;
        public bool IsCompleted { get; private set; }

        public void Complete() { Complete(null); }

        public void Complete(object result)
        {
            _result = result;
            IsCompleted = true;
            _done.Set();
            _callback?.Invoke(this);
        }

        /// <summary>Waits for the operation and returns its result, or throws the exception it ended with.</summary>
        public static object GetResult(IAsyncResult asyncResult)
        {
            var result = (AsyncResult)asyncResult;
            result.AsyncWaitHandle.WaitOne();
            if (result._result is Exception exception) throw new Dramevan.Utilities.AsyncException(exception);
            return result._result;
        }
    }

    public class AsyncResult<T> : AsyncResult
    {
        public AsyncResult(T argument, AsyncCallback callback, object state) : base(callback, state) { Argument = argument; }
        public T Argument { get; }
    }

    /// <summary>A bounded queue shared between threads; Flush hands out the newest item and drops the rest.</summary>
    public class SyncQueue<T>
    {
        private readonly Queue<T> _items = new Queue<T>();
        private readonly int _capacity;

        public SyncQueue(int capacity) { _capacity = capacity; }

        /// <summary>Adds the item, waiting up to timeout ms for room; false when the queue stayed full.</summary>
        public bool TryEnqueue(T item, int timeout)
        {
            lock (_items)
            {
                if (_items.Count >= _capacity && !Monitor.Wait(_items, timeout) || _items.Count >= _capacity) return false;
                _items.Enqueue(item);
                return true;
            }
        }

        public bool Flush(out T item)
        {
            lock (_items)
            {
                item = _items.Count > 0 ? _items.Last() : default(T);
                bool any = _items.Count > 0;
                _items.Clear();
                Monitor.PulseAll(_items);
                return any;
            }
        }
    }
}

namespace DramevanPlayer.Feed.Playback
{
    /// <summary>The data pages requested from the server for one session, in request order, until they arrive.</summary>
    public class RequestState
    {
        /// <summary>How many pages one seek request asks for.</summary>
        public const int Capacity = 10;

        private readonly Queue<int> _pages = new Queue<int>();
        private int _sessionId;

        public void Initialize(int[] pages, int sessionId)
        {
            if (sessionId != _sessionId) _pages.Clear();
            _sessionId = sessionId;
            foreach (int page in pages) _pages.Enqueue(page);
            if (pages.Length > 0) LastPageNumber = pages[pages.Length - 1];
        }

        public bool IsPagePresent(int sessionId, int pageId) { return sessionId == _sessionId && _pages.Contains(pageId); }
        public int Dequeue() { return _pages.Dequeue(); }
        public int Count => _pages.Count;
        /// <summary>More pages may be asked for while fewer than Capacity are outstanding.</summary>
        public bool CanRequestMore => _pages.Count < Capacity;
        public int LastPageNumber { get; private set; }
    }
}
