/*
 * Reads stored system messages, either one by numeric id or all of them, and can delete every
 * stored message at once. Each action is a direct call into the system message storage service.
 */
using Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.SystemOverview.Messages.Api
{
    [ApiController]
    public sealed class SystemMessagesController : ControllerBase
    {
        private readonly ISystemMessageServiceDb MessageServiceDb;

        public SystemMessagesController(ISystemMessageServiceDb messageServiceDb)
        {
            MessageServiceDb = messageServiceDb;
        }

        /// <summary>
        /// The id segment must bind to an int. If it does not, ApiController model validation
        /// answers 400 before this method runs.
        /// </summary>
        [Route("/api/v1.0/systemoverview/systemmessages/{systemMessageId}")]
        public IActionResult Get(int systemMessageId)
        {
            var singleMessage = MessageServiceDb.Get(systemMessageId);

            if (singleMessage == null) return NotFound();

            return Ok(singleMessage);
        }

        /// <summary>
        /// With no verb attribute, this overload answers any HTTP method on the collection route.
        /// </summary>
        [Route("/api/v1.0/systemoverview/systemmessages")]
        public IActionResult Get()
        {
            var messages = MessageServiceDb.GetAll();
            return Ok(messages);
        }

        [HttpDelete]
        [Route("/api/v1.0/systemoverview/systemmessages")]
        public IActionResult Delete()
        {
            // Clears all stored messages, not one. The route takes no id.
            MessageServiceDb.DeleteAll();
            return Ok();
        }
    }
}
