namespace InstructorApplication
{
    partial class AddCommentDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCommentDialog));
            this.moodImages = new System.Windows.Forms.ImageList(this.components);
            this.commentControl1 = new ElteNo.CommentControl();
            this.SuspendLayout();
            // 
            // moodImages
            // 
            this.moodImages.Images.AddRange(new System.Drawing.Image[] { (System.Drawing.Image)resources.GetObject("moodImages.negative"), (System.Drawing.Image)resources.GetObject("moodImages.neutral"), (System.Drawing.Image)resources.GetObject("moodImages.positive") });
            this.moodImages.TransparentColor = System.Drawing.Color.Transparent;
            this.moodImages.Images.SetKeyName(0, "icon negative.png");
            this.moodImages.Images.SetKeyName(1, "icon neutral.png");
            this.moodImages.Images.SetKeyName(2, "icon positive.png");
            // 
            // commentControl1
            // 
            this.commentControl1.AllowCloseAfterPost = false;
            this.commentControl1.AllowUndock = false;
            resources.ApplyResources(this.commentControl1, "commentControl1");
            this.commentControl1.BackColor = System.Drawing.Color.Transparent;
            this.commentControl1.BaseColor = System.Drawing.Color.Transparent;
            this.commentControl1.CornerRadius = 6;
            this.commentControl1.DisplayName = null;
            this.commentControl1.DisplayStyle = ElteNo.GenericUserControl.DisplayStyleEnum.InputLabel;
            this.commentControl1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.commentControl1.GradientColorEnd = System.Drawing.Color.Empty;
            this.commentControl1.GradientColorStart = System.Drawing.Color.Empty;
            this.commentControl1.Hidden = false;
            this.commentControl1.IsActiveTab = false;
            this.commentControl1.IsTabbed = false;
            this.commentControl1.LinkboxDisconnected = false;
            this.commentControl1.Name = "commentControl1";
            this.commentControl1.OriginalControl = null;
            this.commentControl1.PaintBevel = false;
            this.commentControl1.PaintGradient = false;
            this.commentControl1.Paused = false;
            this.commentControl1.ShowCaptionBarButtons = false;
            this.commentControl1.ShowWarning = false;
            this.commentControl1.TabLeft = 12;
            this.commentControl1.ToolStripEnable = true;
            this.commentControl1.Undocked = false;
            // 
            // AddCommentDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = InstructorApplication.Properties.Resources.DialogBackground;
            this.Controls.Add(this.commentControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddCommentDialog";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ImageList moodImages;
        private ElteNo.CommentControl commentControl1;
    }
}
