// Stand-in for the outside CollapsibleGroupBox control (namespace Indigo), which is not served:
// a GroupBox with a collapse box in its top-left corner. Collapsed, it shows only its caption line
// and hides its child controls; a click on the box toggles it and raises CollapseBoxClickedEvent.
using System.Drawing;
using System.Windows.Forms;

namespace Indigo
{
    public class CollapsibleGroupBox : GroupBox
    {
        public delegate void CollapseBoxClickedEventHandler(object sender);

        public event CollapseBoxClickedEventHandler CollapseBoxClickedEvent;

        private static readonly Rectangle CollapseBox = new Rectangle(0, 1, 11, 11);
        private bool collapsed;
        private int fullHeight;

        public bool IsCollapsed
        {
            get { return collapsed; }
            set
            {
                if (value == collapsed)
                    return;
                collapsed = value;
                if (collapsed)
                {
                    fullHeight = Height;
                    Height = CollapseBox.Bottom + 4;
                }
                else
                    Height = fullHeight;
                foreach (Control child in Controls)
                    child.Visible = !collapsed;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!CollapseBox.Contains(e.Location))
                return;
            IsCollapsed = !IsCollapsed;
            CollapseBoxClickedEvent?.Invoke(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.FillRectangle(SystemBrushes.Window, CollapseBox);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, CollapseBox);
            int middle = CollapseBox.Top + CollapseBox.Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlText, CollapseBox.Left + 2, middle, CollapseBox.Right - 2, middle);
            if (collapsed)
                e.Graphics.DrawLine(SystemPens.ControlText, CollapseBox.Left + CollapseBox.Width / 2, CollapseBox.Top + 2, CollapseBox.Left + CollapseBox.Width / 2, CollapseBox.Bottom - 2);
        }
    }
}
