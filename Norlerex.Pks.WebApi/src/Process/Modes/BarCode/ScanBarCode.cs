/*
 * Waits for a barcode scan. On entry it shows either a no-licence status or a scan prompt. A scan
 * is checked for the licence again and re-prompted when empty. In SequenceController mode the scan
 * must load a matching sequence, or the process stays in this state. An accepted barcode is stored
 * on the process model, and StartPartSelectModeByOperatingMode then picks the next state.
 */
using System.Threading.Tasks;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model.Process;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;

namespace Norlerex.Pks.WebApi.Process.Modes.BarCode
{
    public class ScanBarCode : IStateHandler, Core.Base.Crosscutting.Events.AsyncEvents.IAsyncEventConsumer<BarcodeIsScanned>
    {
        private readonly ProcessModel ProcessModel;
        private readonly StartPartSelectModeByOperatingMode StartPartSelectMode;
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly IActivatableModulesDb ActivatableModulesDb;
        private readonly BarcodeScannedLoadProduct LoadProduct;

        public ScanBarCode(ProcessModel processModel, StartPartSelectModeByOperatingMode startPartSelectMode, ISystemStateEventHub systemStateEventHub,
            IActivatableModulesDb activatableModulesDb, BarcodeScannedLoadProduct loadProduct)
        {
            ProcessModel = processModel;
            StartPartSelectMode = startPartSelectMode;
            SystemStateEventHub = systemStateEventHub;
            ActivatableModulesDb = activatableModulesDb;
            LoadProduct = loadProduct;
        }

        public async Task StateEnter()
        {
            var hasLicence = ActivatableModulesDb.HasBarcodeLicence();
            if (!hasLicence)
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.NoLicence, "ScanBarCodeNoLicence");
            }
            else
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.ScanBarCode, "ScanBarCode");
            }
        }

        public Task LeaveState()
        {
            return Task.CompletedTask;
        }

        public async Task HandleEvent(BarcodeIsScanned eventMessage)
        {
            if (!ProcessModel.IsInState(this)) return;

            // The licence is checked per scan, so scans without it are rejected even after
            // StateEnter showed the message.
            var hasLicence = ActivatableModulesDb.HasBarcodeLicence();
            if (!hasLicence)
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.NoLicence, "ScanBarCodeNoLicence");
                return;
            }

            if (string.IsNullOrEmpty(eventMessage.BarCode))
            {
                SystemStateEventHub.NewStatusMessage(ProcessState.ScanBarCode, "ScanBarCode");
                return;
            }

            // In other operating modes the barcode does not choose a sequence; it is only stored.
            if (ProcessModel.SequenceSettingsDb.OperatingMode == Pks.Services.Hardware.Settings.SequenceSettings.Model.OperatingMode.SequenceController)
            {
                bool isOk = LoadProduct.LoadCorrespondingSequence(eventMessage.BarCode);
                if (!isOk)
                {
                    return;
                }
            }
            
            // Set only for accepted scans and before DecideNextState, so the following state sees
            // this barcode.
            ProcessModel.BarcodeOfPart = eventMessage.BarCode;
            await StartPartSelectMode.DecideNextState();
        }
    }
}
