/*
 * Maps the element name chosen in a scenario view item to the view model that edits that kind of
 * log event. Every editor gets the same log item and close action.
 */
using System;
using Caliburn.Micro;
using Zalrevel.ScenarioFileLib;
using Zalrevel.UnifiedLogLib;

namespace DramevanPlayer.ViewModels
{
    public static class ViewItemExtensions
    {
        /// <summary>The editor of a scenario view item's kind of event, editing the log element's item; closeAction runs on cancel.</summary>
        public static IScreen GetNewAssociatedViewModel(this AnyViewItemType viewItem, LogElementType logElement, Action closeAction)
        {
            // logElement is dereferenced before the switch, so it must not be null; viewItem must
            // not be null either.
            var logItem = logElement.LogItem;
            // The match is exact and case-sensitive. A null or unknown name falls to default,
            // whose legacy editor does not receive the view item.
            switch (viewItem.ChoiceSelectedElement)
            {
                case "BoolEvent": return new Events.BoolEventViewModel(viewItem, logItem, closeAction);
                case "IntEvent": return new Events.IntEventViewModel(viewItem, logItem, closeAction);
                case "DoubleEvent": return new Events.DoubleEventViewModel(viewItem, logItem, closeAction);
                case "EnumEvent": return new Events.EnumEventViewModel(viewItem, logItem, closeAction);
                case "StringEvent": return new Events.StringEventViewModel(viewItem, logItem, closeAction);
                case "event_": return new Events.NormalEventViewModel(viewItem, logItem, closeAction);
                case "DrugEvent": return new Events.DrugEventViewModel(viewItem, logItem, closeAction);
                case "CompositeViewItem": return new Events.CompositeEventViewModel(viewItem, logItem, closeAction);
                default: return new Events.LegacyEventViewModel(logItem, closeAction);
            }
        }
    }
}
