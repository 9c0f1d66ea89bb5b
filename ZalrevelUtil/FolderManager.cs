using System;
using System.IO;

namespace ZalrevelUtil
{
    /// <summary>The program's own folder in the local application data (Zalrevel Medical\&lt;program&gt;).</summary>
    public static class FolderManager
    {
        public static string AppFolder { get; private set; }

        public static void Init(string programName)
        {
            AppFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalrevel Medical", programName);
            Directory.CreateDirectory(AppFolder);
        }
    }
}
