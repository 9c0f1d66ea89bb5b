/*
 * Edits the comment attached to a log item: a correctness choice and a free-text message, both
 * written straight into the log item's comment object. The constructor fills in a missing comment
 * or message so the properties can dereference them. The three bool properties act as a radio
 * group over the single CommentTypeA value. Close drops the log item before calling the owner's
 * close callback.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.Contracts;
using Dramevan.Shared;
using Caliburn.Micro;
using Zalrevel.UnifiedLogLib;
using static Zalrevel.UnifiedLogLib.Enumerations;


namespace DramevanPlayer.ViewModels
{
    
    [Export(typeof(CommentViewModel))]
    public class CommentViewModel : Screen
    {
        private Action CloseAction;
        public ResourcesManager ResourcesManager;
        public AnyLogItemType LogItem;


        public CommentViewModel(AnyLogItemType logItem, Action closeAction)
        {
            CloseAction = closeAction;
            LogItem = logItem;

            // Need to defensively program this object because of the weird LogItem ruin approach.
            if (LogItem.Comment == null)
            {
                // A missing comment is replaced by one marked NotApplicable with an empty message
                // object.
                LogItem.Comment = new CommentType();
                LogItem.Comment.CommentTypeA = CorrectnessEnum.NotApplicable;
                LogItem.Comment.Message = new TranslatableStringType();
            }

            // A comment without a message also has its type reset; for example, a Correct comment
            // with no message becomes NotApplicable.
            if (LogItem.Comment.Message == null)
            {
                LogItem.Comment.Message = new TranslatableStringType();
                LogItem.Comment.CommentTypeA = CorrectnessEnum.NotApplicable;
            }
        }

        public bool IsCorrectType
        {
            get
            {
                Contract.Requires(LogItem != null);
                Contract.Requires(LogItem.Comment != null);

                if(LogItem.Comment.CommentTypeA == CorrectnessEnum.Correct)
                {
                    return true;
                }

                return false;
            }
            // Only true is acted on, so a radio button that unchecks itself does not clear the
            // choice; only this property is re-raised, not its two siblings.
            set
            {
                if(value == true)
                {
                    LogItem.Comment.CommentTypeA = CorrectnessEnum.Correct;
                    NotifyOfPropertyChange(() => IsCorrectType);
                }
            }
        }

        public bool IsWrongType
        {
            get 
            {
                Contract.Requires(LogItem != null);
                Contract.Requires(LogItem.Comment != null);

                if (LogItem.Comment.CommentTypeA == CorrectnessEnum.Wrong)
                {
                    return true;
                }

                return false;
            }
            set 
            {
                if (value == true)
                {
                    LogItem.Comment.CommentTypeA = CorrectnessEnum.Wrong;
                    NotifyOfPropertyChange(() => IsWrongType);
                }
            }
        }

        public bool IsNotApplicableType
        {
            get
            {
                Contract.Requires(LogItem != null);
                Contract.Requires(LogItem.Comment != null);

                if (LogItem.Comment.CommentTypeA == CorrectnessEnum.NotApplicable)
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value == true)
                {
                    LogItem.Comment.CommentTypeA = CorrectnessEnum.NotApplicable;
                    NotifyOfPropertyChange(() => IsNotApplicableType);
                }
            }
        }

        /// <summary>
        /// Reads and writes the message's PrimitiveValue directly, with no change notification.
        /// </summary>
        public string Comment
        {
            get
            {
                return LogItem.Comment.Message.PrimitiveValue;
            }
            set
            {
                LogItem.Comment.Message.PrimitiveValue = value;
            }
        }

        public void Close()
        {
            // The log item is released before the callback runs, so the properties must not be
            // read after Close because they would dereference a null LogItem.
            LogItem = null;
            if (CloseAction != null)
            {
                CloseAction();
            }
        }

    }
}
