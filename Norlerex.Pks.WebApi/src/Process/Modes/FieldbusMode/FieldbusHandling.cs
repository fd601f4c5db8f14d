/*
 * Runs the fieldbus mode state. Entering it shows the waiting status and starts the fieldbus IO
 * service; leaving it stops that service. While the state is active, each new world position is
 * copied into a WorldPositionDto and written through the fieldbus world position gateway.
 */
using System.Threading.Tasks;
using Norlerex.Pks.Services.Hardware.ProcessData.WorldPositions;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents;
using Norlerex.Pks.WebApi.EventHub.ProcessEvents.Position;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Gateway;
using Norlerex.Pks.WebApi.Infrastructure.HardwareAbstraction.Fieldbus.Infrastructure.Heartbeat;
using Norlerex.Pks.WebApi.Process.Infrastructure.Model;

namespace Norlerex.Pks.WebApi.Process.Modes.FieldbusMode
{
    public class FieldbusHandling : IStateHandler, Core.Base.Crosscutting.Events.AsyncEvents.IAsyncEventConsumer<NewPosition>
    {
        private readonly ISystemStateEventHub SystemStateEventHub;
        private readonly Infrastructure.Model.Process.ProcessModel ProcessModel;
        private readonly IFieldbusWorldPositionGateway FieldbusWorldPositionGateway;
        private readonly IFieldbusIoService FieldbusIoService;

        public FieldbusHandling(ISystemStateEventHub systemStateEventHub, Infrastructure.Model.Process.ProcessModel processModel,
                IFieldbusWorldPositionGateway fieldbusWorldPositionGateway, IFieldbusIoService fieldbusIoService)
        {
            SystemStateEventHub = systemStateEventHub;
            ProcessModel = processModel;
            FieldbusWorldPositionGateway = fieldbusWorldPositionGateway;
            FieldbusIoService = fieldbusIoService;
        }

        public Task StateEnter()
        {
            SystemStateEventHub.NewStatusMessage(ProcessState.Fieldbus, "ProcessWaitTighteningFinishing");
            FieldbusIoService.Start();
            return Task.CompletedTask;
        }

        public Task LeaveState()
        {
            FieldbusIoService.Stop();
            return Task.CompletedTask;
        }

        public async Task HandleEvent(NewPosition eventMessage)
        {
            // Positions that arrive while another state is active are dropped, so the gateway is
            // written only while this state is active.
            if (!ProcessModel.IsInState(this)) return;
            // Only X, Y and Z are copied from the event's world position.
            await FieldbusWorldPositionGateway.WriteWorldPosition(new WorldPositionDto()
            {
                X = eventMessage.WorldPosition.X, Y = eventMessage.WorldPosition.Y, Z = eventMessage.WorldPosition.Z
            });
        }
    }
}
