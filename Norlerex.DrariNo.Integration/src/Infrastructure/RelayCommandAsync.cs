/*
 * Wraps an async delegate that takes a T as a WPF ICommand, with an optional predicate that
 * decides whether the command may run.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

namespace Norlerex.DrariNo.Integration.Infrastructure
{
	public class RelayCommandAsync<T> : ICommand
	{
		private readonly Func<T, Task> ExecutedMethod;
		private readonly Func<T, bool> CanExecuteMethod;
		public event EventHandler CanExecuteChanged;

		public RelayCommandAsync(Func<T,Task> execute):this(execute, null)
		{
		}

		public RelayCommandAsync(Func<T, Task> execute, Func<T, bool> canExecute)
		{
			ExecutedMethod = execute ?? throw new ArgumentNullException(nameof(execute));
		    CanExecuteMethod = canExecute;
		}				

		public bool CanExecute(object parameter)
		{
			// With no predicate the command is always enabled. A parameter that cannot be cast to
			// T throws here and in Execute.
			return (CanExecuteMethod == null) || (CanExecuteMethod((T)parameter));
		}

	    /// <summary>
	    /// Because this is async void, the caller cannot await completion and gets control back
	    /// when the delegate first yields.
	    /// </summary>
	    public async void Execute(object parameter)
	    {
	        await ExecutedMethod((T)parameter);
        }

		public void OnCanExecuteChanged()
		{
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
