// Stand-in for the maker's WPF helper library Welvidor.WPFAPI: a command that calls its delegates.
using System;
using System.Windows.Input;

namespace Welvidor.WPFAPI.Utils
{
    /// <summary>
    /// Command that relays Execute and CanExecute to delegates. CanExecute is re-queried whenever
    /// the command manager suggests it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
