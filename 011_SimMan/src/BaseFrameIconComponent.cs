using System.Collections.Generic;
using System.Windows.Forms;
using Zalrevel.ScenarioFileLib;

namespace SimMan
{
    /// <summary>
    /// A frame of the diagram as the export and the save see it: its name and number, and its
    /// conversion to an execution element of the unified scenario.
    /// </summary>
    public class BaseFrameIconComponent : UserControl
    {
        /// <summary>The frame's name, e.g. "Frame_3"; connections and undo records refer to it.</summary>
        public string nativeID;

        /// <summary>The number at the end of the name ("Frame_3" gives 3), or 0 when it has none.</summary>
        public int getFrameNumber()
        {
            int i = nativeID.Length;
            while (i > 0 && char.IsDigit(nativeID[i - 1]))
            {
                i--;
            }
            return i < nativeID.Length ? int.Parse(nativeID.Substring(i)) : 0;
        }

        /// <summary>
        /// The frame as an execution element. Its storage id is native2numeric[nativeID] + 1: ScenEdit
        /// numbers the frames from 0 in the order of the design area's controls, so the first frame
        /// (Frame_0 of a loaded diagram) gets 1, the scenario's start element.
        /// </summary>
        public virtual ExecutionElementType ToUnifiedFormat(Dictionary<string, uint> native2numeric, Dictionary<int, MyCanvas> canvasMap, HashSet<uint> referredFromOthers)
        {
            ExecutionElementType element = new ExecutionElementType();
            element.StorageId = native2numeric[nativeID] + 1;
            return element;
        }
    }
}
