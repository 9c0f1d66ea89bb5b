// The ElteNo dialogs, wizards and managers that the instructor console opens. This step gives
// them their types and the members the console calls; what each shows and does is written in the
// next step (issue 20). Until then the forms are empty and the managers hold no parameters.
using System;
using System.Drawing;
using System.Windows.Forms;
using NetDataLib;

namespace ElteNo
{
    /// <summary>The base of the docked user controls, with their look.</summary>
    public class GenericUserControl : UserControl
    {
        public enum DisplayStyleEnum
        {
            Normal,
            InputLabel
        }

        public bool AllowUndock { get; set; }
        public Color BaseColor { get; set; }
        public int CornerRadius { get; set; }
        public string DisplayName { get; set; }
        public DisplayStyleEnum DisplayStyle { get; set; }
        public Color GradientColorEnd { get; set; }
        public Color GradientColorStart { get; set; }
        public bool Hidden { get; set; }
        public bool IsActiveTab { get; set; }
        public bool IsTabbed { get; set; }
        public bool LinkboxDisconnected { get; set; }
        public Control OriginalControl { get; set; }
        public bool PaintBevel { get; set; }
        public bool PaintGradient { get; set; }
        public bool Paused { get; set; }
        public bool ShowCaptionBarButtons { get; set; }
        public bool ShowWarning { get; set; }
        public int TabLeft { get; set; }
        public bool ToolStripEnable { get; set; }
        public bool Undocked { get; set; }
    }

    /// <summary>The instructor's comment to the session log.</summary>
    public class CommentControl : GenericUserControl
    {
        private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true };

        public CommentControl()
        {
            Controls.Add(text);
        }

        public bool AllowCloseAfterPost { get; set; }

        /// <summary>Raised as the comment is posted (true) or given up (false).</summary>
        public event Action<bool> OnClose;

        public void FocusTextBox()
        {
            text.Focus();
        }

        public void SetPresetComment(string comment)
        {
            text.Text = comment;
        }
    }

    /// <summary>The log entries' judgement of an action.</summary>
    public enum CorrectnessEnum
    {
        NOTSET,
        CORRECT,
        INCORRECT
    }

    public enum CustomDialogResult
    {
        None,
        Button1,
        Button2,
        Button3,
        Button4
    }

    /// <summary>A message with up to four buttons; its id keys the user's saved choice.</summary>
    public interface ICustomMessageDialog
    {
        Icon Icon { get; set; }
        CustomDialogResult DialogResult { get; }
        void SetupButtons(string caption, string message, string button1, string tooltip1, string button2, string tooltip2, string button3, string tooltip3, string button4, string tooltip4);
        bool? ShowDialog();
        void Show(Action<CustomDialogResult> closed);
        void Close();
    }

    public class CustomMessageDialog : Form, ICustomMessageDialog
    {
        private CustomMessageDialog(string id, bool topMost)
        {
            Name = id;
            TopMost = topMost;
        }

        public static ICustomMessageDialog Create(string id, bool topMost)
        {
            return new CustomMessageDialog(id, topMost);
        }

        public new CustomDialogResult DialogResult { get; private set; }

        public void SetupButtons(string caption, string message, string button1, string tooltip1, string button2, string tooltip2, string button3, string tooltip3, string button4, string tooltip4)
        {
            Text = caption;
        }

        public new bool? ShowDialog()
        {
            return base.ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        public void Show(Action<CustomDialogResult> closed)
        {
            FormClosed += (s, e) => closed(DialogResult);
            Show();
        }
    }

    public interface IProgressMessage
    {
        string Message { get; set; }
        void Show();
        void Close();
    }

    public class ProgressMessage : Form, IProgressMessage
    {
        public static IProgressMessage Create()
        {
            return new ProgressMessage();
        }

        public string Message
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    /// <summary>The history of the technical alerts.</summary>
    public class ClientWarningListForm : Form
    {
        public ClientWarningListForm(Form owner)
        {
            Owner = owner;
        }

        public void Init()
        {
        }

        public void AddItemDirect(ClientWarningManager.WarningEventArgs warning)
        {
        }
    }

    /// <summary>The pop-up of a technical alert.</summary>
    public class DisplayClientWarning : Form
    {
        public DisplayClientWarning(Form owner)
        {
            Owner = owner;
        }

        public void Init()
        {
        }
    }

    /// <summary>The configuration of which technical alerts show.</summary>
    public class ConfigureClientWarning : Form
    {
        public static void InitializeClientWarningManager()
        {
        }

        public void Init()
        {
        }
    }

    public class FlowMeterFilterChange
    {
        public void ChangeIVFilter()
        {
        }

        public void CheckIVFilter()
        {
        }
    }

    public class FlowMeterCalibrationWizard : Form
    {
        public void InitCalibration()
        {
        }
    }

    public class BloodPressureCuffCalibrationWizard : Form
    {
        public void InitCalibration()
        {
        }
    }

    public class LungCalibrationDialog : Form
    {
        public void InitCalibration()
        {
        }
    }

    /// <summary>The manikin's statistics.</summary>
    public class StatisticsDialog : Form
    {
    }

    /// <summary>Before a bleeding session: the blood reservoir is to be filled and the counter reset.</summary>
    public class BleedingPreparationPopUp : Form
    {
        private static BleedingPreparationPopUp instance;

        public static BleedingPreparationPopUp sGet()
        {
            return instance == null || instance.IsDisposed ? instance = new BleedingPreparationPopUp() : instance;
        }

        public void init(bool challengeMode, int bloodVolume)
        {
        }
    }

    /// <summary>Saved sessions to open again.</summary>
    public class openSavedSessionDialog : Form
    {
        /// <summary>Lets a session be restored from now on, once the program has started.</summary>
        public static void AllowRestore()
        {
        }
    }

    /// <summary>A manager of the session that mirrors parameters and may show a dialog.</summary>
    public class SessionPart
    {
        public Form Owner { get; set; }

        public void setOwner(Form owner)
        {
            Owner = owner;
        }

        public void SetupParameters()
        {
        }

        public void ShowDialog()
        {
        }
    }

    public class MediaTransferManager : SessionPart
    {
        private static readonly MediaTransferManager instance = new MediaTransferManager();

        public static MediaTransferManager get()
        {
            return instance;
        }
    }

    public class ReportManager : SessionPart
    {
        private static readonly ReportManager instance = new ReportManager();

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
