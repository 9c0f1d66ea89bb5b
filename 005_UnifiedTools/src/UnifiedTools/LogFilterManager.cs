/*
 * Holds one shared set of named log filters, created on the first call to Get, and decides whether
 * a log item of a given type and level is shown under the selected filter. SelectedFilter starts
 * as the first key the dictionary yields and must be a key of Filters or null.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnifiedTools
{
    /////////////////////////////////////////////////////////////////////////
    // LogFilterManager class
    /////////////////////////////////////////////////////////////////////////

    public class LogFilterManager
    {
        protected static LogFilterManager instance;

        public string SelectedFilter { get; set; }
        public Dictionary<string, LogFilterData> Filters { get; set; }

        protected LogFilterManager()
        {
            // Main level 0 shows only level-0 items, except for the four types raised to 5 below.
            LogFilterData basicViewFilter = new LogFilterData(new LogFilterDataItem(0));
            basicViewFilter.ElementDataItemFilter["Comment"].MaxLevel = 5;
            basicViewFilter.ElementDataItemFilter["CompositeEventStart"].MaxLevel = 5;
            basicViewFilter.ElementDataItemFilter["event_"].MaxLevel = 5;
            basicViewFilter.ElementDataItemFilter["DrugEvent"].MaxLevel = 5;

            // Main level 5 outweighs every element level of 0, so all nine types show up to level
            // 5.
            LogFilterData detailedViewFilter = new LogFilterData(new LogFilterDataItem(5));

            Filters = new Dictionary<string, LogFilterData>();
            Filters.Add("LogFilter_BasicView", basicViewFilter);
            Filters.Add("LogFilter_DetailedView", detailedViewFilter);

            SelectedFilter = Filters.Keys.First();
        }

        static LogFilterManager()
        {
        }

        public static LogFilterManager Get()
        {
            if (instance == null)
            {
                instance = new LogFilterManager();
            }
            return instance;
        }


        /// <summary>
        /// Basic view: a Comment at level 3 has cutoff max(5, 0) = 5 and shows; ParameterValues at
        /// level 1 has cutoff max(0, 0) = 0 and is hidden.
        /// </summary>
        public bool IsLogItemShown(string itemType, int itemLevel)
        {
            int imLevel = itemLevel;
            int maxFilterLevel = GetFilterLevel(itemType);

            if (imLevel > maxFilterLevel)
            {
                return false;
            }
            return true;
        }

        public int GetFilterLevel(string logItemType)
        {
            // With no filter selected, every type gets cutoff 1; otherwise an unknown filter or
            // type name throws KeyNotFoundException.
            if (SelectedFilter == null)
            {
                return 1;
            }
            int elementMaxLevel = Filters[SelectedFilter].ElementDataItemFilter[logItemType].MaxLevel;
            int mainMaxLevel = Filters[SelectedFilter].MainDataItemFilter.MaxLevel;

            if (elementMaxLevel > mainMaxLevel)
            {
                return elementMaxLevel;
            }
            else
            {
                return mainMaxLevel;
            }
        }
    }
}
