using System.Drawing;
using System.Windows.Forms;

namespace SimMan
{
    /// <summary>
    /// An output field of a frame: the event that leaves the frame through it (the class name of
    /// its dialog in OutputType, or a type without a dialog for a text event whose name is
    /// OutputText), the event's attributes, TCL code and shown text, and a comment.
    /// </summary>
    public class MyCanvas : Control
    {
        /// <summary>The number of the field in its frame, from 1.</summary>
        public int outputField;
        public string Comment;
        public string CommentOutputText;
        public string OutputType;
        public string OutputAttr;
        public string OutputCode;
        public string OutputText;
        /// <summary>Whether a connection starts at this field; set by ScenEdit.updateAllCanvasConnectionFlags.</summary>
        public bool Connected;

        public MyCanvas(int field)
        {
            outputField = field;
            Height = 16;
            BackColor = Color.White;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            string text = OutputText ?? "";
            if (Comment != null)
            {
                text += "  /* " + Comment + " */";
            }
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, text, Font, new Rectangle(2, 1, Width - 14, Height - 2), ForeColor, TextFormatFlags.EndEllipsis);
            e.Graphics.FillRectangle(Connected ? Brushes.Blue : Brushes.LightGray, Width - 10, 4, 7, 7);
        }
    }
}
