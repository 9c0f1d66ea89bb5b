using System.Drawing;

namespace SimMan
{
    /// <summary>
    /// A transition from an output field of one frame to another frame. Its line in the diagram
    /// text is "source name TAB destination name TAB output field TAB Label|Line" (see
    /// FrameIconComponent); a label connection is drawn as the destination's name beside the
    /// output instead of a line.
    /// </summary>
    public class Connection
    {
        public FrameIconComponent sourceComponent;
        public FrameIconComponent destComponent;
        /// <summary>The names of the frames when the connection was made (or pasted).</summary>
        public string sourceComponentString;
        public string destComponentString;
        /// <summary>The output field of the source frame the connection starts at.</summary>
        public int StartArea;
        /// <summary>The input area of the destination frame; frames have one, 1.</summary>
        public int EndArea;
        public bool StateLabel;

        public Connection(FrameIconComponent src, FrameIconComponent dst, int startArea, int endArea, bool label)
        {
            sourceComponent = src;
            destComponent = dst;
            sourceComponentString = src.nativeID;
            destComponentString = dst.nativeID;
            StartArea = startArea;
            EndArea = endArea;
            StateLabel = label;
        }

        /// <summary>Draws the connection on the design area, whose coordinates the frames' locations are in.</summary>
        public void draw(Graphics g)
        {
            MyCanvas output = sourceComponent.getCanvasFromPartNum(StartArea);
            if (output == null)
            {
                return;
            }
            Point from = new Point(sourceComponent.Left + output.Right, sourceComponent.Top + output.Top + output.Height / 2);
            if (StateLabel)
            {
                g.DrawString("-> " + destComponent.GetDisplayTitle(), SystemFonts.DefaultFont, Brushes.Blue, from);
            }
            else
            {
                g.DrawLine(Pens.Blue, from, new Point(destComponent.Left, destComponent.Top + 8));
            }
        }

        public override string ToString()
        {
            return sourceComponent.nativeID + "\t" + destComponent.nativeID + "\t" + StartArea + "\t" + (StateLabel ? "Label" : "Line") + "\n";
        }
    }
}
