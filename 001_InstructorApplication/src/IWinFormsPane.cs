/*
 * Lets a pane expose a Windows Forms control for hosting.
 */
using System.Windows.Forms;

namespace InstructorApplication
{
    interface IWinFormsPane
    {
        Control Control { get; }
    }
}
