/*
 * Runs a list of test-drive steps one after another on a background task, tracking the index of
 * the next step to run. Start first cancels and waits for any earlier run, then launches a new
 * one. Stop requests cancellation, which is checked only between steps, so the running step
 * finishes first. Started is raised when a run begins, and Stopped only when a run is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Esfm.Communication.TestDrive.Steps;
namespace Norlerex.Esfm.Communication.TestDrive
{
    public class TestDriveExecutor : ITestDriveExecutor, IDisposable
    {
        private IList<ITestDriveStep> Steps;

        private CancellationTokenSource CancellationTokenSource;
        private Task RunningTask;
        private int CurrentPositionInternal;

        private bool Disposed;

        /// <summary>
        /// The setter accepts only values from -1 up to Steps.Count - 1 and silently ignores
        /// others; Start does not reset the position, so a new run begins at the current position.
        /// </summary>
        public int CurrentPosition
        {
            get
            {
                return CurrentPositionInternal;
            }

            set
            {
                if (value >= -1 && value < Steps.Count)
                {
                    CurrentPositionInternal = value;
                }
            }
        }

        public event EventHandler Started;

        public event EventHandler Stopped;

        public async Task Start(IList<ITestDriveStep> steps)
        {
            await WaitForStoppingPreviousExecution();

            Steps = steps;
            CancellationTokenSource = new CancellationTokenSource();
            // Unwrap turns the Task<Task> returned for the async lambda into a task that completes
            // when the steps finish, so RunningTask.IsCompleted tracks the whole run.
            RunningTask = Task.Factory.StartNew(async () =>
            {
                try
                {
                    Started?.Invoke(this, new EventArgs());

                    while (CurrentPosition < Steps.Count)
                    {
                        HandleCancellationRequest();

                        var step = Steps[CurrentPosition];
                        await step.Execute();
                        // Written to the backing field, bypassing the setter's range check, so the
                        // position can reach Steps.Count and end the loop.
                        CurrentPositionInternal++;
                    }
                }
                catch (OperationCanceledException)
                {
                    Stopped?.Invoke(this, new EventArgs());
                    //// return control to app
                }
            }).Unwrap();

        }

        public void Stop()
        {
            CancellationTokenSource.Cancel();
        }

        private void HandleCancellationRequest()
        {
            if (CancellationTokenSource.IsCancellationRequested)
            {
                CancellationTokenSource.Token.ThrowIfCancellationRequested();
            }
        }

        private async Task WaitForStoppingPreviousExecution()
        {
            //// Checks if there is still a task running 
            //// and stop the task, if so.
            if (RunningTask != null && !RunningTask.IsCompleted)
            {
                this.Stop();

                // Polls every 20 ms until the previous run has reached a step boundary and exited.
                while (!RunningTask.IsCompleted)
                {
                    await Task.Delay(20);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                Disposed = true;
                if (disposing)
                {
                    CancellationTokenSource?.Cancel();
                    CancellationTokenSource?.Dispose();
                }
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
