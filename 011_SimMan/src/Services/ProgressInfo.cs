/*
 * A fixed, centered dialog with no control box, showing a title label above a progress bar whose
 * PerformStep adds one.
 */
using System.Windows.Forms;

namespace SimMan
{
    /// <summary>A small window showing the progress of a long task.</summary>
    public class ProgressInfo : Form
    {
        public ProgressBar progressBar;
        public Label titleText;

        public ProgressInfo()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.titleText = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            //
            // titleText
            //
            this.titleText.Location = new System.Drawing.Point(12, 9);
            this.titleText.Name = "titleText";
            this.titleText.Size = new System.Drawing.Size(360, 20);
            //
            // progressBar
            //
            this.progressBar.Location = new System.Drawing.Point(12, 36);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 20);
            this.progressBar.Step = 1;
            //
            // ProgressInfo
            //
            this.ClientSize = new System.Drawing.Size(384, 68);
            this.Controls.Add(this.titleText);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.Name = "ProgressInfo";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
