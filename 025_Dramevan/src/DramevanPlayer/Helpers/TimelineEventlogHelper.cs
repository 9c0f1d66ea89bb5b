/*
 * Works out where a video recording began inside a unified log, and the whole-number offset
 * between that point and a recording start that callers set. Initialize tries up to four searches
 * over the log elements in a fixed order and stores the start from the first one that succeeds in
 * shared static state. FindRecordingStart runs the same searches but only returns the matching
 * element. Offset combines the stored log start with RecordingStart the first time both are
 * positive, and Reset zeroes all state except RecordingEnd.
 */
using System;
using System.Linq;
using Zalrevel.UnifiedLogLib;

namespace DramevanPlayer.Helpers
{
    public static class TimelineEventlogHelper
    {
        private const string DRAMEVAN_VIDEO_RECORDING_STARTED = "DRAMEVAN video recording started";
        private const string SIMULATION_RESUMED = "Simulation resumed";

        private static long _recordingStart;
        private static long _recordingEnd;
        /// <summary>
        /// Log-side zero point in Timestamp units, set by Initialize; 0 means no start was found.
        /// </summary>
        private static long _logRecordingStart;
        /// <summary>
        /// Caches the Offset result, with 0 meaning not yet computed, so a nonzero value stays
        /// until Reset even if RecordingStart or Initialize later change its inputs.
        /// </summary>
        private static long _offset;

        public static void Reset()
        {
            // RecordingEnd is left untouched here.
            _logRecordingStart = _recordingStart = _offset = 0;
        }

        public static long RecordingStart
        {
            get { return _recordingStart; }
            set { _recordingStart = value; }
        }

        public static long RecordingEnd
        {
            get { return _recordingEnd; }
            set { _recordingEnd = value; }
        }

        /// <summary>
        /// The first strategy that returns true wins over all later ones, and _offset is not
        /// cleared here, so call Reset first if Offset was already read.
        /// </summary>
        public static void Initialize(Log log)
        {
            // First try to find the recording start by the Instructor 'DRAMEVAN video recording started' comment.
            bool recordingStartFound = ComputeRecordingStart_DRAMEVANVideoRecordingStarted_InstructorFeedback(log);

            // Then try to find the recording start by the 'DRAMEVAN video recording started' event.
            if (false == recordingStartFound)
                recordingStartFound = ComputeRecordingStart_DRAMEVANVideoRecordingStarted_Event(log);

            // Then try to find the recording start by the 'Simulation resumed' comment.
            if (false == recordingStartFound)
                recordingStartFound = ComputeRecordingStart_SimulationResumed(log);

            // Then  why not try to to find the recording start by the first Instructor Feedback Timestamp.
            if (false == recordingStartFound)
                recordingStartFound = ComputeRecordingStart_FirstInstructorFeedbackTimestamp(log);

            // This branch runs only when all four searches fail, and the 0 keeps Offset at 0.
            if (false == recordingStartFound)
            {
                // Fallback.
                _logRecordingStart = 0;
            }
        }

        // This function finds and returns the recording start time only. It does not mark it in anyway.
        public static LogElementType FindRecordingStart(Log log)
        {
            // Unlike Initialize, this does not require When_msec to be 0, so the last two searches
            // can return an element that Initialize would skip.
            var result = FindRecordingStart_DRAMEVANVideoRecordingStarted_InstructorFeedback(log);
            if (result != null)
                return result;
            result = FindRecordingStart_DRAMEVANVideoRecordingStarted_Event(log);
            if (result != null)
                return result;
            result = FindRecordingStart_SimulationResumed(log);
            if (result != null)
                return result;
            result = FindRecordingStart_FirstInstructorFeedbackTimestamp(log);
            if (result != null)
                return result;

            return null;
        }

        private static LogElementType FindRecordingStart_DRAMEVANVideoRecordingStarted_InstructorFeedback(Log log)
        {
            // The second OrderBy makes Timestamp the sort key, and because Enumerable.OrderBy is
            // stable, When_msec order only decides among equal Timestamps. Tag is read only after
            // IsValidTag passes.
            LogElementType leRecordingStart = log.LogElements.LogElementCol
                .Where(x => null != x.LogItem.InstructorFeedback && x.LogItem.InstructorFeedback.IsValidTag &&
                            x.LogItem.InstructorFeedback.Tag.Contains(DRAMEVAN_VIDEO_RECORDING_STARTED))
                .OrderBy(x => x.When_msec).OrderBy(x => x.Timestamp)
                .FirstOrDefault();

            return leRecordingStart;
        }

        private static LogElementType FindRecordingStart_DRAMEVANVideoRecordingStarted_Event(Log log)
        {
            // There is no ordering here, so the first matching element in collection order is
            // returned, matched as a case-sensitive substring.
            var leRecordingStart = log.LogElements.LogElementCol
                .Where(x => null != x.LogItem.event_ && x.LogItem.event_.EventId.Contains(DRAMEVAN_VIDEO_RECORDING_STARTED))
                .FirstOrDefault();

            return leRecordingStart;
        }

        private static LogElementType FindRecordingStart_SimulationResumed(Log log)
        {
            var leRecordingStart = log.LogElements.LogElementCol
                .Where(x => null != x.LogItem.InstructorFeedback && x.LogItem.InstructorFeedback.Feedback.PrimitiveValue.Contains(SIMULATION_RESUMED))
                .OrderBy(x => x.When_msec).OrderBy(x => x.Timestamp)
                .FirstOrDefault();

            return leRecordingStart;
        }

        private static LogElementType FindRecordingStart_FirstInstructorFeedbackTimestamp(Log log)
        {
            var leRecordingStart = log.LogElements.LogElementCol
                .Where(x => null != x.LogItem.InstructorFeedback && x.IsValidTimestamp)
                .OrderBy(x => x.When_msec).OrderBy(x => x.Timestamp)
                .FirstOrDefault();

            return leRecordingStart;
        }

        private static bool ComputeRecordingStart_DRAMEVANVideoRecordingStarted_InstructorFeedback(Log log)
        {
            LogElementType leRecordingStart = FindRecordingStart_DRAMEVANVideoRecordingStarted_InstructorFeedback(log);

            // If we didn't find the comment, no worries, we'll try the event comment.

            if (null != leRecordingStart)
            {
                // Steps the element's Timestamp back by its When_msec, at 10000 Timestamp units
                // each, to reach the log's zero point. For example, Timestamp 5,000,000,000 with
                // When_msec 2,000 gives 4,980,000,000.
                _logRecordingStart = leRecordingStart.Timestamp - 10000 * leRecordingStart.When_msec;
                return true;
            }

            return false;
        }

        private static bool ComputeRecordingStart_DRAMEVANVideoRecordingStarted_Event(Log log)
        {
            LogElementType leRecordingStart = FindRecordingStart_DRAMEVANVideoRecordingStarted_Event(log);

            // If we didn't find the comment, no worries, we'll try the instructor feedback comment.

            if (null != leRecordingStart)
            {
                _logRecordingStart = leRecordingStart.Timestamp - 10000 * leRecordingStart.When_msec;
                return true;
            }

            return false;
        }

        private static bool ComputeRecordingStart_SimulationResumed(Log log)
        {
            LogElementType leRecordingStart = FindRecordingStart_SimulationResumed(log);

            // If we didn't find the comment, no worries, we'll try the "first instructor feedback" element.

            if (null != leRecordingStart && 0 == leRecordingStart.When_msec)
            {
                // The earliest match is accepted only at When_msec 0, where its Timestamp is
                // already the zero point; otherwise this step fails and the next one runs.
                _logRecordingStart = leRecordingStart.Timestamp;
                return true;
            }

            return false;
        }

        private static bool ComputeRecordingStart_FirstInstructorFeedbackTimestamp(Log log)
        {
            LogElementType leRecordingStart = FindRecordingStart_FirstInstructorFeedbackTimestamp(log);

            // If the earliest feedback is not at When_msec 0, Initialize ends with a log start of
            // 0.
            if (null != leRecordingStart && 0 == leRecordingStart.When_msec)
            {
                _logRecordingStart = leRecordingStart.Timestamp;
                return true;
            }

            return false;
        }

        public static long Offset
        {
            get
            {
                // Both starts must be positive, so a log start of 0 or an unset RecordingStart
                // leaves Offset at 0.
                if (0 == _offset && _recordingStart > 0 && _logRecordingStart > 0)
                {
                    // Rounds the difference to a multiple of 10,000,000 using Math.Round's default
                    // to-even rule. A difference of 35,000,000 gives 3.5 and rounds to 40,000,000,
                    // while 25,000,000 gives 2.5 and rounds to 20,000,000. A result of 0 is
                    // recomputed on the next read, and a negative difference gives a negative
                    // Offset.
                    _offset = (long)(Math.Round((_recordingStart - _logRecordingStart) / 10000000d) * 10000000);
                }
                return _offset;
            }
        }
    }
}
