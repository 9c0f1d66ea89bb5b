/*
 * Edits one integer answer for a scenario event. The answer is kept as text in the first entry of
 * the log item's EventValueCol. The constructor fills in a preselected value only when nothing has
 * been logged yet. The IDataErrorInfo indexer checks the answer against the MinValue and MaxValue
 * range from the scenario's IntEvent definition.
 */
namespace DramevanPlayer.ViewModels.Events
{
    using global::DramevanPlayer.Helpers;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Windows;
    using Dramevan.Shared;
    using Caliburn.Micro;
    using Zalrevel.ScenarioFileLib;
    using Zalrevel.UnifiedLogLib;

    [Export(typeof(IntEventViewModel))]
    public class IntEventViewModel : BaseEventViewModel, IDataErrorInfo
    {
        #region Private Members

        /// <summary>
        /// The same log item that is passed to the base class; IntValue and Comment read from it
        /// and write to it directly.
        /// </summary>
        private AnyLogItemType LogItem;

        #endregion Private Members

        public IntEventViewModel(AnyViewItemType viewItem, AnyLogItemType logItem, Action closeAction)
            : base(viewItem, closeAction, logItem)
        {
            this.LogItem = logItem;

            // Seeding happens only when EventValueCol is empty, so reopening an already answered
            // event keeps the logged value. Going through the IntValue setter, a preselected 5 is
            // stored as the text "5".
            if (logItem.event_.EventValueCol.Count < 1 && viewItem.IntEvent.IsValidPreselectedValue)
            {
                IntValue = viewItem.IntEvent.PreselectedValue;
            }
        }

        #region Caliburn.Micro lifecycle triggers

        protected override void OnViewLoaded(object view)
        {
            // Raised again on load so the bound control shows the value that was seeded in the
            // constructor.
            NotifyOfPropertyChange(() => IntValue);

            base.OnViewLoaded(view);
        }

        #endregion Caliburn.Micro lifecycle triggers

        #region Public Properties

        /// <summary>
        /// An empty list or a null first entry reads as 0. Any other text goes through int.Parse,
        /// which throws FormatException if the text is not an integer.
        /// </summary>
        public int IntValue
        {
            get
            {
                if (LogItem.event_.EventValueCol.Count > 0)
                {
                    if (LogItem.event_.EventValueCol[0] != null)
                        return int.Parse(LogItem.event_.EventValueCol[0]);
                    else
                        return 0;
                }
                else
                    return 0;
            }

            set
            {
                // The first value adds the list entry; later values overwrite index 0, so the list
                // keeps a single answer.
                if (LogItem.event_.EventValueCol.Count < 1)
                    LogItem.event_.EventValueCol.Add(value.ToString());
                else
                    LogItem.event_.EventValueCol[0] = value.ToString();
                NotifyOfPropertyChange(() => IntValue);
            }
        }

        public string Unit
        {
            get
            {
                return this.SourceEvent.IntEvent.Unit;
            }
        }

        public int MaxValue
        {
            get
            {
                return this.SourceEvent.IntEvent.MaxValue;
            }
        }

        public int MinValue
        {
            get
            {
                return this.SourceEvent.IntEvent.MinValue;
            }
        }

        public string Comment
        {
            get { return this.LogItem.Comment.Message.PrimitiveValue; }
            set { this.LogItem.Comment.Message.PrimitiveValue = value;}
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
                    case "IntValue":
                        // Error is cleared first so an earlier message is not appended to; null
                        // plus a string gives that string. For example, with range 0..10 and value
                        // 12, the range message is formatted with 0 and 10.
                        Error = null;

                        if ((IntValue < MinValue) || (IntValue > MaxValue))
                            Error += String.Format(AppResources.ValidationErrorMessageMustBeWithinRange, MinValue, MaxValue);

                        break;
                }

                // For any other property name, the current Error is returned unchanged.
                return this.Error;
            }
        }

        #endregion IDataErrorInfo
    }
}
