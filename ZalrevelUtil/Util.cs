using System.Windows.Forms;

namespace ZalrevelUtil
{
    public static class Util
    {
        /// <summary>The program's main window, which dialogs take as their owner.</summary>
        public static Form MainForm { get; set; }
    }
}
