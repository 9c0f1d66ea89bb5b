/*
 * Edits a log item whose event is either a plain event or a drug event, with no scenario
 * definition behind it. The constructor stamps the reporter, Id reads whichever event exists, and
 * the indexer requires Id to be non-empty. Close runs the caller's action.
 */
namespace DramevanPlayer.ViewModels.Events
{
	using global::DramevanPlayer.Helpers;
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Composition;
	using Dramevan.Shared;
	using Caliburn.Micro;
	using Zalrevel.UnifiedLogLib;

	[Export(typeof(LegacyEventViewModel))]
	public class LegacyEventViewModel : Screen, IDataErrorInfo
	{
        #region Private Members

        private AnyLogItemType LogItem;

        private Action CloseAction;

        private string _error;

		#endregion Private Members

		public LegacyEventViewModel(AnyLogItemType logItem,Action closeAction)
		{
			LogItem = logItem;
			// Exactly one branch runs: Reporter is set on event_ when it is present, otherwise on
			// DrugEvent, which is then expected to be non-null.
			if (logItem.event_ != null)
				logItem.event_.Reporter = "DEBRIEFVIEWER";
			else
				logItem.DrugEvent.Reporter = "DEBRIEFVIEWER";
			CloseAction = closeAction;
		}

		#region Properties

		public string Id
		{
			// event_ takes priority; DrugId is read only when event_ is null.
			get { return LogItem.event_ != null ? LogItem.event_.EventId : LogItem.DrugEvent.DrugId; }
			set 
			{
			    // Each event that is present receives the value, so when both exist they get the
			    // same id.
			    if (LogItem.event_ != null)
			        LogItem.event_.EventId = value;
                if (LogItem.DrugEvent != null)
                    LogItem.DrugEvent.DrugId = value;
                NotifyOfPropertyChange(() => Id);
			}
		}

        public string Comment
        {
            get { return this.LogItem.Comment.Message.PrimitiveValue; }
            set { this.LogItem.Comment.Message.PrimitiveValue = value; }
        }

        #endregion Properties

        #region Public Properties
        public string Error
        {
            get { return _error; }
            set { _error = value; }
        }
        #endregion Public Properties

        #region Public Methods
        public void Close()
        {
            // Does nothing when no close action was given.
            if (CloseAction != null)
                CloseAction();
        }
        #endregion Public Methods

        #region IDataErrorInfo

        public string this[string propertyname]
	    {
		    get
		    {
			    switch(propertyname)
		        {
		            case "Id":
			            // Cleared before the check so the result reflects only the current Id.
			            // Both null and "" produce the required-value message.
			            Error = null;

			            if (String.IsNullOrEmpty(Id))
			                Error += AppResources.ValidationErrorMessageValueIsRequired;

			            break;
		        }

			    return this.Error;
		    }
	    }

        #endregion IDataErrorInfo
    }
}
