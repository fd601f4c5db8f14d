/*
 * Declares sending of final screwdriving results, either with an id for a customer area and
 * device, or by device serial number.
 */
using System.Threading.Tasks;
using Norlerex.Domain.Models.Topics.ProcessMessages.ScrewdrivingResults;

namespace Norlerex.Domain.Mqtt.Server.Topics.ProcessMessages
{
    public interface IProcessMessagesServiceForServer
    {
        Task SendAsync(FinalResultWithId finalResultWithId, string customerArea, string deviceId);

        Task SendAsync(FinalResult finalResult, string deviceSerialNumber);
    }
}
