/*
 * Implements WPF commands that wrap delegates: RelayCommand calls a parameterless action, with an
 * optional enablement check, and RelayCommand<T> passes the command parameter to a typed action.
 * Both hook CanExecuteChanged to CommandManager.RequerySuggested, so WPF decides when to ask
 * CanExecute again. ExCommandParameter only carries an object.
 */
using System;
using System.Windows.Input;

namespace FenneNia.Infrastructure.MVVM
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// The command parameter is ignored, and with no canExecute delegate the command is always
        /// enabled.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter) => _execute();
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute)
        {
            _execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// The typed command reports enabled in every case, so nothing bound to it is ever disabled
        /// by the command.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            // A parameter that is null or not a T becomes default(T); for example,
            // RelayCommand<int> given a string parameter calls the action with 0.
            _execute(parameter is T value ? value : default(T));
        }
    }

    /// <summary>
    /// 事件转命令时带给命令的参数
    /// </summary>
    public class ExCommandParameter
    {
        public object Parameter { get; set; }
    }
}
