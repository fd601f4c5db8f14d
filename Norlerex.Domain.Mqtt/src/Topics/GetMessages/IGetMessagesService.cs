/*
 * Declares one send operation per get-messages payload: system messages and maintenance,
 * performance and temperature data or settings. Each type has a blocking Send and a task-returning
 * SendAsync overload, and which overload runs is chosen from the argument's compile-time type.
 */
using System.Threading.Tasks;
using Norlerex.Domain.Models.Topics.GetMessages.SystemMessages;
using Norlerex.Domain.Models.Topics.GetMessages.Maintenance;
using Norlerex.Domain.Models.Topics.GetMessages.Performance;
using Norlerex.Domain.Models.Topics.GetMessages.Temperature;

namespace Norlerex.Domain.Mqtt.Topics.GetMessages
{
    public interface IGetMessagesService
    {
        void Send(SystemMessage message);
        void Send(MaintenanceStatistics message);
        void Send(MaintenanceSystemData message);
        void Send(MaintenanceSettings message);
        void Send(PerformanceSystemData message);
        void Send(TemperatureSystemData message);
        void Send(TemperatureSettings message);

        Task SendAsync(SystemMessage message);
        Task SendAsync(MaintenanceStatistics message);
        Task SendAsync(MaintenanceSystemData message);
        Task SendAsync(MaintenanceSettings message);
        Task SendAsync(PerformanceSystemData message);
        Task SendAsync(TemperatureSystemData message);
        Task SendAsync(TemperatureSettings message);
    }
}
