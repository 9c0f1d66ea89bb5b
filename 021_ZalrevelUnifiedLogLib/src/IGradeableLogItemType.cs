namespace Zalrevel.UnifiedLogLib {

    /// <summary>
    /// A log item that can carry a numeric grade: comments, events and drug events.
    /// </summary>
    public interface IGradeableLogItemType {

        int NumericGrade { get; set; }

        bool IsValidNumericGrade { get; set; }
    }
}
