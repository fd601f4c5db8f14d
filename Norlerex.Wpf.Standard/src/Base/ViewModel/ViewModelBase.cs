/*
 * Base for view models that raise PropertyChanged, with access to a dispatcher for running work on
 * the UI thread.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Threading;

namespace Norlerex.Wpf.Standard.Base.ViewModel;

#pragma warning disable 67

public abstract class ViewModelBase : INotifyPropertyChanged
{
    /// <summary>
    /// Uses the application's dispatcher when an Application exists; otherwise it falls back to the
    /// dispatcher of the calling thread.
    /// </summary>
    protected static Dispatcher Dispatcher => Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
