/*
 * Wraps an action and an optional predicate as an ICommand: CanExecute asks the predicate, and
 * Execute runs the action with the parameter it is given.
 */
using System;
using System.Windows.Input;

namespace UnifiedTranslation
{
    /// <summary>
    /// A command that runs an action, when the optional predicate allows it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // With no predicate given, the command can always run.
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
