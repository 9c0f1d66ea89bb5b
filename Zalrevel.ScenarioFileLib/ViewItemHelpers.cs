using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalrevel.ScenarioFileLib
{
    public partial class AnyViewItemType
    {
        public bool IsComposite()
        {
            return ChoiceSelectedElement == "CompositeViewItem";
        }

        /// <summary>
        /// The id of the chosen event or drug. Where the item shows only its unset event (the main
        /// event hidden), that is the unset event's id.
        /// </summary>
        public string EventId()
        {
            if (IsUnsetEvent())
                return UnsetEvent().Id;
            switch (ChoiceSelectedElement)
            {
                case "BoolEvent": return BoolEvent.Id;
                case "IntEvent": return IntEvent.Id;
                case "DoubleEvent": return DoubleEvent.Id;
                case "EnumEvent": return EnumEvent.Id;
                case "StringEvent": return StringEvent.Id;
                case "event_": return event_.Id;
                case "DrugEvent": return DrugEvent.Id;
                default: return null;
            }
        }

        /// <summary>The unset event of the chosen value event, or null when it has none.</summary>
        public UnsetEventType UnsetEvent()
        {
            switch (ChoiceSelectedElement)
            {
                case "BoolEvent": return BoolEvent.UnsetEvent;
                case "IntEvent": return IntEvent.UnsetEvent;
                case "DoubleEvent": return DoubleEvent.UnsetEvent;
                case "EnumEvent": return EnumEvent.UnsetEvent;
                case "StringEvent": return StringEvent.UnsetEvent;
                default: return null;
            }
        }

        public bool HasUnsetEvent()
        {
            return UnsetEvent() != null;
        }

        public bool IsUnsetEvent()
        {
            return HasUnsetEvent() && !UnsetEvent().ShowMainEvent;
        }
    }

    /// <summary>
    /// A category's view items: the correct treatment is the first, the related events the second.
    /// </summary>
    public partial class CategoryType
    {
        public bool IsValidCorrectTreatment()
        {
            return ViewItemsCol.Count > 0;
        }

        public ViewItemsType CorrectTreatment()
        {
            return ViewItemsCol[0];
        }

        public void SetCorrectTreatment(ViewItemsType correctTreatment)
        {
            if (ViewItemsCol.Count == 0)
                ViewItemsCol.Add(correctTreatment);
            else
                ViewItemsCol[0] = correctTreatment;
        }

        public bool IsValidRelatedEvents()
        {
            return ViewItemsCol.Count > 1;
        }

        public ViewItemsType RelatedEvents()
        {
            return ViewItemsCol[1];
        }
    }

    public partial class DrugAdminType
    {
        /// <summary>A drug given by infusion: the IV route (DrugFileLib AdminTypeEnum.IV).</summary>
        public bool IsInfusion()
        {
            return RouteEnumId == "IV";
        }
    }

    public partial class ScenarioFile
    {
        /// <summary>
        /// The view items of every category of every event view whose event id holds the filter
        /// text (ignoring case); an empty filter gives all of them.
        /// </summary>
        public IEnumerable<AnyViewItemType> FilterScenarioEvents(string filter)
        {
            if (EventViews == null)
                return Enumerable.Empty<AnyViewItemType>();
            return EventViews.EventViewCol
                .Where(view => view.Categories != null)
                .SelectMany(view => view.Categories.CategoryCol)
                .SelectMany(category => category.ViewItemsCol)
                .SelectMany(items => items.ViewItemCol)
                .Where(item => string.IsNullOrEmpty(filter)
                    || (item.EventId() ?? "").IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();
        }
    }
}
