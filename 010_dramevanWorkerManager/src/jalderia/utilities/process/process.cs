/*
 * Loads a native library by name and fills delegate fields from its exports. Fields marked with
 * LibraryImportAttribute name an export. Initialize loads the library and then walks those fields,
 * looking up each name with GetProcAddress and storing a delegate of the field's own type. A
 * missing export throws partway through, and fields bound before it stay set.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.ComponentModel;

namespace jalderia.utilities.process
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class LibraryImportAttribute : Attribute
    {
        protected String _name;

        public LibraryImportAttribute(String name)
        {
            _name = name;
        }

        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
    }

    public class LibraryImport
    {
        [DllImport("Kernel32", EntryPoint = "LoadLibrary")]
        protected static extern IntPtr LoadLibrary(String lib);

        [DllImport("Kernel32", EntryPoint = "FreeLibrary")]
        protected static extern bool FreeLibrary(IntPtr handle);

        [DllImport("Kernel32", EntryPoint = "GetProcAddress")]
        protected static extern IntPtr GetProcAddress(IntPtr handle, String name);

        protected IntPtr _handle;

        /// <summary>
        /// Throws InvalidOperationException if a handle is already held, so an instance binds to
        /// one library only.
        /// </summary>
        protected void _LoadLibrary(String lib)
        {
            if (IntPtr.Zero != _handle)
            {
                throw new System.InvalidOperationException();
            }

            _handle = LoadLibrary(lib);
            if (IntPtr.Zero == _handle)
            {
                int hr = Marshal.GetHRForLastWin32Error();
                Win32Exception ex = new Win32Exception(hr);
                Marshal.ThrowExceptionForHR(hr);
            }
        }

        protected void _LoadFunctions(Object o, BindingFlags flags)
        {
            FieldInfo[] fields = o.GetType().GetFields(flags);
            foreach (FieldInfo fi in fields)
            {
                // Passing inherit as true also finds the attribute on overridden members;
                // AllowMultiple = false allows at most one export name per field.
                Object[] attributes = fi.GetCustomAttributes(typeof(LibraryImportAttribute), true);
                foreach (LibraryImportAttribute attrib in attributes)
                {
                    _AssignFunction(o, fi, attrib.Name);
                }
            }
        }

        protected void _AssignFunction(Object o, FieldInfo fi, String name)
        {
            IntPtr p = GetProcAddress(_handle, name);
            if (IntPtr.Zero == p)
            {
                int hr = Marshal.GetHRForLastWin32Error();
                Marshal.ThrowExceptionForHR(hr);
            }
            // GetDelegateForFunctionPointer builds the delegate from the field's declared type, so
            // that type fixes the signature used for every call through it.
            Delegate d = Marshal.GetDelegateForFunctionPointer(p, fi.FieldType);
            fi.SetValue(o, d);
        }

        protected void Initialize(Object o, String lib, BindingFlags flags)
        {
            _LoadLibrary(lib);
            _LoadFunctions(o, flags);
        }

        ~LibraryImport()
        {
        }
    }
}
