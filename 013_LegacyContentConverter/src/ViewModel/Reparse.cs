/*
 * Resolves a file or directory path to its final form through Win32. The path is opened with
 * CreateFile, and GetFinalPathNameByHandle then reports the path that the handle really refers to,
 * with symbolic links and junctions followed. The search uses this to recognise one folder reached
 * through different paths.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace LegacyContentConverter.ViewModel
{
    public class Reparse
    {
        [DllImport(@"kernel32.dll", SetLastError = true)]
        private static extern int GetFinalPathNameByHandle(
          IntPtr handle, 
          [In, Out] StringBuilder path, 
          int bufLen,
          int flags);

        [DllImport(@"kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(
          string fileName,
          uint desiredAccess,
          uint shareMode,
          IntPtr securityAttributes,
          uint creationDisposition,
          uint flagsAndAttributes,
          IntPtr templateFile);

        public static string GetPath(string oldPath)
        {
            // Share read/write/delete, OPEN_EXISTING, FILE_FLAG_BACKUP_SEMANTICS so directories can be opened.
            using (SafeFileHandle fs =
                CreateFile(oldPath, 0, 7, IntPtr.Zero, 3, 0x02000000, IntPtr.Zero))
            {
                // A path that cannot be opened raises the matching exception; the search catches
                // it and falls back to the unresolved path.
                if (fs.IsInvalid)
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                // Room for 512 characters; flags 0 asks for the DOS-style name, which usually
                // carries a \\?\ prefix.
                StringBuilder path = new StringBuilder(512);
                GetFinalPathNameByHandle(
                  fs.DangerousGetHandle(),
                  path, path.Capacity, 0);
                return path.ToString();
            }
        }       
    }
}
