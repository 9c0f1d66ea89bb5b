using System;
using System.Windows;

namespace ObbeNor
{
    /// <summary>
    /// The program's start: the WPF application with the wizard's window. It holds the LinkBox link
    /// that the steps share; being a plain class, the link is there without loading WPF.
    /// </summary>
    static class App
    {
        public static VSCom vscom;

        [STAThread]
        static void Main()
        {
            vscom = new VSCom();
            new Application().Run(new MainWindow());
        }
    }
}
