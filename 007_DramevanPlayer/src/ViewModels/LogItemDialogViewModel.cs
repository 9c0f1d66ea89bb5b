using DramevanPlayer.Feed;
using DramevanPlayer.Model;
using DramevanPlayer.Utilities;
using DramevanPlayer.ViewModels.Events;
using Dramevan.Shared;
using Caliburn.Micro;
using Zalrevel.ScenarioFileLib;
using Zalrevel.UnifiedLogLib;
using static Zalrevel.UnifiedLogLib.Enumerations;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;
using LiquidTechnologies.Runtime.Net40;
using Telerik.Windows.Controls;


namespace DramevanPlayer.ViewModels
{
    /// <summary>
    /// Dialog ViewModel for LogItemDialog
    /// 
    /// Contained within the ViewModel is the ViewModel associated with the ScenarioEventList (by default
    /// the ViewModel is loaded with this ViewModel) and the specific Event ViewModel.
    /// 
    /// </summary>
    [Export(typeof(LogItemDialogViewModel))]
    public class LogItemDialogViewModel : Conductor<IScreen>.Collection.OneActive
    {
        #region fields
        private Log _logFile;
        private Action _logChangedAction;
        private LogItemEditMode _editMode;
        private XElement _originalLogItemXml;
        private IEventLibrary _eventLibrary;
        private LogElementType _referenceLogItem;
        private IVideoMapper _mapper;

        private bool _isDebriefCommentAvailable;
        private bool _isEventSelected;

        private LogElementType _currentLogItem;
        private string _logItemTime;
        private long _maxTime;

        private int _logItemTimeHours;
        private int _logItemTimeMinutes;
        private int _logItemTimeSeconds;

        private ScenarioEventListViewModel _scenarioEventList;
        private IScreen _eventDetails;

        #endregion

        #region ctor
        
        [ImportingConstructor]
        public LogItemDialogViewModel(IEventLibrary eventsLibrary, IVideoMapper mapper)
        {
            _eventLibrary = eventsLibrary;
            IsDebriefCommentAvailable = false;
            _mapper = mapper;
        }

        #endregion

        #region properties

        public string DebriefComment
        {
            get
            {
                // A missing DebriefComment reads as empty. The setter creates one in the current
                // UI language only when a value is first written.
                if (CurrentLogItem.DebriefComment != null)
                {
                    return CurrentLogItem.DebriefComment.PrimitiveValue;
                }
                return string.Empty;
            }
            set
            {
                if (CurrentLogItem.DebriefComment == null)
                {
                    CurrentLogItem.DebriefComment = new Zalrevel.UnifiedLogLib.TranslatableStringType
                    {
                        Lang = ResourcesManager.Instance.CurrentLang.TwoLetterISOLanguageName
                    };
                }
                CurrentLogItem.DebriefComment.PrimitiveValue = value;
                NotifyOfPropertyChange(() => DebriefComment);
            }
        }

        public bool IsDebriefCommentAvailable
        {
            get { return _isDebriefCommentAvailable; }
            set
            {
                _isDebriefCommentAvailable = value;
                NotifyOfPropertyChange(() => IsDebriefCommentAvailable);
            }
        }

        public string ActionButtonText
        {
            get
            {
                if (_editMode == LogItemEditMode.New)
                {
                    return AppResources.LogItemDialogViewAddButton;
                }
                else
                {
                    return AppResources.LogItemDialogViewSaveButton;
                }
            }
        }

        public bool DeleteLogItemIsAvailable
        {
            get
            {
                if (_editMode == LogItemEditMode.Edit)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsEventSelected
        {
            get { return _isEventSelected; }
            set
            {
                // If we have selected an event, we can't change it without first cancelling and entering a new entry
                // in the log
                _isEventSelected = value;
                NotifyOfPropertyChange(() => IsEventSelected);
            }
        }

        public LogElementType CurrentLogItem
        {
            get { return _currentLogItem; }
            set
            {
                _currentLogItem = value;
                NotifyOfPropertyChange(() => CurrentLogItem);
                // Recreate debrief comment when creating a new debrief comment
                NotifyOfPropertyChange(() => DebriefComment);
            }
        }

        public string LogItemTime
        {
            get { return _logItemTime; }
            set
            {
                _logItemTime = value;
                NotifyOfPropertyChange(() => LogItemTime);
                // The ValidationException is raised after the value is stored and notified, so
                // binding shows the error while the invalid text stays in place. The hour, minute
                // and second fields are only re-notified when the time is valid.
                if (!TimeIsValid())
                {
                    throw new ValidationException(AppResources.ValidationErrorMessageTimeWithinRecordingTime);
                }
                else
                {
                    NotifyOfPropertyChange(() => LogItemTimeHours);
                    NotifyOfPropertyChange(() => LogItemTimeMinutes);
                    NotifyOfPropertyChange(() => LogItemTimeSeconds);
                }
            }
        }

        public int LogItemTimeHours
        {
            get { return _logItemTimeHours; }
            set
            {
                _logItemTimeHours = value;
                NotifyOfPropertyChange(() => LogItemTimeHours);
                CreateLogTime();
            }
        }

        public int LogItemTimeMinutes
        {
            get { return _logItemTimeMinutes; }
            set
            {
                _logItemTimeMinutes = value;
                NotifyOfPropertyChange(() => LogItemTimeMinutes);
                CreateLogTime();
            }
        }

        public int LogItemTimeSeconds
        {
            get { return _logItemTimeSeconds; }
            set
            {
                _logItemTimeSeconds = value;
                NotifyOfPropertyChange(() => LogItemTimeSeconds);
                CreateLogTime();
            }
        }

        public ScenarioEventListViewModel ScenarioEventList
        {
            get { return _scenarioEventList; }
            set
            {
                _scenarioEventList = value;
                NotifyOfPropertyChange(() => ScenarioEventList);
            }
        }

        public IScreen EventDetails
        {
            get { return _eventDetails; }
            set
            {
                _eventDetails = value;
                NotifyOfPropertyChange(() => EventDetails);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Shows the dialog
        /// </summary>
        /// <param name="logelement"></param>
        /// <param name="logfile"></param>
        /// <param name="scenarioFile"></param>
        /// <param name="mode"></param>
        /// <param name="logChangedAction"></param>
        public void ShowDialog(LogElementType logelement, Log logfile,
            ScenarioFile scenarioFile, LogItemEditMode mode, Action logChangedAction, long logItemMaxTime)
        {
            // Save the log item original values
            _originalLogItemXml = logelement.ToXmlElement();
            _logFile = logfile;
            _editMode = mode;
            _logChangedAction = logChangedAction;
            _maxTime = logItemMaxTime;

            // Create the default ViewModel
            _scenarioEventList = new ScenarioEventListViewModel(scenarioFile, eventType =>
            {
                IdentifyEventTypeAndActivateView(eventType.EventId(), scenarioFile);
                return;
            }, logItemType =>
            {
                // Choosing a plain log item type replaces the current element's LogItem before the
                // matching editor is chosen.
                CurrentLogItem.LogItem = logItemType;
                IdentifyLogItemTypeAndActivateView();
            }, _eventLibrary);

            if (_editMode == LogItemEditMode.Edit)
            {
                SetUpModelForEdit(logelement, scenarioFile);
            }
            else
            {
                SetUpModelForNew(logelement);
            }

            Globals.WindowManager.ShowDialog(this);
        }

        private void SetUpModelForNew(LogElementType logelement)
        {
            // Create a new, empty log element
            CurrentLogItem = new LogElementType
            {
                Id = GetNewLogID(),
                When_msec = logelement.When_msec,
                LogItem = new AnyLogItemType()
            };

            _referenceLogItem = logelement;

            // Check for events after this in the log. If there exists, set the time of the previous log item to be
            // this time.
            // Make sure that the next time is not too many seconds after the current.
            int newTime = -1;
            // If the reference element is not in the collection, IndexOf gives -1, itemBefore
            // becomes -2, and the one-second default below is used.
            int itemBefore = _logFile.LogElements.LogElementCol.IndexOf(_referenceLogItem);
            itemBefore = itemBefore - 1;
            if(itemBefore >= 0)
            {
                var previousItemTime = _logFile.LogElements.LogElementCol[itemBefore].When_msec; ;
                // Reuses the reference time when the previous entry is within 1 s of it, so the
                // new entry never falls before that previous entry. Example: previous 9500 ms,
                // reference 10000 ms gives 10000 ms.
                if (logelement.When_msec - previousItemTime <= 1000)
                {
                    // Ok, possibly this, but is is the same when_msec in some cases and then the defaulttime is used
                    newTime = logelement.When_msec;
                }   
            }
            if(newTime == -1)
            {
                // Ok, no previous or too far back, we use the default 1 second before Event
                if (logelement.When_msec > 1000)
                {
                    newTime = logelement.When_msec - 1000;
                }
                else
                {
                    newTime = logelement.When_msec;
                }
            }
            // Setting the time runs CreateLogTime, which rebuilds
            // LogItemTime and validates it against _maxTime.
            SetTimeFromMilliseconds(newTime);

            // Show the Event List - Page 1
            ActivateLogEditItem(ScenarioEventList, false);
        }

        private void SetUpModelForEdit(LogElementType logelement, ScenarioFile scenarioFile)
        {
            CurrentLogItem = logelement;

            SetTimeFromMilliseconds(logelement.When_msec);
            
            if (CurrentLogItem.LogItem.event_ != null)
            {
                IdentifyEventTypeAndActivateView(CurrentLogItem.LogItem.event_.EventId, scenarioFile);
            }
            else if (CurrentLogItem.LogItem.DrugEvent != null)
            {
                IdentifyEventTypeAndActivateView(CurrentLogItem.LogItem.DrugEvent.DrugId, scenarioFile);
            }
            else
            {
                // Other items types, comment etc.
                IdentifyLogItemTypeAndActivateView();
            }
        }

        private void ActivateLogEditItem(IScreen viewmodel, bool showDebriefComment)
        {
            IsDebriefCommentAvailable = showDebriefComment;
            // If we have selected an event, we can't change it without first cancelling and entering a new entry
            // in the log
            if (viewmodel.GetType() != typeof(ScenarioEventListViewModel))
            {
                IsEventSelected = true;
            }
            else
            {
                IsEventSelected = false;
            }
            this.ActivateItem(viewmodel);
        }

        private void IdentifyEventTypeAndActivateView(string eventid, ScenarioFile scenarioFile)
        {
            AnyViewItemType viewItem = null;

            // Locate the correct view
            if (scenarioFile != null)
            {
                // Events are first looked up in the scenario. The event and drug libraries are
                // then tried for ids the template lacks.
                viewItem = scenarioFile.FilterScenarioEvents(String.Empty).Where(x => x.EventId() == eventid).FirstOrDefault();
            }

            // For instance Heart Rate is not present in template, and is mapped to
            // Central Pulse
            if (viewItem == null)
            {
                viewItem = _eventLibrary.EventsList.Where(x => x.EventId() == eventid).FirstOrDefault();
            }
            if (viewItem == null)
            {
                viewItem = _eventLibrary.DrugsList.Where(x => x.EventId() == eventid).FirstOrDefault();
            }

            if (viewItem != null)
            {
                // Creates the ViewModel by calling an action to load the correct ViewModel into this.EventDetails

                EventDetails = viewItem.GetNewAssociatedViewModel(CurrentLogItem, () =>
                {
                    // This Action handles cancel on an Event Action ViewModel
                    // Cleanup and delete item to avoid NullRef exceptions for debriefcomments
                    DebriefComment = String.Empty;
                    CurrentLogItem.LogItem = new AnyLogItemType();
                    this.ActivateLogEditItem(ScenarioEventList, false);
                });

                ActivateLogEditItem(EventDetails, true);
            }
            else
            {
                // This IS an old event. We cannot create these anymore (only possible since 3.01.af)
                // Present this the Legacy handler. The Stethoscope will end up here.
                EventDetails = new LegacyEventViewModel(CurrentLogItem.LogItem, () =>
                {
                    // This Action handles cancel on a Legacy ViewModel
                    // cleanup and delete item to avoid NullRef exceptions for debriefcomments
                    DebriefComment = String.Empty;
                    CurrentLogItem.LogItem = new AnyLogItemType();
                    this.ActivateLogEditItem(ScenarioEventList, false);
                });

                ActivateLogEditItem(EventDetails, true);
            }
        }

        private void IdentifyLogItemTypeAndActivateView()
        {
            // Only Comment items get an editor here. Any other choice leaves the active screen
            // unchanged.
            if (CurrentLogItem.LogItem.ChoiceSelectedElement == "Comment")
            {
                var comment = CurrentLogItem.LogItem;
                ActivateLogEditItem(new CommentViewModel(comment, () =>
                    {
                        // This Action handles cancel on a standard LogItem ViewModel
                        // cleanup and delete item to avoid NullRef exceptions for debriefcomments
                        DebriefComment = String.Empty;
                        CurrentLogItem.LogItem = new AnyLogItemType();
                        this.ActivateLogEditItem(ScenarioEventList, false);
                    }), false);
                return;
            }
        }

        private int GetNewLogID()
        {
            if (_logFile.LogElements.LogElementCol.Count > 0)
            {
                // The new Id is one above the highest existing Id, or 1 for an empty log. Ids
                // therefore do not repeat even when the collection is not ordered by Id.
                int maxID = _logFile.LogElements.LogElementCol.Max(x => x.Id);
                return maxID + 1;
            }

            return 1;
        }

        public void Save()
        {
            try
            {
                // Set the timestamp from the loglibrary again
                CurrentLogItem.When_msec = (int)TimeSpan.Parse(LogItemTime).TotalMilliseconds;

                // Edit mode marks the entry Edited, and a new entry is then overridden to New.
                CurrentLogItem.EditStatus = EditStatusEnum.Edited;
                if (_editMode == LogItemEditMode.New)
                {
                    CurrentLogItem.EditStatus = EditStatusEnum.New;
                }

                int whereInCollectionIndex = 0;
                // Looks for the earliest other entry at or after the new time. The entry is
                // inserted in front of it, which keeps the collection in When_msec order.
                // Excluding CurrentLogItem stops it from being chosen as its own reference when
                // edited.
                var itemsOrdered = _logFile.LogElements.LogElementCol.Where(x => x != CurrentLogItem && x.When_msec >= CurrentLogItem.When_msec);
                var firstValue = itemsOrdered.OrderBy(x => x.When_msec).FirstOrDefault();
                if (firstValue != null)
                {
                    // Switches the reference only when its time no longer matches the first later
                    // entry. A new entry therefore stays in front of the element it was created
                    // from when several entries share the same When_msec.
                    if (_referenceLogItem == null || _referenceLogItem.When_msec != firstValue.When_msec)
                    {
                        // Either a new reference, or one of the other elements that matched When_msec has
                        // been removed
                        _referenceLogItem = firstValue;
                    }
                }
                else
                {
                    // No later entry, so the item is added at the end
                    _referenceLogItem = null;
                }

                // Removes the item before the reference index is looked up, so that in edit mode
                // the index is not shifted by the item's old position.
                var itemIndex = _logFile.LogElements.LogElementCol.IndexOf(CurrentLogItem);
                if (itemIndex != -1)
                {
                    _logFile.LogElements.LogElementCol.RemoveAt(itemIndex);
                }

                // By reference
                whereInCollectionIndex = _logFile.LogElements.LogElementCol.IndexOf(_referenceLogItem);
                if (whereInCollectionIndex >= 0)
                {
                    // Insert at this position
                    _logFile.LogElements.LogElementCol.Insert(whereInCollectionIndex, CurrentLogItem);
                }
                else
                {
                    // Otherwise add at the end
                    _logFile.LogElements.LogElementCol.Add(CurrentLogItem);
                }

                // Postinit is necessary - track event binding
                if (_editMode == LogItemEditMode.New)
                {
                    _logFile.PostInit();
                }

                // Update Originaltimestamp to create accurate video mapping - we base the new timestamp
                // on the prev. and next. When_msec values (this ignores the possible gaps caused by
                // inserted events/items.This will update the CurrentLogItem.Timestamp with a new value.
                var itemIndex2 = _logFile.LogElements.LogElementCol.IndexOf(CurrentLogItem);

                var lastLogItemIndex = _logFile.LogElements.LogElementCol.Count() - 1;

                // Only an item with a neighbour on both sides is interpolated. The first and last
                // items are extrapolated from one neighbour below, and a log holding only this
                // item keeps its timestamp.
                if (itemIndex2 > 0 && itemIndex2 < lastLogItemIndex)
                {
                    var log = CurrentLogItem;
                    var previous = _logFile.LogElements.LogElementCol[itemIndex2 - 1];
                    var next = _logFile.LogElements.LogElementCol[itemIndex2 + 1];

                    // They should all be valid
                    if (next.IsValidTimestamp && previous.IsValidTimestamp)
                    {
                        // The When_msec gap is divided by 100 before it is used as a divisor, so
                        // neighbours less than 100 ms apart give zero here. That case takes the
                        // next item's timestamp instead of dividing by zero.
                        if ((next.When_msec - previous.When_msec) / 100 != 0)
                        {
                            // Interpolates the FILETIME linearly between the neighbours, in 100 ms
                            // steps of When_msec. Example: previous at 10000 ms, next at 12000 ms,
                            // this item at 10500 ms gives 5 of 20 steps, so a quarter of the
                            // timestamp gap is added to previous.Timestamp.
                            var newTimestamp = previous.Timestamp + (log.When_msec - previous.When_msec) / 100 * (next.Timestamp - previous.Timestamp) / ((next.When_msec - previous.When_msec) / 100);

                            
                            CurrentLogItem.Timestamp = newTimestamp;
                        }
                        else
                        {
                            // Inserted in between same values, use the same timestamp.
                            CurrentLogItem.Timestamp = next.Timestamp;
                        }
                    }
                }
                else if (itemIndex2 == 0)
                {
                    // First item - use the next one to base our calculations from.
                    if (_logFile.LogElements.LogElementCol.Count >= 2)
                    {
                        var nextItem = _logFile.LogElements.LogElementCol[1];
                        DateTime timestamp = DateTime.FromFileTimeUtc(nextItem.Timestamp);
                        // Timestamp is handled as a FILETIME in UTC. The When_msec difference is
                        // negative here because the item sorts first, so the result lies before
                        // the next item's timestamp.
                        CurrentLogItem.Timestamp = timestamp.AddMilliseconds(CurrentLogItem.When_msec - nextItem.When_msec).ToFileTimeUtc();
                    }
                }
                else if (itemIndex2 == lastLogItemIndex)
                {
                    // Last - use prev. item as base for calculations
                    var prevItem = _logFile.LogElements.LogElementCol[itemIndex2 - 1];
                    DateTime timestamp = DateTime.FromFileTimeUtc(prevItem.Timestamp);
                    // Adds this item's When_msec offset from the previous item to that item's
                    // FILETIME. Example: previous at 60000 ms, this item at 61500 ms gives
                    // previous.Timestamp plus 1.5 s.
                    CurrentLogItem.Timestamp = timestamp.AddMilliseconds(CurrentLogItem.When_msec - prevItem.When_msec).ToFileTimeUtc();
                }

                // and close this dialog
                this.TryClose();

                // Mark the log item view to be
                // redrawn if present
                if(_logChangedAction != null)
                {
                    _logChangedAction();
                }
            }
            catch (Exception e)
            {
                var msg = e.Message;
                throw;
            }
        }

        public ICommand BindingValidationCommand
        {
            get
            {
                return new DelegateCommand(ValidationError);
            }
        }

        public bool IsValid
        {
            get
            {
                if (this.ActiveItem == null)
                {
                    // Means we're still not on the first "page"
                    return false;
                }

                // Current model has to be valid correct
                var innerModelValid = Validator.TryValidateObject(this.ActiveItem, new ValidationContext(this.ActiveItem, null, null), new List<System.ComponentModel.DataAnnotations.ValidationResult>(), true) && _fieldBindingErrors == 0;

                // And the debriefmodel has to be valid
                var debrModelValid = Validator.TryValidateObject(this.CurrentLogItem, new ValidationContext(this.CurrentLogItem, null, null), new List<System.ComponentModel.DataAnnotations.ValidationResult>(), true) && _fieldBindingErrors == 0;

                if (debrModelValid)
                {
                    if (innerModelValid)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public DialogViewModel DeleteDialog;

        /// <summary>
        /// By removing the item in the CurrentLogItem from the Log (using the _logfile and LogElement reference in _currentLogItem)
        /// saves the current log file and deletes the current log element.
        /// </summary>
        public void Delete()
        {
            DeleteDialog = new DialogViewModel(AppResources.DeleteLogItemDialogTitle,
            AppResources.DeleteLogItemDialogMessage,
            AppResources.DialogViewYesButtonText,
            AppResources.DialogViewNoButtonText,
            () =>
            {
                // _currentLogItem is cleared after removal. DebriefComment and the other
                // CurrentLogItem accessors must not be used after a delete.
                _logFile.LogElements.LogElementCol.Remove(_currentLogItem);

                // No reference
                _currentLogItem = null;

                // Close this dialog
                this.TryClose();

                // Mark the log item view to be
                // redrawn if present
                if (_logChangedAction != null)
                {
                    _logChangedAction();
                }
            });
            Globals.WindowManager.ShowDialog(DeleteDialog);
        }

        /// <summary>
        /// Cancels the current dialog, and closes it without modifying the log file.
        /// </summary>
        public void Cancel()
        {
            ResetLogItem();

            // Close the Dialog
            this.TryClose();
        }

        private void ResetLogItem()
        {
            // In New mode _currentLogItem is a fresh element, so the snapshot of the reference
            // element is copied into that new object. The object is not in the collection, so the
            // log stays unchanged.
            _currentLogItem.FromXmlElement(_originalLogItemXml);
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Builds "hh:mm:ss" with two-digit padding, for example 1, 2, 3 becomes "01:02:03". Values
        /// of 10 or more are not padded, and a negative value is written with its minus sign and no
        /// zero.
        /// </summary>
        private void CreateLogTime()
        {
            LogItemTime = SetZero(LogItemTimeHours) + LogItemTimeHours + ":"
                        + SetZero(LogItemTimeMinutes) + LogItemTimeMinutes + ":"
                        + SetZero(LogItemTimeSeconds) + LogItemTimeSeconds;
        }

        private string SetZero(int timevalue)
        {
            if (timevalue >= 0 && timevalue <= 9)
            {
                return "0";
            }
            return string.Empty;
        }

        /// <summary>
        /// The time textbox and the hour, min and sec fields are updated when milliseconds are set.
        /// </summary>
        /// <param name="milliseconds"></param>
        private void SetTimeFromMilliseconds(int milliseconds)
        {
            // Only the Hours, Minutes and Seconds components are kept. Milliseconds and whole days
            // are dropped, so 90061500 ms (1 day, 1:01:01.5) shows as 01:01:01.
            var span = TimeSpan.FromMilliseconds(milliseconds);
            _logItemTimeHours = span.Hours;
            _logItemTimeMinutes = span.Minutes;
            _logItemTimeSeconds = span.Seconds;
            try
            {
                CreateLogTime();
            }
            catch (ValidationException)
            {
                NotifyOfPropertyChange(() => LogItemTimeHours);
                NotifyOfPropertyChange(() => LogItemTimeMinutes);
                NotifyOfPropertyChange(() => LogItemTimeSeconds);
            }
        }

        /// <summary>
        /// With a _maxTime there could be a scenario where you open for edit a logitem containing a debriefcomment, which timestamp vary from the parent event timestamp.
        /// This method using the parent timestamp to make sure an logitem can not get a higher timestamp than its event timestamp ruleing the timestamp for debrief comments.
        /// </summary>
        /// <returns></returns>
        private bool TimeIsValid()
        {
            // _maxTime is in milliseconds, and a value of 0 means there is no upper limit. Only
            // the exact limit and earlier times are accepted.
            long longTime = Convert.ToInt64(TimeSpan.Parse(_logItemTime).TotalMilliseconds);
            if (_maxTime == 0)
            {
                return true;
            }
            if (longTime > _maxTime)
            {
                return false;
            }
            return true;
        }

        #endregion

        #region Validation methods
        /// <summary>
        /// Keeps track of the number of validation errors raised by the model
        /// </summary>
        private int _fieldBindingErrors = 0;

        /// <summary>
        /// Keeps track of the Model's (all VM's) validation recursively
        /// and NotifyOfPropertyChange(() => IsValid) which disables OK buttons if not valid.
        /// 
        /// Prevents us from getting into LogElements that contain a time
        /// that violates the start and end times
        /// </summary>
        /// <param name="param"></param>
        private void ValidationError(object param)
        {
            if (param == null)
            {
                return;
            }

            var e = (ValidationErrorEventArgs)param;
            if (e.Action == ValidationErrorEventAction.Added)
            {
                // Added events increment the count and every other action decrements it. The count
                // is floored at zero so an unmatched removal cannot make it negative.
                _fieldBindingErrors++;
            }
            else
            {
                if (_fieldBindingErrors > 0)
                    _fieldBindingErrors--;
            }
            // Raising IsValid here makes the view re-evaluate the action button after each binding
            // error change.
            NotifyOfPropertyChange(() => IsValid);
        }
        #endregion
    }
}
