// Stand-in for the message box of WPF's PresentationFramework, which Mono does not have, so that
// ZalrevelNetworkRunner's messages (the elevation notice, the 5 GHz warning) show under Mono: they are
// written to the console and answered OK. Windows loads the framework's own assembly instead.
using System;

namespace System.Windows
{
    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }
    public enum MessageBoxImage { None = 0, Error = 16, Question = 32, Warning = 48, Information = 64 }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string text)
        {
            Console.WriteLine(text);
            return MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            return Show(caption + ": " + text);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return Show(caption + ": " + text);
        }
    }
}
