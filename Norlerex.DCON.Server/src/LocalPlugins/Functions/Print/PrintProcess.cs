using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Norlerex.DCON.Server.LocalPlugins.Functions;

namespace Norlerex.DCON.Server.LocalPlugins.Functions.Print
{
    /// <summary>
    /// Implements a file print operation via the shell print verb.
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    internal class PrintProcess : IDisposable
    {
        private Process MyProcess;
        private TaskCompletionSource<bool> EventHandled;
        private const int MaxWaitTimeForExitProcessInMs  = 30000;
        private bool IsDisposed;

        /// <summary>
        /// The main print operation. All the needed print steps are executed within this function.
        /// In a nutshell: Printing a PDF File.
        /// </summary>
        /// <returns>true if all successfull</returns>
        public async Task<bool> PrintFileAsync(string fileName)
        {
            EventHandled = new TaskCompletionSource<bool>();
            using (MyProcess = new Process())
            {
                try
                {
                    MyProcess.StartInfo.FileName = fileName;
                    MyProcess.StartInfo.Verb = "Print";
                    MyProcess.StartInfo.UseShellExecute = true;
                    MyProcess.StartInfo.CreateNoWindow = true;
                    MyProcess.EnableRaisingEvents = true;
                    MyProcess.Exited += PrintProcess_Exited;
                    MyProcess.Start();
                }
                catch (Exception ex)
                {
                    Logger.LogError($"An error occurred trying to print \"{fileName}\":\n{ex.Message}");
                    return false; // Permit processing to continue
                }

                await Task.WhenAny(EventHandled.Task, Task.Delay(MaxWaitTimeForExitProcessInMs));
                return true;
            }

        }

        private void PrintProcess_Exited(object sender, EventArgs e)
        {
            EventHandled.TrySetResult(true);
        }

        ~PrintProcess()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool shouldDispose)
        {
            if (!shouldDispose || IsDisposed)
            {
                return;
            }

            MyProcess.Dispose();

            IsDisposed = true;
        }

    }
}
