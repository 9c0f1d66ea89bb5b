namespace InstructorApplication
{
    /// <summary>
    /// Message published through the messenger to trigger an event by id from outside the events
    /// view.
    /// </summary>
    public class TriggerEvent
    {
        /// <summary>
        /// Get/Set eventID of the event to be triggered
        /// </summary>
        public string EventId { get; set; }

        /// <summary>
        /// Whether to check the event view if the event does not exist
        /// </summary>
        public bool IsUnsetEvent { get; set; }
    }
}
