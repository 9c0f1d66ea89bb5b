namespace DirectoryLib.Model
{
    /// <summary>
    /// A named quality setting of a device ("Low", "High", ...): the device selects a format whose
    /// frame size lies between Minimum and Maximum.
    /// </summary>
    public class QualityRange
    {
        public string Name { get; set; }
        public MediaResolution Minimum { get; set; }
        public MediaResolution Maximum { get; set; }
    }
}
