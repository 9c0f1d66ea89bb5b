/*
 * Holds what an error dialog shows: a title plus either a plain message or details pulled from an
 * exception. The exception constructor copies the message and stack trace of the exception and of
 * its direct inner exception into bindable string properties, and deeper inner exceptions are not
 * read. Each setter raises a change notification, so the view updates when a value is replaced.
 */
using System;
using System.ComponentModel.Composition;
using Dramevan.Shared;
using Caliburn.Micro;

namespace DramevanPlayer.ViewModels
{
    public class ErrorDialogViewModel : Screen
    {
        #region Public Constructors

        [ImportingConstructor]
        public ErrorDialogViewModel(string title, Exception ex)
        {
            _title = title;
            // A null exception leaves Message, StackTrace and the inner-exception fields null, so
            // the dialog shows only the title.
            if (ex != null)
            {
                LoadException(ex);
            }
        }
        
        [ImportingConstructor]
        public ErrorDialogViewModel(string title, string message)
        {
            _title = title;
            // Goes through the setter, so a change notification is raised even during
            // construction; StackTrace and the inner fields stay null.
            Message = message;
        }

        private void LoadException(Exception ex)
        {
            Message = ex.Message;
            StackTrace = ex.StackTrace;
            // Only one level down: for A wrapping B wrapping C, B's message and trace are shown
            // and C's are not.
            if (ex.InnerException != null)
            {
                InnerExceptionMessage = ex.InnerException.Message;
                InnerExceptionStackTrace = ex.InnerException.StackTrace;
            }
        }

        #endregion Public Constructors

        #region Private Fields

        private string _title;
        private string _message;
        private string _stackTrace;
        private string _innerExceptionStackTrace;
        private string _innerExceptionMessage;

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

        public string StackTrace
        {
            get
            {
                return _stackTrace;
            }
            set
            {
                _stackTrace= value;
                NotifyOfPropertyChange(()=>StackTrace);
            }
        }

        public string InnerExceptionStackTrace
        {
            get
            {
                return _innerExceptionStackTrace;
            }
            set
            {
                _innerExceptionStackTrace= value;
                NotifyOfPropertyChange(()=>InnerExceptionStackTrace);
            }
        }

        public string InnerExceptionMessage
        {
            get
            {
                return _innerExceptionMessage;
            }
            set
            {
                _innerExceptionMessage= value;
                NotifyOfPropertyChange(()=>InnerExceptionMessage);
            }
        }
        #endregion Public Properties
    }
}
