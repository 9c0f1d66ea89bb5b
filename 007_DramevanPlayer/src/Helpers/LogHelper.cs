/*
 * Fills in and adjusts log element timestamps, merges external comments into a log, and keeps the
 * log's elements ordered. When a log has no valid timestamps at all, UpdateMissingTimestamps gives
 * each element a base file time plus its When_msec offset. UpdateFastForwards then takes skipped
 * fast-forward time back out of those timestamps. AddComments adds the seconds of each earlier
 * fast-forward start to a comment's time, builds comment elements with CreateCommentLogItem, and
 * finishes with OrderLogItemsInFile, which renumbers Ids and re-sorts the collection by When_msec.
 * Timestamps are in 100-nanosecond file-time ticks, the same unit as TimeSpan ticks, so
 * millisecond offsets are scaled by TicksPerMillisecond.
 */
namespace DramevanPlayer.Helpers
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Browser;
	using Dramevan.Poco;
	using Dramevan.Shared;
	using Zalrevel.UnifiedLogLib;
	using static Zalrevel.UnifiedLogLib.Enumerations;
	using LiquidTechnologies.Runtime.Net40;


    public static class LogHelper
    {
        /// <summary>
        /// Converts the session start to a Windows file time, which is the base that element
        /// offsets are added to.
        /// </summary>
        public static long GetBasetime(Log log)
        {
            return log.SessionDateTime_UTC.AsUtcDateTime.ToFileTime();
        }

        public static void UpdateMissingTimestamps(
            Log log,
            DateTime? baseTime)
        {
            // Runs only when the log has at least one element and none of them has a valid
            // timestamp; a partly timestamped log or an empty one is left unchanged.
            if (!HasTimestamps(log) && IsMissingTimestamps(log))
            {
                var baseTimeUtc = 0L;
                // Without an explicit base, the session start from the log is used; an explicit
                // base goes through ToFileTimeUtc, which reads the value as UTC whatever its Kind.
                if (!baseTime.HasValue)
                {
                    baseTimeUtc = GetBasetime(log);
                }
                else
                {
                    baseTimeUtc = baseTime.Value.ToFileTimeUtc();
                }

                UpdateAllMissingTimestamps(log, baseTimeUtc);
            }
        }

        private static void UpdateAllMissingTimestamps(Log log, long baseTime)
        {
            foreach (var logElement in log.LogElements.LogElementCol)
            {
                // Example: an element with When_msec 1500 gets baseTime plus 15,000,000 ticks.
                logElement.Timestamp = baseTime + SimulationTimeInTicks(logElement);
            }

            // Has to run after every timestamp has been set, because it shifts the values written
            // by the loop above.
            UpdateFastForwards(log);
        }

        /// <summary>
        /// Removes skipped fast-forward time from timestamps. While a fast-forward is open, each
        /// element is pinned to the start timestamp; after a stop, later elements are shifted back
        /// by the sum of fast-forward durations less the time that really elapsed during them.
        /// </summary>
        private static void UpdateFastForwards(Log log)
        {
            var fastForwardSum = 0L;
            var fastForwardStartTimestamp = 0L;
            var fastForwardStarted = false;

            foreach (var logElement in log.LogElements.LogElementCol)
            {
                // The timestamp is set before this element's own start or stop is checked. So a
                // start element is shifted only by earlier fast-forwards, and the stop element
                // itself still receives the pinned start timestamp.
                if (fastForwardStarted)
                {
                    logElement.Timestamp = fastForwardStartTimestamp;
                }
                else
                {
                    logElement.Timestamp -= fastForwardSum;
                }

                if (logElement.LogItem.FastForwardStart != null)
                {
                    fastForwardSum += DurationInTicks(logElement.LogItem.FastForwardStart);

                    fastForwardStartTimestamp = logElement.Timestamp;
                    fastForwardStarted = true;
                }

                if (logElement.LogItem.FastForwardStop != null)
                {
                    // The time that really elapsed during the fast-forward stays in later
                    // timestamps, e.g. a 30 s skip that took 2 s shifts them back by 28 s.
                    fastForwardSum -= ElapsedInTicks(logElement.LogItem.FastForwardStop);
                    fastForwardStarted = false;
                }
            }
        }

        private static long SimulationTimeInTicks(LogElementType element)
        {
            return element.When_msec * TimeSpan.TicksPerMillisecond;
        }

        private static long DurationInTicks(FastForwardStartType ffStartType)
        {
            // Seconds is whole seconds; a value of 30 gives 300,000,000 ticks.
            return ffStartType.Seconds * TimeSpan.TicksPerSecond;
        }

        private static long ElapsedInTicks(FastForwardStopType ffStopType)
        {
            return ffStopType.ReallyElapsed_msec * TimeSpan.TicksPerMillisecond;
        }

        public static bool IsMissingTimestamps(Log log)
        {
            // Both checks count over the whole collection; an empty collection makes each of them
            // return false.
            return log.LogElements.LogElementCol.Count(x => !x.IsValidTimestamp) > 0;
        }

        public static bool HasTimestamps(Log log)
        {
            return log.LogElements.LogElementCol.Count(x => x.IsValidTimestamp) > 0;
        }

        public static bool IsSimpad(Log log)
        {
            if (log == null)
            {
                return false;
            }

            // A case-insensitive substring test, so any device name that contains simpad in any
            // casing matches.
            return log.DeviceUsed.ToLower().Contains("simpad");
        }

        public static void AddComments(Log logfile, List<Comment> comments)
        {
            var ffstarts = new List<LogElementType>();
            // The fast-forward starts are gathered once and reused for every comment.
            foreach (LogElementType element in logfile.LogElements.LogElementCol)
            {
                if (element.LogItem.FastForwardStart != null)
                {
                    ffstarts.Add(element);
                }
            }

            foreach (Comment comment in comments)
            {
                CorrectnessEnum correctness = CorrectnessEnum.Undefined;
                int timeOffset = 0;
                foreach (LogElementType ffstart in ffstarts)
                {
                    // Compares against the comment's unshifted time, and each start strictly
                    // before it adds its seconds. Example: starts at 60,000 ms (30 s) and 120,000
                    // ms (10 s) with a comment at 90,000 ms give an offset of 30,000 and a new
                    // time of 120,000 ms.
                    if (comment.CommentSubmittedMilliseconds > ffstart.When_msec)
                    {
                        timeOffset += (ffstart.LogItem.FastForwardStart.Seconds * 1000);
                    }
                }

                // The Comment object passed in is changed in place, so callers see the shifted
                // time afterwards.
                comment.CommentSubmittedMilliseconds += timeOffset;

                // The status match is exact and case-sensitive; any other value, including null,
                // yields Undefined.
                switch (comment.Status)
                {
                    case "CORRECT":
                        correctness = CorrectnessEnum.Correct;
                        break;

                    case "WRONG":
                        correctness = CorrectnessEnum.Wrong;
                        break;

                    default:
                        correctness = CorrectnessEnum.Undefined;
                        break;
                }

                    LogElementType al = new LogElementType();
                    // The client name and text are HTML-decoded before they are stored in the
                    // element.
                    al =
                        CreateCommentLogItem(
                            HttpUtility.HtmlDecode(comment.ClientName),
                            HttpUtility.HtmlDecode(comment.Text),
                            comment.CommentSubmittedMilliseconds,
                            correctness);
                    logfile.LogElements.LogElementCol.Add(al);
            }

            // New elements were appended at the end, so ordering and Ids are restored once, after
            // all comments have been added.
            OrderLogItemsInFile(logfile);
        }

        /// <summary>
        /// Builds a Comment element tagged with the current UI language's two-letter code and with
        /// EditStatus Init; Timestamp is not set here.
        /// </summary>
        public static LogElementType CreateCommentLogItem(string reporter, string message, int whenMsec, CorrectnessEnum correctness)
        {
            var item = new LogElementType
            {
                LogItem = new AnyLogItemType
                {
                    Comment = new CommentType()
                    {
                        CommentTypeA = correctness,
                        Reporter = reporter,
                        Message = new TranslatableStringType { Lang = ResourcesManager.Instance.CurrentLang.TwoLetterISOLanguageName, PrimitiveValue = message }
                    }
                },
                When_msec = whenMsec,
                EditStatus = EditStatusEnum.Init
            };

            return item;
        }

        /// <summary>
        /// Has the same shape as CreateCommentLogItem but fills InstructorFeedback, with the
        /// message stored as Feedback.
        /// </summary>
        public static LogElementType CreateInstructorFeedbackLogItem(string reporter, string message, int whenMsec, long timestamp)
        {
            LogElementType item = new LogElementType
            {
                LogItem = new AnyLogItemType
                {
                    InstructorFeedback  = new InstructorFeedbackType()
                    {
                        Reporter = reporter,
                        Feedback = new TranslatableStringType { Lang = ResourcesManager.Instance.CurrentLang.TwoLetterISOLanguageName, PrimitiveValue = message }
                    }
                },
                When_msec = whenMsec,
                EditStatus = EditStatusEnum.Init
            };

            return item;
        }

        public static void OrderLogItemsInFile(Log logfile)
        {
            int i = 0;
            // Ids are assigned 0, 1, 2 and so on in When_msec order. orderby is stable, so ties
            // keep their relative order in both passes and each Id matches its final position.
            foreach (LogElementType item in from x in logfile.LogElements.LogElementCol orderby x.When_msec select x)
            {
                item.Id = i;
                i++;
            }

            // The sort reads from a clone because the live collection is cleared before the sorted
            // items are added back; querying it lazily after Clear would yield nothing.
            var sortedCollection = (XmlCollection<LogElementType>)logfile.LogElements.LogElementCol.Clone();
            logfile.LogElements.LogElementCol.Clear();
            foreach (LogElementType item in from x in sortedCollection orderby x.When_msec select x)
            {
                logfile.LogElements.LogElementCol.Add(item);
            }
        }

        public static void Debug(Log log)
        {
            if (log == null)
            {
                return;
            }

            // For each element with a valid timestamp, derives the session time from the base plus
            // When_msec and reads the stored Timestamp; the log itself is not changed.
            var baseTime = GetBasetime(log);
            foreach (var element in (log.LogElements.LogElementCol))
            {
                if (element.IsValidTimestamp)
                {
                    var date = new TimeSpan(baseTime + (element.When_msec * TimeSpan.TicksPerMillisecond));
                    var timestamp = element.Timestamp;
                }
            }
        }
    }
}
