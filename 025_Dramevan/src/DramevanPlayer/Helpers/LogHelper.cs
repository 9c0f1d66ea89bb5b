/*
 * Maintains the timeline of a session Log: it fills in absolute timestamps for logs whose elements
 * carry only relative simulation times, merges user comments into the element list, and keeps that
 * list sorted by simulation time. Timestamps are Windows file-time ticks (100 ns units). Each one
 * starts from a base, either the session start or a time the caller supplies, plus the element's
 * When_msec, and is then corrected so each fast-forward's skipped stretch collapses and only the
 * time that really elapsed remains. Comment times are shifted forward by the fast-forwards before
 * them and appended as comment elements, and the collection is then renumbered and re-sorted in
 * place. All methods are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalrevel.UnifiedLogLib;
using static Zalrevel.UnifiedLogLib.Enumerations;
using LiquidTechnologies.Runtime.Net40;
using Dramevan.Poco;
using Zalrevel.UnifiedTools;
using System.Web;
using System.Security.Principal;

namespace DramevanPlayer.Helpers
{
    public static class LogHelper
    {
        /// <summary>
        /// Returns the session start as file time; ToFileTime treats a DateTime whose Kind is not
        /// Utc as local time before converting.
        /// </summary>
        public static long GetBasetime(Log log)
        {
            var time = log.SessionDateTime_UTC.AsUtcDateTime;
            
            return time.ToFileTime();
        }

        // Simpad events have no timestamp. Timestamps can be calculated based on the session time and
        // relative simulation time of the event:
        public static void UpdateMissingTimestamps(Log log, DateTime? baseTime)
        {
            // The non-short-circuit & runs both scans; filling happens only when no element has a
            // valid timestamp and at least one lacks one, so an empty collection or any log with a
            // valid timestamp is left untouched.
            if ((!HasTimestamps(log)) & IsMissingTimestamps(log))
            {
                var ticks = (long)0;
                if (baseTime == null)
                {
                    ticks = GetBasetime(log);
                }
                else
                {
                    ticks = baseTime.Value.ToFileTimeUtc();
                }
                UpdateAllMissingTimestamps(log, ticks);
            }
        }

        // Simpad events have no timestamp. Timestamps can be calculated based on the session time and
        // relative simulation time of the event:
        private static void UpdateAllMissingTimestamps(Log log, long baseTime)
        {
            // Each element gets base plus its simulation offset, e.g. When_msec 1500 adds
            // 15,000,000 ticks; the fast-forward pass must run after this because it rewrites
            // these values.
            foreach (var logElementType in log.LogElements.LogElementCol)
            {
                logElementType.Timestamp = baseTime + SimulationTimeInTicks(logElementType);
            }
            UpdateFastForwards(log);
        }
        // Take fastforwards into account when adding up timestamps. When referring to these
        // modified timestamps, the fastforwards must be taken out again.
        private static void UpdateFastForwards(Log log)
        {
            // Total skipped length, in ticks, of every fast-forward started so far, less the time
            // that really elapsed during the stopped ones; it is subtracted from later timestamps.
            var ffAccumulatedTimestamp = (long)0;
            // While inside a fast-forward, every element gets the timestamp of the start element,
            // so the skipped stretch collapses onto one point.
            var ffAccumulatedLength = (long)0;
            var isInFastforward = false;
            // Running totals depend on collection order. Trace: a start at sim 10 s for 30 s gets
            // base+10 s, elements up to the stop also get base+10 s, and a stop with ReallyElapsed
            // 2000 leaves 28 s subtracted, so an element at sim 45 s becomes base+17 s.
            foreach (var logElementType in log.LogElements.LogElementCol)
            {
                if (isInFastforward)
                {
                    logElementType.Timestamp = ffAccumulatedLength;
                }
                else
                {
                    // Only earlier fast-forwards are subtracted here; a start element's own
                    // duration is added afterwards, so it is not shifted by its own skip.
                    logElementType.Timestamp = logElementType.Timestamp - ffAccumulatedTimestamp;
                }
                if (logElementType.LogItem.FastForwardStart != null)
                {
                    ffAccumulatedTimestamp = ffAccumulatedTimestamp + DurationInTicks(logElementType.LogItem.FastForwardStart);
                    // Taken after the adjustment above, so elements inside the fast-forward share
                    // the start element's corrected timestamp.
                    ffAccumulatedLength = logElementType.Timestamp;
                    isInFastforward = true;
                }
                // Checked after the start branch, so an element carrying both ends with
                // isInFastforward false.
                if (logElementType.LogItem.FastForwardStop != null)
                {
                    // The time that really elapsed during the fast-forward stays in later
                    // timestamps, e.g. a 30 s skip that took 2 s subtracts 28 s from them.
                    ffAccumulatedTimestamp = ffAccumulatedTimestamp - ElapsedInTicks(logElementType.LogItem.FastForwardStop);
                    isInFastforward = false;
                }
                
            }
            return;
        }

        // 1 msec == 10000 ticks
        private static long SimulationTimeInTicks(LogElementType element)
        {
            // The long literal keeps the multiplication in 64-bit arithmetic so large millisecond
            // values do not wrap.
            return element.When_msec * (10000L);
        }
        
        private static long DurationInTicks(FastForwardStartType ffStartType)
        {
            return ffStartType.Seconds * (10000000L);
        }

        private static long ElapsedInTicks(FastForwardStopType ffStopType)
        {
            return ffStopType.ReallyElapsed_msec * (10000L);
        }

        public static bool IsMissingTimestamps(Log log)
        {
            // An empty collection gives false here and in HasTimestamps; a mixed log makes both
            // true.
            return log.LogElements.LogElementCol.Count(x => x.IsValidTimestamp == false) > 0;
        }

        public static bool HasTimestamps(Log log)
        {
            return log.LogElements.LogElementCol.Count(x => x.IsValidTimestamp == true) > 0;
        }

        /// <summary>
        /// Null log gives false; otherwise the match is a case-insensitive substring test on
        /// DeviceUsed.
        /// </summary>
        public static bool IsSimpad(Log log)
        {
            if (log == null)
            {
                return false;
            }

            return log.DeviceUsed.ToLower().Contains("simpad"); ;
        }

        public static void AddComments(Log logfile, List<Comment> comments)
        {
            // Gathered before comments are appended, so new comment elements never count as
            // fast-forwards.
            var ffLogs = new List<LogElementType>();
            foreach (var item in logfile.LogElements.LogElementCol)
            {
                if (item.LogItem.FastForwardStart != null)
                    ffLogs.Add(item);
            }
            
            //add comments
            foreach (var comment in comments)
            {
                var correctness = CorrectnessEnum.UNDEFINED;
                var offsetSeconds = 0;
                // Adds every fast-forward starting strictly before the comment, e.g. a 30 s
                // fast-forward at 10,000 ms moves a comment at 15,000 ms to 45,000 ms, while one
                // at exactly 10,000 ms stays put.
                foreach (var log in ffLogs)
                {
                    if (comment.CommentSubmittedMilliseconds > log.When_msec)
                        offsetSeconds += (int)log.LogItem.FastForwardStart.Seconds * 1000;
                }
                // Writes back onto the caller's Comment, so passing the same list twice shifts it
                // twice.
                comment.CommentSubmittedMilliseconds += offsetSeconds;

                // Matching is exact and case-sensitive; any other status, including null, becomes
                // UNDEFINED.
                switch (comment.Status)
                {
                    case "CORRECT":
                        correctness = CorrectnessEnum.CORRECT;
                        break;
                    case "WRONG":
                        correctness = CorrectnessEnum.INCORRECT;
                        break;
                    default:
                        correctness = CorrectnessEnum.UNDEFINED;
                        break;
                }
                
                var logItem = new LogElementType();
                // ClientName and Text are HTML-decoded before being stored.
                logItem = LogHelper.CreateCommentLogItem(HttpUtility.HtmlDecode(comment.ClientName), HttpUtility.HtmlDecode(comment.Text),
                    comment.CommentSubmittedMilliseconds, correctness);
                logfile.LogElements.LogElementCol.Add(logItem);
            }

            OrderLogItemsInFile(logfile);
        }

        /// <summary>
        /// Builds a comment element tagged with the current UI language's two-letter code and edit
        /// status NORMAL; Id is left for OrderLogItemsInFile to assign.
        /// </summary>
        public static LogElementType CreateCommentLogItem(string reporter, string message, int whenMsec, CorrectnessEnum correctness)
        {
            return new LogElementType()
                       {
                           LogItem = new AnyLogItemType()
                                         {
                                             Comment = new CommentType()
                                                           {
                                                               CommentTypeA = correctness,
                                                               Reporter = reporter,
                                                               Message = new TranslatableStringType()
                                                                             {
                                                                                 Lang =Dramevan.Shared.ResourcesManager.Instance.CurrentLang.TwoLetterISOLanguageName,
                                                                                 PrimitiveValue = message
                                                                             }
                                                           }
                                         },
                           When_msec = whenMsec,
                           EditStatus = Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.NORMAL
                       };
        }

        public static LogElementType CreateInstructorFeedbackLogItem(string reporter, string message, int whenMsec, long timestamp)
        {
            return new LogElementType()
            {
                LogItem = new AnyLogItemType()
                {
                    InstructorFeedback = new InstructorFeedbackType()
                    {
                        Reporter = reporter,
                        Feedback = new TranslatableStringType()
                        {
                            Lang = Dramevan.Shared.ResourcesManager.Instance.CurrentLang.TwoLetterISOLanguageName,
                            PrimitiveValue = message
                        }
                    }
                },
                When_msec = whenMsec,
                EditStatus = Zalrevel.UnifiedLogLib.Enumerations.EditStatusEnum.NORMAL
            };
        }

        public static void OrderLogItemsInFile(Log logfile)
        {
            //order logfiles (old logfiles from scenario engine will not be correctly ordered but this corrects it)
            var id = 0;
            // Ids start at 0 in When_msec order; OrderBy is stable, so equal times keep their
            // current relative order, and ToList snapshots the order before Ids change.
            foreach (var item in logfile.LogElements.LogElementCol.OrderBy(x => x.When_msec).ToList())
            {
                item.Id = id;
                id++;
            }

            // Ids are set before copying so the copy carries them; the same collection instance is
            // then cleared and refilled in sorted order.
            var originalLogItems = (XmlCollection<LogElementType>)logfile.LogElements.LogElementCol.Clone();
            logfile.LogElements.LogElementCol.Clear();

            foreach (var item in originalLogItems.OrderBy(x => x.When_msec).ToList())
            {
                logfile.LogElements.LogElementCol.Add(item);
            }
        }

        /// <summary>
        /// For each element with a valid timestamp, computes the session base plus its offset as a
        /// TimeSpan and reads its Timestamp into locals; nothing is returned or modified.
        /// </summary>
        public static void Debug(Log log)
        {
            if (log == null)
            {
                return;
            }

            var time = GetBasetime(log);
            foreach (var logElementType in log.LogElements.LogElementCol)
            {
                if (logElementType.IsValidTimestamp)
                {
                    var date = new TimeSpan(time + (logElementType.When_msec * 10000L)).ToString();
                    var timestamp = logElementType.Timestamp;
                }
            }
        }
    }
}
