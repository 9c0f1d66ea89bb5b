/*
 * Holds the text and callback for a yes/no dialog and closes it through Caliburn.Micro's Screen
 * lifecycle. The constructor stores the title, the message, both button captions and an optional
 * yes action, and the view binds to the properties and calls Yes or No. Both commands first ask
 * CanClose and share the _closing flag, so the first accepted command is the only one that acts
 * and any later click is ignored.
 */
using System;
using System.ComponentModel.Composition;
using Dramevan.Shared;
using Caliburn.Micro;

namespace DramevanPlayer.ViewModels
{
    public class DialogViewModel : Screen
    {
        #region Public Constructors

        [ImportingConstructor]
        public DialogViewModel(string title, string message, string actionButtonText, string cancelButtonText, Action yesaction)
        {
            _title = title;
            _message = message;
            _yesAction = yesaction;
            _cancelButtonText = cancelButtonText;
            _actionButtonText = actionButtonText;
        }

        #endregion Public Constructors

        #region Private Fields

        /// <summary>
        /// Run at most once, and only by Yes; may be null, in which case Yes just closes.
        /// </summary>
        private Action _yesAction;
        private string _title;
        private string _message;
        private string _actionButtonText;
        private string _cancelButtonText;
        /// <summary>
        /// Set by the first accepted Yes or No and never cleared, so a repeated click or a second
        /// command arriving before the window is gone does nothing.
        /// </summary>
        private bool _closing;

        #endregion Private Fields

        #region Public Properties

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

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                NotifyOfPropertyChange(()=>Message);
            }
        }

        public string ActionButtonText
        {
            get 
            {
                return _actionButtonText;
            }
            set
            {
                _actionButtonText = value;
                NotifyOfPropertyChange(()=>ActionButtonText);
            }
        }

        public string CancelButtonText
        {
            get { return _cancelButtonText; }
            set { _cancelButtonText = value; NotifyOfPropertyChange(()=>CancelButtonText); }
        }

        /// <summary>
        /// Derived from the caption rather than stored: null or "" hides the cancel button, so
        /// passing an empty cancel text gives a one-button dialog.
        /// </summary>
        public bool IsCancelVisible
        {
            get { return !string.IsNullOrEmpty(_cancelButtonText); }
        }

        #endregion Public Properties

        #region Public Methods

        public void Yes()
        {
            // CanClose reports through a callback; on false nothing happens, on true the action
            // runs before TryClose, so it executes while the dialog is still open.
            this.CanClose(t =>
                         {
                             if (t)
                             {
                                 if (_closing)
                                 {
                                     return;
                                 }

                                 _closing = true;
                                 if (_yesAction != null)
                                 {
                                     _yesAction();
                                 }

                                 this.TryClose();
                             }
                         });
            
        }

        public void No()
        {
            // Same guard as Yes, but it only closes; the yes action is never invoked here.
            this.CanClose(t =>
                         {
                             if (t)
                             {
                                 if (_closing)
                                 {
                                     return;
                                 }

                                 _closing = true;

                                 this.TryClose();    
                             }
                         });
        }

        #endregion Public Methods
    }
}
