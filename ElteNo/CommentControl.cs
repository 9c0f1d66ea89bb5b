using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NetClientLib;

namespace ElteNo
{
    /// <summary>The base of the docked user controls: their look (gradient, bevel) and their state in the console.</summary>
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

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (PaintGradient && !GradientColorStart.IsEmpty && !GradientColorEnd.IsEmpty && Width > 0 && Height > 0)
                using (var brush = new LinearGradientBrush(ClientRectangle, GradientColorStart, GradientColorEnd, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            if (PaintBevel)
                ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Etched);
        }
    }

    /// <summary>The judgement of an action in the session log (the comment's mood).</summary>
    public enum CorrectnessEnum
    {
        NOTSET,
        NOT_APPLICABLE,
        CORRECT,
        WRONG
    }

    /// <summary>The instructor's comment to the session log, with its mood; Post sends it to the session.</summary>
    public class CommentControl : GenericUserControl
    {
        private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly Label caption = new Label { Dock = DockStyle.Top, Height = 20, Text = "Comment" };
        private readonly FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
        private readonly Button post = new Button { Text = "Post", Enabled = false };
        private readonly Button cancel = new Button { Text = "Cancel" };
        private readonly RadioButton[] moods =
        {
            new RadioButton { Text = "Negative", Tag = CorrectnessEnum.WRONG, AutoSize = true },
            new RadioButton { Text = "Neutral", Tag = CorrectnessEnum.NOT_APPLICABLE, AutoSize = true },
            new RadioButton { Text = "Positive", Tag = CorrectnessEnum.CORRECT, AutoSize = true }
        };

        public CommentControl()
        {
            bar.Controls.AddRange(new Control[] { cancel, post });
            for (int i = moods.Length - 1; i >= 0; i--)
                bar.Controls.Add(moods[i]);
            Controls.AddRange(new Control[] { text, caption, bar });
            text.TextChanged += (s, e) => post.Enabled = text.Text.Trim().Length > 0;
            post.Click += (s, e) => Post();
            cancel.Click += (s, e) => OnClose?.Invoke(false);
        }

        /// <summary>Whether posting also closes (raises OnClose(true)); otherwise the box is emptied for the next comment.</summary>
        public bool AllowCloseAfterPost { get; set; }

        /// <summary>Raised as the comment is posted (true) or given up (false).</summary>
        public event Action<bool> OnClose;

        /// <summary>The chosen mood, NOTSET when none is chosen.</summary>
        public CorrectnessEnum Mood
        {
            get
            {
                foreach (RadioButton mood in moods)
                    if (mood.Checked)
                        return (CorrectnessEnum)mood.Tag;
                return CorrectnessEnum.NOTSET;
            }
        }

        public void FocusTextBox()
        {
            text.Focus();
            text.SelectionStart = text.Text.Length;
        }

        public void SetPresetComment(string comment)
        {
            text.Text = comment;
        }

        /// <summary>Sends the comment with its mood to the session log; a failed send is shown and the comment stays.</summary>
        public void Post()
        {
            string comment = text.Text.Trim();
            if (comment.Length == 0)
                return;
            try
            {
                NetClientManager.sGet().addComment(comment, Mood.ToString());
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, "Comment not posted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            text.Text = "";
            if (AllowCloseAfterPost)
                OnClose?.Invoke(true);
        }
    }
}
