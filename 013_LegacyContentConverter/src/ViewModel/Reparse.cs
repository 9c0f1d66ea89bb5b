using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace LegacyContentConverter.ViewModel
{
    /// <summary>
    /// Resolves symbolic links and junctions to the real target path through
    /// GetFinalPathNameByHandle.
    /// </summary>
    public class Reparse
    {
        [DllImport(@"kernel32.dll", SetLastError = true)]
        private static extern int GetFinalPathNameByHandle(
          IntPtr handle, 
          [In, Out] StringBuilder path, 
          int bufLen,
          int flags);

        public static string GetPath(string oldPath)
        {
            using (System.IO.FileStream fs =
                System.IO.File.OpenRead(oldPath))
            {
                // Paths longer than 512 characters are not handled, and the returned path carries
                // the "\\?\" prefix, so it never equals an unresolved path.
                StringBuilder path = new StringBuilder(512);
                GetFinalPathNameByHandle(
                  fs.SafeFileHandle.DangerousGetHandle(),
                  path, path.Capacity, 0);
                return path.ToString();
            }
        }       
    }
}
