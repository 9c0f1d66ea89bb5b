namespace LordaLor
{
       /// <summary>
       /// What is known of one simulator event: its id, count, values and where it can come from.
       /// </summary>
       public interface IEventInfo
       {
              int Count { get; }
              string EventId { get; }
              bool FoundInScenario { get; }
              bool CanBeTriggeredBySensor { get; }
              string[] Values { get; }
       }
}
