/*
 * Checks the EventInfo wrapper over the RPC record. Construction copies count, sensor flag and
 * values, and replaces the Short prefix of a compressed id with "Zalrevel.Event.". Compress turns
 * that prefix back into Short, while ids of other forms pass both ways unchanged. Values is copied
 * from the record and is empty when the record has none.
 */
using LordaLor;
using Xunit;

public class EventInfoTests
{
    private const string Short = "\u274C";

    [Fact]
    public void EventIdLosesAndRegainsTheEventPrefix()
    {
        var record = new NetRpcLib.EventInfo { count = 3, eventId = Short + "Cough", foundInScenario = true, hasSensorOnManikin = true };
        IEventInfo info = new EventInfo(record);

        Assert.Equal("Zalrevel.Event.Cough", info.EventId);
        Assert.Equal(3, info.Count);
        Assert.True(info.CanBeTriggeredBySensor);
        Assert.Equal(Short + "Cough", EventInfo.Compress(info.EventId));
        // Ids of other kinds pass both ways unchanged.
        Assert.Equal("Zalrevel.Response.Cough", EventInfo.Compress("Zalrevel.Response.Cough"));
        Assert.Equal("Cough", EventInfo.Decompress("Cough"));
        Assert.Equal("", EventInfo.Decompress(""));
    }

    [Fact]
    public void ValuesAreACopyAndNeverNull()
    {
        var record = new NetRpcLib.EventInfo { eventId = "x", values = new[] { "a", "b" } };
        var info = new EventInfo(record);
        // The record is changed after construction, so equal values afterwards show that the
        // wrapper holds its own copy.
        record.values[0] = "changed";

        Assert.Equal(new[] { "a", "b" }, info.Values);
        Assert.Empty(new EventInfo(new NetRpcLib.EventInfo { eventId = "x" }).Values);
    }
}
