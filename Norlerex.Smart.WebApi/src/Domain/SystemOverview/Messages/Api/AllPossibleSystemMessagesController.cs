/*
 * Returns an empty PossibleSystemMessage list for every language value in the route.
 */
using Norlerex.Smart.Services.Hardware.SystemOverview.SystemMessages.Rest.Model;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.SystemOverview.Messages.Api;

[ApiController]
public sealed class AllPossibleSystemMessagesController : ControllerBase
{

  [Route("/api/v1.0/internal/systemoverview/allpossiblesystemmessages/{language}")]
  public IActionResult Get(string language)
  {
    // The list is created fresh for each request, and nothing is added before it is returned.
    List<PossibleSystemMessage> returnValues = [];
    return Ok(returnValues);
  }


}
