namespace NetRpcLib
{
    /// <summary>The network record of an event the client triggers: its id.</summary>
    public class EventValue
    {
        public string eventId;
    }

    /// <summary>
    /// The network record of a drug given: the drug event, the route, the dose in its standard unit
    /// (0 keeps the current dose), the dose and unit as the instructor registered them, and the
    /// seconds the administration is capped to (0 takes the drug event's own).
    /// </summary>
    public class UnifiedDrugAdministration
    {
        public string drugEvent;
        public string route;
        public double isoDose;
        public string doseAndUnitAsRegistered;
        public int capTotalSeconds;
    }

    /// <summary>A named argument of a session log entry.</summary>
    public class LogArgument
    {
        public string name;
        public string value;
    }
}
