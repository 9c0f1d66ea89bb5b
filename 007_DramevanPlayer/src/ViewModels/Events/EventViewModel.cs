/*
 * Edit panels for a single log entry, each bound to a view item that describes the event type and
 * to a log item whose values they read and write directly. BaseEventViewModel prepares the log
 * item's event record, and the bool, double, enum and composite variants keep their values as
 * strings in that record's EventValueCol, while DrugEventViewModel builds a separate drug record
 * on the log item. Most edits land in the log item as soon as a property is set, but enum
 * selections reach it only when SetLogItemValues runs. Close removes the record the panel worked
 * on, then runs the caller's close action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using Dramevan.Shared;
using Dramevan.Storage;
using DramevanPlayer.Utilities;
using Zalrevel.ScenarioFileLib;
using Zalrevel.UnifiedLogLib;
using Caliburn.Micro;
using DramevanPlayer.Model;
using LiquidTechnologies.Runtime.Net40;


namespace DramevanPlayer.ViewModels.Events
{
    public class BaseEventViewModel : Screen
    {
        #region Public Fields

        /// <summary>
        /// The view item describing the event type: its ranges, units, enum choices and unset
        /// event.
        /// </summary>
        public AnyViewItemType SourceEvent;

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Supplied by the caller and run last in Close.
        /// </summary>
        private Action CloseAction;
        /// <summary>
        /// Set in the constructor to detach the event record from the log item; Close runs it
        /// before CloseAction.
        /// </summary>
        private Action CleanUpAction;
        private string _title;
        private string _error;

        #endregion Private Fields

        #region Public Constructors

        public BaseEventViewModel(AnyViewItemType sourceEvent, Action closeAction, AnyLogItemType logItem)
        {
            CloseAction = closeAction;
            SourceEvent = sourceEvent;
            // A log item with no event record gets a fresh one, so the subclasses can use
            // logItem.event_.EventValueCol without null checks.
            if (logItem.event_ == null)
            {
                logItem.event_ = new EventType();
            }
            // Reporter and EventId are overwritten even when an existing record is being edited.
            logItem.event_.Reporter = "DEBRIEFVIEWER";
            logItem.event_.EventId = SourceEvent.EventId();

            // For an unset-type view item, the id from UnsetEvent() replaces the EventId just set,
            // and Title is translated from whichever id is kept.
            if (SourceEvent.IsUnsetEvent())
            {
                logItem.event_.EventId = SourceEvent.UnsetEvent().Id;
            }

            Title = ResourcesManager.Instance.TryTranslate(logItem.event_.EventId);

            // Captures logItem, so Close nulls the record on that same log item even though the
            // base keeps no field for it.
            CleanUpAction = () => { logItem.event_ = null; };
        }

        #endregion Public Constructors

        #region Public Properties

        public string UnsetEventText
        {
            get
            {
                // Filled with the translated id of the view item's unset event; empty when there
                // is none, matching ShowUnsetEvent.
                if (SourceEvent.HasUnsetEvent())
                {
                    return string.Format(AppResources.EventViewUnsetText, ResourcesManager.Instance.TryTranslate(SourceEvent.UnsetEvent().Id));
                }
                return string.Empty;
            }
        }

        public bool ShowUnsetEvent
        {
            get { return SourceEvent.HasUnsetEvent(); }
        }

        public string Title
        {
            get 
            {
                return _title;
            }
            set
            {
                _title = value;
                NotifyOfPropertyChange(() => Title);
            }
        }

        /// <summary>
        /// Holds the last message produced by the DoubleEventViewModel indexer; its setter raises
        /// no change notification.
        /// </summary>
        public string Error
        {
            get
            {
                return _error;
            }
            set
            {
                _error = value;
            }
        }
        #endregion Public Properties
        // The control holding this viewmodel has to call this method to ensure that no binding errors occur
        // when switching between the events in the editkanbanview
        #region Public Methods

        public void Close()
        {
            // Cleanup runs first, so the log item has already lost its event record when the
            // caller's action runs.
            if (CleanUpAction != null) CleanUpAction();
            if (CloseAction != null) CloseAction();
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Stores the flag as the string "True" or "False" in the first slot of EventValueCol.
    /// </summary>
    [Export(typeof(BoolEventViewModel))]
    public class BoolEventViewModel : BaseEventViewModel
    {
        #region Private Fields

        private AnyLogItemType LogItem;

        #endregion Private Fields

        #region Public Constructors

        public BoolEventViewModel(AnyViewItemType viewItem, AnyLogItemType logItem, Action closeAction) : base(viewItem, closeAction, logItem)
        {
            LogItem = logItem;
             // if there is no value, set to autoset - only do this for bool
            if (logItem.event_.EventValueCol.Count < 1)
            {
                // Going through the setter appends the auto-set value as the first entry, so an
                // untouched panel still records a value.
                BoolValue = viewItem.BoolEvent.AutoSetTo;
            }
        }

        #endregion Public Constructors

        #region Public Properties

        public bool BoolValue
        {
            get
            {
                // Reads false when the list is empty or the slot is null; otherwise bool.Parse
                // reads the "True"/"False" written by the setter.
                return (LogItem.event_.EventValueCol.Count > 0) && LogItem.event_.EventValueCol[0] != null && bool.Parse(LogItem.event_.EventValueCol[0]);
            }
            set
            {
                // An empty list gets the value appended; otherwise only slot 0 is replaced and any
                // later entries stay as they are.
                if (LogItem.event_.EventValueCol.Count < 1)
                {
                    LogItem.event_.EventValueCol.Add(value.ToString());
                    return;
                }
                LogItem.event_.EventValueCol[0] = value.ToString();
            }

        }

        #endregion Public Properties
    }

    /// <summary>
    /// Adds nothing to the base: opening it only prepares the event record with id, reporter and
    /// title.
    /// </summary>
    [Export(typeof(CompositeEventViewModel))]
    public class CompositeEventViewModel : BaseEventViewModel
    {
        #region Public Constructors

        public CompositeEventViewModel(AnyViewItemType viewItem, AnyLogItemType logItem, Action closeAction) : base(viewItem, closeAction, logItem)
        {
        }

        #endregion Public Constructors
    }

    /// <summary>
    /// Keeps a numeric value in slot 0 of EventValueCol and validates it against the view item's
    /// range through IDataErrorInfo.
    /// </summary>
    [Export(typeof(DoubleEventViewModel))]
    public class DoubleEventViewModel : BaseEventViewModel, IDataErrorInfo
    {
        #region Private Fields

        private AnyLogItemType LogItem;

        #endregion Private Fields

        #region Public Constructors

        public DoubleEventViewModel(AnyViewItemType viewItem, AnyLogItemType logItem, Action closeAction) : base(viewItem, closeAction, logItem)
        {
            LogItem = logItem;
            //has there been set a preselected value on the viewitem and will we overwrite any value from a given logitem
            if (logItem.event_.EventValueCol.Count < 1 && viewItem.DoubleEvent.IsValidPreselectedValue)
            {
                // Written through the setter, so the preselected value is already in the log item
                // once construction ends.
                DoubleValue = viewItem.DoubleEvent.PreselectedValue;
            }
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override void OnViewLoaded(object view)
        {
            // Raised once the view exists so the bound control reads the current value, including
            // one written by the constructor.
            NotifyOfPropertyChange(()=>DoubleValue);
            base.OnViewLoaded(view);
        }

        #endregion Protected Methods

        #region Public Properties

        public double DoubleValue
        {
            get
            {
                // A missing list entry or a null slot reads as 0. Parsing and writing both use the
                // invariant culture, so a log reads the same on every machine.
                return (LogItem.event_.EventValueCol.Count > 0)  ? 
                            LogItem.event_.EventValueCol[0] != null 
                                    ? double.Parse(LogItem.event_.EventValueCol[0], CultureInfo.InvariantCulture) 
                                    : 0 
                            : 0;
            }
            set
            {
                // Same append-or-replace rule as the bool panel; 2.5 is stored as "2.5" whatever
                // the machine's culture.
                if (LogItem.event_.EventValueCol.Count < 1)
                {
                    LogItem.event_.EventValueCol.Add(value.ToString(CultureInfo.InvariantCulture));
                    return;
                }
                LogItem.event_.EventValueCol[0] = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public string Unit
        {
            get { return SourceEvent.DoubleEvent.Unit; }
        }

        public double MaxValue
        {
            get { return SourceEvent.DoubleEvent.MaxValue; }
        }

        public double MinValue
        {
            get { return SourceEvent.DoubleEvent.MinValue; }
        }

        /// <summary>
        /// Passes straight through to the log item's comment text, so LogItem.Comment and its
        /// Message must already exist.
        /// </summary>
        public string Comment
        {
            get { return LogItem.Comment.Message.PrimitiveValue; }
            set { LogItem.Comment.Message.PrimitiveValue = value; }
        }

        public string this[string propertyname]
        {
            get
            {
                // Only "DoubleValue" is checked. Error is reset first so an old message does not
                // linger; with MinValue 0, MaxValue 10 and a value of 12 the range message is
                // filled with 0 and 10, while 10 itself passes because both bounds are inclusive.
                switch (propertyname)
                {
                    
                    case "DoubleValue":
                        {
                            Error = null;
                            if (DoubleValue < MinValue || DoubleValue > MaxValue)
                            {
                                Error += string.Format(AppResources.ValidationErrorMessageMustBeWithinRange, MinValue, MaxValue);
                            }
                            
                        }
                        break;
                }
                return Error;
            }
        }

        #endregion Public Properties
    }

    /// <summary>
    /// Edits a drug administration held in the log item's DrugEvent rather than its event record,
    /// so it derives from Screen directly and skips the base setup. The dose is shown in the
    /// selected route's units and stored in ISO units through that route's conversion factor.
    /// </summary>
    [Export(typeof(DrugEventViewModel))]
    public class DrugEventViewModel : Screen
    {
        #region Public Fields

        public AnyLogItemType LogItem;
        public AnyViewItemType SourceEvent;

        #endregion Public Fields

        #region Private Fields

        private Action CloseAction;
        
        private string _title;
        private bool _isAdjustable;
        private DrugAdminType _selectedRoute;
        private double _doseValue;

        #endregion Private Fields

        #region Public Constructors

        public DrugEventViewModel(AnyViewItemType viewItem, AnyLogItemType logItem, Action closeAction)
        {
            LogItem = logItem;
            SourceEvent = viewItem;
            CloseAction = closeAction;
            Title = ResourcesManager.Instance.TryTranslateDrugId(viewItem.DrugEvent.Id);
            // A DrugEvent already on the log item means an existing entry is being edited;
            // otherwise a new one is built with defaults.
            if (LogItem.DrugEvent != null) // we are editing a current event
            {
                SetupDrugEventForEdit();
            }
            else
            {
                SetupNewDrugEvent();
            }

            // The SelectedRoute setter raises no notification, and Started, DoseISO and
            // RouteEnumId read straight through to the log item, so this call is how the view
            // learns the initial state.
            UpdateUI();
        }

        private void SetupNewDrugEvent()
        {
            LogItem.DrugEvent = new Zalrevel.UnifiedLogLib.DrugEventType();
            LogItem.DrugEvent.DrugId = SourceEvent.DrugEvent.Id;
            LogItem.DrugEvent.Reporter = "DEBRIEFVIEWER";
            LogItem.DrugEvent.Role = string.Empty;
            // The loop does not stop at the first match, so when several routes are preselected
            // the last one wins.
            foreach (var route in Routes)
            {
                if (route.PreselectInView)
                {
                    SelectedRoute = route;
                }
            }

            if (SelectedRoute == null)
            {
                // Requires the drug to have at least one route when none is preselected.
                SelectedRoute = Routes[0];
            }

            // Order matters: the DoseValue setter converts with SelectedRoute's factor, so the
            // route has to be set first.
            DoseValue = SelectedRoute.DoseOrRate.DefaultValue;
            RouteEnumId = SelectedRoute.RouteEnumId;
            // A route marked StopAdmin records a stopped administration; any other route records a
            // started one.
            if (SelectedRoute.StopAdmin)
            {
                Started = false;
            }
            else
            {
                Started = true;
            }
        }

        private void SetupDrugEventForEdit()
        {
            LogItem.DrugEvent.Reporter = "DEBRIEFVIEWER";
            LogItem.DrugEvent.Role = string.Empty;

            // The logged RouteEnumId has to match one of the drug's routes, because the setter
            // dereferences the result straight away.
            SelectedRoute = SourceEvent.DrugEvent.DrugAdminCol.Where(x=>x.RouteEnumId == LogItem.DrugEvent.RouteEnumId).FirstOrDefault();
            
            // Converts the stored ISO dose back to display units: a Dose_ISO of 0.005 with a
            // factor of 0.001 gives 5, and the setter writes 5 × 0.001 = 0.005 back, so the stored
            // value round-trips.
            if (LogItem.DrugEvent.IsValidDose_ISO && LogItem.DrugEvent.Dose_ISO != 0)
            {
                DoseValue = LogItem.DrugEvent.Dose_ISO / SelectedRoute.DoseOrRate.ConversionFactorToISO;
            }
            // _doseValue starts at 0, so this covers both a missing or invalid ISO dose and a
            // stored dose of zero, replacing either with the route's default.
            if (DoseValue == 0)
            {
                DoseValue = SelectedRoute.DoseOrRate.DefaultValue;
            }
        }

        
        #endregion Public Constructors

        #region Public Properties

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyOfPropertyChange(() => Title);
            }
        }

        public bool IsAdjustable
        {
            get { return _isAdjustable; }
            set
            {
                _isAdjustable = value;
                NotifyOfPropertyChange(()=>IsAdjustable);
            }
        }
        #endregion Public Properties

        #region Private Methods

        private void UpdateUI()
        {
            // Includes SelectedRoute because its setter raises no notification of its own.
            NotifyOfPropertyChange(() => SelectedRoute);
            NotifyOfPropertyChange(() => DoseMax);
            NotifyOfPropertyChange(() => DoseMin);
            NotifyOfPropertyChange(() => DoseIncrement);
            NotifyOfPropertyChange(() => Started);
            NotifyOfPropertyChange(() => DoseISO);
            NotifyOfPropertyChange(() => RouteEnumId);

        }
        #endregion Private Methods

        #region Public Methods

        public void DrugAdministrationChanged()
        {
            // Switching route writes the new id to the log and resets the dose to the new route's
            // default, converted with the new factor, so the previous dose is discarded.
            LogItem.DrugEvent.RouteEnumId = SelectedRoute.RouteEnumId;
            DoseValue = SelectedRoute.DoseOrRate.DefaultValue;

            UpdateUI();
        }
        #endregion Public Methods

        #region Properties

        
        public List<DrugAdminType> Routes
        {
            get { return SourceEvent.DrugEvent.DrugAdminCol.ToList(); }
        }

        public DrugAdminType SelectedRoute
        {
            get { return _selectedRoute; }
            set
            {
                _selectedRoute = value;
                // Route ids containing "infusion", "nebulizer" or "dermal" in any case, such as
                // "IV_Infusion", make the dose not adjustable; every other route is adjustable.
                if (SelectedRoute.RouteEnumId.ToLowerInvariant().Contains("infusion") || 
                    SelectedRoute.RouteEnumId.ToLowerInvariant().Contains("nebulizer") ||
                    SelectedRoute.RouteEnumId.ToLowerInvariant().Contains("dermal"))
                {
                    IsAdjustable = false;
                }
                else
                {
                    IsAdjustable = true;
                }
            }
        }

        /// <summary>
        /// The slider range scales with the current dose: a dose of 5 gives a maximum of 50 and an
        /// increment of 0.5.
        /// </summary>
        public double DoseMax
        {
            get { return 10* DoseValue; }
        }

        public double DoseMin
        {
            get { return 0; }
        }

        public double DoseIncrement
        {
            get
            {
                // A dose of 0 or below would give a step of 0 or less, so the increment falls back
                // to 1.
                return (DoseValue/ 10) > 0 ? DoseValue/ 10 : 1;
            }
        }

        public double DoseValue
        {
            get { return _doseValue; }
            set
            {
                _doseValue = value;
                // Every dose change is pushed into the log item in ISO units at once.
                DoseISO = _doseValue * SelectedRoute.DoseOrRate.ConversionFactorToISO;
                NotifyOfPropertyChange(()=>DoseValue);
            }
        }

        public string DoseUnit
        {
            get
            {
                // Taken from the dividend unit of the selected route's concentration.
                return SelectedRoute.Concentration.DividendUnit;
            }
        }

        public double DoseISO
        {
            get
            {
                return LogItem.DrugEvent.Dose_ISO;
            }
            set
            {
                LogItem.DrugEvent.Dose_ISO = value;
            }
        }

        public string RouteEnumId
        { 
            get { return LogItem.DrugEvent.RouteEnumId; }
            set { LogItem.DrugEvent.RouteEnumId = value; }
        }

        public bool Started
        { 
            get { return LogItem.DrugEvent.Started; }
            set { LogItem.DrugEvent.Started = value; }
        }

        #endregion Properties

        #region Public Methods

        public void Close()
        {
            // Drops the DrugEvent even when an existing one was being edited; the close action
            // runs afterwards.
            LogItem.DrugEvent = null;

            if (CloseAction != null) CloseAction();
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Shows an enum event's choices as EnumItem rows and writes the ticked ones back to
    /// EventValueCol as raw enum values.
    /// </summary>
    [Export(typeof(EnumEventViewModel))]
    public class EnumEventViewModel : BaseEventViewModel
    {
        #region Private Fields

        private AnyLogItemType LogItem;
        private List<EnumItem> _enumValues;

        #endregion Private Fields

        #region Public Constructors

        public EnumEventViewModel(AnyViewItemType viewItem, AnyLogItemType logItem, Action closeAction) : base(viewItem, closeAction, logItem)
        {
            LogItem = logItem;
            _enumValues = new List<EnumItem>();
            foreach(var item in SourceEvent.EnumEvent.EnumValueCol)
            {
                // Labels are looked up under the key "<enum id>_<value>".
                var translatedstring = ResourcesManager.Instance.TryTranslate(SourceEvent.EnumEvent.Id + "_" + item.PrimitiveValue);
                // Preselection applies only when the log item has no values yet, so an existing
                // entry's own values are never mixed with defaults.
                _enumValues.Add(new EnumItem() {EnumValue = item.PrimitiveValue, LocalizedEnumValue = translatedstring, Selected = item.PreselectInView && logItem.event_.EventValueCol.Count < 1});
            }
            //get current values from logitem
            if (logItem.event_.EventValueCol.Count > 0)
            {
                // Logged values that are not among the choices are ignored; a value listed twice
                // in the choices only marks its first row.
                foreach (var item in logItem.event_.EventValueCol)
                {
                    var enumItem = EnumValues.Where(x => x.EnumValue == item).FirstOrDefault();
                    if (enumItem != null)
                    {
                        enumItem.Selected = true;
                    }
                }
            }
        }
        #endregion Public Constructors

        #region Public Properties

        public bool MultipleSelection
        {
            get
            {
                // Both the validity flag and the flag itself must be true; otherwise this reads
                // false.
                return SourceEvent.EnumEvent.IsValidAllowMultiple && SourceEvent.EnumEvent.AllowMultiple;
            }
        }

        public List<EnumItem> EnumValues
        {
            get { return _enumValues; }
        }

        public void SetLogItemValues()
        {
            // Ticking rows does not touch the log item. This rebuilds EventValueCol from scratch
            // in the order of the choices, not the order they were ticked, and leaves it empty
            // when nothing is selected.
            LogItem.event_.EventValueCol.Clear();
            foreach(EnumItem item in EnumValues)
            {
                if (item.Selected)
                {
                    LogItem.event_.EventValueCol.Add(item.EnumValue);
                }
            }
        }

        public string Unit
        {
            get { return SourceEvent.EnumEvent.Unit; }
        }

        public string Comment
        {
            // Same pass-through as DoubleEventViewModel.Comment, with the same need for an
            // existing Comment.Message.
            get { return LogItem.Comment.Message.PrimitiveValue; }
            set { LogItem.Comment.Message.PrimitiveValue = value; }
        }

        #endregion Public Properties
    }

    #region Public Classes

    /// <summary>
    /// One bindable choice row: the raw value that gets stored, the translated label that is shown,
    /// and whether it is ticked.
    /// </summary>
    public class EnumItem : PropertyChangedBase
    {
        #region Private Fields

        private string _enumValue;
        private string _localizedEnumValue;
        private bool _selected;

        #endregion Private Fields

        #region Public Properties

        public string EnumValue
        {
            get 
            {
                return _enumValue;
            }
            set
            {
                _enumValue = value;
                NotifyOfPropertyChange(()=>EnumValue);
            }
        }

        public string LocalizedEnumValue
        {
            get
            {
                return _localizedEnumValue;
            }
            set
            {
                _localizedEnumValue = value;
                NotifyOfPropertyChange(()=>LocalizedEnumValue);
            }
        }

        public bool Selected
        {
            get 
            {
                return _selected;
            }
            set
            {
                _selected = value;
                NotifyOfPropertyChange(()=>Selected);
            }
        }

        #endregion Public Properties
    }
    #endregion Public Classes
}
