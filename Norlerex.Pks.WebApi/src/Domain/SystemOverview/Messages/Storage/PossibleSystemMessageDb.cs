/*
 * Stored form of a system message, adding a numeric id to the shared model.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage
{
    public sealed class PossibleSystemMessageDb : PossibleSystemMessage
    {
        public int SystemMessageId { get; set; }
    }
}
