namespace NetRpcLib
{
    /// <summary>
    /// The network record of one simulator event: how often it occurred, its id, whether the
    /// scenario holds it, whether a manikin sensor can raise it, and its values.
    /// </summary>
    public class EventInfo
    {
        public int count;
        public string eventId;
        public bool foundInScenario;
        public bool hasSensorOnManikin;
        public string[] values;
    }
}
