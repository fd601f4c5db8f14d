/*
 * Wraps delegates as a WPF command, so a view model can expose an action together with an optional
 * check on whether it can run. The parameter from the binding goes to both delegates.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Norlerex.Wpf.Standard.Base.ViewModel;

public class RelayCommand : ICommand
{
    private readonly Predicate<object> CanExecuteCommand;
    private readonly Action<object> ExecuteAction;


    public RelayCommand(Action<object> executeAction) : this(executeAction, null)
    {
    }

    public RelayCommand(Action<object> executeAction, Predicate<object> canExecuteCommand)
    {
        ExecuteAction = executeAction;
        CanExecuteCommand = canExecuteCommand;
    }


    [DebuggerStepThrough]
    public bool CanExecute(object parameter)
    {
        // Without a predicate the command can always run.
        return CanExecuteCommand?.Invoke(parameter) ?? true;
    }

    /// <summary>
    /// The command never raises this itself; handlers are attached to
    /// CommandManager.RequerySuggested, so WPF re-asks CanExecute when it re-queries commands, for
    /// example after input or focus changes.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public void Execute(object parameter)
    {
        ExecuteAction.Invoke(parameter);
    }
}
