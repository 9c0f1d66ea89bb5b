/*
 * Tests the player's model and helpers, building each input in memory. The areas covered are the
 * CPR card document, the fallback guideline XML, the video timeline mapper, the BLS result parser,
 * the repair of log timestamps, the timeline view model, a numeric event view model, the wave
 * format and the Caliburn.Micro platform setup. Static helpers at the end build vital-sign series,
 * events and parameters, so each test states only the values it checks. One test switches the
 * thread culture and restores it in a finally block, so later tests on the same thread see the
 * original culture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using DramevanPlayer.Feed;
using DramevanPlayer.Feed.Audio;
using DramevanPlayer.Model;
using DramevanPlayer.Utilities;
using DramevanPlayer.ViewModels;
using LiquidTechnologies.Runtime.Net40;
using Xunit;
using Zalrevel.CPRCardDataLib;
using Zalrevel.UnifiedLogLib;

public class PlayerTests
{
    [Fact]
    public void CprCardDocumentReadsSessionsAndItsChecksumFollowsTheContent()
    {
        var data = new CPRCardData();
        data.FromXml("<CPRCardData><Session><CardNo>C7</CardNo><TimeStamp>2020-03-04T10:11:12</TimeStamp><SessionType>Real</SessionType>"
            + "<Cycles>3</Cycles><Compressions>90</Compressions><Duration_Seconds>60</Duration_Seconds><AverageDepth_mm>52</AverageDepth_mm>"
            + "<AverageRate_perMinute>110</AverageRate_perMinute><AdequateDepth_Percent>80</AdequateDepth_Percent><AdequateRate_Percent>70</AdequateRate_Percent>"
            + "<HandsOnTime_Seconds>50</HandsOnTime_Seconds><Depth_mm>1</Depth_mm><Depth_mm>5</Depth_mm></Session></CPRCardData>");

        var session = data.SessionCol[0];
        Assert.Equal("C7", session.CardNo);
        Assert.True(session.IsValidSessionType);
        Assert.Equal(Zalrevel.CPRCardDataLib.Enumerations.SessionTypeType.Real, session.SessionTypeA);
        // No Patient element was given, so its validity flag stays false, while SessionType was
        // given and is valid.
        Assert.False(session.IsValidPatient);
        // The two Depth_mm elements are read in document order into one collection.
        Assert.Equal(new[] { 1, 5 }, session.Depth_mmCol.ToArray());

        // Saving with Windows line ends must give CRLF pairs without doubling the carriage return.
        string saved = data.ToXml(true, SaveOptions.None, EOLType.WindowsCRLF);
        Assert.Contains("\r\n", saved);
        Assert.DoesNotContain("\r\r", saved);
        // The hash taken before the edit must differ from the one after Cycles goes from 3 to 4.
        string hash = data.GetMD5Hash(XmlSerializationContext.Default);
        session.Cycles = 4;
        Assert.NotEqual(hash, data.GetMD5Hash(XmlSerializationContext.Default));
    }

    [Fact]
    public void FallbackGuidelinesTakeValuesFromElementsOfTheSameNameAnywhere()
    {
        // The two limits use different forms: one is a value attribute and the other is element
        // text, both nested under Cpr. The parser must find each by element name and return its
        // value as a string.
        var xml = "<SimPad><Cpr><CompressionRateMin value='100'/><CompressionRateMax>120</CompressionRateMax></Cpr></SimPad>";
        var settings = DramevanPlayer.Helpers.BlsGuidelinesFallbackXmlParser.Create(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

        Assert.Equal("100", settings.CompressionRateMin.Value);
        Assert.Equal("120", settings.CompressionRateMax.Value);
    }

    [Fact]
    public void TimelineTimesSkipTheGapsBetweenRecordingsOfTheFirstDevice()
    {
        // Device 1's two recordings leave a gap of 40 from 160 to 200. Device 2 spans 90 to 240,
        // which sets how far device 1's first and last recordings are stretched.
        var mapper = new VideoMapper
        {
            Recordings = new List<DeviceRecording>
            {
                new DeviceRecording { DeviceId = 1, StartTime = 100, EndTime = 160 },
                new DeviceRecording { DeviceId = 1, StartTime = 200, EndTime = 230 },
                new DeviceRecording { DeviceId = 2, StartTime = 90, EndTime = 240 },
            }
        };

        Assert.Equal(1, mapper.NumberOfPauses);
        Assert.Equal(70 + 40, mapper.Length);      // the first recording stretched back to 90, the last on to 240
        // 210 lies after the pause, so the gap of 40 is taken off and gives 170. 150 lies before
        // it and maps to itself, which shows that times keep their origin and are not shifted by
        // the start at 90.
        Assert.Equal(210 - 40, mapper.MapTimeExcludePauses(210));
        Assert.Equal(150, mapper.MapTimeExcludePauses(150));
        // The reverse map adds the gap back: 170 on the pause-free timeline is 210 in recording
        // time.
        Assert.Equal(170 + 40, mapper.MapTimeIncludePauses(170));
    }

    [Fact]
    public void BlsResultsSplitCompressionsFromMarkersAndShocksFromOtherAedEvents()
    {
        var list = new EventList();
        // The compression carries both TimeSessionEnd (1300) and TimeEnd (1400), and EndTime must
        // come from TimeEnd.
        list.EvtCol.Add(Event(Enumerations.TYPEEvent.Compression, 1000,
            Param(Enumerations.TYPEEventParam.CompressionMeanRate, "110"), Param(Enumerations.TYPEEventParam.CompDepth, "52.5"),
            Param(Enumerations.TYPEEventParam.TimeSessionEnd, "1300"), Param(Enumerations.TYPEEventParam.TimeEnd, "1400"),
            Param(Enumerations.TYPEEventParam.HandsPositionError, "2")));
        list.EvtCol.Add(Event(Enumerations.TYPEEvent.AEDEvent, 2000, Param(Enumerations.TYPEEventParam.AED_Event, "Zalrevel.Event.Deliver shock")));
        list.EvtCol.Add(Event(Enumerations.TYPEEvent.AEDEvent, 3000, Param(Enumerations.TYPEEventParam.AED_Event, "Zalrevel.Event.Analyse")));

        var result = new BLSResultViewModel();
        BLSResultParser.Parse(result, list);

        var compression = result.Compressions[0];
        Assert.Equal(CompressionType.Compression, compression.Type);
        Assert.Equal(110, compression.CompMeanRate);
        Assert.Equal(52.5, compression.CompDepth);
        Assert.Equal(1400, compression.EndTime);
        // A HandsPositionError value of 2 must read as true.
        Assert.True(compression.CompHandposError);
        // Each AED event also adds a marker to Compressions, which gives 3 entries. Only the
        // shock, at 2000 ms, goes to Shocks, and only the other AED event goes to Events.
        Assert.Equal(3, result.Compressions.Count);
        Assert.All(result.Compressions.Skip(1), c => Assert.Equal(CompressionType.Marker, c.Type));
        Assert.Equal(2000, result.Shocks.Single().Msecs);
        Assert.Equal(new[] { "Zalrevel.Event.Analyse" }, result.Events.Select(e => e.EventId));
    }

    [Fact]
    public void ABreathWithoutVolumeLeavesTheVolumeRangeToTheOthers()
    {
        var list = new EventList();
        list.EvtCol.Add(Event(Enumerations.TYPEEvent.Ventilation, 1000, Param(Enumerations.TYPEEventParam.VentilationVolume, "500")));
        list.EvtCol.Add(Event(Enumerations.TYPEEvent.Ventilation, 2000, Param(Enumerations.TYPEEventParam.VentilationVolume, "0")));
        list.EvtCol.Add(Event(Enumerations.TYPEEvent.Ventilation, 3000, Param(Enumerations.TYPEEventParam.VentilationVolume, "650")));

        var result = new BLSResultViewModel();
        BLSResultParser.Parse(result, list);

        // The 0 ml breath still counts as one of the three ventilations, but it is left out of the
        // volume range, which then spans 500 to 650.
        Assert.Equal(3, result.Ventilations.Count);
        Assert.Equal(500, result.VentilationActualVolRange.Low);
        Assert.Equal(650, result.VentilationActualVolRange.High);
    }

    [Fact]
    public void TheTimeThatReallyElapsedInAFastForwardStaysInLaterTimestamps()
    {
        // The fast forward of 30 s starts at 1000 ms and stops at 31000 ms after 2000 ms of real
        // time, and a plain element follows at 32000 ms.
        var log = new Log { LogElements = new LogElementsType() };
        log.LogElements.LogElementCol.Add(new LogElementType { When_msec = 1000, LogItem = new AnyLogItemType { FastForwardStart = new FastForwardStartType { Seconds = 30 } } });
        log.LogElements.LogElementCol.Add(new LogElementType { When_msec = 31000, LogItem = new AnyLogItemType { FastForwardStop = new FastForwardStopType { ReallyElapsed_msec = 2000 } } });
        log.LogElements.LogElementCol.Add(new LogElementType { When_msec = 32000, LogItem = new AnyLogItemType() });

        // Only differences between timestamps are checked, so the UTC base date only anchors them.
        DramevanPlayer.Helpers.LogHelper.UpdateMissingTimestamps(log, new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc));

        var items = log.LogElements.LogElementCol;
        // The stop element keeps the start's timestamp, and the 2000 ms that really elapsed shows
        // only in the elements after it.
        Assert.Equal(items[0].Timestamp, items[1].Timestamp);
        // the 30 s skip took 2 s, and the next element came 1 s after the stop
        Assert.Equal(3000 * TimeSpan.TicksPerMillisecond, items[2].Timestamp - items[0].Timestamp);
    }

    [Fact]
    public void TheTimelineTakesTheBreathingRangeOfThePreferredSeriesAndReadsACommentWithoutText()
    {
        var vitals = new VitalSigns();
        // The awRR series (12 to 60) must be taken over the RR series (20 to 22) when the
        // respiratory range is set.
        vitals.VitalSignCol.Add(Series("Patient.awRR_BreathsPerMinute", 12, 60));
        vitals.VitalSignCol.Add(Series("Patient.RR_BreathsPerMinute", 20, 22));
        var log = new Log { LogElements = new LogElementsType() };
        // A comment with no text is the case the marker update must get through, and a non-null
        // EventMarkers shows that it finished.
        log.LogElements.LogElementCol.Add(new LogElementType { When_msec = 2000, LogItem = new AnyLogItemType { Comment = new CommentType() } });
        var events = new Caliburn.Micro.EventAggregator();
        var tracer = new DramevanPlayer.Helpers.DiagnosticsTracer();
        var timeline = new TimeLineViewModel(events, new VideoSyncManager(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1), false, tracer, events), tracer)
        {
            VitalSigns = vitals, TimeLineMaximum = 1000, LogFile = log
        };

        timeline.UpdateEventMarkersAndVitals();

        Assert.Equal(new[] { 12, 60 }, new[] { timeline.MinRespiratoryRateRange, timeline.MaxRespiratoryRateRange });
        Assert.NotNull(timeline.EventMarkers);
    }

    [Fact]
    public void ANumberEventIsKeptInTheLogAsTheSameTextOnEveryMachine()
    {
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // de-DE writes decimals with a comma. Reading "1.5" as 1.5 and writing 2.25 back as "2.25"
        // shows that the event value is parsed and formatted independently of the thread culture.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            var logItem = new AnyLogItemType { event_ = new EventType() };
            logItem.event_.EventValueCol.Add("1.5");
            var number = new DramevanPlayer.ViewModels.Events.DoubleEventViewModel(
                new Zalrevel.ScenarioFileLib.AnyViewItemType { DoubleEvent = new Zalrevel.ScenarioFileLib.DoubleEventType { Id = "Zalrevel.Event.Temperature" } }, logItem, () => { });

            Assert.Equal(1.5, number.DoubleValue);
            number.DoubleValue = 2.25;
            Assert.Equal("2.25", logItem.event_.EventValueCol[0]);
        }
        finally
        {
            // Restoring the saved culture keeps the German setting from reaching later tests on
            // this thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    private static VitalSignType Series(string id, params double[] values)
    {
        var series = new VitalSignType { Id = id };
        // Points are placed 10 time units apart, so only the values differ between series.
        for (var i = 0; i < values.Length; i++) series.VTCol.Add(new VTType { T = i * 10, V = values[i] });
        return series;
    }

    private static Evt Event(Enumerations.TYPEEvent type, long msecs, params Param[] parameters)
    {
        // The event's type and time are set first, then each parameter is added in the order
        // given.
        var evt = new Evt { Type = type, Msecs = msecs };
        foreach (var p in parameters) evt.ParamCol.Add(p);
        return evt;
    }

    private static Param Param(Enumerations.TYPEEventParam type, string value) { return new Param { Type = type, Value = value }; }
}

public class WaveFormatTests
{
    [Fact]
    public void AudioFormatIsReadCheckedAndWrittenAsCodecData()
    {
        var bytes = new byte[] { 1, 0, 2, 0, 0x44, 0xAC, 0, 0, 0x10, 0xB1, 2, 0, 4, 0, 16, 0 };  // PCM, 2 ch, 44100 Hz, 16 bit
        var format = new WaveFormatEx();
        format.SetFromByteArray(bytes);

        format.ValidateWaveFormat();
        // The 16 bytes that were read come back with two zero bytes added: 36 hex digits for 18
        // bytes of codec data.
        Assert.Equal("0100020044AC000010B10200040010000000", format.ToHexString());
        // With two 16-bit channels a block is 4 bytes, so a BlockAlign of 2 no longer fits and
        // validation must throw.
        format.BlockAlign = 2;
        Assert.Throws<ArgumentException>(() => format.ValidateWaveFormat());
    }
}

public class PlayerStartTests
{
    [Fact]
    public void OnceTheBootstrapperInstallsThePlatformTheProgramIsNotInADesigner()
    {
        // Installing the XAML platform provider, as the bootstrapper does, must leave design-mode
        // detection false under the test runner.
        Caliburn.Micro.PlatformProvider.Current = new Caliburn.Micro.XamlPlatformProvider();
        Assert.False(Caliburn.Micro.Execute.InDesignMode); // in a designer the bootstrapper and AppBootStrapper.Configure stop at once
    }
}
