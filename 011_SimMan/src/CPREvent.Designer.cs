namespace SimMan
{
    partial class CPREvent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CPREvent));
            this.detectBox = new System.Windows.Forms.GroupBox();
            this.compButton = new System.Windows.Forms.RadioButton();
            this.ventButton = new System.Windows.Forms.RadioButton();
            this.startedButton = new System.Windows.Forms.RadioButton();
            this.stoppedButton = new System.Windows.Forms.RadioButton();
            this.accButton = new System.Windows.Forms.RadioButton();
            this.secondsUpDown = new SimMan.FormattedNumericUpDown();
            this.secondsLabel = new System.Windows.Forms.Label();
            this.CPRButton = new System.Windows.Forms.RadioButton();
            this.contentPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.performWhenPanel.SuspendLayout();
            this.grpPerformWhen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).BeginInit();
            this.OKCancelPanel.SuspendLayout();
            this.detectBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondsUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.secondsLabel);
            this.contentPanel.Controls.Add(this.secondsUpDown);
            this.contentPanel.Controls.Add(this.accButton);
            this.contentPanel.Controls.Add(this.stoppedButton);
            this.contentPanel.Controls.Add(this.startedButton);
            this.contentPanel.Controls.Add(this.detectBox);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // secondUpDown
            // 
            resources.ApplyResources(this.secondUpDown, "secondUpDown");
            // 
            // minuteUpDown
            // 
            resources.ApplyResources(this.minuteUpDown, "minuteUpDown");
            // 
            // testButton
            // 
            resources.ApplyResources(this.testButton, "testButton");
            // 
            // OKCancelPanel
            // 
            resources.ApplyResources(this.OKCancelPanel, "OKCancelPanel");
            // 
            // theCancelButton
            // 
            resources.ApplyResources(this.theCancelButton, "theCancelButton");
            // 
            // detectBox
            // 
            this.detectBox.Controls.Add(this.CPRButton);
            this.detectBox.Controls.Add(this.compButton);
            this.detectBox.Controls.Add(this.ventButton);
            resources.ApplyResources(this.detectBox, "detectBox");
            this.detectBox.Name = "detectBox";
            this.detectBox.TabStop = false;
            // 
            // compButton
            // 
            resources.ApplyResources(this.compButton, "compButton");
            this.compButton.Name = "compButton";
            // 
            // ventButton
            // 
            this.ventButton.Checked = true;
            resources.ApplyResources(this.ventButton, "ventButton");
            this.ventButton.Name = "ventButton";
            this.ventButton.TabStop = true;
            // 
            // startedButton
            // 
            this.startedButton.Checked = true;
            resources.ApplyResources(this.startedButton, "startedButton");
            this.startedButton.Name = "startedButton";
            this.startedButton.TabStop = true;
            // 
            // stoppedButton
            // 
            resources.ApplyResources(this.stoppedButton, "stoppedButton");
            this.stoppedButton.Name = "stoppedButton";
            // 
            // accButton
            // 
            resources.ApplyResources(this.accButton, "accButton");
            this.accButton.Name = "accButton";
            // 
            // secondsUpDown
            // 
            resources.ApplyResources(this.secondsUpDown, "secondsUpDown");
            this.secondsUpDown.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.secondsUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.secondsUpDown.Name = "secondsUpDown";
            this.secondsUpDown.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // secondsLabel
            // 
            resources.ApplyResources(this.secondsLabel, "secondsLabel");
            this.secondsLabel.Name = "secondsLabel";
            // 
            // CPRButton
            // 
            resources.ApplyResources(this.CPRButton, "CPRButton");
            this.CPRButton.Name = "CPRButton";
            // 
            // CPREvent
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "CPREvent";
            this.contentPanel.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.performWhenPanel.ResumeLayout(false);
            this.grpPerformWhen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).EndInit();
            this.OKCancelPanel.ResumeLayout(false);
            this.detectBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.secondsUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox detectBox;
        private System.Windows.Forms.RadioButton ventButton;
        private System.Windows.Forms.RadioButton compButton;
        private System.Windows.Forms.RadioButton startedButton;
        private System.Windows.Forms.RadioButton stoppedButton;
        private System.Windows.Forms.RadioButton accButton;
        private System.Windows.Forms.Label secondsLabel;
        private FormattedNumericUpDown secondsUpDown;
        private System.EventHandler checkHandler;
        private System.Windows.Forms.RadioButton CPRButton;
    }
}
