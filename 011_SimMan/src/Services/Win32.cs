using System;
using System.Diagnostics;
using System.IO;

namespace SimMan
{
    /// <summary>Starting the other programs of the editor.</summary>
    public static class Win32
    {
        public const string HANDLER_EDITOR = "EventHandlerEditor.exe";

        /// <summary>
        /// Converts a handler of the user's handler folder with the handler editor (beside this
        /// program) and waits until it ends, or until timeoutSeconds (NaN: no limit) have passed,
        /// when it is stopped. Without the handler editor the handler is logged and left.
        /// </summary>
        public static void startHandlerAndWaitForConversion(string handler, bool unified, bool batch, bool autoConvert, double timeoutSeconds)
        {
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HANDLER_EDITOR);
            string file = Path.Combine(Params.UserBase + Params.GENERIC_HANDLERS_DIR, handler);
            if (!File.Exists(program))
            {
                Unified.log(Unified.LogCategoryEnum.Conversion, HANDLER_EDITOR + " is not installed; the handler " + file + " is not converted.");
                return;
            }
            ProcessStartInfo start = new ProcessStartInfo(program);
            start.Arguments = (unified ? "HandlerMode=UNIFIED " : "") + "batchMode=" + (batch ? "true" : "false") +
                " OpenFileAbsPath=\"" + file + "\" autoConvert=" + (autoConvert ? "true" : "false");
            start.WorkingDirectory = Path.GetDirectoryName(program);
            start.UseShellExecute = false;
            using (Process process = Process.Start(start))
            {
                if (double.IsNaN(timeoutSeconds))
                {
                    process.WaitForExit();
                }
                else if (!process.WaitForExit((int)(timeoutSeconds * 1000)))
                {
                    process.Kill();
                    Unified.log(Unified.LogCategoryEnum.Conversion, "The handler " + file + " took too long to convert.");
                }
            }
        }
    }
}
