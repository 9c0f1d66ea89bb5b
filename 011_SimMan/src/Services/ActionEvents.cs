/*
 * Holds the event names of the classic menus by category and passes each one to Unified through
 * AddAllRelevantItems on an instance. ManikinEventMenu reads the ABC and Misc arrays directly,
 * using each name as a resource key and as its menu item's Tag.
 */
namespace SimMan
{
    /// <summary>The ABC menu of the classic user convention, as events of the unified scenario.</summary>
    public class ABCActionEvent
    {
        public const string Category = "ABC";

        /// <summary>
        /// The foreach below and ManikinEventMenu both walk this array in order, so the order here
        /// is the menu order; a renamed string also changes the resource key that
        /// Params.resTranslate looks up.
        /// </summary>
        public static readonly string[] Events =
        {
            "Check airway patency", "Head tilt chin lift", "Jaw thrust", "Insert oropharyngeal airway",
            "Insert nasopharyngeal airway", "Insert advanced airway", "Check breathing", "Auscultate lungs",
            "Oxygen device", "Check pulse", "Check carotid pulse", "Auscultate heart", "Assess capillary refill time",
            "Insert IV", "Insert IO", "Attach 3-lead ECG", "Attach NIBP", "Apply pads",
        };

        public void AddAllRelevantItems()
        {
            foreach (string e in Events)
                Unified.AddClassicEvent(e, Category);
        }
    }

    /// <summary>The miscellaneous menu of the classic user convention.</summary>
    public class MiscActionEvent
    {
        public const string Category = "Misc";

        public static readonly string[] Events =
        {
            "Check for dangers", "Call for help", "Ask questions", "Comfort patient", "Assess skin",
            "Examine eyes", "Check temperature", "Auscultate abdomen", "Measure bedside glucose", "Log roll",
            "Head-to-toe examination", "Discharge patient",
        };

        public void AddAllRelevantItems()
        {
            foreach (string e in Events)
                Unified.AddClassicEvent(e, Category);
        }
    }

    /// <summary>The medication menu of the classic user convention: drugs and their routes.</summary>
    public class MedicationEvent
    {
        public const string Category = "Medications";

        /// <summary>
        /// Each row is { drug name, route }; the loop reads column 0 and column 1 of the same row,
        /// and the rectangular array makes every row carry both.
        /// </summary>
        private static readonly string[,] Drugs =
        {
            { "EPINEPHRINE", "IV" }, { "AMIODARONE", "IV" }, { "ATROPINE", "IV" }, { "ADENOSINE", "IV" },
            { "NALOXONE", "IV" }, { "MORPHINE", "IV" }, { "GLUCOSE", "IV" }, { "ACETYLSALICYLIC", "PO" },
        };

        public void AddAllRelevantItems()
        {
            // GetLength(0) is the row count, 8 here; Drugs.Length would give 16, the count of all
            // cells.
            for (int i = 0; i < Drugs.GetLength(0); i++)
                Unified.AddDrugEvent(Drugs[i, 0], Category, Drugs[i, 1]);
        }
    }
}
