/*
 * Builds a BLSResultViewModel from a logged CPR session's EventList. Parse runs a fixed sequence
 * of private steps. Each step scans eventlist.EvtCol, selects events by TYPEEvent, reads their
 * Param entries by TYPEEventParam, converts the string Value with int, long or double parsing, and
 * writes into the one view-model object it also returns. The summary steps read only the first
 * SessionInfo, SessionScore and SessionStatistics event. The per-event steps build the
 * compression, ventilation, event-time, AED event and shock lists. The static m_showAedOkPad flag
 * carries pad state from one event to the next and is reset at the start of ParseEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DramevanPlayer.Model;
using Zalrevel.UnifiedLogLib;
using System.Globalization;
using DramevanPlayer.ViewModels;

namespace DramevanPlayer.Utilities
{
    /// <summary>
    /// Holds no instance state; its only static field, m_showAedOkPad, is shared by every call to
    /// Parse in the process.
    /// </summary>
    public static class BLSResultParser
    {
        /// <summary>
        /// Fills result in place from eventlist by calling each step in turn. Any int.Parse,
        /// long.Parse or double.Parse failure on a param value throws out of Parse, so later steps
        /// do not run and result stays partly filled.
        /// </summary>
        public static void Parse(BLSResultViewModel result, EventList eventlist)
        {
            // Every step mutates the passed object and returns that same reference. Reassigning
            // result only keeps the local variable in step; the caller sees the changes through
            // the object it passed in.
            result = ParseCprSessionInfo(eventlist, result);
            result = ParseCprSessionScore(eventlist, result);
            // Must run after the info and score steps and before nothing that sets
            // TotalSessionSeconds. Its fallback to the last event time fires only while that
            // property is still 0.
            result = ParseCprSessionStatistics(eventlist, result);
            result = ParseCompressions(eventlist, result);
            result = ParseVentilations(eventlist, result);
            // Resets the static AED pad flag before looping, so each parse shows its first
            // AEDPadsOK event again.
            result = ParseEvents(eventlist, result);
            result = ParseEventCollection(eventlist, result);
        }

        /// <summary>
        /// Produces one Compression entry per log event, in EvtCol order. Compression events carry
        /// the measured values; every other event becomes a Marker that keeps only its Msecs.
        /// </summary>
        private static BLSResultViewModel ParseCompressions(EventList eventlist, BLSResultViewModel result)
        {
            var list = eventlist.EvtCol.ToList();

            // When EvtCol is empty, result.Compressions is not assigned and keeps whatever value
            // it already had.
            if (list != null
                && list.Count > 0)
            {
                var compressions = new List<Compression>();

                foreach (var evt in list)
                {
                    if (evt.Type == Enumerations.TYPEEvent.Compression)
                    {
                        var compression = new Compression();
                        compression.Msecs = evt.Msecs;
                        compression.Type = CompressionType.Compression;

                        // Only the first param of each type is used; later duplicates on the same
                        // event are ignored.
                        var compRateParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.CompressionMeanRate)
                            .FirstOrDefault();

                        if (compRateParam != null)
                        {
                            // int.Parse throws FormatException on non-integer text such as "98.5",
                            // which aborts the whole Parse.
                            compression.CompMeanRate = int.Parse(compRateParam.Value);
                        }

                        var depthParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.CompDepth)
                            .FirstOrDefault();

                        if (depthParam != null)
                        {
                            // InvariantCulture makes "54.5" parse as 54.5 whatever the machine's
                            // locale, where a comma-decimal locale would otherwise misread it.
                            compression.CompDepth = double.Parse(depthParam.Value, CultureInfo.InvariantCulture);
                        }

                        var compPeakTimeParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.CompMsecsToPeakDepth)
                            .FirstOrDefault();

                        if (compPeakTimeParam != null)
                        {
                            compression.CompPeakTime = long.Parse(compPeakTimeParam.Value);
                        }

                        var absPeakDepthParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.CompAbsoluteDepth)
                            .FirstOrDefault();

                        if (absPeakDepthParam != null)
                        {
                            compression.CompAbsolutePeakDepth = double.Parse(absPeakDepthParam.Value, CultureInfo.InvariantCulture);
                        }

                        var compRelPeakDepthParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.CompRelativeDepth)
                            .FirstOrDefault();

                        if (compRelPeakDepthParam != null)
                        {
                            compression.CompReleaseDepth = double.Parse(compRelPeakDepthParam.Value, CultureInfo.InvariantCulture);
                        }

                        var startTimeParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.TimeSessionEnd)
                            .FirstOrDefault();

                        if (startTimeParam != null)
                        {
                            // Stores the TimeSessionEnd param value as the compression's EndTime.
                            compression.EndTime = long.Parse(startTimeParam.Value);
                        }

                        var endTimeParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.TimeEnd)
                            .FirstOrDefault();

                        if (endTimeParam != null)
                        {
                            // Assigned after the TimeSessionEnd value, so when an event carries
                            // both params the TimeEnd value is the one kept.
                            compression.EndTime = long.Parse(endTimeParam.Value);
                        }

                        var handPosErrorParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.HandsPositionError)
                            .FirstOrDefault();

                        if (handPosErrorParam != null)
                        {
                            var error = int.Parse(handPosErrorParam.Value);
                            // Any nonzero code counts as a hand position error: "0" gives false,
                            // "1" or "3" gives true.
                            compression.CompHandposError = error == 0 ? false : true;
                        }

                        compressions.Add(compression);
                    }
                    else
                    {
                        // Non-compression events still get an entry so the list stays aligned with
                        // the log timeline; EndTime is explicitly null to mark them as point
                        // events.
                        compressions.Add(new Compression
                        {
                            Msecs = evt.Msecs,
                            EndTime = null,
                            Type = CompressionType.Marker
                        });
                    }
                }

                result.Compressions = compressions;
            }

            return result;
        }

        /// <summary>
        /// Converts seconds since the Unix epoch to a local DateTime. A fractional value such as
        /// 1.5 keeps its half second because AddSeconds takes a double.
        /// </summary>
        private static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // The epoch DateTime has Unspecified kind, which ToLocalTime treats as UTC. The result
            // is therefore shifted by the machine's current offset from UTC.
            dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
            return dtDateTime;
        }

        /// <summary>
        /// Returns DateTime.MinValue when the value is flagged invalid, fails to parse, or carries
        /// a unit other than the two epoch units handled below. Callers cannot tell these cases
        /// apart from the result.
        /// </summary>
        private static DateTime ParseParamDateTimeField(Param p)
        {
            DateTime result = DateTime.MinValue;

            if (p.IsValidValue==false)
            {
                return result;
            }

            if (p.IsValidUnits==false)
            {
                // Without valid units the value is read as a date string. On failure TryParse
                // leaves result at default(DateTime), which equals MinValue.
                DateTime.TryParse(p.Value, out result);
            }
            else if (p.Units == Enumerations.TYPEUnit.TimeSecond)
            {
                var seconds = 0.0;
                // A failed parse leaves seconds at 0, which maps to the epoch itself rather than
                // to MinValue.
                double.TryParse(p.Value, out seconds);
                result = UnixTimeStampToDateTime(seconds);
            }
            else if (p.Units == Enumerations.TYPEUnit.TimeMillisecond1970)
            {
                double ms = 0.0;
                double.TryParse(p.Value, out ms);
                // Milliseconds are scaled to seconds before conversion, for example 1500 becomes
                // 1.5 seconds past the epoch.
                var seconds = ms / 1000.0;
                result = UnixTimeStampToDateTime(seconds);
            }

            // Reached unchanged as MinValue when the units are valid but neither TimeSecond nor
            // TimeMillisecond1970.
            return result;

        }

        /// <summary>
        /// Returns TimeSpan.MinValue for an invalid value; otherwise it interprets the number as
        /// seconds or milliseconds depending on the unit.
        /// </summary>
        private static TimeSpan ParseParamTimeSpanField(Param p)
        {
            TimeSpan result = TimeSpan.MinValue;
            if (p.IsValidValue==false)
            {
                return result;
            }

            double value = 0.0;
            // This overload parses with the current culture, unlike the InvariantCulture double
            // parses elsewhere in this class. A failed parse yields 0 and so TimeSpan.Zero.
            double.TryParse(p.Value, out value);

            // Only a valid TimeSecond unit selects seconds; a value of 90 becomes 1 minute 30
            // seconds here, but 90 milliseconds in every other case.
            if(p.IsValidUnits && p.Units == Enumerations.TYPEUnit.TimeSecond)
            {
                // assume seconds
                result = TimeSpan.FromSeconds(value);
            }
            else
            {
                // assume ms
                result = TimeSpan.FromMilliseconds(value);
            }

            return result;

        }

        /// <summary>
        /// Copies manikin, timing, scenario and participant details from the first SessionInfo
        /// event. Each field is set only if its param exists, so absent params leave earlier
        /// view-model values in place.
        /// </summary>
        private static BLSResultViewModel ParseCprSessionInfo(EventList eventlist, BLSResultViewModel result)
        {
            // Only the first SessionInfo event is read; any later ones are ignored.
            var evt = eventlist.EvtCol.Where(x =>
                x.Type == Enumerations.TYPEEvent.SessionInfo)
                .FirstOrDefault();

            if (evt != null)
            {
                // retrieve mannequin type
                var manikinType = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.ManikinType)
                    .FirstOrDefault();

                // add type to viewmodel
                if (manikinType != null)
                {
                    result.ManikinType = int.Parse(manikinType.Value);
                }

                // retrieve mannequin stiffness 
                var manikinStiffness = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.ManikinStiffness)
                    .FirstOrDefault();

                // add stiffness to viewmodel
                if (manikinStiffness != null)
                {
                    result.ManikinStiffness = int.Parse(manikinStiffness.Value);
                }

                // retrieve mannequin name 
                var manikinName = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.ManikinName)
                    .FirstOrDefault();

                // add name to viewmodel
                if (manikinName != null)
                {
                    result.ManikinName = manikinName.Value;
                }

                var paramTimeSessionStart = evt.ParamCol.Where(p =>
                    p.Type == Enumerations.TYPEEventParam.TimeSessionStart)
                    .FirstOrDefault();

                if (null != paramTimeSessionStart)
                {
                    // May store DateTime.MinValue when the param is invalid or in an unhandled
                    // unit (see ParseParamDateTimeField).
                    var timeSessionStart = ParseParamDateTimeField(paramTimeSessionStart);
                    result.StartTime = timeSessionStart;
                }

                var paramTimeSessionEnd = evt.ParamCol.Where(p =>
                    p.Type == Enumerations.TYPEEventParam.TimeSessionEnd)
                    .FirstOrDefault();

                if(null!= paramTimeSessionEnd)
                {
                    var timeSessionEnd = ParseParamDateTimeField(paramTimeSessionEnd);
                    result.EndTime = timeSessionEnd;
                }

                var paramSessionTime = evt.ParamCol.Where(p => p.Type == Enumerations.TYPEEventParam.SessionTime)
                    .FirstOrDefault();

                if (null != paramSessionTime)
                {
                    // May store TimeSpan.MinValue when the param is flagged invalid.
                    var totalTime = ParseParamTimeSpanField(paramSessionTime);
                    result.TotalTime = totalTime;
                }

                // Matches the param by its raw numeric type code rather than by an enumeration
                // member, and reads it into SimulationType.
                var paramSimulationType = evt.ParamCol.Where(p => (int)p.Type == 171)
                    .FirstOrDefault();

                if (null != paramSimulationType)
                {
                    result.SimulationType = int.Parse(paramSimulationType.Value);
                }

                var paramScenarioId = evt.ParamCol.Where(p => p.Type == Enumerations.TYPEEventParam.ScenarioID)
                    .FirstOrDefault();

                if (null != paramScenarioId)
                {
                    // The ScenarioID param is what fills CprProtocol.
                    result.CprProtocol = int.Parse(paramScenarioId.Value);
                }

                var paramParticipant = evt.ParamCol.Where(p => p.Type == Enumerations.TYPEEventParam.ParticipantName)
                    .FirstOrDefault();

                if (null != paramParticipant)
                {
                    result.Participant = paramParticipant.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies overall and per-category scores from the first SessionScore event, parsing each
        /// as a double with InvariantCulture.
        /// </summary>
        private static BLSResultViewModel ParseCprSessionScore(EventList eventlist, BLSResultViewModel result)
        {
            var evt = eventlist.EvtCol.Where(x =>
                x.Type == Enumerations.TYPEEvent.SessionScore)
                .FirstOrDefault();

            if (evt != null)
            {
                //OVERALL CPR SCORE
                var overallCprScoreParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.TotalResult)
                    .FirstOrDefault();

                if (overallCprScoreParam != null)
                {
                    result.OverallScore = double.Parse(overallCprScoreParam.Value, CultureInfo.InvariantCulture);
                }

                //OVERALL COMPRESSION SCORE
                var compOverallScoreParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.CompressionTotalScore)
                    .FirstOrDefault();

                if (compOverallScoreParam != null)
                {
                    result.CompOverallScore = double.Parse(compOverallScoreParam.Value, CultureInfo.InvariantCulture);
                }

                //OVERALL VENTILATION SCORE
                var ventOverallScoreParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.VentilationTotalScore)
                    .FirstOrDefault();

                if (ventOverallScoreParam != null)
                {
                    result.VentOverallScore = double.Parse(ventOverallScoreParam.Value, CultureInfo.InvariantCulture);
                }

                //BLEND CLASSIFICATION AVERAGE SCORE
                var blendClassificationAverageScoreParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.CategoryThreshBasic)
                    .FirstOrDefault();

                if (blendClassificationAverageScoreParam != null)
                {
                    result.CategoryThresholdBasic = double.Parse(blendClassificationAverageScoreParam.Value, CultureInfo.InvariantCulture);
                }

                //ASCEND CLASSIFICATION AVERAGE SCORE
                var ascendClassificationAverageScoreParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.CategoryThreshAdvanced)
                    .FirstOrDefault();

                if (ascendClassificationAverageScoreParam != null)
                {
                    result.CategoryThresholdAdvanced = double.Parse(ascendClassificationAverageScoreParam.Value, CultureInfo.InvariantCulture);
                }

                //FLOW TIME PERCENTAGE
                var flowTimePercentageParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.fFlowTimePercentage)
                    .FirstOrDefault();

                if (flowTimePercentageParam != null)
                {
                    result.FlowTimePercentage = double.Parse(flowTimePercentageParam.Value, CultureInfo.InvariantCulture);
                }

                // Records the score event's own timestamp in milliseconds, separately from the
                // rounded TotalSessionSeconds set by the statistics step.
                result.TotalSessionMilliSeconds = evt.Msecs;
            }

            return result;
        }

        /// <summary>
        /// Copies counts, means, percentages and inactivity figures from the first
        /// SessionStatistics event, normalising some units, then ensures TotalSessionSeconds is
        /// nonzero if any events exist.
        /// </summary>
        private static BLSResultViewModel ParseCprSessionStatistics(EventList eventlist, BLSResultViewModel result)
        {
            var evt = eventlist.EvtCol.Where(x =>
                x.Type == Enumerations.TYPEEvent.SessionStatistics)
                .FirstOrDefault();

            if (evt != null)
            {
                var compCountParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.CompressionCount)
                    .FirstOrDefault();

                if (compCountParam != null)
                {
                    result.CompCount = int.Parse(compCountParam.Value);
                }

                var compMeanDeptParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.CompressionMeanDepth)
                    .FirstOrDefault();

                if (compMeanDeptParam != null)
                {
                    // The value must be an integer string even when it is in hundredths, so "5450"
                    // is accepted but "54.5" throws.
                    int value = int.Parse(compMeanDeptParam.Value);
                    if (compMeanDeptParam.IsValidUnits == true && compMeanDeptParam.Units == Enumerations.TYPEUnit.Meter2xHundredth && value > 0)
                    {
                        // Integer division with +50 rounds half up, for example 5449 becomes 54
                        // and 5450 becomes 55. Zero, negative or other-unit values pass through
                        // unchanged.
                        value = (value + 50) / 100;
                    }
                    result.CompMeanDepth = value;
                }

                var compAverageDevDeptParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.CompressionSDevDepth)
                    .FirstOrDefault();

                if (compAverageDevDeptParam != null)
                {
                    int value = int.Parse(compAverageDevDeptParam.Value);
                    if (compAverageDevDeptParam.IsValidUnits == true && compAverageDevDeptParam.Units == Enumerations.TYPEUnit.Meter2xHundredth && value > 0)
                    {
                        // Plain integer division truncates here, for example 349 becomes 3, unlike
                        // the rounding used for mean depth.
                        value = value / 100;
                    }

                    result.CompStdDeviationDepth = value;
                }

                var compCorrectReleasePercentage = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.CompressionCorrectRelease)
                    .FirstOrDefault();

                if (compCorrectReleasePercentage != null)
                {
                    // Percentages are clamped at 0 from below by ParsePercentageValue; there is no
                    // upper bound.
                    result.CompCorrectReleasePercentage = ParsePercentageValue(compCorrectReleasePercentage);
                }

                var compCorrectpepDepthValue = evt.ParamCol.Where(x =>
                x.Type == Enumerations.TYPEEventParam.CorrectCompDepth)
                .FirstOrDefault();

                if (compCorrectpepDepthValue != null)
                {
                    result.CompCorrectDepthPercentage = ParsePercentageValue(compCorrectpepDepthValue);
                }

                var compCorrectRatePercentage = evt.ParamCol.Where(x =>
                x.Type == Enumerations.TYPEEventParam.CorrectCompRate)
                .FirstOrDefault();

                if (compCorrectRatePercentage != null)
                {
                    result.CompCorrectRatePercentage = ParsePercentageValue(compCorrectRatePercentage);
                }

                var compMeanRateParam = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.CompressionMeanRate)
                    .FirstOrDefault();

                if (compMeanRateParam != null)
                {
                    result.CompMeanRate = int.Parse(compMeanRateParam.Value);
                }


                var ventCountValue = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.VentilationCount)
                    .FirstOrDefault();

                if (ventCountValue != null)
                {
                    result.VentCount = int.Parse(ventCountValue.Value);
                }

                var ventMeanValue = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.VentilationMeanVolume)
                    .FirstOrDefault();

                if (ventMeanValue != null)
                {
                    result.VentMeanVolume = int.Parse(ventMeanValue.Value);
                    // The unit text is the enum member name lowercased, taken even when
                    // IsValidUnits is false.
                    result.VentMeanVolumeUnit = ventMeanValue.Units.ToString().ToLowerInvariant();
                }

                var ventCorrectVolumePercentage = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.VentilationClassCorrectVolume)
                    .FirstOrDefault();

                if (ventCorrectVolumePercentage != null)
                {
                    result.VentCorrectVolumePercentage = ParsePercentageValue(ventCorrectVolumePercentage);
                }

                var ventTooMuchVolumePercentage = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.VentilationClassTooMuchVolume)
                    .FirstOrDefault();

                if (ventTooMuchVolumePercentage != null)
                {
                    result.VentTooMuchVolumePercentage = ParsePercentageValue(ventTooMuchVolumePercentage);
                }

                var ventNotEnoughVolumePercentage = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.VentilationClassUnderVolume)
                    .FirstOrDefault();

                if (ventNotEnoughVolumePercentage != null)
                {
                    result.VentNotEnoughVolumePercentage = ParsePercentageValue(ventNotEnoughVolumePercentage);
                }


                var ventMeanRate = evt.ParamCol.Where(x =>
                    x.Type == Enumerations.TYPEEventParam.VentilationMeanRate)
                    .FirstOrDefault();

                if (ventMeanRate != null)
                {
                    result.VentMeanRate = int.Parse(ventMeanRate.Value);

                    // VentMeanRateUnit is left untouched when the units are not flagged valid.
                    if (ventMeanRate.IsValidUnits)
                    {
                        if (ventMeanRate.Units == Enumerations.TYPEUnit.ventilationsPerMin)
                        {
                            // The per-minute rate unit is shortened to "min"; every other unit
                            // uses its lowercased enum name.
                            result.VentMeanRateUnit = "min";
                        }
                        else
                        {
                            result.VentMeanRateUnit = ventMeanRate.Units.ToString().ToLowerInvariant();
                        }
                    }
                }


                // Adding 500 before dividing rounds to the nearest second, for example 12499 ms
                // gives 12 and 12500 ms gives 13.
                result.TotalSessionSeconds = (int)((evt.Msecs+500)/1000);

                var paramInactivityTimeSeconds = evt.ParamCol.Where(p => p.Type == Enumerations.TYPEEventParam.InactivityTimeSeconds)
                    .FirstOrDefault();

                if (null != paramInactivityTimeSeconds)
                {
                    result.InactivityTimeSeconds = int.Parse(paramInactivityTimeSeconds.Value);
                }

                var paramInactivityAverageTimeSeconds = evt.ParamCol.Where(p => p.Type == Enumerations.TYPEEventParam.InactivityAverageTimeSeconds)
                    .FirstOrDefault();

                if (null != paramInactivityAverageTimeSeconds)
                {
                    result.InactivityAverageTimeSeconds = int.Parse(paramInactivityAverageTimeSeconds.Value);
                }

                var paramCycles = evt.ParamCol.Where(p => p.Type == Enumerations.TYPEEventParam.CycleCount)
                    .FirstOrDefault();

                if (null != paramCycles)
                {
                    result.Cycles = int.Parse(paramCycles.Value);
                }

                var paramCorrectHandPosition= evt.ParamCol.Where(p => p.Type == Enumerations.TYPEEventParam.CorrectHandPos)
                    .FirstOrDefault();

                if (null != paramCorrectHandPosition)
                {
                    result.CorrectHandPositionPercentage = ParsePercentageValue(paramCorrectHandPosition);
                }
            }

            // if we can't get total session seconds from the scorecard event, 
            // fallback to using the last event time in the eventlist
            if (result.TotalSessionSeconds==0 && eventlist.EvtCol.Any())
            {
                // Fires when no statistics event was found or its Msecs rounded to 0. It uses the
                // largest Msecs in the log, truncated, so 12999 ms gives 12. With an empty EvtCol
                // the value stays 0.
                result.TotalSessionSeconds = (int)(eventlist.EvtCol.Max(x => x.Msecs)/1000);
            }

            return result;
        }

        /// <summary>
        /// Collects a (start, end) pair for every ventilation and compression event, in EvtCol
        /// order, into result.EventTimes.
        /// </summary>
        private static BLSResultViewModel ParseEventCollection(EventList eventlist, BLSResultViewModel result)
        {
            var list = eventlist.EvtCol.ToList();

            if (list != null
                && list.Count > 0)
            {
                var eventTimes = new List<Tuple<long, long>>();

                foreach (var evt in list)
                {
                    if (evt.Type == Enumerations.TYPEEvent.Ventilation 
                        || evt.Type == Enumerations.TYPEEvent.Compression)
                    {
                        // Defaults to 0 so events without a TimeSessionEnd param still get a pair.
                        var endTime = 0l;
                        var endTimeParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.TimeSessionEnd)
                            .FirstOrDefault();

                        if (endTimeParam != null)
                        {
                            endTime = long.Parse(endTimeParam.Value);
                        }

                        // Item1 is the event's Msecs, and Item2 is the parsed TimeSessionEnd value
                        // or 0.
                        eventTimes.Add(new Tuple<long,long>(evt.Msecs,endTime));
                    }
                }

                // Not assigned when EvtCol is empty, so any previous EventTimes value is kept.
                result.EventTimes = eventTimes;
            }

            return result;
        }

        /// <summary>
        /// Parses an integer percentage and lifts negatives to 0, so "-1" gives 0 and "120" stays
        /// 120. Non-integer text throws.
        /// </summary>
        private static int ParsePercentageValue(Param compCorrectReleasePercentage)
        {
            var value = int.Parse(compCorrectReleasePercentage.Value);
            if (value < 0)
            {
                value = 0;
            }

            return value;
        }

        /// <summary>
        /// Splits the log into two lists. Events receives AEDEvent entries whose AED_Event text is
        /// not a shock delivery. Shocks receives Shock events, delivery AEDEvents, and every AED
        /// state or ECG rhythm entry that ParseEventParams recognises. Any shock or AED event also
        /// sets ExcludeFlowFraction.
        /// </summary>
        private static BLSResultViewModel ParseEvents(EventList eventlist, BLSResultViewModel result)
        {
            var list = eventlist.EvtCol.ToList();
            if (list != null
                && list.Count > 0)
            {
                // initialize normal event list
                var events = new List<BLSEvent>();

                // initialize separate list of shocks
                var shocks = new List<BLSEvent>();

                // flag to ensure only one AED ok pad event is added
                m_showAedOkPad = true;

                // loop all log events to interpret events
                foreach (var eventlistEvent in list)
                {
                    // take a copy of the eventtype
                    var eventType = eventlistEvent.Type;

                    // parse some important event params independently of the event type
                    ParseEventParams(eventlistEvent, shocks);

                    // interpret the event type
                    switch (eventType)
                    {
                        // Rejected and accepted shocks only mark the flow fraction as excluded;
                        // they add no list entry.
                        case Enumerations.TYPEEvent.ShockRejected:
                        case Enumerations.TYPEEvent.ShockAccepted:
                            ExcludeFlowFraction(result);
                            break;

                        // ParseEventParams has already run for this event, so any AED-derived
                        // entry for it precedes this Shock entry in the shocks list.
                        case Enumerations.TYPEEvent.Shock:
                            ExcludeFlowFraction(result);
                            // EventId is the log event type name, not an AED param string.
                            shocks.Add(new BLSEvent() { Msecs = eventlistEvent.Msecs, EventId = eventlistEvent.Type.ToString(), EventType = BLSEvent.BLSEventType.Shock });
                            break;


                        // Pad events add nothing here; pad state is handled through the
                        // AED_EventType param in ParseEventParams.
                        case Enumerations.TYPEEvent.AEDPadsLoose:
                            break;
                        case Enumerations.TYPEEvent.AEDPadsOK:
                            break;

                        // The param test is repeated with both sides cast to int, matching how
                        // ParseEventParams looks up AED params.
                        case Enumerations.TYPEEvent.AEDEvent:

                            ExcludeFlowFraction(result);

                            // The Any check guarantees the FirstOrDefault below finds a param, so
                            // aedEventParam is not null.
                            if (eventlistEvent.ParamCol.Any(x => (int)x.Type==(int)Enumerations.TYPEEventParam.AED_Event))
                            {
                                var aedEventParam = eventlistEvent.ParamCol.Where(x => (int)x.Type == (int)Enumerations.TYPEEventParam.AED_Event).FirstOrDefault();
                                // Both sides are lowercased, making the match case-insensitive;
                                // only the delivery text counts as a shock.
                                if (aedEventParam.Value.ToLowerInvariant() == "Zalrevel.Event.Deliver shock".ToLowerInvariant())
                                {
                                    shocks.Add(new BLSEvent()
                                    {
                                        Msecs = eventlistEvent.Msecs,
                                        EventId = aedEventParam.Value,
                                        EventType = BLSEvent.BLSEventType.Shock
                                    });
                                }
                                else
                                {
                                    // Every other AED_Event text goes to the normal list with
                                    // Undefined type and the raw text as EventId.
                                    events.Add(new BLSEvent()
                                    {
                                        Msecs = eventlistEvent.Msecs,
                                        EventId = aedEventParam.Value,
                                        EventType = BLSEvent.BLSEventType.Undefined
                                    });
                                }
                            }



                            break;

                    }
                }

                // add normal events collection
                result.Events = events;

                // add separate shock collection
                result.Shocks = shocks;
            }

            // When EvtCol is empty, Events and Shocks are left unassigned and ExcludeFlowFraction
            // is untouched.
            return result;
        }

        /// <summary>
        /// Names that AED_EventType param values are matched against by Enum.TryParse. Because
        /// TryParse also accepts numeric strings, members map by their zero-based position, so
        /// reordering or inserting members changes what numeric values mean.
        /// </summary>
        enum AEDEventTypes
        {
            AEDUnknownEventType,
            AEDPowerOn,
            AEDPowerOff,
            AEDScenarioPaused,
            AEDScenarioStarted,
            AEDAnalyzing,
            AEDShockAdvised,
            AEDReadyToShock,
            AEDNoShockIndicated,
            AEDStartCharging,
            AEDShockCancelled,
            AEDShockDelivered,
            AEDAnalyzingInterrupted,
            AEDBatteryLow,
            AEDDelayedONTime,
            AEDScenarioNumber,
            AEDScenarioFrameNumber,
            AEDPatientMovementStarted,
            AEDPatientMovementEnded,
            AEDECGRhythmStatus,
            AEDBatteryDetailedStatusOK,
            AEDBatteryDetailedStatusLow,
            AEDBatteryDetailedStatusDepleted,
            AEDFailure,
            AEDNoFailure,
            AEDPadsOK,
            AEDPadsLoose,
            AEDRemoteControlScenarioButtonPressed,
            AEDRemoteControlOtherButtonPressed,
            AEDType,
        }

        /// <summary>
        /// Rhythm names matched against AED_ECGType param values; as with AEDEventTypes, numeric
        /// strings map by member position.
        /// </summary>
        enum AEDEcgRhythms
        {
            AED_NoECGRhythm,
            AED_VFIB,
            AED_VTFAST,
            AED_VTSLOW,
            AED_NSR,
            AED_ASYSTOLE,
            AED_PEA,
            AED_BRADYCARDIA,
            AED_SVT
        }

        /// <summary>
        /// Set true at the start of each ParseEvents. Cleared after the first AEDPadsOK entry is
        /// added, and set again by AEDPadsLoose, so repeated OK reports between loose reports show
        /// once.
        /// </summary>
        static bool m_showAedOkPad = false;

        /// <summary>
        /// Translates an event's AED_EventType param, and for rhythm status its AED_ECGType param,
        /// into a BLSEvent appended to result (the shocks list). Events with missing, invalid,
        /// unrecognised or deliberately skipped values add nothing.
        /// </summary>
        private static void ParseEventParams(Evt logEvent, List<BLSEvent> result)
        {
            // Null list, event or parameter collection ends the call quietly instead of throwing.
            if (result == null)
                return;

            if (logEvent == null)
                return;
            if (logEvent.ParamCol == null)
                return;

            // ensure we have the AED event type parameter and it contains a value.
            var aedEventTypeParam = logEvent.ParamCol.FirstOrDefault(x => (int)x.Type == (int)Enumerations.TYPEEventParam.AED_EventType);
            // An invalid value is treated the same as a missing param.
            if (aedEventTypeParam == null
                || aedEventTypeParam.IsValidValue == false)
                return;

            // try to convert the event string to a known type
            // if we cannot convert the value, exit
            AEDEventTypes eventType;
            // The generic TryParse without an ignoreCase argument is case-sensitive, so
            // "aedshockadvised" does not match. Numeric text that is not a defined member still
            // parses and then falls to the default case.
            if (Enum.TryParse<AEDEventTypes>(aedEventTypeParam.Value, out eventType) == false)
                return;

            // declare the (default) event type as Undefined
            var eventType2 = BLSEvent.BLSEventType.Undefined;

            // switch the event to get the right value for event type
            switch (eventType)
            {
                // Only the cases that assign eventType2 reach the append at the end; the return
                // cases add nothing.
                case AEDEventTypes.AEDShockAdvised:
                    eventType2 = BLSEvent.BLSEventType.AED_ShockAdvised;
                    break;
                // Ready-to-shock is dropped without an entry.
                case AEDEventTypes.AEDReadyToShock:
                    return;
                case AEDEventTypes.AEDNoShockIndicated:
                    eventType2 = BLSEvent.BLSEventType.AED_NoShockAdvised;
                    break;
                case AEDEventTypes.AEDShockDelivered:
                    eventType2 = BLSEvent.BLSEventType.AED_ShockGiven;
                    break;
                case AEDEventTypes.AEDPadsOK:
                    // Trace for OK, OK, Loose, OK: the entries are OKPad, then nothing, then
                    // NotOKPad, then OKPad.
                    if (m_showAedOkPad == false)
                    {
                        return;
                    }
                    eventType2 = BLSEvent.BLSEventType.AED_OKPad;
                    m_showAedOkPad = false;
                    break;
                // A loose-pad report both adds an entry and re-arms the flag so the next OK report
                // is shown.
                case AEDEventTypes.AEDPadsLoose:
                    eventType2 = BLSEvent.BLSEventType.AED_NotOKPad;
                    m_showAedOkPad = true;
                    break;
                case AEDEventTypes.AEDFailure:
                    eventType2 = BLSEvent.BLSEventType.AED_Error;
                    break;
                case AEDEventTypes.AEDPatientMovementStarted:
                    eventType2 = BLSEvent.BLSEventType.AED_MotionStart;
                    break;
                // Movement end and no-failure reports are dropped; only movement start is
                // recorded.
                case AEDEventTypes.AEDPatientMovementEnded:
                case AEDEventTypes.AEDNoFailure:
                    return;
                // Leaves eventType2 Undefined, which routes to the ECG rhythm lookup below.
                case AEDEventTypes.AEDECGRhythmStatus:
                    break;
                // Covers power, scenario, analysis, charging, battery and every other listed
                // member not handled above.
                default:
                    return;
            }

            // if we don't have an AEDECG event 
            // we must check for an ECG event instead
            if (eventType2 == BLSEvent.BLSEventType.Undefined)
            {
                // ensure ecg parameter exists
                var ecgType = logEvent.ParamCol.FirstOrDefault(x => (int)x.Type == (int)Enumerations.TYPEEventParam.AED_ECGType);

                // ensure we have the ecg type event type parameter and it contains a value.
                if (ecgType == null
                    || ecgType.IsValidValue == false)
                    return;

                // try to convert the event string to a known type
                // if we cannot convert the value, exit
                AEDEcgRhythms ecgRhythmType;
                // Same case-sensitive, numeric-accepting parse as the event type above.
                if (Enum.TryParse<AEDEcgRhythms>(ecgType.Value, out ecgRhythmType) == false)
                    return;

                switch (ecgRhythmType)
                {
                    case AEDEcgRhythms.AED_ASYSTOLE:
                        eventType2 = BLSEvent.BLSEventType.AED_ECG_ASYSTOLE;
                        break;
                    case AEDEcgRhythms.AED_NSR:
                        eventType2 = BLSEvent.BLSEventType.AED_ECG_NSR;
                        break;
                    case AEDEcgRhythms.AED_PEA:
                        eventType2 = BLSEvent.BLSEventType.AED_ECG_PEA;
                        break;
                    case AEDEcgRhythms.AED_VFIB:
                        eventType2 = BLSEvent.BLSEventType.AED_ECG_VFIB;
                        break;
                    case AEDEcgRhythms.AED_VTFAST:
                        eventType2 = BLSEvent.BLSEventType.AED_ECG_VTFAST;
                        break;
                    case AEDEcgRhythms.AED_VTSLOW:
                        eventType2 = BLSEvent.BLSEventType.AED_ECG_VTSLOW;
                        break;
                    case AEDEcgRhythms.AED_BRADYCARDIA:
                        eventType2 = BLSEvent.BLSEventType.AED_ECG_BRADYCARDIA;
                        break;
                    case AEDEcgRhythms.AED_SVT:
                        eventType2 = BLSEvent.BLSEventType.AED_ECG_SVT;
                        break;
                    // No rhythm, and any parsed value outside the named members, returns without
                    // an entry. The remaining cases fall through to the append, whose EventId is
                    // the log event type name.
                    default:
                    case AEDEcgRhythms.AED_NoECGRhythm:
                        return;
                }
            }

            // add event if we know the type
            result.Add(new BLSEvent()
            {
                Msecs = logEvent.Msecs,
                EventId = logEvent.Type.ToString(),
                EventType = eventType2
            });

        }

        /// <summary>
        /// Idempotent: sets the flag to true once and leaves it true; this class never sets it back
        /// to false.
        /// </summary>
        private static void ExcludeFlowFraction(BLSResultViewModel result)
        {
            if (result.ExcludeFlowFraction == false)
            {
                result.ExcludeFlowFraction = true;
            }
        }

        /// <summary>
        /// Collects ventilation events sorted by time and records the smallest nonzero and the
        /// largest volume seen as VentilationActualVolRange.
        /// </summary>
        private static BLSResultViewModel ParseVentilations(EventList eventlist, BLSResultViewModel result)
        {
            // Both bounds start at 0, so with no ventilations, or no volume params, the range is
            // (0, 0).
            int correctVolumeMin = 0;
            int correctVolumeMax = 0;

            var list = eventlist.EvtCol.ToList();

            if (list != null
                && list.Count > 0)
            {
                var breaths = new List<Ventilation>();

                foreach (var evt in list)
                {
                    if (evt.Type == Enumerations.TYPEEvent.Ventilation)
                    {
                        var ventilation = new Ventilation();
                        ventilation.Msecs = evt.Msecs;
                        ventilation.Type = VentilationType.Ventilation;

                        var startTimeParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.TimeSessionEnd)
                            .FirstOrDefault();

                        if (startTimeParam != null)
                        {
                            // Stores the TimeSessionEnd param value as EndTime.
                            ventilation.EndTime = long.Parse(startTimeParam.Value);
                        }

                        var secondsParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.VentilationTime)
                            .FirstOrDefault();

                        if (secondsParam != null)
                        {
                            // VentilationTime is assigned after TimeSessionEnd, so when both exist
                            // its value is the EndTime kept.
                            ventilation.EndTime = long.Parse(secondsParam.Value);
                        }

                        var volumeParam = evt.ParamCol.Where(x =>
                            x.Type == Enumerations.TYPEEventParam.VentilationVolume)
                            .FirstOrDefault();

                        if (volumeParam != null)
                        {
                            ventilation.VentVolume = int.Parse(volumeParam.Value);

                            int value = int.Parse(volumeParam.Value);
                            // Zero volumes are skipped for the minimum. For volumes 0, 500, 350
                            // and 700, the minimum becomes 500 and then 350.
                            if (value != 0
                                && (correctVolumeMin == 0
                                || value < correctVolumeMin))
                            {
                                correctVolumeMin = value;
                            }

                            // The maximum includes every volume; for the same example it ends at
                            // 700, giving a range of (350, 700).
                            if (value > correctVolumeMax)
                            {
                                correctVolumeMax = value;
                            }
                        }

                        breaths.Add(ventilation);
                    }
                }

                // OrderBy is stable, so ventilations with equal Msecs keep their log order.
                result.Ventilations = breaths.OrderBy(vent => vent.Msecs).ToList();
            }

            // Assigned even when EvtCol is empty, unlike the Ventilations list, which is then left
            // unchanged.
            result.VentilationActualVolRange = new Range(correctVolumeMin, correctVolumeMax);

            return result;
        }
    }
}
