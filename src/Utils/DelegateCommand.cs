/*
 * Implements WPF ICommand over two delegates supplied at construction. Execute and CanExecute cast
 * the object parameter to T and call the delegates, and the non-generic class fixes T to object.
 * Change notification goes through CommandManager, so RaiseCanExecuteChanged asks WPF to requery
 * every command, not only this one.
 */
using System;
using System.Windows.Input;

namespace QR_Coder.Utils
{
    public sealed class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action<object> executeAction, Predicate<object> canExecute = null)
            : base(executeAction, canExecute)
        {
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Predicate<T> _canExecuteAction;
        readonly Action<T> _executeAction;

        public DelegateCommand(Action<T> executeAction, Predicate<T> canExecute = null)
        {
            _executeAction = executeAction ?? throw new ArgumentNullException("executeAction");
            _canExecuteAction = canExecute;
        }

        #region ICommand Members

        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        public bool CanExecute(object parameter)
        {
            // No predicate means always executable.
            return _canExecuteAction == null || _canExecuteAction((T)parameter);
        }

        public void Execute(object parameter)
        {
            // Rechecks the predicate so a direct call is skipped silently when it returns false.
            if (CanExecute(parameter))
            {
                _executeAction.Invoke((T)parameter);
            }
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        #endregion
    }
}
