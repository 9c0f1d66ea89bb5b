/*
 * Shows a modal dialog in which the instructor picks scenario, patient case or manual mode and
 * types a name. The current configuration string preselects the dialog, and the choice is returned
 * as a new configuration string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalrevel.Startup
{
    /// <summary>
    /// The instructor's choice of the session on the simulator: a scenario or a patient case (by
    /// name), or manual mode. A configuration is "scenario:&lt;name&gt;", "patientcase:&lt;name&gt;" or "manual".
    /// </summary>
    internal static class SessionConfiguration
    {
        public const string Scenario = "scenario:";
        public const string PatientCase = "patientcase:";
        public const string Manual = "manual";

        /// <summary>The configuration chosen, the current one offered first; null when the choice is closed.</summary>
        public static string Choose(string current, bool closeMeansClose)
        {
            // A null current configuration is treated as empty, which preselects Scenario with no
            // name.
            current = current ?? "";
            using (var form = new Form { Text = "Session", FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(360, 170), MaximizeBox = false, MinimizeBox = false })
            {
                // Scenario is the fallback, so an empty or unrecognised configuration preselects
                // it.
                var scenario = new RadioButton { Text = "Scenario", Location = new Point(12, 12), AutoSize = true, Checked = !current.StartsWith(PatientCase) && current != Manual };
                var patientCase = new RadioButton { Text = "Patient case", Location = new Point(12, 38), AutoSize = true, Checked = current.StartsWith(PatientCase) };
                var manual = new RadioButton { Text = "Manual mode", Location = new Point(12, 64), AutoSize = true, Checked = current == Manual };
                int colon = current.IndexOf(':');
                // The name is everything after the first colon. For example, "scenario:Chest pain"
                // gives "Chest pain", and "manual" gives an empty name.
                var name = new TextBox { Location = new Point(140, 24), Width = 208, Text = colon >= 0 ? current.Substring(colon + 1) : "" };
                var ok = new Button { Text = "OK", Location = new Point(192, 130), DialogResult = DialogResult.OK };
                // The flag changes only the button's text. Either way the button cancels the
                // dialog.
                var close = new Button { Text = closeMeansClose ? "Close" : "Exit", Location = new Point(273, 130), DialogResult = DialogResult.Cancel };
                // In manual mode no name is needed. Otherwise OK stays disabled until the name
                // holds more than whitespace.
                EventHandler update = (s, e) =>
                {
                    name.Enabled = !manual.Checked;
                    ok.Enabled = manual.Checked || name.Text.Trim().Length > 0;
                };
                foreach (Control control in new Control[] { scenario, patientCase, manual, name })
                    control.TextChanged += update;
                scenario.CheckedChanged += update;
                patientCase.CheckedChanged += update;
                manual.CheckedChanged += update;
                // Run once before showing, so the dialog opens with the name box and OK in the
                // right state.
                update(null, null);
                form.Controls.AddRange(new Control[] { scenario, patientCase, manual, name, ok, close });
                form.AcceptButton = ok;
                form.CancelButton = close;
                // Cancel, Escape or closing the window all give null.
                if (form.ShowDialog() != DialogResult.OK)
                    return null;
                // The name is trimmed. For example, Patient case with " Case 3 " gives
                // "patientcase:Case 3".
                return manual.Checked ? Manual : (patientCase.Checked ? PatientCase : Scenario) + name.Text.Trim();
            }
        }
    }
}
