/*
 * Contract that returns the list of domain SystemMessage entries for a device address,
 * asynchronously and with cancellation.
 */
using Norlerex.Domain.Models.Topics.ProcessMessages.SystemMessages;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Norlerex.Ast.Communication.SystemMessages
{
    public interface ISystemMessageService
    {
        Task<List<SystemMessage>> GetAsync(string address, CancellationToken cancellationToken);
    }
}
