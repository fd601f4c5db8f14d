/*
 * Contract to list system messages, get one by integer id, delete them all at once, and list every
 * possible message for a language given as a two-letter ISO code.
 */
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest;

public interface ISystemMessagesService
{
    Task<List<SystemMessage>> GetSystemMessages();

    Task<SystemMessage> GetSystemMessage(int messageId);

    Task DeleteSystemMessages();

    Task<List<PossibleSystemMessage>> GetAllPossibleSystemMessages(string twoLetterIsoCode);
}
