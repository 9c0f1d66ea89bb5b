/*
 * Collects timestamped diagnostic lines in memory and hands them to the hosting web page. Trace
 * appends only while App.ShowDiagnostics is set. PushToClient HTML-encodes the whole text, passes
 * it to the page's logError script object and then empties the buffer, so the next Trace starts a
 * fresh block with its header.
 */
using System;
using System.Windows.Browser;
using System.Security.Cryptography;
using System.Text;
using System.Diagnostics;
using System.Threading;

namespace DramevanPlayer.Helpers
{
    public partial class DiagnosticsTracer : IDiagnosticsTracer
    {
        private StringBuilder _builder;
        private object _lock = new object();

        public DiagnosticsTracer()
        {
            _builder = new StringBuilder();
        }

        public void Trace(string message)
        {
            if (App.ShowDiagnostics)
            {
                // The header is written only when the buffer is empty, which means the first trace
                // after construction or after Clear or a push.
                if (_builder.Length == 0)
                {
                    _builder.AppendLine("Diagnostics trace:");
                }
                _builder.AppendLine(message + "    " + DateTime.Now.ToString());
            }
        }

        public void PushToClient()
        {
            if (_builder.Length > 0)
            {
                // The text is HTML-encoded before it crosses into the page script, and nothing is
                // sent when the buffer is empty.
                HtmlPage.Window.CreateInstance("logError", HttpUtility.HtmlEncode(_builder.ToString()));
                // Clearing after the push keeps the same lines from being sent to the page twice.
                Clear();
            }
        }

        public void Clear()
        {
            _builder.Clear();
        }

        public override string ToString()
        {
            if (_builder != null)
            {
                return _builder.ToString();
            }
            return "";
        }

        public void Debug(int id, int level, string function, params string[] parameters)
        {
            lock (_lock)
            {
                StringBuilder sb = new StringBuilder();
                DateTime dt = DateTime.Now;
                // Example: id 7 on managed thread 26 with function Load and parameters a and b
                // gives "  7 01A [Load] : a b ", with the id right-aligned to width 3 and the
                // thread id shown as three hex digits.
                sb.AppendFormat("{0,3} ", id);
                sb.AppendFormat("{0:X3} ", Thread.CurrentThread.ManagedThreadId);
                sb.Append("[" + function + "] ");
                if (parameters.Length > 0)
                {
                    sb.Append(": ");
                    foreach (string p in parameters)
                    {
                        sb.Append(p + " ");
                    }
                }

            }
        }
    }
}
