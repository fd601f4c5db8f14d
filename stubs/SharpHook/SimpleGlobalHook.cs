// Plain stand-in for the SharpHook package (global keyboard and mouse hooks of the desktop; not
// served by any registry). It hooks nothing: running it only marks it as running until disposed.
using System;
using System.Threading.Tasks;

namespace SharpHook
{
    public interface IGlobalHook : IDisposable
    {
        bool IsRunning { get; }
        Task RunAsync();
    }

    public class SimpleGlobalHook : IGlobalHook
    {
        public bool IsRunning { get; private set; }

        public Task RunAsync()
        {
            IsRunning = true;
            return Task.CompletedTask;
        }

        public void Dispose() => IsRunning = false;
    }
}
