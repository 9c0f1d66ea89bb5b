/*
 * Wraps an event record received through NetRpcLib in a read-only object, expanding its shortened
 * id and taking its own copy of the values. Compress and Decompress work as a pair: an id that
 * starts with the long prefix is shortened to one marker character plus the rest, and a leading
 * marker is turned back into that prefix.
 */
namespace LordaLor
{
       class EventInfo : IEventInfo
       {
              private int count;
              public int Count
              {
                     get
                     {
                            return count;
                     }
              }

              private string eventId;
              public string EventId
              {
                     get
                     {
                            return eventId;
                     }
              }

              private bool foundInScenario;
              public bool FoundInScenario
              {
                     get
                     {
                            return foundInScenario;
                     }
              }

              private bool canBeTriggeredBySensor;
              public bool CanBeTriggeredBySensor
              {
                     get
                     {
                            return canBeTriggeredBySensor;
                     }
              }

              private string[] values;
              public string[] Values
              {
                     get
                     {
                            return values;
                     }
              }

              private const string ZalrevelEventLong = "Zalrevel.Event.";
              private const char ZalrevelEventShort = (char)(0x274C);

              /// <summary>
              /// The count and the flags are copied as they are; hasSensorOnManikin becomes
              /// CanBeTriggeredBySensor.
              /// </summary>
              public EventInfo(NetRpcLib.EventInfo info)
              {
                     count = info.count;
                     eventId = Decompress(info.eventId);
                     foundInScenario = info.foundInScenario;
                     canBeTriggeredBySensor = info.hasSensorOnManikin;
                     // A null or empty source gives a new empty array, so Values is never null
                     // after construction.
                     if (info.values == null || info.values.Length == 0)
                     {
                            values = new string[0];
                            return;
                     }
                     // The values go into a separate array, so later changes to info.values do not
                     // reach this object.
                     values = new string[info.values.Length];
                     info.values.CopyTo(values, 0);
              }

              /// <summary>
              /// For example, "Zalrevel.Event.Start" becomes the marker followed by "Start", which
              /// is 14 characters shorter. Any other id is returned unchanged.
              /// </summary>
              internal static string Compress(string id)
              {
                     if (id.StartsWith(ZalrevelEventLong))
                            return ZalrevelEventShort + id.Substring(ZalrevelEventLong.Length);

                     return id;
              }

              internal static string Decompress(string id)
              {
                     // The length check keeps an empty id from being indexed. The marker followed
                     // by "Start" turns back into "Zalrevel.Event.Start".
                     if ((id.Length > 0) && (id[0] == ZalrevelEventShort))
                            return ZalrevelEventLong + id.Substring(1);

                     return id;
              }
       }
}
