/*
 * Loads a native DLL through Kernel32 and binds its exported functions into delegate fields by
 * reflection. A subclass marks each delegate field with LibraryImportAttribute naming the export,
 * then calls Initialize. Initialize loads the DLL first and only then resolves the fields, because
 * each lookup needs the stored handle. A failure to load the DLL or find an export throws
 * LibraryImport.Exception carrying the GetLastError code.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Interop.Core
{
    // marks a delegate field that is bound to a function exported by a dll
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class LibraryImportAttribute : Attribute
    {
        protected string _name;

        public LibraryImportAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }

    public class LibraryImport
    {
        #region Exceptions

        public class Exception : System.Exception
        {
            protected uint _err;
            public Exception(uint err) { _err = err; }
            public uint Error { get { return _err; } }
        }

        #endregion

        #region Fields

        // handle of the loaded dll
        protected IntPtr _handle;

        #endregion

        #region Native

        [DllImport("Kernel32", EntryPoint = "LoadLibrary")]
        protected static extern IntPtr LoadLibrary(string lib);

        [DllImport("Kernel32", EntryPoint = "FreeLibrary")]
        protected static extern bool FreeLibrary(IntPtr handle);

        /// <summary>
        /// GetProcAddress accepts only ANSI export names, hence CharSet.Ansi.
        /// </summary>
        [DllImport("Kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi)]
        protected static extern IntPtr GetProcAddress(IntPtr handle, string name);

        [DllImport("Kernel32", EntryPoint = "GetLastError")]
        protected static extern uint GetLastError();

        #endregion

        #region Methods

        protected void ThrowLastError()
        {
            uint err = GetLastError();
            throw new Exception(err);
        }

        // load the dll, a library can only be loaded once
        protected void _LoadLibrary(string lib)
        {
            // A handle is already held, so a second load on the same instance throws
            // InvalidOperationException.
            if (IntPtr.Zero != _handle)
            {
                throw new InvalidOperationException();
            }

            _handle = LoadLibrary(lib);
            if (IntPtr.Zero == _handle)
            {
                ThrowLastError();
            }
        }

        // bind every field decorated with LibraryImportAttribute
        protected void _LoadFunctions(object o, BindingFlags flags)
        {
            // Fields not matched by the flags are never bound, so non-public delegate fields need
            // BindingFlags.NonPublic.
            FieldInfo[] fields = o.GetType().GetFields(flags);
            foreach (FieldInfo fi in fields)
            {
                // AllowMultiple is false, so each field yields at most one attribute and therefore
                // one binding.
                object[] attributes = fi.GetCustomAttributes(typeof(LibraryImportAttribute), true);
                foreach (LibraryImportAttribute attr in attributes)
                {
                    _AssignFunction(o, fi, attr.Name);
                }
            }
        }

        // look up the exported function and store it as delegate in the field
        protected void _AssignFunction(object o, FieldInfo fi, string name)
        {
            IntPtr pFunction = GetProcAddress(_handle, name);
            if (IntPtr.Zero == pFunction)
            {
                ThrowLastError();
            }

            // The field's type must be a non-generic delegate type matching the native signature,
            // or GetDelegateForFunctionPointer throws ArgumentException.
            Delegate function = Marshal.GetDelegateForFunctionPointer(pFunction, fi.FieldType);
            fi.SetValue(o, function);
        }

        /// <summary>
        /// Call once per instance, after construction and before any bound delegate field is used.
        /// </summary>
        protected void Initialize(object o, string lib, BindingFlags flags)
        {
            _LoadLibrary(lib);
            _LoadFunctions(o, flags);
        }

        #endregion

        #region Lifecycle

        ~LibraryImport()
        {
        }

        #endregion
    }
}
