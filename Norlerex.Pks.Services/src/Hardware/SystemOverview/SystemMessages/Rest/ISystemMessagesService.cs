using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest
{
    public interface ISystemMessagesService
    {
        Task<List<SystemMessage>> GetSystemMessages();

        Task<SystemMessage> GetSystemMessage(int messageId);

        Task DeleteSystemMessages();

        Task<List<PossibleSystemMessage>> GetAllPossibleSystemMessages(string twoLetterIsoCode);
    }
}
