/*
 * Describes one log filter as a main maximum level plus a maximum level per log item type, keyed
 * by type name. LogFilterManager takes the larger of the two as the cutoff for a type and shows an
 * item whose level does not exceed it. The per-type table holds nine fixed keys from construction,
 * and LogFilterManager.GetFilterLevel throws KeyNotFoundException for any other type name.
 */
using System.Collections.Generic;

namespace UnifiedTools
{
    /////////////////////////////////////////////////////////////////////////////////////////////////
    //
    // LogFilterData class
    //
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public class LogFilterData
    {
        public LogFilterDataItem MainDataItemFilter { get; set; }
        /// <summary>
        /// Matched by exact key, so callers pass the type names as they stand.
        /// </summary>
        public Dictionary<string, LogFilterDataItem> ElementDataItemFilter { get; set; }

        public LogFilterData()
        {
            // The main level starts at 1 and every element level at 0, so the main level governs a
            // type until LogFilterManager raises its element level.
            MainDataItemFilter = new LogFilterDataItem(1);

            ElementDataItemFilter = new Dictionary<string, LogFilterDataItem>();
            ElementDataItemFilter.Add("InitialParameterValues", new LogFilterDataItem(0));
            ElementDataItemFilter.Add("ParameterValues", new LogFilterDataItem(0));
            ElementDataItemFilter.Add("Comment", new LogFilterDataItem(0));
            ElementDataItemFilter.Add("InstructorFeedback", new LogFilterDataItem(0));
            ElementDataItemFilter.Add("CompositeEventStart", new LogFilterDataItem(0));
            ElementDataItemFilter.Add("event_", new LogFilterDataItem(0)); // Covers all events
            ElementDataItemFilter.Add("DrugEvent", new LogFilterDataItem(0));
            ElementDataItemFilter.Add("FastForwardStart", new LogFilterDataItem(0));
            ElementDataItemFilter.Add("FastForwardStop", new LogFilterDataItem(0));
        }

        /// <summary>
        /// Calls the default constructor first so the nine keys exist, then replaces its main item
        /// with the caller's object.
        /// </summary>
        public LogFilterData(LogFilterDataItem aMainDataItemFilter) : this()
        {
            MainDataItemFilter = aMainDataItemFilter;
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////////////
    //
    // LogFilterDataItem class
    //
    //////////////////////////////////////////////////////////////////////////////////////////////////
    public class LogFilterDataItem
    {        
        public int MaxLevel {get; set;}        

        /// <summary>
        /// Leaves MaxLevel at 0, equal to new LogFilterDataItem(0).
        /// </summary>
        public LogFilterDataItem()
        {            
        }

        public LogFilterDataItem(int aMaxLevel)
        {
            MaxLevel = aMaxLevel;
        }
    }



}
