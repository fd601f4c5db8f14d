/*
 * Declares publishing of client status: connect information, disconnect information in blocking
 * and task form, and an is-alive content message.
 */
using System.Threading.Tasks;
using Norlerex.Domain.Models.Topics.ClientStatusInformation;

namespace Norlerex.Domain.Mqtt.Topics.ClientStatusInformation
{
    public interface IClientStatusInformationService
    {
        void SendConnectInformation();

        void SendDisconnectInformation();

        Task SendDisconnectInformationAsync();

        void SendIsAliveInformation(IsAliveContent isAliveContent);
    }
}
