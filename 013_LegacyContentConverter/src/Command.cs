/*
 * Wraps a can-execute predicate and an execute action as a WPF ICommand. CanExecute is false
 * whenever no predicate was given, and Execute throws NotImplementedException when no action was
 * given. OnCanExecuteChanged raises CanExecuteChanged with a null sender and null args.
 */
using System.Windows.Input;

namespace LegacyContentConverter
{
    public class Command : ICommand
    {
        public delegate bool CanExecuteDelegate();

        protected CanExecuteDelegate canExecute;
        protected System.Action<object> executeDelegate;

        public Command()
        { }

        public Command(CanExecuteDelegate canCommandExecute, System.Action<object> CommandExecute)
        {
            this.canExecute = canCommandExecute;
            this.executeDelegate = CommandExecute;
        }

        ~Command()
        { }

        /// <summary>
        /// Call this after the state behind the predicate changes. The class does not hook
        /// CommandManager.RequerySuggested, so bound controls re-read CanExecute only when this
        /// event fires.
        /// </summary>
        public void OnCanExecuteChanged()
        {
            this.canExecuteChangedCallback(null, null);
        }

        protected void canExecuteChangedCallback(object sender, System.EventArgs args)
        {
            if (this.CanExecuteChanged != null)
                this.CanExecuteChanged(sender, args);
        }

        #region ICommand Implementation
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return (canExecute != null) && (canExecute());
        }

        public void Execute(object parameter)
        {
            if (executeDelegate != null)
                executeDelegate(parameter);
            else
                throw new System.NotImplementedException();
        }
        #endregion
    }
}
