using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElteNo
{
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

    /// <summary>
    /// A message with up to four buttons (a button with no text is left out). With "Do not ask
    /// again" ticked, the button pressed is kept under the dialog's id (DisableableMessage), and the
    /// next dialog with that id answers it without showing.
    /// </summary>
    public class CustomMessageDialog : Form, ICustomMessageDialog
    {
        private readonly string id;
        private readonly Label message = new Label { Dock = DockStyle.Fill, Padding = new Padding(12), TextAlign = ContentAlignment.MiddleLeft };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
        private readonly CheckBox remember = new CheckBox { Text = "Do not ask again", AutoSize = true };
        private readonly ToolTip tips = new ToolTip();
        private Action<CustomDialogResult> closed;

        private CustomMessageDialog(string id, bool topMost)
        {
            this.id = id;
            Name = id;
            TopMost = topMost;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 170);
            Controls.Add(message);
            Controls.Add(buttons);
            FormClosed += (s, e) => closed?.Invoke(DialogResult);
        }

        public static ICustomMessageDialog Create(string id, bool topMost)
        {
            return new CustomMessageDialog(id, topMost);
        }

        /// <summary>The button pressed (or remembered); None when the dialog was closed otherwise.</summary>
        public new CustomDialogResult DialogResult { get; private set; }

        public void SetupButtons(string caption, string message, string button1, string tooltip1, string button2, string tooltip2, string button3, string tooltip3, string button4, string tooltip4)
        {
            Text = caption;
            this.message.Text = message;
            buttons.Controls.Clear();
            string[] texts = { button1, button2, button3, button4 }, tooltips = { tooltip1, tooltip2, tooltip3, tooltip4 };
            // Right to left: the last button stands rightmost, so the first is added last.
            for (int i = texts.Length - 1; i >= 0; i--)
            {
                if (string.IsNullOrEmpty(texts[i]))
                    continue;
                var result = (CustomDialogResult)(i + 1);
                var button = new Button { Text = texts[i], AutoSize = true };
                button.Click += (s, e) => Press(result);
                tips.SetToolTip(button, tooltips[i] ?? "");
                buttons.Controls.Add(button);
            }
            buttons.Controls.Add(remember);
        }

        /// <summary>Presses the button: keeps it as the choice when asked to, and closes.</summary>
        public void Press(CustomDialogResult result)
        {
            DialogResult = result;
            if (remember.Checked)
                DisableableMessage.SaveButton(id, (int)result);
            base.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>True when a button was pressed (now or remembered); DialogResult tells which.</summary>
        public new bool? ShowDialog()
        {
            if (Remembered())
                return true;
            return base.ShowDialog() == System.Windows.Forms.DialogResult.OK && DialogResult != CustomDialogResult.None;
        }

        /// <summary>Shows the dialog without waiting; closed gets the button pressed (None when closed otherwise).</summary>
        public void Show(Action<CustomDialogResult> closed)
        {
            if (Remembered())
            {
                closed(DialogResult);
                return;
            }
            this.closed = closed;
            Show();
        }

        private bool Remembered()
        {
            int? button = DisableableMessage.GetButton(id);
            if (button == null)
                return false;
            DialogResult = (CustomDialogResult)button.Value;
            return true;
        }
    }

    public interface IProgressMessage
    {
        string Message { get; set; }
        void Show();
        void Close();
    }

    /// <summary>A small window with a message and a running bar, while the program works.</summary>
    public class ProgressMessage : Form, IProgressMessage
    {
        private readonly Label message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };

        private ProgressMessage()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ClientSize = new Size(300, 80);
            Controls.Add(message);
            Controls.Add(new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee });
        }

        public static IProgressMessage Create()
        {
            return new ProgressMessage();
        }

        public string Message
        {
            get { return message.Text; }
            set { message.Text = value; }
        }
    }
}
