using System.Collections.Generic;
using DramevanPlayer.Model.Vitals;

namespace DramevanPlayer.Utilities
{
    public static partial class VitalsParser
    {
        /// <summary>
        /// Collapses readings that share a timestamp (some logs repeat a reading): of each run of
        /// readings with the same time the last one stays. The readings are in time order.
        /// </summary>
        private static void FixSingularities<T>(List<T> readings) where T : VitalsBase
        {
            for (int i = readings.Count - 2; i >= 0; i--)
            {
                if (readings[i].Time == readings[i + 1].Time)
                    readings.RemoveAt(i);
            }
        }

        /// <summary>
        /// Carries the last reading on to the chart's end, so its line reaches the end of the chart
        /// (a chart end of 0 means none is known).
        /// </summary>
        private static void ExtendGraph<T>(long chartEndTime, List<T> readings) where T : VitalsBase
        {
            if (chartEndTime <= 0 || readings.Count == 0) return;
            T last = readings[readings.Count - 1];
            if (last.Time >= chartEndTime) return;
            var end = (T)last.Copy();
            end.Time = chartEndTime;
            readings.Add(end);
        }
    }
}
