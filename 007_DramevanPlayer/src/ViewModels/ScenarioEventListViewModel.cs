/*
 * Backs the event picker. The search text drives a filtered list of the scenario's events that is
 * recomputed on each read. Picks from that list or from either library go to the eventSelected
 * callback, while a comment goes to logItemTypeSelected as a new log item holding an empty
 * CommentType. The owner supplies both callbacks and decides what page follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DramevanPlayer.Model;
using Zalrevel.ScenarioFileLib;
using Zalrevel.UnifiedLogLib;

namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// The first page of the log item dialog: the scenario's events (filtered by the search text), a
    /// comment, or an event or drug picked from the event library.
    /// </summary>
    public class ScenarioEventListViewModel : Screen
    {
        private readonly ScenarioFile _scenarioFile;
        private readonly Action<AnyViewItemType> _eventSelected;
        private readonly Action<AnyLogItemType> _logItemTypeSelected;
        private readonly IEventLibrary _eventLibrary;
        private string _searchText;

        public ScenarioEventListViewModel(ScenarioFile scenarioFile, Action<AnyViewItemType> eventSelected, Action<AnyLogItemType> logItemTypeSelected, IEventLibrary eventLibrary)
        {
            _scenarioFile = scenarioFile;
            _eventSelected = eventSelected;
            _logItemTypeSelected = logItemTypeSelected;
            _eventLibrary = eventLibrary;
        }

        public string SearchText
        {
            get { return _searchText; }
            // Raising the ScenarioEvents change makes bound views re-read the list, which runs the
            // filter again with the new text.
            set { _searchText = value; NotifyOfPropertyChange(() => SearchText); NotifyOfPropertyChange(() => ScenarioEvents); }
        }

        public List<AnyViewItemType> ScenarioEvents
        {
            // Builds a new list on every read. Without a scenario file it returns an empty list
            // rather than null, so a binding shows no rows.
            get { return _scenarioFile == null ? new List<AnyViewItemType>() : _scenarioFile.FilterScenarioEvents(SearchText).ToList(); }
        }

        public void SelectEvent(AnyViewItemType item)
        {
            // A null item, for example when nothing is selected, is ignored.
            if (item != null) _eventSelected(item);
        }

        public void AddComment()
        {
            _logItemTypeSelected(new AnyLogItemType { Comment = new CommentType() });
        }

        /// <summary>
        /// Both libraries open the same dialog type and differ only in the starting tab, so drug
        /// picks also come back through eventSelected as view items.
        /// </summary>
        public void OpenEventLibrary() { new EventLibraryViewModel(_eventLibrary, _eventSelected).ShowDialog(EventLibraryTab.Events); }

        public void OpenDrugLibrary() { new EventLibraryViewModel(_eventLibrary, _eventSelected).ShowDialog(EventLibraryTab.Drugs); }
    }
}
