using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ElteNo.Properties;
using NetClientLib;
using NetDataLib;

namespace ElteNo
{
    /// <summary>A window of the technical alerts: it hides on close, and takes the alerts on the thread it was made on.</summary>
    public class ClientWarningForm : Form
    {
        private SynchronizationContext context;

        protected ClientWarningForm(Form owner)
        {
            Owner = owner;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }

        /// <summary>Starts taking the technical alerts.</summary>
        public void Init()
        {
            context = SynchronizationContext.Current;
            ClientWarningManager.get().WarningRaised -= Raised;
            ClientWarningManager.get().WarningRaised += Raised;
        }

        private void Raised(object sender, ClientWarningManager.WarningEventArgs warning)
        {
            if (context != null)
                context.Post(w => { if (!IsDisposed) Take((ClientWarningManager.WarningEventArgs)w); }, warning);
            else
                Take(warning);
        }

        protected virtual void Take(ClientWarningManager.WarningEventArgs warning)
        {
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }

    /// <summary>The history of the technical alerts, newest first.</summary>
    public class ClientWarningListForm : ClientWarningForm
    {
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public ClientWarningListForm(Form owner) : base(owner)
        {
            Text = "Technical alerts";
            ClientSize = new Size(520, 300);
            list.Columns.Add("Time", 130);
            list.Columns.Add("Alert", 370);
            Controls.Add(list);
        }

        /// <summary>The alerts of the history, newest first.</summary>
        public IEnumerable<string> Alerts
        {
            get { return list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text); }
        }

        public void AddItemDirect(ClientWarningManager.WarningEventArgs warning)
        {
            list.Items.Insert(0, new ListViewItem(new[] { warning.Time.ToString("yyyy-MM-dd HH:mm:ss"), warning.Message }));
        }

        protected override void Take(ClientWarningManager.WarningEventArgs warning)
        {
            AddItemDirect(warning);
        }
    }

    /// <summary>The pop-up of a technical alert; alerts switched off in ConfigureClientWarning do not pop up.</summary>
    public class DisplayClientWarning : ClientWarningForm
    {
        private readonly Label message = new Label { Dock = DockStyle.Fill, Padding = new Padding(12), TextAlign = ContentAlignment.MiddleLeft };

        public DisplayClientWarning(Form owner) : base(owner)
        {
            Text = "Technical alert";
            TopMost = true;
            ClientSize = new Size(400, 120);
            Controls.Add(message);
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (s, e) => Hide();
            Controls.Add(ok);
        }

        protected override void Take(ClientWarningManager.WarningEventArgs warning)
        {
            if (!ConfigureClientWarning.PopsUp(warning.Message))
                return;
            message.Text = warning.Message;
            if (!Visible)
                Show();
            BringToFront();
        }
    }

    /// <summary>
    /// Which technical alerts pop up: each alert met so far, ticked when it pops up. The alerts
    /// that do not are kept in ElteNoSettings.ClientWarnings, one per line.
    /// </summary>
    public class ConfigureClientWarning : Form
    {
        private static readonly HashSet<string> seen = new HashSet<string>();
        private static bool initialized;
        private readonly CheckedListBox alerts = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public ConfigureClientWarning()
        {
            Text = "Configure technical alerts";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 300);
            Controls.Add(alerts);
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (s, e) => { Save(); Hide(); };
            Controls.Add(ok);
        }

        /// <summary>Lets the simulator's technical alerts reach the client warnings (once), and notes each alert met.</summary>
        public static void InitializeClientWarningManager()
        {
            lock (seen)
            {
                if (initialized)
                    return;
                initialized = true;
            }
            NetClientManager.sGet().TechnicalAlert += ClientWarningManager.get().reportWarning;
            ClientWarningManager.get().WarningRaised += (s, e) => { lock (seen) seen.Add(e.Message); };
        }

        private static HashSet<string> Disabled()
        {
            return new HashSet<string>((ElteNoSettings.Default.ClientWarnings ?? "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>False for an alert switched off.</summary>
        public static bool PopsUp(string message)
        {
            return !Disabled().Contains(message);
        }

        /// <summary>Lists the alerts met and the ones switched off.</summary>
        public void Init()
        {
            HashSet<string> disabled = Disabled();
            alerts.Items.Clear();
            lock (seen)
                foreach (string alert in seen.Union(disabled).OrderBy(a => a))
                    alerts.Items.Add(alert, !disabled.Contains(alert));
        }

        /// <summary>Keeps the alerts not ticked as switched off.</summary>
        public void Save()
        {
            var off = new List<string>();
            for (int i = 0; i < alerts.Items.Count; i++)
                if (!alerts.GetItemChecked(i))
                    off.Add(((string)alerts.Items[i]).Replace("\n", " "));
            ElteNoSettings.Default.ClientWarnings = string.Join("\n", off);
            ElteNoSettings.Default.Save();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
