// The ElteNo dialogs and managers that work on the simulator: the IV filter and the calibrations,
// the manikin's statistics, the bleeding preparation, saved sessions and the file transfers. They
// ask the simulator through the client library's requests (NetClientManager.callServer) and show
// its answer, or its refusal.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElteNo.Properties;
using NetClientLib;
using ZalrevelUtil;

namespace ElteNo
{
    /// <summary>Asks the simulator; a refusal or a missing link is shown to the user and gives null.</summary>
    internal static class Simulator
    {
        public static string Ask(IWin32Window owner, string command, string argument)
        {
            try
            {
                return NetClientManager.sGet().callServer(command, argument);
            }
            catch (Exception e)
            {
                MessageBox.Show(owner, e.Message, command, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
    }

    /// <summary>The IV filter of the flow meter: its change, and the check whether a change is due.</summary>
    public class FlowMeterFilterChange
    {
        /// <summary>Once the instructor has replaced the filter, tells the simulator so (it counts the filter's use from now).</summary>
        public void ChangeIVFilter()
        {
            if (MessageBox.Show("Replace the IV filter of the flow meter, then press OK.", "Change IV filter", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;
            if (Simulator.Ask(null, "ivFilter", "change") != null)
                MessageBox.Show("The IV filter change is registered.", "Change IV filter");
        }

        /// <summary>Asks the simulator whether the filter is due ("due"), and then offers the change.</summary>
        public void CheckIVFilter()
        {
            if (Simulator.Ask(null, "ivFilter", "check") == "due"
                && MessageBox.Show("The IV filter should be changed. Change it now?", "IV filter", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                ChangeIVFilter();
        }
    }

    /// <summary>A calibration of a manikin device: what the instructor prepares, then the simulator calibrates and answers.</summary>
    public class CalibrationWizard : Form
    {
        private readonly string device;
        private readonly Label status = new Label { Dock = DockStyle.Bottom, Height = 40, Padding = new Padding(12, 0, 12, 0) };
        private readonly Button calibrate = new Button { Text = "Calibrate", Dock = DockStyle.Bottom };

        protected CalibrationWizard(string device, string title, string instructions)
        {
            this.device = device;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 180);
            Controls.Add(new Label { Text = instructions, Dock = DockStyle.Fill, Padding = new Padding(12) });
            Controls.Add(status);
            Controls.Add(calibrate);
            calibrate.Click += (s, e) => Calibrate();
        }

        /// <summary>What the last calibration gave.</summary>
        public string Status
        {
            get { return status.Text; }
        }

        /// <summary>Starts over: nothing calibrated yet.</summary>
        public void InitCalibration()
        {
            status.Text = "";
            calibrate.Enabled = true;
        }

        public void Calibrate()
        {
            calibrate.Enabled = false;
            string answer = Simulator.Ask(this, "calibrate", device);
            status.Text = answer == null ? "Not calibrated." : "Calibrated. " + answer;
            calibrate.Enabled = true;
        }
    }

    public class FlowMeterCalibrationWizard : CalibrationWizard
    {
        public FlowMeterCalibrationWizard() : base("IVFlowMeter", "Calibrate IV flow meter",
            "Connect the IV line to the manikin's flow meter and let no fluid flow. Then press Calibrate.")
        {
        }
    }

    public class BloodPressureCuffCalibrationWizard : CalibrationWizard
    {
        public BloodPressureCuffCalibrationWizard() : base("BloodPressureCuff", "Calibrate blood pressure cuff",
            "Connect the cuff to the manikin and let all air out of it. Then press Calibrate.")
        {
        }
    }

    public class LungCalibrationDialog : CalibrationWizard
    {
        public LungCalibrationDialog() : base("LungValves", "Calibrate lung valves",
            "Keep the manikin's airway free and do not ventilate. Then press Calibrate.")
        {
        }
    }

    /// <summary>The manikin's statistics (the simulator answers "name=value" pairs joined by ';'), asked each time it shows.</summary>
    public class StatisticsDialog : Form
    {
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public StatisticsDialog()
        {
            Text = "Manikin statistics";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 300);
            list.Columns.Add("Statistic", 240);
            list.Columns.Add("Value", 130);
            Controls.Add(list);
            var refresh = new Button { Text = "Refresh", Dock = DockStyle.Bottom };
            refresh.Click += (s, e) => Reload();
            Controls.Add(refresh);
            VisibleChanged += (s, e) => { if (Visible) Reload(); };
        }

        public IEnumerable<string> Lines
        {
            get { return list.Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text); }
        }

        public void Reload()
        {
            list.Items.Clear();
            string answer = Simulator.Ask(this, "manikinStatistics", "");
            foreach (string pair in (answer ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int split = pair.IndexOf('=');
                list.Items.Add(new ListViewItem(new[] { split < 0 ? pair : pair.Substring(0, split), split < 0 ? "" : pair.Substring(split + 1) }));
            }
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

    /// <summary>Before a bleeding session: the blood reservoir is to be filled, and OK resets the blood counter.</summary>
    public class BleedingPreparationPopUp : Form
    {
        private static BleedingPreparationPopUp instance;
        private readonly Label message = new Label { Dock = DockStyle.Fill, Padding = new Padding(12) };

        private BleedingPreparationPopUp()
        {
            Text = "Bleeding preparation";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 170);
            Controls.Add(message);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(new Button { Text = "Not now", DialogResult = DialogResult.Cancel, AutoSize = true });
            buttons.Controls.Add(new Button { Text = "Reset blood counter", DialogResult = DialogResult.OK, AutoSize = true });
            Controls.Add(buttons);
        }

        public static BleedingPreparationPopUp sGet()
        {
            return instance == null || instance.IsDisposed ? instance = new BleedingPreparationPopUp() : instance;
        }

        public string Message
        {
            get { return message.Text; }
        }

        /// <summary>The text for the session: in the challenge (browse) mode, and with the blood lost so far (-1: not known yet).</summary>
        public void init(bool challengeMode, int bloodVolume)
        {
            message.Text = "This session has bleeding. Fill the manikin's blood reservoir, and reset the blood counter once it is filled."
                + Environment.NewLine + Environment.NewLine
                + "Blood lost so far: " + (bloodVolume < 0 ? "not known yet" : bloodVolume + " ml")
                + (challengeMode ? Environment.NewLine + "The session runs in challenge mode." : "");
        }
    }

    /// <summary>
    /// The saved sessions (*.ssx, with the automatic saves) of this machine, newest first: the one
    /// chosen is sent to the simulator, which loads it. Restoring is allowed once the program has
    /// started (AllowRestore).
    /// </summary>
    public class openSavedSessionDialog : Form
    {
        private static bool restoreAllowed;
        private readonly ListBox sessions = new ListBox { Dock = DockStyle.Fill };
        private readonly Button open = new Button { Text = "Open", AutoSize = true, Enabled = false };

        public openSavedSessionDialog()
        {
            Text = "Load session";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 300);
            Controls.Add(sessions);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var browse = new Button { Text = "Browse...", AutoSize = true };
            buttons.Controls.AddRange(new Control[] { new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true }, open, browse });
            Controls.Add(buttons);
            sessions.SelectedIndexChanged += (s, e) => open.Enabled = restoreAllowed && sessions.SelectedItem != null;
            open.Click += (s, e) => { if (Open((string)sessions.SelectedItem)) { DialogResult = DialogResult.OK; Close(); } };
            browse.Click += (s, e) => Browse();
            string folder = FolderManager.get().getLocalSavedSessionFolder();
            if (Directory.Exists(folder))
                sessions.Items.AddRange(Directory.GetFiles(folder, "*.ssx", SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTime).ToArray<object>());
        }

        /// <summary>Lets a session be restored from now on, once the program has started.</summary>
        public static void AllowRestore()
        {
            restoreAllowed = true;
        }

        public IEnumerable<string> Sessions
        {
            get { return sessions.Items.Cast<string>(); }
        }

        private void Browse()
        {
            using (var dialog = new OpenFileDialog { Filter = "Saved sessions (*.ssx)|*.ssx" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    sessions.Items.Insert(0, dialog.FileName);
                    sessions.SelectedIndex = 0;
                }
        }

        /// <summary>Sends the saved session to the simulator and has it loaded; false (and shown) when refused or not allowed yet.</summary>
        public bool Open(string path)
        {
            if (!restoreAllowed || path == null)
                return false;
            string remote = "SavedSessions/" + Path.GetFileName(path);
            try
            {
                NetClientManager.sGet().uploadFile(path, remote);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return Simulator.Ask(this, "loadSession", remote) != null;
        }
    }

    /// <summary>A manager of the session, with the window that owns its dialogs.</summary>
    public class SessionPart
    {
        public Form Owner { get; set; }

        public void setOwner(Form owner)
        {
            Owner = owner;
        }

        /// <summary>The parameters the manager mirrors: none yet for the ones that only show a dialog.</summary>
        public void SetupParameters()
        {
        }
    }

    /// <summary>
    /// Sends files the instructor picks to a folder of the simulator's session (the last folder
    /// picked from is kept in a setting).
    /// </summary>
    public class FileTransferPart : SessionPart
    {
        private readonly string remoteFolder, filter;
        private readonly Func<string> getDir;
        private readonly Action<string> setDir;

        protected FileTransferPart(string remoteFolder, string filter, Func<string> getDir, Action<string> setDir)
        {
            this.remoteFolder = remoteFolder;
            this.filter = filter;
            this.getDir = getDir;
            this.setDir = setDir;
        }

        public void ShowDialog()
        {
            using (var dialog = new OpenFileDialog { Multiselect = true, Filter = filter, InitialDirectory = getDir() })
            {
                if (dialog.ShowDialog(Owner) != DialogResult.OK)
                    return;
                setDir(Path.GetDirectoryName(dialog.FileNames[0]));
                ElteNoSettings.Default.Save();
                string failed = Transfer(dialog.FileNames);
                MessageBox.Show(Owner, failed ?? dialog.FileNames.Length + " file(s) sent.", "Transfer", MessageBoxButtons.OK, failed == null ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            }
        }

        /// <summary>Uploads the files to the remote folder; the first failure (null when none), after which the rest are not sent.</summary>
        public string Transfer(IEnumerable<string> files)
        {
            foreach (string file in files)
            {
                try
                {
                    NetClientManager.sGet().uploadFile(file, remoteFolder + "/" + Path.GetFileName(file));
                }
                catch (Exception e)
                {
                    return Path.GetFileName(file) + ": " + e.Message;
                }
            }
            return null;
        }
    }

    /// <summary>The media files (pictures, sound, video) the patient monitor can show, sent to the session.</summary>
    public class MediaTransferManager : FileTransferPart
    {
        private static readonly MediaTransferManager instance = new MediaTransferManager();

        private MediaTransferManager() : base("Media", "Media files|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.wav;*.mp3;*.mp4;*.wmv;*.avi|All files|*.*",
            () => ElteNoSettings.Default.MediaLastDir, d => ElteNoSettings.Default.MediaLastDir = d)
        {
        }

        public static MediaTransferManager get()
        {
            return instance;
        }
    }

    /// <summary>The lab reports the simulator hands out on its own during the session, sent to the session.</summary>
    public class ReportManager : FileTransferPart
    {
        private static readonly ReportManager instance = new ReportManager();

        private ReportManager() : base("Labs", "Lab reports|*.pdf;*.htm;*.html;*.txt;*.xml;*.jpg;*.png|All files|*.*",
            () => ElteNoSettings.Default.LabsLastDir, d => ElteNoSettings.Default.LabsLastDir = d)
        {
        }

        public static ReportManager get()
        {
            return instance;
        }
    }

    public class PlaybackManikinHardwareStatus : SessionPart
    {
        private static readonly PlaybackManikinHardwareStatus instance = new PlaybackManikinHardwareStatus();

        public static PlaybackManikinHardwareStatus sGet()
        {
            return instance;
        }
    }

    public class TrendHandlerControllerGUI : SessionPart
    {
        private static readonly TrendHandlerControllerGUI instance = new TrendHandlerControllerGUI();

        public static TrendHandlerControllerGUI get()
        {
            return instance;
        }

        public void addTrend()
        {
        }

        public void addHandler()
        {
        }
    }

    public class CommonActionsManager : SessionPart
    {
        private static readonly CommonActionsManager instance = new CommonActionsManager();

        public static CommonActionsManager get()
        {
            return instance;
        }
    }

    public class XRayManager
    {
        private static readonly XRayManager instance = new XRayManager();

        public static XRayManager get()
        {
            return instance;
        }

        public void initXML()
        {
        }
    }

    /// <summary>The simulated patient.</summary>
    public class PatientManager
    {
        public enum SexEnum
        {
            Unknown,
            Male,
            Female
        }

        private static readonly PatientManager instance = new PatientManager();

        public static PatientManager Get()
        {
            return instance;
        }

        public SexEnum Sex { get; set; }

        public static SexEnum GetSexFromString(string sex)
        {
            SexEnum value;
            return Enum.TryParse(sex, true, out value) ? value : SexEnum.Unknown;
        }
    }
}
