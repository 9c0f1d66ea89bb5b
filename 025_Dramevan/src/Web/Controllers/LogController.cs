/*
 * Turns a client-supplied log file name into a path inside the configured log directory, then
 * either sends that file as a download or renders it as HTML. Show calls MakeAndCheckFileName and
 * then ReadLogfile, which loads a native library at run time, looks up its Read_Logfile export and
 * has it write HTML into a temporary file. Show reads that file back and deletes it on every path.
 * Failures in Show are logged and returned as an HTML message instead of an error status.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Text;
using Dramevan.Shared;
using Dramevan.Web.Helpers;

namespace Dramevan.Web.Controllers
{
    public class LogController : Controller
    {
        private static class NativeMethods
        {
            [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
            public static extern IntPtr LoadLibrary(string dllToLoad);

            [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
            public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

            [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
            public static extern bool FreeLibrary(IntPtr hModule);
        }

        /// <summary>
        /// Both strings are marshalled as UTF-16 wide strings to a stdcall export.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        private delegate System.IntPtr Read_Logfile(string input, string output);

        /// <summary>
        /// Only the extension and the final name part of the input are used, so any directory in it
        /// is dropped. For example "..\x\run.DIALG" passes the case-insensitive check and maps to
        /// LogFilePath\run.DIALG, while any other extension throws ApplicationException.
        /// </summary>
        public static string MakeAndCheckFileName(string file)
        {
            if (Path.GetExtension(file).Equals(".dialg", StringComparison.InvariantCultureIgnoreCase))
            {
                // NOTE: We are mapping the file path from the client to a local file on the server.
                // This is done to prevent UNC paths and paths with invalid characters.
                return Path.Combine(SiteConfiguration.LogFilePath, Path.GetFileName(file));
            }

            throw new ApplicationException(string.Format(AppResources.LogController_IllegalFileNameErrorMessage, file));
        }

        public FileResult Download(string file)
        {
            // Exceptions from the name check are not caught here, and the browser is offered only
            // the bare file name as the download name.
            return File(MakeAndCheckFileName(file), "text/plain", Path.GetFileName(file));
        }

        public ActionResult Show(string file)
        {
            // A fresh GUID name keeps concurrent requests from writing to the same temporary file.
            string tempfile = Path.Combine(SiteConfiguration.LogFilePath, Guid.NewGuid().ToString() + ".html");
            try
            {
                string diagasf_dll = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin"), "diagasf.32.dll");
                string logfilePath = MakeAndCheckFileName(file);
                ReadLogfile(diagasf_dll, logfilePath, tempfile);
                var fileContent = System.IO.File.ReadAllBytes(tempfile);
                // The native output is decoded as UTF-16 little-endian text.
                return Content(System.Text.Encoding.Unicode.GetString(fileContent), "text/html");
            }
            catch (Exception ex)
            {
                LoggerManager.LogException(ex);
                return Content(string.Format(AppResources.Log_ShowErrorMessage, Path.GetFileName(file), ex.Message), "text/html");
            }
            finally
            {
                // This runs after both success and failure, so the temporary file is removed on
                // both paths.
                if (System.IO.File.Exists(tempfile))
                {
                    System.IO.File.Delete(tempfile);
                }
            }
        }

        private void ReadLogfile(string diagasfDll, string logFilepath, string htmlFilepath)
        {
            IntPtr pDll = IntPtr.Zero;
            try
            {
                // Load diagasf.32.dll manually since we're running an AnyCPU process and not a 32 bit process.
                pDll = NativeMethods.LoadLibrary(diagasfDll);
                // A zero handle means the library could not be loaded from the bin folder path.
                if (pDll == IntPtr.Zero)
                {
                    throw new ApplicationException(string.Format(AppResources.LogController_UnableToLoadErrorMessage, diagasfDll));
                }

                // Get address of Read_Logfile
                IntPtr address = NativeMethods.GetProcAddress(pDll, "Read_Logfile");
                if (address == IntPtr.Zero)
                {
                    throw new ApplicationException(AppResources.LogController_UnableToFindErrorMessage);
                }

                // Invoke Read_Logfile
                Read_Logfile readLogfile = (Read_Logfile)Marshal.GetDelegateForFunctionPointer(address, typeof(Read_Logfile));
                // Show reads the output file only after this call returns.
                readLogfile(logFilepath, htmlFilepath);
            }
            catch (Exception e)
            {
                LoggerManager.LogException(e);
                // The exception is rethrown after logging, so Show logs the same failure a second
                // time.
                throw;
            }
            finally
            {
                // The library is freed only if it was loaded, and only after the native call has
                // returned.
                if (pDll != IntPtr.Zero)
                {
                    NativeMethods.FreeLibrary(pDll);
                }
            }
         }

    }
}
