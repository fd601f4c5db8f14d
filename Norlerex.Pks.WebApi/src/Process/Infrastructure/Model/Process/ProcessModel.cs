/*
 * Holds the state of the current part's processing run and switches between state handlers when a
 * ChangeProcessState event arrives. The active state is kept as a Type. Each transition creates a
 * new service scope, calls LeaveState on the old state's handler, then calls StateEnter on the
 * destination's handler. A static semaphore makes HandleEvent and Stop run one at a time across
 * all instances. Clear stops the active state and resets the current part's data, while
 * ClearCounters resets the part and step totals separately.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norlerex.Core.Base.Crosscutting.Events.AsyncEvents;
using Norlerex.Pks.Services.Hardware.Sequences;
using Norlerex.Pks.Services.Hardware.Sequences.Model;
using Norlerex.Pks.WebApi.Domain.Settings.SequenceSettings.Storage;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Norlerex.Pks.WebApi.Process.Modes;
using Microsoft.Extensions.DependencyInjection;

namespace Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process
{
    public class ProcessModel : IAsyncEventConsumer<ChangeProcessState>
    {
        /// <summary>
        /// Static, so one lock is shared by every ProcessModel. SemaphoreSlim is not reentrant, so
        /// Stop and Clear must not be called from inside a handler's LeaveState or StateEnter,
        /// where the lock is already held.
        /// </summary>
        private static readonly SemaphoreSlim SyncRoot = new(1);
        
        private readonly IServiceProvider ServiceProvider;
        
        /// <summary>
        /// Holds the Type of the active handler, which is resolved again from the container on each
        /// transition; null means no state is active.
        /// </summary>
        public Type CurrentState { get; set; }

        public StepList FinishedSteps { get; } = new();

        public StepList StepNumbersWithNIOResults { get; } = new();

        public NioCounterForStep NioCounterForSteps { get; } = new();
        
        public List<SingleProcessResult> SingleProcessResults { get; } = new();
        
        public ProcessModel(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public SequenceSettingsDb SequenceSettingsDb { get; set; }

        public Sequence Sequence { get; set; }

        public int IndexOfCurrentStep { get; set; }

        public bool IsRepairingInProgress { get; set; }
        
        public bool IsPartReleaseRequested { get; set; }

        public string BarcodeOfPart { get; set; }

        public int NumberOfIoParts { get; set; }

        public int NumberOfNioParts { get; set; }

        public int NumberOfIoSteps { get; set; }

        public int NumberOfNioSteps { get; set; }

        public async Task Clear()
        {
            // Stop runs first, so the active state leaves before the part data is reset. The
            // counters and SequenceSettingsDb keep their values.
            await Stop();
            
            Sequence = null;
            IsPartReleaseRequested = false;
            IsRepairingInProgress = false;
            IndexOfCurrentStep = 0;
            FinishedSteps.Clear();
            StepNumbersWithNIOResults.Clear();
            NioCounterForSteps.Clear();
            SingleProcessResults.Clear();
            BarcodeOfPart = string.Empty;
        }

        public void ClearCounters()
        {
            NumberOfNioSteps = 0;
            NumberOfIoSteps = 0;
            NumberOfNioParts = 0;
            NumberOfIoParts = 0;
        }

        /// <summary>
        /// Compares exact types, so a handler of a derived type does not count as the current
        /// state.
        /// </summary>
        public bool IsInState(IStateHandler state)
        {
            if (CurrentState != state.GetType())
                return false;
            return true;
        }

        public bool IsInState(Type state)
        {
            if (CurrentState != state)
                return false;
            return true;
        }

        /// <summary>
        /// The previous state always leaves before the destination enters. Exceptions are
        /// stored as system messages, and a failing LeaveState or StateEnter leaves CurrentState
        /// as it stood when the failure happened.
        /// </summary>
        public async Task HandleEvent(ChangeProcessState eventMessage)
        {
            // Wait blocks the calling thread, rather than awaiting, until the other holder
            // releases the lock.
            SyncRoot.Wait();
            try
            {
                using (var scope = ServiceProvider.CreateScope())
                {
                    if (CurrentState != null)
                    {
                        var currentState = (IStateHandler) scope.ServiceProvider.GetService(CurrentState);
                        await currentState.LeaveState();
                    }

                    CurrentState = eventMessage.Destination;
                    // Handlers come from the new scope, so a scoped handler is a fresh instance
                    // for each transition.
                    var service = (IStateHandler) scope.ServiceProvider.GetService(eventMessage.Destination);
                    await service.StateEnter();
                }
            }
            catch (Exception e)
            {
                ServiceProvider.GetRequiredService<ISystemMessageServiceDb>().Insert(PossibleSystemMessageDbCreater.ForDebug(e));
            }
            finally
            {
                // The semaphore is released even when a handler or the message insert throws.
                SyncRoot.Release();
            }
        }

        public async Task Stop()
        {
            SyncRoot.Wait();

            if (CurrentState != null)
            {
                try
                {
                    using (var scope = ServiceProvider.CreateScope())
                    {
                        var currentState = (IStateHandler) scope.ServiceProvider.GetService(CurrentState);
                        await currentState.LeaveState();

                    }

                    // Cleared only after LeaveState returns; if LeaveState throws, the exception
                    // is ignored and CurrentState keeps its value.
                    CurrentState = null;
                }
                catch
                {
                }
            }

            SyncRoot.Release();
        }

        /// <summary>
        /// Requires Sequence to be set. SequenceSettingsDb is read only when the sequence defers to
        /// the global settings, and any other PartSensorUsage value throws.
        /// </summary>
        public bool ShouldUsePartSensor()
        {
            if (Sequence.PartSensorUsage == PartSensorUsage.GlobalSettings)
            {
                return SequenceSettingsDb.IsPartSensorPresent;
            }

            if (Sequence.PartSensorUsage == PartSensorUsage.PartSensorNotAvailable)
            {
                return false;
            }

            if (Sequence.PartSensorUsage == PartSensorUsage.PartSensorPresent)
            {
                return true;
            }

            throw new Exception("Not expected");
        }
    }
}
