namespace SimMan
{
    partial class ConvulsionsAction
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

        #region Component Designer generated code
   
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.convulsionsGroupBox = new System.Windows.Forms.GroupBox();
            this.presetLabel = new System.Windows.Forms.Label();
            this.presetComboBox = new System.Windows.Forms.ComboBox();
            this.contentPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.performWhenPanel.SuspendLayout();
            this.grpPerformWhen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).BeginInit();
            this.OKCancelPanel.SuspendLayout();
            this.convulsionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.convulsionsGroupBox);
            this.contentPanel.Padding = new System.Windows.Forms.Padding(9);
            this.contentPanel.Size = new System.Drawing.Size(305, 265);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 265);
            this.bottomPanel.Padding = new System.Windows.Forms.Padding(9, 0, 9, 9);
            this.bottomPanel.Size = new System.Drawing.Size(305, 112);
            // 
            // performWhenPanel
            // 
            this.performWhenPanel.Location = new System.Drawing.Point(9, 0);
            this.performWhenPanel.Size = new System.Drawing.Size(344, 103);
            // 
            // grpPerformWhen
            // 
            this.grpPerformWhen.Size = new System.Drawing.Size(344, 103);
            // 
            // testButton
            // 
            this.testButton.Location = new System.Drawing.Point(-145, 0);
            this.testButton.Size = new System.Drawing.Size(145, 74);
            // 
            // OKCancelPanel
            // 
            this.OKCancelPanel.Location = new System.Drawing.Point(353, 74);
            this.OKCancelPanel.Size = new System.Drawing.Size(0, 29);
            // 
            // OKButton
            // 
            this.OKButton.Size = new System.Drawing.Size(70, 25);
            // 
            // theCancelButton
            // 
            this.theCancelButton.Location = new System.Drawing.Point(-70, 4);
            this.theCancelButton.Size = new System.Drawing.Size(70, 25);
            // 
            // convulsionsGroupBox
            // 
            this.convulsionsGroupBox.Controls.Add(this.presetLabel);
            this.convulsionsGroupBox.Controls.Add(this.presetComboBox);
            this.convulsionsGroupBox.Location = new System.Drawing.Point(19, 13);
            this.convulsionsGroupBox.Name = "convulsionsGroupBox";
            this.convulsionsGroupBox.Size = new System.Drawing.Size(274, 109);
            this.convulsionsGroupBox.TabIndex = 0;
            this.convulsionsGroupBox.TabStop = false;
            this.convulsionsGroupBox.Text = "<Convulsions>";
            // 
            // presetLabel
            // 
            this.presetLabel.AutoSize = true;
            this.presetLabel.Location = new System.Drawing.Point(37, 49);
            this.presetLabel.Name = "presetLabel";
            this.presetLabel.Size = new System.Drawing.Size(64, 14);
            this.presetLabel.TabIndex = 1;
            this.presetLabel.Text = "<Preset:>";
            // 
            // presetComboBox
            // 
            this.presetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetComboBox.FormattingEnabled = true;
            this.presetComboBox.Location = new System.Drawing.Point(128, 41);
            this.presetComboBox.Name = "presetComboBox";
            this.presetComboBox.Size = new System.Drawing.Size(121, 22);
            this.presetComboBox.TabIndex = 0;
            // 
            // ConvulsionsAction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 377);
            this.Name = "ConvulsionsAction";
            this.contentPanel.ResumeLayout(false);
            this.bottomPanel.ResumeLayout(false);
            this.performWhenPanel.ResumeLayout(false);
            this.grpPerformWhen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.secondUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minuteUpDown)).EndInit();
            this.OKCancelPanel.ResumeLayout(false);
            this.convulsionsGroupBox.ResumeLayout(false);
            this.convulsionsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox convulsionsGroupBox;
        private System.Windows.Forms.Label presetLabel;
        private System.Windows.Forms.ComboBox presetComboBox;



        public enum CONVULSION
        {
            NOCHANGE = 0,
            OFF = 1
        }

    }
}
