/*
 * Edits one text answer for a scenario event, stored in the first entry of the log item's
 * EventValueCol. On view load the value is re-notified, the setter adds or replaces that entry,
 * and the IDataErrorInfo indexer requires the answer to be non-empty.
 */
namespace DramevanPlayer.ViewModels.Events
{
    using global::DramevanPlayer.Helpers;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using Dramevan.Shared;
    using Caliburn.Micro;
    using Zalrevel.ScenarioFileLib;
    using Zalrevel.UnifiedLogLib;

    [Export(typeof(StringEventViewModel))]
    public class StringEventViewModel : BaseEventViewModel, IDataErrorInfo
    {
        #region Private Members

        private AnyLogItemType LogItem;

        #endregion Private Members

        public StringEventViewModel(AnyViewItemType viewItem, AnyLogItemType logItem, Action closeAction)
            : base(viewItem, closeAction, logItem)
        {
            this.LogItem = logItem;
        }

        #region Caliburn.Micro lifecycle triggers

        protected override void OnViewLoaded(object view)
        {
            // Raised again on load so the bound control picks up any value already stored in the
            // log.
            NotifyOfPropertyChange(() => StringValue);

            base.OnViewLoaded(view);
        }

        #endregion Caliburn.Micro lifecycle triggers

        #region Public Properties

        public string StringValue
        {
            get
            {
                // An empty list and a null first entry both read as string.Empty, so bindings and
                // validation never receive null.
                if (LogItem.event_.EventValueCol.Count > 0)
                {
                    if (LogItem.event_.EventValueCol[0] != null)
                        return LogItem.event_.EventValueCol[0];
                    else
                        return string.Empty;
                }
                else
                    return string.Empty;
            }

            set
            {
                // The first write adds the entry and later writes replace index 0. A null value is
                // stored as it is and later reads back as string.Empty.
                if (LogItem.event_.EventValueCol.Count < 1)
                    LogItem.event_.EventValueCol.Add(value);
                else
                    LogItem.event_.EventValueCol[0] = value;
                NotifyOfPropertyChange(() => StringValue);
            }
        }

        public string Comment
        {
            get { return this.LogItem.Comment.Message.PrimitiveValue; }
            set { this.LogItem.Comment.Message.PrimitiveValue = value; }
        }

        #endregion Public Properties

        #region IDataErrorInfo

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        public string this[string propertyname]
        {
            get
            {
                switch (propertyname)
                {
                    case "StringValue":
                        // Error is reset so each check reflects only the current value. Because
                        // empty and null both fail, a blank answer always reports the
                        // required-value message.
                        Error = null;

                        if (String.IsNullOrEmpty(StringValue))
                            Error += AppResources.ValidationErrorMessageValueIsRequired;

                        break;
                }

                // Names other than StringValue return the existing Error without checking
                // anything.
                return this.Error;
            }
        }

        #endregion IDataErrorInfo
    }
}
