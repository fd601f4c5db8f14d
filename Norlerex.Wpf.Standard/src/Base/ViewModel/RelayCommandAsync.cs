/*
 * Wraps an asynchronous delegate as a WPF command. Unlike RelayCommand, the can-execute check
 * takes no parameter. Execute returns to its caller as soon as the delegate first awaits, so the
 * caller cannot wait for the work to finish.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Norlerex.Wpf.Standard.Base.ViewModel;

public class RelayCommandAsync : ICommand
{
    private readonly Func<bool> CanExecuteCommand;
    private readonly Func<object, Task> ExecuteAction;


    public RelayCommandAsync(Func<object, Task> executeAction) : this(executeAction, null)
    {
    }

    public RelayCommandAsync(Func<object, Task> executeAction, Func<bool> canExecuteCommand)
    {
        ExecuteAction = executeAction;
        CanExecuteCommand = canExecuteCommand;
    }


    [DebuggerStepThrough]
    public bool CanExecute(object parameter)
    {
        // The command parameter is ignored here; without a check the command can always run.
        return CanExecuteCommand?.Invoke() ?? true;
    }

    public event EventHandler CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    /// <summary>
    /// ICommand.Execute must return void, so the Task is awaited inside an async void method rather
    /// than handed back to the caller.
    /// </summary>
    public async void Execute(object parameter)
    {
        await ExecuteAction.Invoke(parameter);
    }
}
