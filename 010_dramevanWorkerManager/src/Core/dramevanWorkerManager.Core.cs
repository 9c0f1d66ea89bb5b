/*
 * Base owns one reference to a native object pointer and releases it through the bound Library
 * when it is disposed or finalized. Constructors either attach a pointer, taking over a reference
 * the caller already holds, or share one by calling Addref. ThrowFailed turns negative status
 * codes into exceptions.
 */
using System;
using System.Runtime.InteropServices;
using jalderia.utilities.process;

namespace dramevanWorkerManager.Core
{
    public class Base : IDisposable
    {
        public static void ThrowFailed(int hr)
        {
            if (0 > hr)
            {
                Marshal.ThrowExceptionForHR(hr);
            }
        }

        internal Base(Library dll)
        {
            _dll = dll;
        }

        internal Base(Library dll, IntPtr ptr)
        {
            _dll = dll;
            _Attach(ptr);
        }

        /// <summary>
        /// When attach is false the caller keeps its own reference, so Addref gives this object a
        /// separate one to release; ResultCallback uses this for callback result pointers.
        /// </summary>
        internal Base(Library dll, IntPtr ptr, bool attach)
        {
            _dll = dll;
            if (attach)
            {
                _Attach(ptr);
            }
            else
            {
                _ptr = ptr;
                _dll.Addref(_ptr);
            }
        }

        internal Base(Base b)
        {
            _dll = b._dll;
            if (IntPtr.Zero != b._ptr)
            {
                _ptr = b._ptr;
                _dll.Addref(_ptr);
            }
        }

        ~Base()
        {
            this.Dispose();
        }

        protected void _Dispose()
        {
            lock (this)
            {
                if (IntPtr.Zero != _ptr)
                {
                    _dll.Release(_ptr);
                    _ptr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Releases any pointer already held before storing the new one without calling Addref, so
        /// the incoming reference now belongs to this object.
        /// </summary>
        protected void _Attach(IntPtr ptr)
        {
            lock (this)
            {
                if (IntPtr.Zero != _ptr)
                {
                    _dll.Release(_ptr);
                    _ptr = IntPtr.Zero;
                }
                _ptr = ptr;
            }
        }

        public virtual void Dispose()
        {
            _Dispose();
            GC.SuppressFinalize(this);
        }

        public Library Library
        {
            get
            {
                return _dll;
            }
        }

        public static implicit operator IntPtr(Base b)
        {
            return b._ptr;
        }

        protected Library _dll;
        protected IntPtr _ptr;
    }
}
