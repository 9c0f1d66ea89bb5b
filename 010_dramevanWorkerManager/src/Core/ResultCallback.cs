/*
 * Wraps a managed result handler so it can be passed to native code as a tFnOnResult and called
 * once. Each instance registers its delegate in a static table, which keeps the delegate alive
 * until the native callback fires, and the entry is then removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace dramevanWorkerManager.Core
{
    class ResultCallback
    {
        static private Dictionary<Library.tFnOnResult, ResultCallback> _pending = new Dictionary<Library.tFnOnResult, ResultCallback>();

        private Base _delegate;
        private FnOnResult _fnDelegate;

        private Library.tFnOnResult _fnResultCallback;

        internal ResultCallback(Base oDelegate, FnOnResult fnDelegate)
        {
            _delegate = oDelegate;
            _fnDelegate = fnDelegate;
            _fnResultCallback = new Library.tFnOnResult(this.OnResult);
            lock (_pending)
            {
                _pending.Add(_fnResultCallback, this);
            }
        }

        /// <summary>
        /// Wraps pResult in a Base that takes its own reference and passes it to the handler.
        /// Returns 0 on success, 1 when there is no handler, or -1 if the handler throws; the
        /// finally block unregisters in every case.
        /// </summary>
        private int OnResult(IntPtr pResult)
        {
            try
            {
                if (null == _fnDelegate)
                {
                    return 1;
                }
                Base result = new Base(_delegate.Library, pResult, false);
                _fnDelegate(result);
                return 0;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ResultCallback::OnResult()::Failed");
                Trace.WriteLine("Exception: " + ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            finally
            {
                lock (_pending)
                {
                    _pending.Remove(_fnResultCallback);
                }
            }
            return -1;
        }

        static public implicit operator Library.tFnOnResult(ResultCallback t)
        {
            return t._fnResultCallback;
        }
    }
}
