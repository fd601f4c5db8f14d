/*
 * Returns the full catalogue of system messages the service can raise, with title and solution
 * translated into the language given in the route.
 */
using Norlerex.Pks.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Api
{
    [ApiController]
    public sealed class AllPossibleSystemMessagesController : ControllerBase
    {
        private readonly PossibleSystemMessageDbCreaterAll PossibleSystemMessageDb;

        public AllPossibleSystemMessagesController(PossibleSystemMessageDbCreaterAll possibleSystemMessageDb)
        {
            PossibleSystemMessageDb = possibleSystemMessageDb;
        }

        /// <summary>
        /// There is no HTTP verb attribute, so this action matches any method on the route. The
        /// language text is passed on unchecked.
        /// </summary>
        [Route("/api/v1.0/internal/systemoverview/allpossiblesystemmessages/{language}")]
        public IActionResult Get(string language)
        {
            var currentMessages = PossibleSystemMessageDb.GetAllSupportedMessages(language);

            return Ok(currentMessages);
        }
    }
}
