namespace SimMan
{
    partial class ScenarioElement
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.contentPanel = new System.Windows.Forms.Panel();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.performWhenPanel = new System.Windows.Forms.Panel();
            this.grpPerformWhen = new System.Windows.Forms.GroupBox();
            this.occursButton = new System.Windows.Forms.RadioButton();
            this.notOccursButton = new System.Windows.Forms.RadioButton();
            this.neverOccursButton = new System.Windows.Forms.RadioButton();
            this.minuteUpDown = new System.Windows.Forms.NumericUpDown();
            this.secondUpDown = new System.Windows.Forms.NumericUpDown();
            this.minuteLabel = new System.Windows.Forms.Label();
            this.secondLabel = new System.Windows.Forms.Label();
            this.testButton = new System.Windows.Forms.Button();
            this.OKCancelPanel = new System.Windows.Forms.Panel();
            this.OKButton = new System.Windows.Forms.Button();
            this.theCancelButton = new System.Windows.Forms.Button();
            this.bottomPanel.SuspendLayout();
            this.performWhenPanel.SuspendLayout();
            this.grpPerformWhen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).BeginInit();
            this.OKCancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(360, 250);
            this.contentPanel.TabIndex = 0;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.performWhenPanel);
            this.bottomPanel.Controls.Add(this.testButton);
            this.bottomPanel.Controls.Add(this.OKCancelPanel);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 250);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Padding = new System.Windows.Forms.Padding(9, 0, 9, 9);
            this.bottomPanel.Size = new System.Drawing.Size(360, 90);
            this.bottomPanel.TabIndex = 1;
            // 
            // performWhenPanel
            // 
            this.performWhenPanel.Controls.Add(this.grpPerformWhen);
            this.performWhenPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.performWhenPanel.Name = "performWhenPanel";
            this.performWhenPanel.TabIndex = 0;
            // 
            // grpPerformWhen
            // 
            this.grpPerformWhen.Controls.Add(this.occursButton);
            this.grpPerformWhen.Controls.Add(this.notOccursButton);
            this.grpPerformWhen.Controls.Add(this.neverOccursButton);
            this.grpPerformWhen.Controls.Add(this.minuteUpDown);
            this.grpPerformWhen.Controls.Add(this.minuteLabel);
            this.grpPerformWhen.Controls.Add(this.secondUpDown);
            this.grpPerformWhen.Controls.Add(this.secondLabel);
            this.grpPerformWhen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpPerformWhen.Text = "Delay";
            this.grpPerformWhen.Name = "grpPerformWhen";
            this.grpPerformWhen.TabStop = false;
            // 
            // occursButton, notOccursButton, neverOccursButton: not used by the dialogs in this
            // part; hidden unless a dialog shows them.
            // 
            this.occursButton.Name = "occursButton";
            this.occursButton.Visible = false;
            this.notOccursButton.Name = "notOccursButton";
            this.notOccursButton.Visible = false;
            this.neverOccursButton.Name = "neverOccursButton";
            this.neverOccursButton.Visible = false;
            // 
            // minuteUpDown
            // 
            this.minuteUpDown.Location = new System.Drawing.Point(12, 24);
            this.minuteUpDown.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.minuteUpDown.Name = "minuteUpDown";
            this.minuteUpDown.Size = new System.Drawing.Size(50, 21);
            this.minuteUpDown.TabIndex = 0;
            // 
            // minuteLabel
            // 
            this.minuteLabel.AutoSize = true;
            this.minuteLabel.Location = new System.Drawing.Point(66, 27);
            this.minuteLabel.Text = "min";
            this.minuteLabel.Name = "minuteLabel";
            // 
            // secondUpDown
            // 
            this.secondUpDown.Location = new System.Drawing.Point(100, 24);
            this.secondUpDown.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.secondUpDown.Name = "secondUpDown";
            this.secondUpDown.Size = new System.Drawing.Size(50, 21);
            this.secondUpDown.TabIndex = 1;
            // 
            // secondLabel
            // 
            this.secondLabel.AutoSize = true;
            this.secondLabel.Location = new System.Drawing.Point(154, 27);
            this.secondLabel.Text = "sec";
            this.secondLabel.Name = "secondLabel";
            // 
            // testButton: no simulator connection in this part; hidden.
            // 
            this.testButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.testButton.Name = "testButton";
            this.testButton.Visible = false;
            // 
            // OKCancelPanel
            // 
            this.OKCancelPanel.Controls.Add(this.OKButton);
            this.OKCancelPanel.Controls.Add(this.theCancelButton);
            this.OKCancelPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.OKCancelPanel.Name = "OKCancelPanel";
            this.OKCancelPanel.Size = new System.Drawing.Size(160, 81);
            this.OKCancelPanel.TabIndex = 1;
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.Location = new System.Drawing.Point(10, 52);
            this.OKButton.Text = "OK";
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(70, 25);
            this.OKButton.TabIndex = 0;
            this.OKButton.Click += new System.EventHandler(this.OnOKClicked);
            // 
            // theCancelButton
            // 
            this.theCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.theCancelButton.Location = new System.Drawing.Point(86, 52);
            this.theCancelButton.Text = "Cancel";
            this.theCancelButton.Name = "theCancelButton";
            this.theCancelButton.Size = new System.Drawing.Size(70, 25);
            this.theCancelButton.TabIndex = 1;
            this.theCancelButton.Click += new System.EventHandler(this.OnCancelClicked);
            // 
            // ScenarioElement
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.theCancelButton;
            this.ClientSize = new System.Drawing.Size(360, 340);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.bottomPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScenarioElement";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.bottomPanel.ResumeLayout(false);
            this.performWhenPanel.ResumeLayout(false);
            this.grpPerformWhen.ResumeLayout(false);
            this.grpPerformWhen.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).EndInit();
            this.OKCancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        protected System.Windows.Forms.Panel contentPanel;
        protected System.Windows.Forms.Panel bottomPanel;
        protected System.Windows.Forms.Panel performWhenPanel;
        protected System.Windows.Forms.GroupBox grpPerformWhen;
        protected System.Windows.Forms.RadioButton occursButton;
        protected System.Windows.Forms.RadioButton notOccursButton;
        protected System.Windows.Forms.RadioButton neverOccursButton;
        protected System.Windows.Forms.NumericUpDown minuteUpDown;
        protected System.Windows.Forms.NumericUpDown secondUpDown;
        protected System.Windows.Forms.Label minuteLabel;
        protected System.Windows.Forms.Label secondLabel;
        protected System.Windows.Forms.Button testButton;
        protected System.Windows.Forms.Panel OKCancelPanel;
        protected System.Windows.Forms.Button OKButton;
        protected System.Windows.Forms.Button theCancelButton;
    }
}
