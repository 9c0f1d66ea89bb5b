/*
 * Shows an event that has no typed answer, only a comment. The scenario item, the close action and
 * the log item are handed to BaseEventViewModel. The Comment text is read from and written to the
 * log item directly.
 */
namespace DramevanPlayer.ViewModels.Events
{
    using global::DramevanPlayer.Helpers;
    using System;
    using System.ComponentModel.Composition;
    using Caliburn.Micro;
    using Zalrevel.UnifiedLogLib;

    [Export(typeof(NormalEventViewModel))]
    public class NormalEventViewModel : BaseEventViewModel
    {
        #region Private Members

        private AnyLogItemType LogItem;

        #endregion Private Members

        public NormalEventViewModel(Zalrevel.ScenarioFileLib.AnyViewItemType sourceEvent ,AnyLogItemType logItem, Action closeAction)
            : base(sourceEvent, closeAction, logItem)
        {
            this.LogItem = logItem;
        }

        #region Public Properties
        /// <summary>
        /// Writes go straight into the log item's comment message, with no change notification.
        /// </summary>
        public string Comment
        {
            get { return this.LogItem.Comment.Message.PrimitiveValue; }
            set { this.LogItem.Comment.Message.PrimitiveValue = value; }
        }

        #endregion Public Properties
    }
}
