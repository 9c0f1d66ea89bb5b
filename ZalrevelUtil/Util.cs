using System.Windows.Forms;
using NetClientLib;

namespace ZalrevelUtil
{
    public class Util
    {
        private static readonly Util instance = new Util();

        public static Util get()
        {
            return instance;
        }

        /// <summary>The program's main window, which dialogs take as their owner.</summary>
        public static Form MainForm { get; set; }

        /// <summary>The program's WPF main window, where it has one (kept as object, so that programs without WPF can use this class).</summary>
        public static object MainWindow { get; set; }

        /// <summary>Hands a new connection to the session and the user.</summary>
        public void ConnectionObtained(INetClient connection)
        {
            SessionManager.get().ConnectionObtained(connection);
            UserManager.get().ConnectionObtained(connection);
        }
    }
}
