/*
 * Collects a name for a new camera position in a dialog, checks it, and hands it to a callback
 * supplied by the caller. The IDataErrorInfo indexer does the checking: it rebuilds the shared
 * Error string each time the binding asks about CameraPositionName. IsValid only reports whether
 * that string is blank. Save passes the name on and then closes, while Cancel only closes, so the
 * callback never receives a cancelled entry.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using Dramevan.Shared;
using Dramevan.UserManagement;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using Dramevan.Versioning;
using DramevanPlayer.Services;
using DramevanPlayer.Utilities;
using Telerik.Windows.Controls;

namespace DramevanPlayer.ViewModels
{
    public class CameraPositionDialogViewModel : Screen, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Receives the entered name on Save; when it is null, Save only closes the dialog.
        /// </summary>
        private System.Action<string> _completedAction;

        private string _cameraPositionName;
        private string _error;


        [ImportingConstructor]
        public CameraPositionDialogViewModel(System.Action<string> completedAction)
        {
            _completedAction = completedAction;
        }

        public string CameraPositionName {
            get
            {
                return _cameraPositionName;
            }
            set
            {
                // IsValid is raised along with the name because it reads Error, which the indexer
                // recomputes when the binding re-validates the name.
                _cameraPositionName = value;
                NotifyOfPropertyChange(() => CameraPositionName);
                NotifyOfPropertyChange(() => IsValid);
            }
        }


        public void Save()
        {
            //Raise save event before properly closing dialog
            if (_completedAction != null)
                _completedAction(CameraPositionName);

            this.TryClose();


        }

        public void Cancel()
        {
            this.TryClose();
        }

        #region Validation
        /// <summary>
        /// Each read returns a new command whose execution only re-raises IsValid, so the view can
        /// refresh the Save state after the binding has re-validated.
        /// </summary>
        public ICommand BindingValidationCommand
        {
            get
            {
                return new DelegateCommand(ui);
            }
        }

        public bool IsValid
        {
            get
            {
                // A null, empty or whitespace Error counts as valid; Error holds whatever the
                // indexer last computed, so this is only as current as the last validation pass.
                if(string.IsNullOrWhiteSpace(Error))
                    return true;
                return false;
            }
        }

        public string this[string propertyname]
        {
            get
            {
                // Only CameraPositionName is validated; any other property name leaves Error
                // untouched and returns its current value.
                switch (propertyname)
                {
                    case "CameraPositionName": 
                        // Error is reset first so that messages collect only for this pass;
                        // appending to null yields just the appended text.
                        Error = null;

                        if(string.IsNullOrEmpty(_cameraPositionName))
                            Error += AppResources.ValidationErrorMessageValueIsRequired;

                        
                        // The remaining checks are skipped for an empty name, so an empty name
                        // reports only the required message.
                        if (!string.IsNullOrEmpty(_cameraPositionName))
                        {
                            // The pattern matches any one of a double quote, <, >, ~ or : anywhere
                            // in the name.
                            var specialCharactersRegex = new System.Text.RegularExpressions.Regex("[" + '"' + "<>~:]");
                            if (specialCharactersRegex.IsMatch(_cameraPositionName))
                            {
                                // Several failures stack on separate lines; for example " a:"
                                // yields the characters message, then a newline and the
                                // leading/trailing space message.
                                AddNewLineifRequired();
                                Error += AppResources.ValidationErrorMessageAxisCharsNotAllowed;
                            }

                            // Only a literal space counts here; a leading tab does not trigger
                            // this message.
                            if (_cameraPositionName.StartsWith(" ") || _cameraPositionName.EndsWith(" "))
                            {
                                AddNewLineifRequired();
                                Error += AppResources.ValidationErrorMessageAxisLeadingTrailingSpaceNotAllowed;
                            }

                            // Rejects names that end exactly in "(H)", such as "Gate (H)"; "(H)
                            // Gate" passes this check.
                            var homeIdRegex = new System.Text.RegularExpressions.Regex(@"\(H\)$");
                            if (homeIdRegex.IsMatch(_cameraPositionName))
                            {
                                AddNewLineifRequired();
                                Error += AppResources.ValidationErrorMessageAxisHomeIdentifierNotAllowed;
                            }
                        }

                        break;

                }

                return Error;
            }
        }

        /// <summary>
        /// Adds a separator only when a message is already present, so the first message never
        /// starts with a newline.
        /// </summary>
        private void AddNewLineifRequired()
        {
            if (!string.IsNullOrWhiteSpace(_cameraPositionName) &&
                !string.IsNullOrWhiteSpace(Error))
                Error += Environment.NewLine;
        }

        /// <summary>
        /// Holds the combined messages from the last validation pass; setting it does not raise
        /// change notification.
        /// </summary>
        public string Error
        {
            set { _error = value; }
            get { return _error; }
        }

        /// <summary>
        /// Execute handler for BindingValidationCommand; the parameter is ignored.
        /// </summary>
        private void ui(object param)
        {
            NotifyOfPropertyChange(() => IsValid);
        }
        #endregion
    }
}
