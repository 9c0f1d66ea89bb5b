/*
 * Backs a modal picker over the event library, listing plain events and drugs under one shared
 * search text. ShowDialog picks the starting tab and blocks until the dialog closes. Both lists
 * are recomputed from the library on every read, and Filter makes bound views re-read them.
 * Picking an item hands it to the selection callback and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Dramevan.Shared;
using DramevanPlayer.Model;
using DramevanPlayer.Utilities;
using Zalrevel.ScenarioFileLib;
using Caliburn.Micro;

namespace DramevanPlayer.ViewModels
{
    [Export(typeof(EventLibraryViewModel))]
    public class EventLibraryViewModel : Screen
    {
        #region Public Constructors

        [ImportingConstructor]
        public EventLibraryViewModel(IEventLibrary eventLibrary, Action<AnyViewItemType> selectionAction)
        {
            _eventLibrary = eventLibrary;
            _selectionAction = selectionAction;
        }

        #endregion Public Constructors

        #region Private Fields

        /// <summary>
        /// Source of both lists; read on every access and never cached here.
        /// </summary>
        private DramevanPlayer.Model.IEventLibrary _eventLibrary;
        private Action<AnyViewItemType> _selectionAction;
        private int _selectedTabIndex;
        private string _searchText;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// ShowDialog sets it by casting EventLibraryTab, so the enum's numeric values must match
        /// the tab order.
        /// </summary>
        public int SelectedTabIndex
        {
            get 
            {
                return _selectedTabIndex;
            }
            set
            {
                _selectedTabIndex = value;
                NotifyOfPropertyChange(()=>SelectedTabIndex);
            }
        }

        /// <summary>
        /// Setting it alone does not refresh AllEvents or AllDrugs; Filter has to be called.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                NotifyOfPropertyChange(()=>SearchText);
            }
        }

        public List<AnyViewItemType> AllEvents
        {
            get
            {
                // Composite events are always left out. Matching is a case-insensitive substring
                // test on EventId: searching "pulse" keeps an id "CheckPulse".
                return string.IsNullOrEmpty(SearchText)
                           ? _eventLibrary.EventsList.Where(x => !x.IsComposite()).ToList()
                           : _eventLibrary.EventsList.Where(x => !x.IsComposite() && x.EventId().ToLowerInvariant().Contains(SearchText.ToLowerInvariant()))
                                 .ToList();
                
            }
        }

        public List<AnyViewItemType> AllDrugs
        {
            get
            {
                // A drug matches on its raw id or its translated name, both compared in lower
                // case; an empty search returns DrugsList unfiltered.
                return string.IsNullOrEmpty(SearchText)
                           ? _eventLibrary.DrugsList
                           : _eventLibrary.DrugsList.Where(x => x.DrugEvent.Id.ToLowerInvariant().Contains(SearchText.ToLowerInvariant()) || 
                                                                ResourcesManager.Instance.TryTranslateDrugId(x.DrugEvent.Id).ToLowerInvariant().Contains(SearchText.ToLowerInvariant())).ToList();
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// ShowDialog returns only when the dialog closes, so the tab is set before it opens.
        /// </summary>
        public void ShowDialog(EventLibraryTab startTab)
        {
            SelectedTabIndex = (int)startTab;
            Globals.WindowManager.ShowDialog(this);
        }

        public void Filter()
        {
            // Neither property has a backing field, so these notifications are what make the view
            // pull freshly filtered lists.
            NotifyOfPropertyChange(()=>AllEvents);
            NotifyOfPropertyChange(()=>AllDrugs);
        }

        public void EventSelected(AnyViewItemType selectedevent)
        {
            // The callback runs before TryClose, while the dialog is still open; with a null
            // callback the dialog just closes.
            if (_selectionAction != null)
                _selectionAction(selectedevent);

            this.TryClose();
        }

        #endregion Public Methods
    }
}
