namespace SimMan
{
    /// <summary>
    /// An action of a frame: the class name of its dialog, the text shown in the frame, its TCL
    /// code and the attribute string that the dialog's UnPackAttributes reads.
    /// </summary>
    public class ActionListObject
    {
        public string Name;
        public string Identification;
        public string AssociatedCode;
        public string Attributes;

        public ActionListObject(string name, string identification, string associatedCode, string attributes)
        {
            Name = name;
            Identification = identification;
            AssociatedCode = associatedCode;
            Attributes = attributes;
        }
    }
}
