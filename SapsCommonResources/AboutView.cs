using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SapsCommonResources
{
    /// <summary>The About window: the program's name and version, and its legal information.</summary>
    public static class AboutView
    {
        /// <summary>
        /// Shows the legal information at the address (a file) as plain text, under the given title
        /// and version, or the program's own.
        /// </summary>
        public static void ShowWindow(string url, string title, string version)
        {
            string text;
            try
            {
                string html = File.ReadAllText(new Uri(url).LocalPath);
                text = Regex.Replace(Regex.Replace(html, "<[^>]*>", ""), "[ \t]*\r?\n", Environment.NewLine).Trim();
            }
            catch (Exception ex)
            {
                text = ex.Message;
            }

            using (var window = new Form())
            {
                window.Text = Translator.gettextTranslate("About");
                window.Size = new Size(560, 420);
                window.StartPosition = FormStartPosition.CenterParent;
                var heading = new Label
                {
                    Dock = DockStyle.Top,
                    Height = 40,
                    Text = (title ?? AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyName)) + " " + (version ?? AssemblyInfo.GetAssemblyInfo(AssemblyInfoEnum.AssemblyFileVersion))
                };
                var legal = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Text = text };
                window.Controls.Add(legal);
                window.Controls.Add(heading);
                window.ShowDialog();
            }
        }
    }
}
