using System;
using System.Collections;

namespace SimMan
{
    /// <summary>
    /// One record of the undo/redo stacks: a newline-separated command string (command, element
    /// type, arguments), the text shown in the tool tip, and the child records of a composite.
    /// </summary>
    public class UndoItem
    {
        public string UndoString;
        public string Description;
        public ArrayList Composites = new ArrayList();

        public UndoItem(string undoString) : this(undoString, "")
        {
        }

        public UndoItem(string undoString, string description)
        {
            UndoString = undoString;
            Description = description;
        }

        public void addComposite(UndoItem item)
        {
            Composites.Add(item);
        }
    }

    /// <summary>
    /// An undo or redo record that does not match the diagram.
    /// </summary>
    public class UndoRedoException : Exception
    {
        public UndoRedoException(string message) : base(message)
        {
        }
    }
}
