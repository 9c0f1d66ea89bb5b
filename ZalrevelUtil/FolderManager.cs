using System;
using System.IO;

namespace ZalrevelUtil
{
    /// <summary>
    /// The program's own folder in the local application data (Zalrevel Medical\&lt;program&gt;), and
    /// the user's folders that the programs share, through the one instance get() returns.
    /// </summary>
    public class FolderManager
    {
        private static readonly FolderManager instance = new FolderManager();

        public static string AppFolder { get; private set; }

        public static FolderManager get()
        {
            return instance;
        }

        public static void Init(string programName)
        {
            AppFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalrevel Medical", programName);
            Directory.CreateDirectory(AppFolder);
        }

        /// <summary>The language of the session's localized folders (two letters), once set.</summary>
        public string SessionLanguage { get; private set; }

        public void SetSessionLanguage(string language)
        {
            SessionLanguage = language;
        }

        /// <summary>The user's saved sessions, created when missing.</summary>
        public string getLocalSavedSessionFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Zalrevel Simulation", "Saved Sessions")).FullName;
        }

        /// <summary>
        /// The user's CTG files, created when missing: the default place of the CTG files in the
        /// file locations (UnifiedTools' FileLocationEnum.CtgFiles), under the user's profile.
        /// </summary>
        public string getUserCtgDirectory()
        {
            return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Zalrevel Simulation", "Resources", "CTG files")).FullName;
        }
    }
}
