/*
 * Abstracts a text-prompt dialog. The caller sets the title, question, button captions and icon,
 * calls ShowDialog for a nullable result, then reads Input.
 */
using System;
using System.Drawing;

namespace InstructorApplication
{
    public interface ITextInputDialog
    {
        String Title { get; set; }
        String Question { get; set; }
        String Ok { get; set; }
        String Cancel { get; set; }
        String Input { get; set; }
        Icon Icon { get; set; }
        Nullable<bool> ShowDialog();
    }
}
