/*
 * Asks the user how to resolve conflicting files, showing a message and an optional cancel choice.
 * Overwrite and Discard each run the action supplied by the caller, if any, before closing; Cancel
 * closes without running either.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using System;

namespace DramevanPlayer.ViewModels
{
    
    public class ConflictingFilesDialogViewModel:Screen
    {
        #region Properties

        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// Only stored for the view; none of the methods here read it.
        /// </summary>
        public bool HasCancel
        {
            get;
            set;
        }
        #endregion

        private Action _overwriteAction;
        private Action _discardAction;

        [ImportingConstructor]
        public ConflictingFilesDialogViewModel(string message, bool hasCancel, Action overwriteAction, Action discardAction)
        {
            Message = message;
            HasCancel = hasCancel;

            _overwriteAction = overwriteAction;
            _discardAction = discardAction;
        }

        public void Overwrite()
        {
            if (_overwriteAction != null)
                _overwriteAction();

            this.TryClose();
        }

        public void Discard()
        {
            if (_discardAction != null)
                _discardAction();

            this.TryClose();
        }

        public void Cancel()
        {
            this.TryClose();
        }
    }
}
