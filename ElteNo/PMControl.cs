/*
 * Shows a black panel of monitored values in a two-column table, with one caption label and one
 * value label for each Vitals entry and a connection status line at the bottom. The constructor
 * builds the rows and fills valueLabels in Vitals order. SetupParameters relies on that order, by
 * index, when it ties each server mirror parameter to its label. SetEFMMode shows only the rows
 * whose fetal flag matches the session's mode, and PrepareToClose detaches the listeners that
 * SetupParameters added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using NetClientLib;
using NetParamLibCS;
using SapsCommonResources;
using Zalrevel.Startup;
using ZalrevelUtil;

namespace ElteNo
{
    /// <summary>
    /// The patient monitor display: the patient's monitored values as the simulator's parameters
    /// deliver them, the fetal ones in EFM mode, and the connection it shows them from.
    /// </summary>
    public class PMControl : UserControl
    {
        private const string VitalsList = "Vitals";
        private const string LabsList = "Labs";

        /// <summary>The monitored values: caption, parameter name, and whether the fetal monitor (EFM) shows it.</summary>
        private static readonly Tuple<string, string, bool>[] Vitals =
        {
            Tuple.Create("HR", "HR", false),
            Tuple.Create("SpO2", "SpO2", false),
            Tuple.Create("ABP", "ABP", false),
            Tuple.Create("NIBP", "NIBP", false),
            Tuple.Create("RR", "RR", false),
            Tuple.Create("etCO2", "etCO2", false),
            Tuple.Create("Temp", "Temperature", false),
            Tuple.Create("FHR", "FHR", true),
            Tuple.Create("UA", "UterineActivity", true),
            Tuple.Create("Maternal HR", "HR", true)
        };

        private static readonly string[] Labs = { "pH", "PaCO2", "PaO2", "HCO3", "BE", "Hb", "Na", "K", "Lactate" };

        private readonly Form owner;
        private readonly TableLayoutPanel table = new TableLayoutPanel();
        private readonly Label status = new Label();
        private readonly List<Label> valueLabels = new List<Label>();
        /// <summary>
        /// Keeps each parameter with the exact delegate added to it, because RemoveValueListener in
        /// PrepareToClose needs that same instance.
        /// </summary>
        private readonly List<Tuple<ParameterDocValue<string>, EventHandler>> listeners = new List<Tuple<ParameterDocValue<string>, EventHandler>>();
        private string connectionString = "";

        public PMControl(Form owner)
        {
            this.owner = owner;
            Dock = DockStyle.Fill;
            BackColor = Color.Black;
            ForeColor = Color.LightGreen;

            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.AutoScroll = true;
            // Each entry adds its caption and then its value, so row i holds table controls 2*i
            // and 2*i+1; SetEFMMode depends on this layout.
            foreach (Tuple<string, string, bool> vital in Vitals)
            {
                table.Controls.Add(new Label { Text = Translate(vital.Item1), AutoSize = true, Font = new Font(Font.FontFamily, 16) });
                var value = new Label { Text = "--", AutoSize = true, Font = new Font(Font.FontFamily, 28, FontStyle.Bold) };
                valueLabels.Add(value);
                table.Controls.Add(value);
            }
            status.Dock = DockStyle.Bottom;
            status.Text = Translator.gettextTranslate("Not connected");
            Controls.Add(table);
            Controls.Add(status);
            // Applies the session's current mode at once, so the other mode's rows are hidden
            // before any value arrives.
            SetEFMMode();
        }

        /// <summary>The simulator the monitor is connected to, as shown below the values.</summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        private static string Translate(string text)
        {
            // Falls back to the untranslated caption when no translator is active.
            return CultureConverter.ActiveTranslator != null ? CultureConverter.ActiveTranslator.Translate(text) : text;
        }

        private static ParameterDocValue<string> Parameter(string list, string name)
        {
            return (ParameterDocValue<string>)ParameterMaker.sGet().createServerMirrorParameter(list, name, ParameterType.SIMULATION, SendBehavior.SEND_AS_IS);
        }

        /// <summary>Follows the monitored parameters: each change of a value is shown at once.</summary>
        public void SetupParameters()
        {
            // A second call would add duplicate listeners; once PrepareToClose has cleared the
            // list, a call registers them again.
            if (listeners.Count > 0)
                return;
            for (int i = 0; i < Vitals.Length; i++)
            {
                Label label = valueLabels[i];
                ParameterDocValue<string> parameter = Parameter(VitalsList, Vitals[i].Item2);
                // label and parameter are declared inside the loop, so each closure keeps its own
                // row. An empty value shows as "--". "HR" and "Maternal HR" both follow the HR
                // parameter, so the same value appears in either mode.
                EventHandler listener = (sender, e) => RunOnUI(() => label.Text = parameter.paramValue != "" ? parameter.paramValue : "--");
                parameter.AddValueListener(listener);
                listeners.Add(Tuple.Create(parameter, listener));
                // Runs the handler once so the label shows the current value without waiting for
                // the first change.
                listener(parameter, EventArgs.Empty);
            }
        }

        /// <summary>Shows the fetal monitor's values in EFM mode and the patient monitor's otherwise.</summary>
        public void SetEFMMode()
        {
            bool efm = SessionManager.get().PatientMonitorEFMMode == "EFM";
            table.SuspendLayout();
            for (int i = 0; i < Vitals.Length; i++)
            {
                // Example: FHR is entry 7, so its caption is control 14 and its value label is 15.
                // With efm true both are shown, and HR (flag false) is hidden.
                table.Controls[2 * i].Visible = Vitals[i].Item3 == efm;
                valueLabels[i].Visible = Vitals[i].Item3 == efm;
            }
            table.ResumeLayout();
        }

        /// <summary>The monitor shows values only under a session licence.</summary>
        public bool CheckSessionLicense()
        {
            return LicenseLib.CheckAndSetSessionLicense();
        }

        public void ConnectionObtained(INetClient connection)
        {
            RunOnUI(() => status.Text = Translator.gettextTranslate("Connected to") + " " + ConnectionString);
        }

        /// <summary>Shows the patient's lab results in a dialog.</summary>
        public void PMShowLabsDialog()
        {
            var text = new StringBuilder();
            // Each lab is read fresh from the Labs list whenever the dialog opens; an empty value
            // shows as "--".
            foreach (string lab in Labs)
                text.AppendLine(Translate(lab) + ": " + (Parameter(LabsList, lab).paramValue != "" ? Parameter(LabsList, lab).paramValue : "--"));
            MessageBox.Show(owner, text.ToString(), Translator.gettextTranslate("Labs"), MessageBoxButtons.OK);
        }

        /// <summary>Stops following the parameters as the program closes.</summary>
        public void PrepareToClose()
        {
            // Detaches every handler so the parameters stop writing into this control's labels;
            // clearing the list lets SetupParameters register again.
            foreach (Tuple<ParameterDocValue<string>, EventHandler> listener in listeners)
                listener.Item1.RemoveValueListener(listener.Item2);
            listeners.Clear();
        }

        private void RunOnUI(Action action)
        {
            // From a thread other than the control's, BeginInvoke queues the action on the
            // control's thread without waiting; otherwise the action runs at once.
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
