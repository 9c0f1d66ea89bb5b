using System;
using System.Collections.Generic;
using System.Linq;
using DramevanPlayer.Helpers;
using DramevanPlayer.Model.Vitals;

namespace DramevanPlayer.Utilities
{
    public static partial class VitalsParser
    {
        //Pad number details:
        //-------------------

        //Pad numbers widen the range an axis displays on the graph when the readings vary little (no data or very static data). Without them a single reading would give the same max and min value, so the graph would fill its whole height and center vertically on that value, which is not what the user wants.

        static int GRAPH_POINT_EXTENSION_AMOUNT                         = 0;

        //What we class as a significant change
        static int GRAPH_HEARTRATE_SIGNIFICANTCHANGE                    = 20;
        static int GRAPH_HEARTRATE_MIN_MAX_VALUE_PADDING_BOTTOM         = 40;
        static int GRAPH_HEARTRATE_MIN_MAX_VALUE_PADDING_TOP            = 20;

        static int GRAPH_BLOODPRESSURE_SIGNIFICANTCHANGE                = 20;
        static int GRAPH_BLOODPRESSURE_MIN_MAX_VALUE_PADDING_BOTTOM     = 30;
        static int GRAPH_BLOODPRESSURE_MIN_MAX_VALUE_PADDING_TOP        = 30;

        static int GRAPH_RESPIRATORYRATE_SIGNIFICANTCHANGE              = 40;
        static int GRAPH_RESPIRATORYRATE_MIN_MAX_VALUE_PADDING_BOTTOM   = 30;
        static int GRAPH_RESPIRATORYRATE_MIN_MAX_VALUE_PADDING_TOP      = 35;



        #region heartrate

        /// <summary>
        /// Parse the HeartRate Vitals from a Sim Log
        /// </summary>
        public static IList<HeartRate> ParseHeartRateVitals(Zalrevel.UnifiedLogLib.Log eventlog, ref int minHeartRate, ref int maxHeartRate, DramevanPlayer.Feed.VideoMapper videomapper, Int64 chartEndTime = 0)
        {
            var heartRateReadings = new List<HeartRate>();

            //add each reading to the list
            foreach (var item in GetAllParameterLogItems(eventlog))
            {
                // GetAllParameterLogItems only returns items with at least one parameter section,
                // so this is never null.
                var currentLogElement = GetParametersLogElement(item);

                foreach (var parameter in currentLogElement.ParameterValueCol)
                {
                    //only add the values that end in HeartRate_bpm
                    if (parameter.ParamId.EndsWith("HeartRate_bpm"))
                    {

                        var hr = new HeartRate();
                        int value = 0;
                        // A value that fails to parse leaves 0, which is still charted as a
                        // reading.
                        Int32.TryParse(parameter.ParamValue, out value);
                        hr.BeatsPerMinute = value;

                        long elementTime = GetAdjustedTime(eventlog, videomapper, item); 
                        
                        hr.Time = elementTime;

                        heartRateReadings.Add(hr);

                    }
                }

            }

            ExtendGraph(chartEndTime, heartRateReadings);
            // adjust the min and max values for the heart rate if required (so user doesn't have to scroll)
            SetVerticalAxisHeartRateVitalsRange(ref minHeartRate, ref maxHeartRate, heartRateReadings);
            
            return heartRateReadings;
        }

        /// <summary>
        /// Parse the HeartRate Vitals from a Sim Log
        /// </summary>
        public static IList<HeartRate> ParseHeartRateVitals(Zalrevel.UnifiedLogLib.VitalSigns vitalSigns, ref int minHeartRate, ref int maxHeartRate, long simulationTimeLineStartTime, Int64 chartEndTime = 0)
        {
            var heartRateReadings = new List<HeartRate>();

            //grab the Heart Rate data from the Vital Signs
            var heartRateVitalSign = vitalSigns.VitalSignCol.Where(x => x.Id.EndsWith("HeartRate_bpm")).FirstOrDefault();
            // With no heart rate series, the list stays empty. It still goes through the fix-ups,
            // and the ref range is left unchanged.
            if (heartRateVitalSign != null)
            {
                //we order by time, as it helps us later on when we need to work out when the outcome starts and when a vital sign stops being reported, if there are, conceivably no other measures taken from that point
                var heartRateValues = heartRateVitalSign.VTCol.OrderBy(x => x.T);

                //turn the LiquidTechnologies heartratereadings into model objects
                heartRateReadings = heartRateValues.Select(x => new HeartRate() { Time = simulationTimeLineStartTime + x.T, BeatsPerMinute = (int)(x.V), TimeIncludingFastForwardsMs = x.T * 1000 }).ToList();
                
            }

            //some log files have duplicate readings at the same time stamp so lets fix that up
            FixSingularities(heartRateReadings);

            //some heart rate values are in fast forwards so we need to set them to not display in graph and adjust time accordingly
            AdjustSamplesforFastforwards(heartRateReadings);
            // This runs after the fast forward adjustment, so it works on already shifted times.
            ExtendGraph(chartEndTime, heartRateReadings);

            SetVerticalAxisHeartRateVitalsRange(ref minHeartRate, ref maxHeartRate, heartRateReadings);

            //order by time after the fix-ups, leaving out the values hidden by fast forwards
            return heartRateReadings.Where(x => !x.InFastForward).OrderBy(x => x.Time).ToList();
        }

        //sets up the minimum and maximum values so the graph fits nicely with padding top and bottom, so that the values don't go off the top of the graph
        private static void SetVerticalAxisHeartRateVitalsRange(ref int minHeartRate, ref int maxHeartRate, IList<HeartRate> heartRateReadings)
        {
            //calbrate the low and high section of the graph, with a bit of padding for nicer visual.
            if (heartRateReadings.Count > 0)
            {
                // Fast forward samples that were hidden still count towards the range, since the
                // range is set before the filtering in the caller's return.
                var TempGraphMax = heartRateReadings.Max(x => x.BeatsPerMinute);
                var TempGraphMin = heartRateReadings.Min(x => x.BeatsPerMinute);

                // A spread of 20 bpm or more uses the raw range. Smaller spreads are padded, for
                // example 70 to 80 gives a range of 30 to 100.
                if (Math.Abs(TempGraphMax - TempGraphMin) >= GRAPH_HEARTRATE_SIGNIFICANTCHANGE)
                {

                    maxHeartRate = TempGraphMax;
                    minHeartRate = TempGraphMin;

                }
                else
                {
                    //not significant change so add some padding to the range
                    maxHeartRate = TempGraphMax + GRAPH_HEARTRATE_MIN_MAX_VALUE_PADDING_TOP;
                    // The padding can push the minimum below zero, for example 30 - 40 = -10,
                    // which is clamped to 0.
                    minHeartRate = TempGraphMin - GRAPH_HEARTRATE_MIN_MAX_VALUE_PADDING_BOTTOM;
                    minHeartRate = AdjustNegativeValue(minHeartRate);
                }
            }
        }

        #endregion


        #region blood pressure

        /// <summary>
        /// Parse the BloodPressure Vitals from a Sim Log
        /// </summary>
        public static IList<BloodPressure> ParseBloodPressureVitals(Zalrevel.UnifiedLogLib.Log eventlog, ref int minBloodPressureMAP, ref int maxBloodPressureMAP, DramevanPlayer.Feed.VideoMapper videomapper, Int64 chartEndTime = 0)
        {

            var bloodPressureReadings = new List<BloodPressure>();

            // These carry the last known values across elements, so an element holding only one
            // half is paired with the other half seen earlier. Here -1 means not seen yet.
            int currentSystolicValue = -1;
            int currentDiastolicValue = -1;
            BloodPressure buffer = null;

            //add each reading to the list
            foreach (var item in GetAllParameterLogItems(eventlog))
            {
                var currentLogElement = GetParametersLogElement(item);

                long elementTime = GetAdjustedTime(eventlog, videomapper, item);

                // The buffer holds the latest combined reading for one timestamp. It is only added
                // once an element with a different time arrives. Several elements sharing a time
                // therefore give a single reading, the last one built.
                if (buffer != null)
                {
                    if (elementTime != buffer.Time)
                    {
                        bloodPressureReadings.Add(buffer);
                        buffer = null;
                    }

                }

                // Reset for each element, -1 means this element did not carry that half.
                int systolicValue = -1;
                int diastolicValue = -1;

                foreach (var parameter in currentLogElement.ParameterValueCol)
                {

                    if (parameter.ParamId.Equals("Zalrevel.Response.BloodPressure.Systolic_mmHg"))
                    {
                        if (!Int32.TryParse(parameter.ParamValue, out systolicValue))
                        {
                            systolicValue = -1;
                        }
                    }

                    if (parameter.ParamId.Equals("Zalrevel.Response.BloodPressure.Diastolic_mmHg"))
                    {
                        if (!Int32.TryParse(parameter.ParamValue, out diastolicValue))
                        {
                            diastolicValue = -1;
                        }
                    }

                }

                // With both halves present, a full reading is buffered. With only one half, a
                // reading is made only once the other half has been seen at some earlier point.
                if ((systolicValue != -1) && (diastolicValue != -1))
                {
                    currentSystolicValue = systolicValue;
                    currentDiastolicValue = diastolicValue;
                    buffer = new BloodPressure() { Diastolic = currentDiastolicValue, Systolic = currentSystolicValue, Time = GetAdjustedTime(eventlog, videomapper, item) };
                }
                else if (systolicValue != -1)
                {
                    currentSystolicValue = systolicValue;
                    if (currentDiastolicValue != -1)
                    {
                        buffer = new BloodPressure() { Diastolic = currentDiastolicValue, Systolic = currentSystolicValue, Time = GetAdjustedTime(eventlog, videomapper, item) };
                    }
                }
                else if (diastolicValue != -1)
                {
                    currentDiastolicValue = diastolicValue;
                    if (currentSystolicValue != -1)
                    {
                        buffer = new BloodPressure() { Diastolic = currentDiastolicValue, Systolic = currentSystolicValue, Time = GetAdjustedTime(eventlog, videomapper, item) };
                    }
                }
            }


            // The last buffered reading never meets a later time to flush it, so it is added here.
            if (buffer != null)
            {
                bloodPressureReadings.Add(buffer);
            }
            ExtendGraph(chartEndTime, bloodPressureReadings);
            // adjust the min and max values for the blood pressure if required (so user doesn't have to scroll)
            SetVerticalAxisBloodPressureRange(ref minBloodPressureMAP, ref maxBloodPressureMAP, bloodPressureReadings);

            return bloodPressureReadings;
        }

        /// <summary>
        /// Parse the BloodPressure Vitals from a Sim Log
        /// </summary>       
        public static IList<BloodPressure> ParseBloodPressureVitals(Zalrevel.UnifiedLogLib.VitalSigns vitalSigns, ref int minBloodPressureMAP, ref int maxBloodPressureMAP, long simulationTimeLineStartTime, Int64 chartEndTime = 0)
        {
            var bloodPressureReadings = new List<BloodPressure>();

            //grab the BloodPressure data from the Vital Signs
            var bloodPressureSystolicVitalSign = vitalSigns.VitalSignCol.Where(x => x.Id.EndsWith(".BloodPressure.Systolic_mmHg")).FirstOrDefault();
            var bloodPressureDiastolicVitalSign = vitalSigns.VitalSignCol.Where(x => x.Id.EndsWith(".BloodPressure.Diastolic_mmHg")).FirstOrDefault();
            // Both series are needed to form a reading. If either is missing, an empty list is
            // returned and the min and max ref values keep what the caller passed in.
            if (bloodPressureSystolicVitalSign == null || bloodPressureDiastolicVitalSign == null)
            {
                return bloodPressureReadings;
            }

            //pair each systolic reading with the latest diastolic reading at or before it

            foreach (var systolicPressure in bloodPressureSystolicVitalSign.VTCol)
            {
                // This is the last diastolic value at or before the systolic time, taken in
                // collection order, since VTCol is not sorted here. A systolic reading with no
                // diastolic reading at or before it is dropped.
                var diastolicPressure = bloodPressureDiastolicVitalSign.VTCol.Where(x => x.T <= systolicPressure.T).LastOrDefault();
                if (diastolicPressure != null)
                {
                    bloodPressureReadings.Add(new BloodPressure() { Diastolic = diastolicPressure.V, Systolic = systolicPressure.V, Time = simulationTimeLineStartTime + systolicPressure.T, TimeIncludingFastForwardsMs = systolicPressure.T * 1000 });
                }
            }

            //pair each diastolic reading with the latest earlier systolic reading, skipping times already added above
            foreach (var diastolicPressure in bloodPressureDiastolicVitalSign.VTCol)
            {
                var systolicPressure = bloodPressureSystolicVitalSign.VTCol.Where(x => x.T <= diastolicPressure.T).LastOrDefault();

                // Equal times were already paired in the loop above, so they are skipped here to
                // avoid adding the same reading twice. A diastolic reading with no earlier
                // systolic reading is dropped.
                if (systolicPressure != null && systolicPressure.T != diastolicPressure.T)
                {
                    bloodPressureReadings.Add(new BloodPressure() { Diastolic = diastolicPressure.V, Systolic = systolicPressure.V, Time = simulationTimeLineStartTime + diastolicPressure.T, TimeIncludingFastForwardsMs = diastolicPressure.T * 1000 });
                }
            }


            //some log files have duplicate readings at the same time stamp so lets fix that up
            FixSingularities(bloodPressureReadings);

            //some bloodPressure values are in fast forwards so we need to set them to not display in graph and adjust time accordingly
            AdjustSamplesforFastforwards(bloodPressureReadings);
            ExtendGraph(chartEndTime, bloodPressureReadings);

            SetVerticalAxisBloodPressureRange(ref minBloodPressureMAP, ref maxBloodPressureMAP, bloodPressureReadings);

            //order by time after the fix-ups, leaving out the values hidden by fast forwards
            return bloodPressureReadings.Where(x => !x.InFastForward).OrderBy(x => x.Time).ToList();
        }

        //sets up the minimum and maximum values so the graph fits nicely with padding top and bottom, so that the values don't go off the top of the graph
        private static void SetVerticalAxisBloodPressureRange(ref int minBloodPressureMAP, ref int maxBloodPressureMAP, IList<BloodPressure> bloodPressureReadings)
        {

            if (bloodPressureReadings.Count > 0)
            {
                // The range follows the MAP value of each reading, not the systolic or diastolic
                // values.
                var TempGraphMax = bloodPressureReadings.Max(x => x.MAP);
                var TempGraphMin = bloodPressureReadings.Min(x => x.MAP);

                // A MAP spread under 20 gets 30 added above and 30 taken off below. For example,
                // 85 to 95 gives a range of 55 to 125.
                if (Math.Abs(TempGraphMax - TempGraphMin) >= GRAPH_BLOODPRESSURE_SIGNIFICANTCHANGE)
                {
                    maxBloodPressureMAP = TempGraphMax;
                    minBloodPressureMAP = TempGraphMin;
                }
                else
                {
                    maxBloodPressureMAP = TempGraphMax + GRAPH_BLOODPRESSURE_MIN_MAX_VALUE_PADDING_TOP;
                    minBloodPressureMAP = TempGraphMin - GRAPH_BLOODPRESSURE_MIN_MAX_VALUE_PADDING_BOTTOM;
                    minBloodPressureMAP = AdjustNegativeValue(minBloodPressureMAP);
                }
            }
        }

        #endregion


        #region respiratory rate

        /// <summary>
        /// Parse the RespiratoryRate Vitals from a Sim Log
        /// </summary>
        public static IList<RespiratoryRate> ParseRespiratoryRateVitals(Zalrevel.UnifiedLogLib.Log eventlog, string respiratoryRateIdentifier, ref int minRespiratoryRate, ref int maxRespiratoryRate, DramevanPlayer.Feed.VideoMapper videomapper, Int64 chartEndTime = 0)
        {
            var respiratoryRateReadings = new List<RespiratoryRate>();

            //add each reading to the list
            foreach (var item in GetAllParameterLogItems(eventlog))
            {
                var currentLogElement = GetParametersLogElement(item);

                foreach (var parameter in currentLogElement.ParameterValueCol)
                {
                    //only add the values that end in the respiratory rate identifier
                    if (parameter.ParamId.EndsWith(respiratoryRateIdentifier))
                    {

                        var rr = new RespiratoryRate();
                        int value = -1;
                        if (!Int32.TryParse(parameter.ParamValue, out value))
                        {
                            value = -1;
                        }
                        rr.BreathsPerMinute = value;
                        // The time is computed before the value check, but the reading is only
                        // kept when the value is not -1.
                        rr.Time = GetAdjustedTime(eventlog, videomapper, item);
                        if (value != -1)
                        {
                            respiratoryRateReadings.Add(rr);
                        }
                    }

                }

            }

            ExtendGraph(chartEndTime, respiratoryRateReadings);
            // adjust the min and max values for the respiratory rate if required (so user doesn't have to scroll)
            SetVerticalAxisRespiratoryRateRange(ref minRespiratoryRate, ref maxRespiratoryRate, respiratoryRateReadings);
            return respiratoryRateReadings;
        }

        /// <summary>
        /// Parse the RespiratoryRate Vitals from a Sim Log
        /// </summary>
        public static IList<RespiratoryRate> ParseRespiratoryRateVitals(Zalrevel.UnifiedLogLib.VitalSigns vitalSigns, string respiratoryRateIdentifier, ref int minRespiratoryRate, ref int maxRespiratoryRate, long simulationTimeLineStartTime, Int64 chartEndTime = 0)
        {
            var respiratoryRateReadings = new List<RespiratoryRate>();

            //grab the RespiratoryRate data from the Vital Signs
            var respiratoryRateVitalSign = vitalSigns.VitalSignCol.Where(x => x.Id.EndsWith(respiratoryRateIdentifier)).FirstOrDefault();
            if (respiratoryRateVitalSign != null)
            {
                //we order by time, as it helps us later on when we need to work out when the outcome starts and when a vital sign stops being reported, if there are, conceivably no other measures taken from that point
                var respiratoryRateValues = respiratoryRateVitalSign.VTCol.OrderBy(x => x.T);

                //turn the LiquidTechnologies respiratoryRatereadings into model objects
                respiratoryRateReadings = respiratoryRateValues.Select(x => new RespiratoryRate() { TimeIncludingFastForwardsMs = x.T * 1000, Time = simulationTimeLineStartTime + x.T, BreathsPerMinute = (int)(x.V) }).ToList();
            }

            //some log files have duplicate readings at the same time stamp so lets fix that up
            FixSingularities(respiratoryRateReadings);

            //some respiratoryRate values are in fast forwards so we need to set them to not display in graph and adjust time accordingly
            AdjustSamplesforFastforwards(respiratoryRateReadings);
            ExtendGraph(chartEndTime, respiratoryRateReadings);
            // adjust the min and max values for the respiratory rate if required (so user doesn't have to scroll)
            SetVerticalAxisRespiratoryRateRange(ref minRespiratoryRate, ref maxRespiratoryRate, respiratoryRateReadings);

            //order by time, fixes problem where preceding fastforwards has forced 2 values after fastforward
            return respiratoryRateReadings.Where(x => !x.InFastForward).OrderBy(x => x.Time).ToList();
        }

        //sets up the minimum and maximum values so the graph fits nicely with padding top and bottom, so that the values don't go off the top of the graph
        private static void SetVerticalAxisRespiratoryRateRange(ref int minRespiratoryRate, ref int maxRespiratoryRate, IList<RespiratoryRate> respiratoryRateReadings)
        {
            if (respiratoryRateReadings.Count > 0)
            {
                //calbrate the low and high section of the graph, with a bit of padding for nicer visual.
                var TempGraphMax = respiratoryRateReadings.Max(x => x.BreathsPerMinute);
                var TempGraphMin = respiratoryRateReadings.Min(x => x.BreathsPerMinute);

                // Breathing rates rarely spread 40 apart, so this is usually padded. For example,
                // 12 to 18 gives a maximum of 53 and a minimum of -12, which is clamped to 0.
                if (Math.Abs(TempGraphMax - TempGraphMin) >= GRAPH_RESPIRATORYRATE_SIGNIFICANTCHANGE)
                {

                    maxRespiratoryRate = TempGraphMax;
                    minRespiratoryRate = TempGraphMin;

                }
                else
                {
                    //not significant change so add some padding to the range
                    maxRespiratoryRate = TempGraphMax + GRAPH_RESPIRATORYRATE_MIN_MAX_VALUE_PADDING_TOP;
                    minRespiratoryRate = TempGraphMin - GRAPH_RESPIRATORYRATE_MIN_MAX_VALUE_PADDING_BOTTOM;
                    minRespiratoryRate = AdjustNegativeValue(minRespiratoryRate);
                }
            }
        }
        #endregion


        #region SPO2

        /// <summary>
        /// Parse the SPO2 Vitals from a Sim Log
        /// </summary>
        public static IList<SpO2> ParseSPO2Vitals(Zalrevel.UnifiedLogLib.Log eventlog, DramevanPlayer.Feed.VideoMapper videomapper, Int64 chartEndTime = 0)
        {

            var spo2Readings = new List<SpO2>();

            //add each reading to the list
            foreach (var item in GetAllParameterLogItems(eventlog))
            {
                var currentLogElement = GetParametersLogElement(item);

                foreach (var parameter in currentLogElement.ParameterValueCol)
                {

                    // SpO2 gets no range calculation, so the caller sets that axis itself.
                    if (parameter.ParamId.EndsWith("SpO2.Value_Percent"))
                    {
                        var s = new SpO2();

                        double value = 0.0;
                        Double.TryParse(parameter.ParamValue, out value);
                        s.SPO2Percentage = value;


                        long elementTime = GetAdjustedTime(eventlog, videomapper, item); 

                        s.Time = elementTime;

                        spo2Readings.Add(s);

                    }
                }

            }
            //add the end point to the graph
            ExtendGraph(chartEndTime, spo2Readings);
            return spo2Readings;

        }

        /// <summary>
        /// Parse the SPO2 Vitals from a Sim Log
        /// </summary>
        public static IList<SpO2> ParseSPO2Vitals(Zalrevel.UnifiedLogLib.VitalSigns vitalSigns, long simulationTimeLineStartTime, Int64 chartEndTime = 0)
        {
            var spo2Readings = new List<SpO2>();

            //grab the SPO2 data from the Vital Signs
            var spo2VitalSignsAll = vitalSigns.VitalSignCol.Where(x => x.Id.EndsWith("SpO2.Value_Percent")).FirstOrDefault();
            if (spo2VitalSignsAll != null)
            {
                //we order by time, as it helps us later on when we need to work out when the outcome starts and when a vital sign stops being reported, if there are, conceivably no other measures taken from that point
                var spo2Values = spo2VitalSignsAll.VTCol.OrderBy(x => x.T);

                //turn the LiquidTechnologies spo2readings into model objects
                spo2Readings = spo2Values.Select(x => new SpO2() { Time = simulationTimeLineStartTime + x.T, SPO2Percentage = x.V, TimeIncludingFastForwardsMs = x.T * 1000 }).ToList();
            }

            //some log files have duplicate readings at the same time stamp so lets fix that up
            FixSingularities(spo2Readings);

            //some spo2 values are in fast forwards so we need to set them to not display in graph and adjust time accordingly
            AdjustSamplesforFastforwards(spo2Readings);
            ExtendGraph(chartEndTime, spo2Readings);
            //order by time, fixes problem where preceding fastforwards has forced 2 values after fastforward
            return spo2Readings.Where(x => !x.InFastForward).OrderBy(x => x.Time).ToList();
        }

        #endregion

        //adjusts the minimum value to 0 if the value goes negative
        private static int AdjustNegativeValue(int value)
        {
            if (value < 0)
            {
                return 0;
            }
            else
            {
                return value;
            }
        }

        //the XML has 2 sections for the params, either of which may exist, this should simplify the reading of this value
        private static Zalrevel.UnifiedLogLib.ParameterValuesType GetParametersLogElement(Zalrevel.UnifiedLogLib.LogElementType item)
        {
            Zalrevel.UnifiedLogLib.ParameterValuesType currentLogElement = null;
            // When both sections exist, ParameterValues is checked second and wins.
            if (item.LogItem.InitialParameterValues != null)
            {
                currentLogElement = item.LogItem.InitialParameterValues;
            }

            if (item.LogItem.ParameterValues != null)
            {
                currentLogElement = item.LogItem.ParameterValues;
            }

            return currentLogElement;
        }

        //grabs all of the parameter settings, these are the vitalSign readings
        private static List<Zalrevel.UnifiedLogLib.LogElementType> GetAllParameterLogItems(Zalrevel.UnifiedLogLib.Log eventlog)
        {
            // The filter guarantees that GetParametersLogElement has a section to return.
            return eventlog.LogElements.LogElementCol.Where(x => x.LogItem.ParameterValues != null || x.LogItem.InitialParameterValues != null).ToList();
        }

        //gets the time stamp of the log element, mapped to exclude pauses when the video mapper has any
        private static long GetAdjustedTime(Zalrevel.UnifiedLogLib.Log eventlog, DramevanPlayer.Feed.VideoMapper videomapper, Zalrevel.UnifiedLogLib.LogElementType item)
        {
            long elementTime = 0 ;
            // Without a mapper, or with no pauses, the raw log timestamp is used unchanged.
            if (videomapper != null && videomapper.NumberOfPauses > 0)
            {
                // The pause mapping only happens here, so the Log overloads are never adjusted for
                // fast forwards.
                elementTime = videomapper.MapTimeExcludePauses(TimeHelper.GetLogElementTypeTimeStamp(item, eventlog, true), 1);
            }
            else
            {
                elementTime = TimeHelper.GetLogElementTypeTimeStamp(item, eventlog, true);
            }
            return elementTime;
        }

        /// <summary>
        /// Adjusts the samples for each fast forward: samples within a fast forward are moved back to its start and all but
        /// the first and last of them are hidden, and samples after it are moved back by its duration.
        /// </summary>
        /// <param name="samples"></param>
        private static void AdjustSamplesforFastforwards(IEnumerable<VitalsBase> samples)
        {
            //go through the fast forwards, so we can manipulate the values according to the following rules:

            //Rule #1:  Samples under the ff are hidden, except for the first and last ones.
            
            //Rule #2:  Samples after the fast forward are shifted left by the duration of the entire fast forward


            foreach (DramevanPlayer.Helpers.TimeLineFixPoint ff in TimeHelper.GetFastForwards())
            {
                //these are our records for what happens in the fast forward; left, middle, right;
                Model.Vitals.VitalsBase leftListed = null;
                // These are reset for every fast forward. Time shifts add up across fast forwards,
                // while TimeIncludingFastForwardsMs is never changed, so each fast forward is
                // matched against the original timeline.
                Model.Vitals.VitalsBase middleListed = null;
                Model.Vitals.VitalsBase rightListed = null;

                //foreach value in the samples from just before the fastforward onwards
                foreach (VitalsBase value in from x in samples where x.TimeIncludingFastForwardsMs >= ff.modelTime - 1000L orderby x.TimeIncludingFastForwardsMs select x)
                {                                        
                    //these records are used to describe the samples left (occurs before the ff), middle (first sample within the ff) and right (last sample within the ff)
                    //            left---match---match---middle---------right--match---match--

                    if (value.TimeIncludingFastForwardsMs < ff.modelTime)
                    {                       
                        // This keeps the latest sample in the one-second window before the fast
                        // forward. The query starts at modelTime - 1000 just so this neighbour is
                        // known when deciding how to space middle.
                        leftListed = value;
                    }
                    else if (value.TimeIncludingFastForwardsMs < ff.modelTime + (ff.fastForwardSeconds * 1000))
                    {
                        //shift the reading back to the start of the fast forward
                        if (value.TimeIncludingFastForwardsMs > ff.modelTime)
                        {
                            // Time is in seconds and TimeIncludingFastForwardsMs in milliseconds,
                            // so the offset into the fast forward is divided by 1000. For example,
                            // with modelTime 10000 and a sample at 25000 ms, Time drops by 15 s
                            // and lands on the fast forward's start. Integer division drops any
                            // part second.
                            value.Time -= (value.TimeIncludingFastForwardsMs - ff.modelTime) / 1000;
                        }


                        // This is the first sample inside the fast forward. It stays visible
                        // unless a later step hides it.
                        if (middleListed == null)
                        {
                            middleListed = value;
                        }
                        else if (rightListed == null)
                        {

                            // Middle and right would otherwise share the fast forward's start
                            // second. Middle moves back one second only if that still leaves it
                            // after left, meaning left is at least two seconds earlier. Otherwise
                            // this sample moves one second forward and middle is hidden, so two
                            // points never sit on the same second.
                            if ((leftListed == null) || (leftListed.Time < middleListed.Time - 1))
                            {                                
                                //there is room before the middleListed time, so move it back a second
                                middleListed.Time -= 1;
                            }
                            else
                            {
                                //no room before the middleListed time, so move this sample forward a second and hide the middle one
                                value.Time += 1;
                                // Hidden samples stay in the list for the rest of the loop. The
                                // callers filter them out afterwards.
                                middleListed.InFastForward = true;
                            }
                            // The second sample inside becomes right, after the spacing decision
                            // above.
                            rightListed = value;                            
                        }
                        else if (rightListed != null)
                        {
                            // Once a third sample falls inside, the previous right is hidden. Only
                            // the first sample and the latest one stay visible.
                            rightListed.InFastForward = true;
                            // The newest sample inside replaces right. Only it can still be hidden
                            // by a sample after the fast forward.
                            rightListed = value;
                        }
                    }
                    else
                    {
                        // reading occured after the fastfoward, so adjust the time to match the new time
                        value.Time -= ff.fastForwardSeconds;

                        //hide the last reading in the fast forward if it now shares its time with this one
                        if (rightListed != null && value.Time == rightListed.Time)
                        {
                            // The after-fast-forward shift can land a sample on the same second as
                            // the last sample inside. In that case the inside one is hidden, so
                            // one time never has two points.
                            rightListed.InFastForward = true;
                        }
                    }

                }
            }
        }

    }
}
